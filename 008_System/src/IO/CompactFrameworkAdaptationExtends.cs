/*
 * Adds DirectoryInfo and Stream extension methods for recursive search, lazy enumeration and
 * stream copying, built only on the one-level GetFiles, GetDirectories and GetFileSystemInfos
 * calls. Each recursive walk is depth-first: it returns a folder's own pattern matches first, then
 * searches its subfolders in turn. The Get* methods build arrays at once through private
 * iterators. The Enumerate* methods are iterators themselves, so their argument checks and
 * exceptions happen at the first MoveNext, not at the call. CopyTo reuses one buffer, reading and
 * writing until Read returns zero.
 */
using System.Collections.Generic;
using System.Linq;

namespace System.IO
{
	/// <summary>
	/// Compact Framework rewrite .Net Framework`s method.
	/// </summary>
	public static class CompactFrameworkAdaptationExtends
	{
		/// <summary>
		/// Block size used by the CopyTo overload that takes no buffer size.
		/// </summary>
		private const Int32 BUFFER_SIZE = 4096;
		#region DirectoryInfo
		/// <summary>
		/// Get file system information by full Path information.
		/// </summary>
		public static FileSystemInfo[] GetFileSystemInfos(
			this DirectoryInfo directoryInfo, 
			string searchPattern, 
			SearchOption searchOption)
		{
			FileSystemInfo[] fileSystemInfos;
			// Top-level search is a single one-level lookup, and AllDirectories gathers the whole
			// tree. Any other enum value throws. Example: with root/a.txt and root/sub/b.txt,
			// pattern "*.txt" with AllDirectories gives [a.txt, b.txt].
			switch (searchOption)
			{
				case SearchOption.TopDirectoryOnly:
					fileSystemInfos = directoryInfo.GetFileSystemInfos(searchPattern);
					break;
				case SearchOption.AllDirectories:
					fileSystemInfos = GetFileSystemInfosRecursive(directoryInfo, searchPattern).ToArray();
					break;
				default:
					throw new ArgumentOutOfRangeException("searchOption");
			}
			return fileSystemInfos;
		}

		/// <summary>
		/// Get file system information by full Path information.
		/// </summary>
		private static IEnumerable<FileSystemInfo> GetFileSystemInfosRecursive(
			DirectoryInfo directoryInfo, 
			string searchPattern)
		{
			// Collects this folder's matches, then appends each subfolder's whole result in turn.
			// The list order is therefore parent entries first, then each subtree depth-first. A
			// matching folder appears once as an entry, and its contents come later through the
			// recursion.
			var childrenFileSystemInfos = new List<FileSystemInfo>();
			foreach (var fileSystemInfo in directoryInfo.GetFileSystemInfos(searchPattern))
			{
				childrenFileSystemInfos.Add(fileSystemInfo);
			}
			// Every sub-folder is descended into, whether or not its name matches the pattern.
			foreach (var subDirectoryInfo in directoryInfo.GetDirectories())
			{
				childrenFileSystemInfos.AddRange(
					GetFileSystemInfosRecursive(subDirectoryInfo, searchPattern));
			}
			return childrenFileSystemInfos;
		}

		public static FileInfo[] GetFiles(
			this DirectoryInfo directoryInfo, 
			string searchPattern, 
			SearchOption searchOption)
		{
			FileInfo[] fileInfos;
			switch (searchOption)
			{
				case SearchOption.TopDirectoryOnly:
					fileInfos = directoryInfo.GetFiles(searchPattern);
					break;
				case SearchOption.AllDirectories:
					// The pattern filters only file names. Every folder under the root, and the
					// root itself, has its files searched.
					fileInfos = EnumerateFilesInternal(directoryInfo, searchPattern).ToArray();
					break;
				default:
					throw new ArgumentOutOfRangeException("searchOption");
			}
			return fileInfos;
		}

		public static DirectoryInfo[] GetDirectories(
			this DirectoryInfo directoryInfo, 
			string searchPattern, 
			SearchOption searchOption)
		{
			DirectoryInfo[] directoryInfos;
			switch (searchOption)
			{
				case SearchOption.TopDirectoryOnly:
					directoryInfos = directoryInfo.GetDirectories(searchPattern);
					break;
				case SearchOption.AllDirectories:
					// A sub-folder that does not match the pattern is not returned, but it is
					// still searched.
					directoryInfos = EnumerateDirectoriesInternal(directoryInfo, searchPattern).ToArray();
					break;
				default:
					throw new ArgumentOutOfRangeException("searchOption");
			}
			return directoryInfos;
		}

