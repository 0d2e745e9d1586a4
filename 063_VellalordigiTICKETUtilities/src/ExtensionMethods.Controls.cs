/*
 * Sequence lookups that stop at the first hit, and encoding an image to bytes through a memory
 * stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Vellalor.digiTICKET.Utilities
{
	// Forms the controls (039) call: untyped first item, index by value or predicate, image bytes.
	public static partial class ExtensionMethods
	{
		public static bool TryGetFirst(this IEnumerable source, out object result)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			var enumerator = source.GetEnumerator();
			// A non-generic enumerator need not be IDisposable, so it is disposed only when it is.
			try
			{
				var found = enumerator.MoveNext();
				// Null both when the sequence is empty and when its first item is null; the return
				// value tells them apart.
				result = found ? enumerator.Current : null;
				return found;
			}
			finally
			{
				(enumerator as IDisposable)?.Dispose();
			}
		}

		public static int IndexOf<T>(this IEnumerable<T> source, T item)
		{
			// Compares with the default equality comparer for T; a null source throws from the
			// overload below.
			return source.IndexOf(x => EqualityComparer<T>.Default.Equals(x, item));
		}

		/// <summary>
		/// -1 when no item matches.
		/// </summary>
		public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			var index = 0;
			foreach (var x in source)
			{
				if (predicate(x))
					return index;
				index++;
			}
			return -1;
		}

		public static byte[] Save(this Image image, ImageFormat format)
		{
			using (var stream = new MemoryStream())
			{
				image.Save(stream, format);
				return stream.ToArray();
			}
		}
	}
}
