/*
 * Compares FileInfo objects by full path, ignoring case by upper-casing it with the invariant
 * culture. Equals compares only the two hash codes, and a null FileInfo hashes to 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
	public class FileInfoComparer : IEqualityComparer<FileInfo>
	{
		public bool Equals(FileInfo x, FileInfo y)
		{
			return GetHashCode(x) == GetHashCode(y);
		}

		public int GetHashCode(FileInfo obj)
		{
            if (obj == null)
            {
                return 0;
            }
            else
            {
                return obj.FullName.ToUpper(CultureInfo.InvariantCulture).GetHashCode();
            }
		}

		public static FileInfoComparer Default
		{
			get { return _Default; }
		}

		private static FileInfoComparer _Default = new FileInfoComparer();
	}
}