		/// <summary>
		/// Pre-order walk with no filter: it yields each child and then all of that child's
		/// descendants before moving to the next child. The starting folder itself is not yielded.
		/// </summary>
		private static IEnumerable<DirectoryInfo> EnumerateDirectoriesInternal(DirectoryInfo directoryInfo)
		{
			foreach (DirectoryInfo child in directoryInfo.GetDirectories())
			{
				yield return child;
				foreach (DirectoryInfo second in EnumerateDirectoriesInternal(child))
				{
					yield return second;
				}
			}
			yield break;
		}

		/// <summary>
		/// Puts the starting folder ahead of all its descendants, so file searches cover the root
		/// level too.
		/// </summary>
		private static IEnumerable<DirectoryInfo> EnumerateDirectoriesAndSelfInternal(DirectoryInfo directoryInfo)
		{
			yield return directoryInfo;
			foreach (DirectoryInfo child in EnumerateDirectoriesInternal(directoryInfo))
			{
				yield return child;
			}
			yield break;
		}

		/// <summary>
		/// Yields every matching child of this folder first, and only then recurses into all
		/// children. A match deep in the first subfolder therefore comes after every match at this
		/// level.
		/// </summary>
		private static IEnumerable<DirectoryInfo> EnumerateDirectoriesInternal(
			DirectoryInfo directoryInfo, 
			string searchPattern)
		{
			foreach (DirectoryInfo current in directoryInfo.GetDirectories(searchPattern))
			{
				yield return current;
			}
			foreach (DirectoryInfo current in directoryInfo.GetDirectories())
			{
				foreach (DirectoryInfo second in EnumerateDirectoriesInternal(current, searchPattern))
				{
					yield return second;
				}
			}
			yield break;
		}

		private static IEnumerable<FileInfo> EnumerateFilesInternal(
			DirectoryInfo directoryInfo, 
			string searchPattern)
		{
			foreach (DirectoryInfo current in EnumerateDirectoriesAndSelfInternal(directoryInfo))
			{
				// Pattern matching happens per folder here, while the folder walk itself is
				// unfiltered.
				FileInfo[] first = current.GetFiles(searchPattern);
				for (int i = 0; i < first.Length; i++)
				{
					FileInfo second = first[i];
					yield return second;
				}
			}
			yield break;
		}

		private static IEnumerable<FileInfo> EnumerateFilesInternal(DirectoryInfo directoryInfo)
		{
			foreach (DirectoryInfo current in EnumerateDirectoriesAndSelfInternal(directoryInfo))
			{
				// Same walk as the filtered overload above, but it takes every file in each
				// folder.
				FileInfo[] first = current.GetFiles();
				for (int i = 0; i < first.Length; i++)
				{
					FileInfo second = first[i];
					yield return second;
				}
			}
			yield break;
		}

		public static IEnumerable<DirectoryInfo> EnumerateDirectories(this DirectoryInfo source)
		{
			// The parameterless and pattern-only overloads default to "*" and TopDirectoryOnly.
			return source.EnumerateDirectories("*", SearchOption.TopDirectoryOnly);
		}

		public static IEnumerable<DirectoryInfo> EnumerateDirectories(
			this DirectoryInfo source, 
			string searchPattern)
		{
			return source.EnumerateDirectories(searchPattern, SearchOption.TopDirectoryOnly);
		}

		public static IEnumerable<DirectoryInfo> EnumerateDirectories(
			this DirectoryInfo source, 
			string searchPattern, 
			SearchOption searchOption)
		{
			// Because this is an iterator, a null pattern is reported only when enumeration
			// starts, not when the method is called.
			if (null == searchPattern)
			{
				throw new ArgumentNullException("searchPattern");
			}
			switch (searchOption)
			{
				case SearchOption.TopDirectoryOnly:
					foreach (DirectoryInfo directoryInfo in source.GetDirectories(searchPattern))
					{
						yield return directoryInfo;
					}
					break;
				case SearchOption.AllDirectories:
					foreach (DirectoryInfo directoryInfo in source.GetDirectories(searchPattern))
					{
						yield return directoryInfo;
					}
					// Recursion goes through the unfiltered child list, so a non-matching folder
					// can still contribute matching descendants.
					foreach (DirectoryInfo directoryInfo in source.GetDirectories())
					{
						// Recursing with AllDirectories keeps the walk going at every depth,
						// through every folder.
						foreach (DirectoryInfo each in directoryInfo.EnumerateDirectories(searchPattern, searchOption))
						{
							yield return each;
						}
					}
					break;
				default:
					throw new ArgumentOutOfRangeException("searchOption");
			}
			yield break;
		}

