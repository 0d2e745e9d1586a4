using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Security;
using System.Windows.Forms;
using System.IO;
using System.Resources;

namespace System.Native
{
	public static partial class Win32
	{
        /// <summary>
        /// Because this is an iterator, the argument checks run only when enumeration starts, not
        /// at the call. Files of a folder come before any files of its subfolders.
        /// </summary>
        public static IEnumerable<WIN32_FIND_DATA> FindFiles(string folder, string searchPattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            if(folder == null)
            {
                throw new ArgumentNullException("folder");
            }
            if (folder == string.Empty)
            {
                throw new ArgumentException("folder");
            }
            if (!Directory.Exists(folder))
            {
                throw new DirectoryNotFoundException();
            }
            // return all files in folder
            foreach (var file in FindFiles(folder, searchPattern).Where(x => (x.FileAttributes & FILE_ATTRIBUTE.DIRECTORY) == 0))
            {
                yield return file;
            }
            // if option includes all directories, also enumerate subfolders
            if (searchOption == SearchOption.AllDirectories)
            {
                foreach (var subfolderName in FindSubFolderNames(folder))
                {
                    // enumerate all files in subfolder
                    foreach (var file in FindFiles(Path.Combine(folder, subfolderName), searchPattern, SearchOption.AllDirectories))
                    {
                        // return file with file name, excluding base folder
                        yield return file;
                    }
                }
            }
        }

        /// <summary>
        /// Deferred like every iterator here, so these exceptions surface on the first MoveNext.
        /// Entries that match the pattern are yielded, directories included; callers filter by
        /// attribute.
        /// </summary>
        private static IEnumerable<WIN32_FIND_DATA> FindFiles(string folder, string searchPattern)
        {
            if(folder == null)
            {
                throw new ArgumentNullException("folder");
            }
            if(folder == string.Empty)
            {
                throw new ArgumentException("folder");
            }
            if(searchPattern == null)
            {
                throw new ArgumentNullException("searchPattern");
            }
            if(searchPattern == string.Empty)
            {
                throw new ArgumentException("searchPattern");
            }
            if (!Directory.Exists(folder))
            {
                throw new DirectoryNotFoundException();
            }
            var result = new WIN32_FIND_DATA();
            SafeHandle handle;
            if (TryFindFirstFile(Path.Combine(folder, searchPattern), ref result, out handle))
            {
                // Inside an iterator the find handle is released only when the loop ends or the
                // enumerator is disposed. A caller that stops early must dispose the enumerator,
                // as foreach does.
                using (handle)
                {
                    do
                    {
                        // The record from the first-file call is yielded before FindNextFile
                        // replaces it. A folder with no match yields nothing, without throwing.
                        yield return result;
                    }
                    while (FindNextFile(handle, out result));
                }
            }
        }

