namespace System.Native
{
	#region Using directives.
	
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Management;
	using Microsoft.Win32;
	using System.Drawing.Printing;
	using System.Windows.Forms;
	using Message = System.Windows.Forms.Message;
	
	#endregion
	
	/// <summary>
	/// Class for win32 API.
	/// </summary>
	public static partial class Win32 
	{
		#region Declarations.
		
		#region WIN32_FIND_DATA.
		
		/// <summary>
		/// An enumerable collection of win32 associated with files (FindFiles/FindNextFile + Enumerators) which also finds files in sub folders.
		/// </summary>
		/// <param name="folder">Specifies the folder path</param>
		/// <param name="searchPattern">Specifies the search pattern</param>
		/// <param name="searchOption">Specifies if sub folders are searched.</param>
		/// <returns>An IEnumerable of WIN32_FIND_DATA items</returns>
		/// <exception cref="ArgumentNullException">Thrown when a required parameter is null</exception>
		/// <exception cref="System.IO.DirectoryNotFoundException">Thrown when the specified folder can not be found.</exception>
		public static System.Collections.Generic.IEnumerable<WIN32_FIND_DATA> FindFiles(string folder, string searchPattern, SearchOption searchOption)
		{
			// This is an iterator, so these checks and their exceptions run on the first MoveNext,
			// not when the method is called.
			if(folder == null)
			{
				throw new ArgumentNullException("folder");
			}
			else if(folder == string.Empty)
			{
				throw new ArgumentException("folder");
			}
			// This checks that folder itself exists.
			if(!Directory.Exists(folder))
			{
				throw new DirectoryNotFoundException();
			}

			// Only entries without the directory attribute are yielded here, so the search pattern
			// filters files only. Subfolders are walked below whatever the pattern.
			foreach(WIN32_FIND_DATA data in FindFiles(folder, searchPattern).Where(x => (x.FileAttributes & FILE_ATTRIBUTE.DIRECTORY) == 0))
			{
				yield return data;
			}

			if(searchOption == SearchOption.AllDirectories)
			{
				// Recursion is depth-first. All files of a folder come before those of its
				// subfolders.
				foreach(string subFolder in FindSubFolderNames(folder))
				{
					foreach(WIN32_FIND_DATA data in FindFiles(System.IO.Path.Combine(folder, subFolder), searchPattern, SearchOption.AllDirectories))
					{
						yield return data;
					}
				}
			}
		}
		
		/// <summary>
		/// An enumerable collection of win32 associated sub directory folder names (FindFiles/FindNextFile + Enumerators)
		/// </summary>
		/// <param name="folder">Specifies the folder path</param>
		/// <returns>An IEnumerable of sub folder names</returns>
		/// <exception cref="ArgumentNullException">Thrown when a required parameter is null</exception>
		/// <exception cref="System.IO.DirectoryNotFoundException">Thrown when the specified folder can not be found.</exception>
		public static System.Collections.Generic.IEnumerable<string> FindSubFolderNames(string folder)
		{
			// Trimming dots leaves an empty string for "." and "..", for example "..".Trim('.')
			// gives "". This keeps the recursion out of the current and parent entries, and also
			// drops any name made only of dots.
			foreach(WIN32_FIND_DATA data in FindFiles(folder, "*").Where(x => (x.FileAttributes & FILE_ATTRIBUTE.DIRECTORY) != 0 && !string.IsNullOrEmpty(x.FileName.Trim(new char[] { '.' }))))
			{
				yield return data.FileName;
			}
		}

		/// <summary>
		/// An enumerable collection of win32 associated with files (FindFiles/FindNextFile + Enumerators)
		/// </summary>
		/// <param name="folder">Specifies the folder path</param>
		/// <param name="searchPattern">Specifies the search pattern</param>
		/// <returns>An IEnumerable WIN32_FIND_DATA items</returns>
		/// <exception cref="ArgumentNullException">Thrown when a required parameter is null</exception>
		/// <exception cref="System.IO.DirectoryNotFoundException">Thrown when the specified folder can not be found.</exception>
		public static System.Collections.Generic.IEnumerable<WIN32_FIND_DATA> FindFiles(string folder, string searchPattern)
		{
			if(folder == null)
			{
				throw new ArgumentNullException("folder");
			}
			else if(folder == string.Empty)
			{
				throw new ArgumentException("folder");
			}
			if(searchPattern == null)
			{
				throw new ArgumentNullException("searchPattern");
			}
			else if(searchPattern == string.Empty)
			{
				throw new ArgumentException("searchPattern");
			}
			if(!Directory.Exists(folder))
			{
				throw new DirectoryNotFoundException();
			}

			WIN32_FIND_DATA first = new WIN32_FIND_DATA();

			SafeHandle firstHandle;
			// The first match is written into first through ref, so the do-while yields it before
			// FindNextFile is ever called. If nothing matches, nothing is yielded.
			if(TryFindFirstFile(System.IO.Path.Combine(folder, searchPattern), ref first, out firstHandle))
			{
				// The using block spans the yields. The find handle stays open while the caller
				// holds the enumerator, and it is closed when enumeration ends or the enumerator
				// is disposed early, for example by a break in foreach.
				using(SafeHandle handle = firstHandle)
				{
					do
					{
						yield return first;
					}
					while(Win32.FindNextFile(handle, out first));
				}
			}
		}
		