		public static IEnumerable<FileInfo> EnumerateFiles(this DirectoryInfo source)
		{
			return source.EnumerateFiles("*", SearchOption.TopDirectoryOnly);
		}

		public static IEnumerable<FileInfo> EnumerateFiles(
			this DirectoryInfo source, 
			string searchPattern)
		{
			return source.EnumerateFiles(searchPattern, SearchOption.TopDirectoryOnly);
		}

		public static IEnumerable<FileInfo> EnumerateFiles(
			this DirectoryInfo source, 
			string searchPattern, 
			SearchOption searchOption)
		{
			if (null == searchPattern)
			{
				throw new ArgumentNullException("searchPattern");
			}
			switch (searchOption)
			{
				case SearchOption.TopDirectoryOnly:
					foreach (FileInfo fileInfo in source.GetFiles(searchPattern))
					{
						yield return fileInfo;
					}
					break;
				case SearchOption.AllDirectories:
					foreach (FileInfo fileInfo in source.GetFiles(searchPattern))
					{
						yield return fileInfo;
					}
					// Subfolders come from the parameterless EnumerateDirectories, meaning all
					// immediate children whatever the pattern. The recursive call then repeats
					// this at each level.
					foreach (DirectoryInfo directoryInfo in source.EnumerateDirectories())
					{
						foreach (FileInfo each in directoryInfo.EnumerateFiles(searchPattern, searchOption))
						{
							yield return each;
						}
					}
					break;
				default:
					throw new ArgumentOutOfRangeException("searchOption");
			}
			yield break;
		}

		public static IEnumerable<FileSystemInfo> EnumerateFileSystemInfos(this DirectoryInfo source)
		{
			return source.EnumerateFileSystemInfos("*", SearchOption.TopDirectoryOnly);
		}

		public static IEnumerable<FileSystemInfo> EnumerateFileSystemInfos(
			this DirectoryInfo source, 
			string searchPattern)
		{
			return source.EnumerateFileSystemInfos(searchPattern, SearchOption.TopDirectoryOnly);
		}

		public static IEnumerable<FileSystemInfo> EnumerateFileSystemInfos(
			this DirectoryInfo source, 
			string searchPattern, 
			SearchOption searchOption)
		{
			// Only the search option is validated here; the pattern is passed on to
			// GetFileSystemInfos as given.
			switch (searchOption)
			{
				case SearchOption.TopDirectoryOnly:
					foreach (FileSystemInfo fileSystemInfo in source.GetFileSystemInfos(searchPattern))
					{
						yield return fileSystemInfo;
					}
					break;
				case SearchOption.AllDirectories:
					foreach (FileSystemInfo fileSystemInfo in source.GetFileSystemInfos(searchPattern))
					{
						yield return fileSystemInfo;
					}
					foreach (DirectoryInfo directoryInfo in source.GetDirectories())
					{
						// Descends into every folder, whether or not it matched the pattern.
						foreach (FileSystemInfo each in directoryInfo.EnumerateFileSystemInfos(searchPattern, searchOption))
						{
							yield return each;
						}
					}
					break;
				default:
					throw new ArgumentOutOfRangeException("searchOption");
			}
			yield break;
		}
		#endregion

		#region Stream 扩展方法～CopyTo方法
		/// <summary>
		/// Copies with a 4096-byte buffer and returns the number of bytes copied.
		/// </summary>
		public static Int32 CopyTo(this Stream source, Stream target)
		{
			return CopyTo(source, target, BUFFER_SIZE);
		}

		public static Int32 CopyTo(this Stream source, Stream target, Int32 bufferSize)
		{
			if (null == source) throw new ArgumentNullException("source");
			if (null == target) throw new ArgumentNullException("target");
			// At least one byte of buffer is required, because the loop below stops as soon as
			// Read returns zero.
			if (bufferSize < 1) throw new ArgumentOutOfRangeException("bufferSize");
			Int32 result = 0;
			// One buffer serves every round. Copying starts at the source's current position, and
			// neither stream is rewound, flushed or closed here.
			byte[] buffer = new byte[bufferSize];
			Int32 nbytes;
			// Read may return fewer bytes than asked, so only nbytes are written each round.
			// Example: a 10000-byte source with 4096 bytes per read gives 4096, 4096, 1808, then
			// 0, and the method returns 10000.
			while ((nbytes = source.Read(buffer, 0, buffer.Length)) > 0)
			{
				target.Write(buffer, 0, nbytes);
				result += nbytes;
			}
			return result;
		}
		#endregion
	}
}