		public static IEnumerable<KeyValuePair<string, WIN32_FIND_DATA>> FindFilesWithDirectoryNames(string fullPath, SearchOption searchOption = SearchOption.TopDirectoryOnly)
		{
			// Throw exception when arguments don't have a valid state
			if(fullPath == null)
			{
				throw new ArgumentNullException("fullPath");
			}
			if(fullPath == string.Empty)
			{
				throw new ArgumentException("fullPath");
			}
			// If the last character of the fullPath is one of the directory separators or the volume separator 
			// + a '*', all files are enumerated
			char lastChar = fullPath[fullPath.Length - 1];
			if ((lastChar == Path.DirectorySeparatorChar) || (lastChar == Path.AltDirectorySeparatorChar) ||
				(lastChar == Path.VolumeSeparatorChar))
			{
				// Appending "*" to a trailing separator makes the last path part a match-all
				// pattern. Without it GetDirectoryName would drop the folder itself. For example
				// "\Temp\" becomes "\Temp\*", which gives folder "\Temp".
				fullPath += "*";
			}
			// Find the last occurence of a directory separator chatacter to seperate the directory path from the 
			// file pattern
			string folder = Path.GetDirectoryName(fullPath);
			// The folder is everything before the last separator. The part after it is the pattern
			// that is reused in every subfolder.
			if (!Directory.Exists(folder))
			{
				throw new DirectoryNotFoundException();
			}
			WIN32_FIND_DATA findData = new WIN32_FIND_DATA();
			SafeHandle hFindFile;
            if (TryFindFirstFile(fullPath, ref findData, out hFindFile))
            {
                using(hFindFile)
                {
                    // Each entry is yielded with its own folder, directories included.
                    do
                    {
                        // return current file
                        yield return new KeyValuePair<string, WIN32_FIND_DATA>(folder, findData);
                    }
                    while (FindNextFile(hFindFile, out findData));
                }
            }
            // if option includes all directories, also enumerate subfolders: every one, whether
            // or not its name matches the pattern, searched with the same pattern
            if (searchOption == SearchOption.AllDirectories)
            {
                foreach (var subfolderName in FindSubFolderNames(folder))
                {
                    // enumerate all files
                    foreach (KeyValuePair<string, WIN32_FIND_DATA> item in FindFilesWithDirectoryNames(Path.Combine(Path.Combine(folder, subfolderName), Path.GetFileName(fullPath)), searchOption))
                    {
                        // return file with complete file name
                        yield return item;
                    }
                }
            }
		}


		public static IEnumerable<string> FindFolders(string folder, SearchOption searchOption)
		{
			switch(searchOption)
			{
				case SearchOption.TopDirectoryOnly:
					// Full paths are yielded here, not bare names.
					foreach (var subfolderName in FindSubFolderNames(folder))
					{
						yield return Path.Combine(folder, subfolderName);
					}
					break;
				// Depth-first: each folder comes before its descendants.
				case SearchOption.AllDirectories:
					foreach (var subfolderName in FindSubFolderNames(folder))
					{
                        var fullPath = Path.Combine(folder, subfolderName);
						// return current directory, beginning with base folder
						yield return fullPath;
						// iterate over all subdirectories of current directory
						foreach (var subSubFolderName in FindFolders(fullPath, SearchOption.AllDirectories))
						{
							// return directories with subdirectory paths
							yield return subSubFolderName;
						}
					}
					break;
				default:
					// Only the two defined SearchOption values are accepted.
					throw new InvalidOperationException();
			}
		}

        public static IEnumerable<string> FindSubFolderNames(string folder)
        {
            // Trim('.') drops names made only of dots. "." and ".." trim to empty, so they are
            // skipped, but a name like ".cfg" stays.
            return FindFiles(folder, "*")
                .Where(x => (x.FileAttributes & FILE_ATTRIBUTE.DIRECTORY) != 0 && !string.IsNullOrEmpty(x.FileName.Trim('.')))
                .Select(x => x.FileName);
        }

        public static IEnumerable<PROCESSENTRY32> EnumerateProcesses(TH32CS flags, int processId)
        {
            // The snapshot stays open until enumeration ends or the enumerator is disposed.
            using (var snapshot = CreateToolhelp32Snapshot(TH32CS.SNAPPROCESS | TH32CS.SNAPNOHEAPS, processId))
            {
                foreach (var entry in EnumerateProcessEntries(snapshot))
                {
                    yield return entry;
                }
            }
        }

        public static IEnumerable<PROCESSENTRY32> EnumerateProcessEntries(SafeHandle snapshot)
        {
            var entry = new PROCESSENTRY32();
            // Toolhelp requires the structure size to be set before the first call, or the call
            // fails.
            entry.Size = Marshal.SizeOf(typeof(PROCESSENTRY32));
            using (var processEntry = Alloc<PROCESSENTRY32>(entry))
            {
                foreach (var item in EnumerateProcessEntries(snapshot, processEntry))
                {
                    yield return item;
                }
            }
        }

	}
}
