/*
 * Resolves a per-machine data folder named ActivityEngine under the common application data
 * folder, creating it on first use and caching its path, and adds DirectoryInfo extensions that
 * build file paths inside a directory, including a random temp file name.
 */
using System;
using System.Globalization;
using System.IO;

namespace Vellalor.Activity.Utils
{
	/// <summary>
	/// Helpers for dealing with directories specific to the application.
	/// </summary>
	public static class ApplicationDirectoryHelper
	{
		#region Fields

		private static string _DataPath;

		#endregion

		#region Properties

		public static DirectoryInfo DataDirectory
		{
			get { return new DirectoryInfo(DataPath); }
		}

		public static string DataPath
		{
			get
			{
				EnsureDataPath();

				return _DataPath;
			}
		}

		#endregion

		#region Internal Methods

		private static void EnsureDataPath()
		{
			if (_DataPath == null)
			{
				var dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"ActivityEngine");
				// If creating the directory throws, _DataPath stays null and the next DataPath
				// read tries again.
				EnsureExists(dataPath);
				_DataPath = dataPath;
			}
		}

		private static void EnsureExists(string path)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
		}

		#endregion

		#region Extension Methods

		public static FileInfo GetFile(this DirectoryInfo source, string fileName)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}

			return new FileInfo(Path.Combine(source.FullName, fileName));
		}

		public static FileInfo GetTempFile(this DirectoryInfo source, string extension)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			if (extension == null)
			{
				throw new ArgumentNullException("extension");
			}

			FileInfo result;

			do
			{
				// The name is the first 6 of the GUID's 32 hex digits plus the extension, e.g.
				// "3f2a9c.log" for "log"; the loop draws again until no such file exists, and
				// nothing is created on disk.
				result = source.GetFile(String.Format(CultureInfo.InvariantCulture, @"{0}.{1}", Guid.NewGuid().ToString(@"N").Substring(0, 6), extension));
			}
			while (result.Exists);

			return result;
		}

		#endregion
	}
}