		/// <summary>
		/// An enumerable collection of win32 find results paired with the directory they were found in, optionally including sub folders.
		/// </summary>
		/// <param name="fullPath">Specifies the path including the search pattern</param>
		/// <param name="searchOption">Specifies if sub folders are searched.</param>
		/// <returns>An IEnumerable of directory name and WIN32_FIND_DATA pairs</returns>
		/// <exception cref="ArgumentNullException">Thrown when a required parameter is null</exception>
		/// <exception cref="System.IO.DirectoryNotFoundException">Thrown when the directory of the path can not be found.</exception>
		public static System.Collections.Generic.IEnumerable<KeyValuePair<string, WIN32_FIND_DATA>> FindFilesWithDirectoryNames(string fullPath, SearchOption searchOption)
		{
			if(fullPath == null)
			{
				throw new ArgumentNullException("fullPath");
			}
			else if(fullPath == string.Empty)
			{
				throw new ArgumentException("fullPath");
			}
			
			// A path ending in a separator or a volume separator gets "*" appended, so "C:\dir\"
			// searches everything in "C:\dir".
			char lastChar = fullPath[fullPath.Length - 1];
			if(lastChar == System.IO.Path.DirectorySeparatorChar || lastChar == System.IO.Path.AltDirectorySeparatorChar || lastChar == System.IO.Path.VolumeSeparatorChar)
			{
				fullPath = fullPath + '*';
			}
			
			string directoryName = System.IO.Path.GetDirectoryName(fullPath);
			if(!Directory.Exists(directoryName))
			{
				throw new DirectoryNotFoundException();
			}
			
			WIN32_FIND_DATA findData = new WIN32_FIND_DATA();
			
			SafeHandle firstHandle;
			if(TryFindFirstFile(fullPath, ref findData, out firstHandle))
			{
				using(SafeHandle handle = firstHandle)
				{
					do
					{
						// The key is the folder that was searched, not the path of the entry
						// itself.
						yield return new KeyValuePair<string, WIN32_FIND_DATA>(directoryName, findData);
					}
					while(Win32.FindNextFile(handle, out findData));
				}
			}
			
			// Every subfolder is searched, whether or not its name matches the pattern, and with
			// the caller's pattern. FindSubFolderNames skips "." and "..", which prevents endless
			// recursion into the same or the parent folder.
			if(searchOption == SearchOption.AllDirectories)
			{
				foreach(string subFolder in FindSubFolderNames(directoryName))
				{
					foreach(KeyValuePair<string, WIN32_FIND_DATA> item in FindFilesWithDirectoryNames(System.IO.Path.Combine(System.IO.Path.Combine(directoryName, subFolder), System.IO.Path.GetFileName(fullPath)), searchOption))
					{
						yield return item;
					}
				}
			}
		}
		
		/// <summary>
		/// An enumerable collection of sub folder paths, optionally including all nested sub folders.
		/// </summary>
		/// <param name="folder">Specifies the folder path</param>
		/// <param name="searchOption">Specifies if nested sub folders are searched.</param>
		/// <returns>An IEnumerable of folder paths</returns>
		/// <exception cref="InvalidOperationException">Thrown when the search option is not supported.</exception>
		public static System.Collections.Generic.IEnumerable<string> FindFolders(string folder, SearchOption searchOption)
		{
			// The iterator body runs lazily, so an unsupported option throws only on the first
			// MoveNext.
			switch(searchOption)
			{
				case SearchOption.TopDirectoryOnly:
					foreach(string subFolder in FindSubFolderNames(folder))
					{
						yield return System.IO.Path.Combine(folder, subFolder);
					}
					break;
				case SearchOption.AllDirectories:
					// The result is in pre-order: each subfolder path comes just before all of its
					// nested paths.
					foreach(string subFolder in FindSubFolderNames(folder))
					{
						string subFolderPath = System.IO.Path.Combine(folder, subFolder);
						yield return subFolderPath;
						
						foreach(string nestedFolder in FindFolders(subFolderPath, SearchOption.AllDirectories))
						{
							yield return nestedFolder;
						}
					}
					break;
				default:
					throw new InvalidOperationException();
			}
		}
		
		#endregion
		
		#region DescendantWindows.
		
		/// <summary>
		/// Enumerates all descendant windows of the specified window.
		/// </summary>
		/// <param name="hWnd">Specifies the window handle.</param>
		/// <returns>Returns the descendant window handles.</returns>
		public static System.Collections.Generic.IEnumerable<IntPtr> GetDescendantWindows(IntPtr hWnd)
		{
			// The walk starts at the first child, goes depth-first through that child's
			// descendants, and then moves to the next sibling. Windows are queried as the caller
			// advances, so windows created or destroyed during enumeration can change the result.
			IntPtr child = Win32.GetWindow_(hWnd, GW.CHILD);
			if(child != IntPtr.Zero)
			{
				do
				{
					yield return child;
					
					foreach(IntPtr descendant in Win32.GetDescendantWindows(child))
					{
						yield return descendant;
					}
				}
				while((child = Win32.GetWindow_(child, GW.HWNDNEXT)) != IntPtr.Zero);
			}
		}
		
		#endregion
		
		#endregion
	}
}
