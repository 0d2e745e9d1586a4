/*
 * Lists files and folders through the native FindFirstFile/FindNextFile pair, using lazy iterators
 * that do no work until they are enumerated. The public entry points split a full path into a
 * folder and a wildcard pattern. The private iterators walk one folder's matches, skipping the
 * current- and parent-folder entries. With AllDirectories they recurse into the non-hidden
 * subfolders that FindFolders lists with "*", applying the same pattern in each. TryFindFirstFile
 * turns a not-found error into a null handle, while FindFirstFile itself throws Win32Exception,
 * and each find handle is a SafeHandle closed by a using block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;

namespace System.Native
{
     public static partial class Win32
    {
        #region FindFileInfos

        /// <summary>
        /// Each path from FindDirectories is wrapped in a DirectoryInfo only as the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<DirectoryInfo> FindDirectoryInfos(String fullPath, SearchOption searchOption)
        {
            var x = FindDirectories(fullPath, searchOption);
            for (int i = 0; i < x.Count(); i++)
                yield return new DirectoryInfo(x.ElementAt(i));
        }

        public static IEnumerable<FileInfo> FindFileInfos(String fullPath, SearchOption searchOption)
        {
            // Select is lazy, so each FileInfo is created only when its name is reached.
            return FindFileNames(fullPath, searchOption).Select(x => new FileInfo(x));
        }

        #endregion

        #region FindFiles

        /// <summary>
        /// Finds the file names that match a specified fullPath and search option.
        /// </summary>
        /// <param name="fullPath">The fullPath that describes a folder and its files that are to be matched against.</param>
        /// <param name="searchOption">Specify whether to search subfolders for <b>true</b>, and exclude subfolders for <b>false</b>.</param>
        /// <returns>The file names that matched the fullPath.</returns>
        public static IEnumerable<String> FindFileNames(String fullPath, SearchOption searchOption)
        {
            // This overload is not an iterator, so these checks throw at call time rather than at
            // first enumeration.
            if (fullPath == null) throw new ArgumentNullException("fullPath");
            if (fullPath == String.Empty) throw new ArgumentException("fullPath");
            //---
            char last = fullPath[fullPath.Length - 1];
            // A path ending in a separator names a folder, so "*" is appended to match everything
            // in it. Example: "C:\data\" becomes "C:\data\*", which gives folder "C:\data" and
            // pattern "*"; "C:\data\*.txt" gives folder "C:\data" and pattern "*.txt".
            if (last == Path.DirectorySeparatorChar || last == Path.AltDirectorySeparatorChar || last == Path.VolumeSeparatorChar)
                fullPath += '*';
            var folder = Path.GetDirectoryName(fullPath);
            var searchPattern = Path.GetFileName(fullPath);
            return FindFileNames(folder, searchPattern, searchOption);
        }

        /// <summary>
        /// Returns null when no entry matches the pattern, so the folder can be skipped.
        /// </summary>
        private static SafeHandle TryFindFirstFile(String fileName, ref WIN32_FIND_DATA data)
        {
            try
            {
                return FindFirstFile(fileName, ref data);
            }
            catch (Win32Exception e)
            {
                // Only error 2 becomes null; any other Win32 error is rethrown. ArgumentExceptions
                // from FindFirstFile pass through untouched because they are not caught here.
                if (e.NativeErrorCode == 2) // ERROR_FILE_NOT_FOUND
                    return null;
                throw;
            }
        }

        private static IEnumerable<String> FindFileNames(String folder, String searchPattern, SearchOption searchOption)
        {
            var data = new WIN32_FIND_DATA();
            // http://msdn.microsoft.com/en-us/library/ms236650.aspx
            using (var handle = TryFindFirstFile(Path.Combine(folder, searchPattern), ref data))
            {
                // A null handle means nothing matched, so the loop is skipped; using on null is
                // allowed and disposes nothing. The loop ends when FindNextFile returns false.
                while (handle != null)
                {
                    string fold = null;
                    // Only "." and ".." are skipped, and attributes are not checked, so directory
                    // names that match the pattern are yielded along with files.
                    if (string.Equals(data.cFileName, Win32.CurrentFolderName) == false
                        && string.Equals(data.cFileName, Win32.ParentFolderName) == false)
                        fold = data.cFileName;
                    // Each result is the folder joined with the entry name, e.g. "C:\data" and
                    // "a.txt" give "C:\data\a.txt".
                    if (fold != null) yield return Path.Combine(folder, fold);
                    if (!FindNextFile(handle, out data))
                        break;
                }
            }

            // Recursion starts after the using block, so this folder's find handle is already
            // closed. Subfolders are listed with "*", not the pattern, so a folder whose name does
            // not match "*.txt" is still searched. Hidden folders are left out because FindFolders
            // skips them.
            if (searchOption == SearchOption.AllDirectories) // search the sub folders also ?
            {
                foreach (var subFolder in FindFolders(Path.Combine(folder, "*"), SearchOption.TopDirectoryOnly))
                    foreach (var subFile in FindFileNames(Path.Combine(folder, subFolder), searchPattern, searchOption))
                        yield return subFile;
            }
        }

        /// <summary>
        /// Mirrors FindFileNames, with the same call-time checks and path split, but yields the raw
        /// find data instead of joined paths.
        /// </summary>
        public static IEnumerable<WIN32_FIND_DATA> FindFiles(String fullPath, SearchOption searchOption)
        {
            if (fullPath == null) throw new ArgumentNullException("fullPath");
            if (fullPath == String.Empty) throw new ArgumentException("fullPath");
            //---
            char last = fullPath[fullPath.Length - 1];
            if (last == Path.DirectorySeparatorChar || last == Path.AltDirectorySeparatorChar || last == Path.VolumeSeparatorChar)
                fullPath += '*';
            var folder = Path.GetDirectoryName(fullPath);
            var searchPattern = Path.GetFileName(fullPath);
            return FindFiles(folder, searchPattern, searchOption);
        }

        private static IEnumerable<WIN32_FIND_DATA> FindFiles(String folder, String searchPattern, SearchOption searchOption)
        {
            var data = new WIN32_FIND_DATA();
            // http://msdn.microsoft.com/en-us/library/ms236650.aspx
            using (var handle = TryFindFirstFile(Path.Combine(folder, searchPattern), ref data))
            {
                // As in the name-returning iterator, a null handle yields nothing and "." and ".."
                // are skipped.
                while (handle != null)
                {
                    if (string.Equals(data.cFileName, Win32.CurrentFolderName) == false
                        && string.Equals(data.cFileName, Win32.ParentFolderName) == false)
                        yield return data;
                    if (!FindNextFile(handle, out data))
                        break;
                }
            }
            if (searchOption == SearchOption.AllDirectories)
                foreach (var subFolder in FindFolders(Path.Combine(folder, "*"), SearchOption.TopDirectoryOnly))
                    foreach (var subFile in FindFiles(Path.Combine(folder, subFolder), searchPattern, searchOption))
                        yield return subFile;
        }

        /// <summary>
        /// FindFirstFile is called directly here rather than through TryFindFirstFile, so a folder
        /// with no match throws Win32Exception instead of yielding nothing.
        /// </summary>
        private static IEnumerable<WIN32_FIND_DATA> FindFiles(String folder, String searchPattern)
        {
            var data = new WIN32_FIND_DATA();
            // http://msdn.microsoft.com/en-us/library/ms236650.aspx
            using (var handle = FindFirstFile(Path.Combine(folder, searchPattern), ref data))
            {
                while (true)
                {
                    if (string.Equals(data.cFileName, Win32.CurrentFolderName) == false
                        && string.Equals(data.cFileName, Win32.ParentFolderName) == false)
                        yield return data;
                    if (!FindNextFile(handle, out data))
                        break;
                }
            }
        }

        /// <summary>
        /// Each entry is paired with the folder it came from. Each level splits its path again,
        /// e.g. "C:\data\sub\*.txt" gives folder "C:\data\sub". No argument checks are made.
        /// </summary>
        private static IEnumerable<KeyValuePair<String, WIN32_FIND_DATA>> FindFilesWithDirectoryNames(String fullPath, SearchOption searchOption)
        {
            var folder = Path.GetDirectoryName(fullPath);
            var searchPattern = Path.GetFileName(fullPath);
            foreach (var data in FindFiles(folder, searchPattern))
                yield return new KeyValuePair<String, WIN32_FIND_DATA>(folder, data);
            if (searchOption == SearchOption.AllDirectories)
                foreach (var subFolder in FindFolders(Path.Combine(folder, "*"), SearchOption.TopDirectoryOnly))
                    foreach (var subFile in FindFilesWithDirectoryNames(Path.Combine(subFolder, searchPattern), searchOption))
                        yield return subFile;
        }
 
        #endregion
        
        /// <summary>
        /// Wrapper around the unmanaged FindFirstFile function.
        /// </summary>
        public static SafeHandle FindFirstFile(String fileName, ref WIN32_FIND_DATA data)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");
            if (fileName == String.Empty) throw new ArgumentException("Value is empty", "fileName");
            // The name is checked with IsValidFileName before the native call, and a failure
            // throws ArgumentException.
            if (!IsValidFileName(fileName)) throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
            //---
            var theHandle = FindFirstFile_(fileName, ref data);
            // The parameterless Win32Exception constructor reads the last Win32 error, and that is
            // the NativeErrorCode TryFindFirstFile tests for 2.
            if (theHandle == InvalidHandle)
                throw new Win32Exception();
            // The returned SafeFindHandle is created with ownsHandle set to true, so it owns the
            // native find handle.
            return new SafeFindHandle(theHandle, true);
        }

        /// <summary>
        /// folder is a search pattern such as "C:\data\*"; the yielded values are full folder
        /// paths.
        /// </summary>
        public static IEnumerable<String> FindFolders(String folder, SearchOption searchOption)
        {
            var data = new WIN32_FIND_DATA();
            // http://msdn.microsoft.com/en-us/library/ms236650.aspx
            using (var handle = FindFirstFile(folder, ref data))
            {
                // A do-while is used because FindFirstFile has already filled data with the first
                // entry; if nothing matches, FindFirstFile throws.
                do
                {
                    if ((data.dwFileAttributes & FILE_ATTRIBUTES.DIRECTORY) != 0)
                    {
                        // Only directories without the hidden attribute pass, apart from "." and
                        // "..".
                        if ((data.dwFileAttributes & FILE_ATTRIBUTES.HIDDEN) == 0) // not a hidden file
                            if (string.Equals(data.cFileName, Win32.CurrentFolderName) == false
                                && string.Equals(data.cFileName, Win32.ParentFolderName) == false)
                            {
                                // The path is built from the pattern's directory: "C:\data\*" and
                                // "sub" give "C:\data\sub".
                                var x = Path.Combine(Path.GetDirectoryName(folder), data.cFileName);
                                yield return x;
                                // Folders come out in pre-order: each folder is yielded before its
                                // own subfolders, and this level's handle stays open while the
                                // nested iterator runs.
                                if (searchOption == SearchOption.AllDirectories)
                                    foreach (var y in FindFolders(Path.Combine(x, "*"), searchOption))
                                        yield return y;
                            }
                    }
                }
                while (FindNextFile(handle, out data));
            }
        }

        /// <summary>
        /// Wrapper around the unmanaged FindNextFile function.
        /// </summary>
        public static Boolean FindNextFile(SafeHandle hFindFile, out WIN32_FIND_DATA findFileData)
        {
            if (hFindFile == null) throw new ArgumentNullException("hFindFile");
            // The handle is checked for null and invalid before the native overload is called.
            if (hFindFile.IsInvalid) throw new ArgumentException("Handle is invalid", "hFindFile");
            // The native overload returns false once no entries remain.
            return FindNextFile(GetHandleOrZero(hFindFile), out findFileData);
        }
    }
}
