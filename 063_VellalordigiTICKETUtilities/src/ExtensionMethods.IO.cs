/*
 * Helpers for streams, text readers and writers, files, registry keys, strings, reflection and
 * delegates, none of which keep state between calls. Reading a fixed number of bytes goes from
 * ReadString or ReadChars through ReadBytes into ReadExactly, which keeps calling Read until the
 * buffer is full. TryOpen polls a file until it can be opened exclusively or its time runs out.
 * The Stream checks throw ArgumentException and do nothing else, so callers can run them before
 * using a stream argument.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Vellalor.digiTICKET.Utilities.Synchronization;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Utilities
{
	public static partial class ExtensionMethods
	{
		/// <summary>
		/// paramName lets the caller name its own argument in the exception; it is "stream" when
		/// left out.
		/// </summary>
		public static void EnsureCanRead(this Stream stream, string paramName = "stream")
		{
			if (!stream.CanRead)
				throw new ArgumentException("Stream must be readable", paramName);
		}

		public static void EnsureCanWrite(this Stream stream, string paramName = "stream")
		{
			if (!stream.CanWrite)
				throw new ArgumentException("Stream must be writable", paramName);
		}

		public static void EnsureCanSeek(this Stream stream, string paramName = "stream")
		{
			if (!stream.CanSeek)
				throw new ArgumentException("Stream must be seekable", paramName);
		}

		/// <summary>
		/// Copies the rest of <paramref name="source"/> into the stream.
		/// </summary>
		public static void Write(this Stream stream, Stream source)
		{
			source.CopyTo(stream);
		}

		/// <summary>
		/// A MemoryStream gives its whole content whatever its position, because ToArray ignores
		/// Position; any other stream is copied only from its current position to the end.
		/// </summary>
		public static byte[] ToByteArray(this Stream stream)
		{
			var memory = stream as MemoryStream;
			if (memory != null)
				return memory.ToArray();
			using (var copy = new MemoryStream())
			{
				stream.CopyTo(copy);
				return copy.ToArray();
			}
		}

		public static string ReadString(this Stream stream, int byteCount, Encoding encoding)
		{
			return encoding.GetString(ReadBytes(stream, byteCount));
		}

		public static char[] ReadChars(this Stream stream, int byteCount, Encoding encoding)
		{
			return encoding.GetChars(ReadBytes(stream, byteCount));
		}

		/// <summary>
		/// A count of zero gives an empty array without reading, and a negative count throws when
		/// the array is allocated.
		/// </summary>
		private static byte[] ReadBytes(Stream stream, int count)
		{
			var buffer = new byte[count];
			stream.ReadExactly(buffer, 0, count);
			return buffer;
		}

		/// <summary>
		/// Reads until count bytes fill the buffer from offset; the stream ending before that throws.
		/// </summary>
		internal static void ReadExactly(this Stream stream, byte[] buffer, int offset, int count)
		{
			var read = 0;
			while (read < count)
			{
				var n = stream.Read(buffer, offset + read, count - read);
				// Read returns 0 at the end of the stream, so ending early throws here. For
				// example, with count 10 and reads of 4 then 6, the loop ends after two passes
				// with read at 10.
				if (n <= 0)
					throw new InvalidOperationException("Stream length invalid");
				read += n;
			}
		}

		/// <summary>
		/// Whether the stream, read from its current position, holds a serialized exception (its root
		/// element is one of the serialized error names). The position is left where it was.
		/// </summary>
		public static bool IsException(this Stream stream)
		{
			// A stream that cannot seek gives false without being passed on.
			return stream.CanSeek && Serialization.IsException(stream);
		}

		public static T Deserialize<T>(this Stream stream)
		{
			return Serialization.Deserialize<T>(stream);
		}

		public static void CopyTo(this TextReader reader, TextWriter writer)
		{
			// The loop copies in blocks of up to 4096 chars and stops when Read returns 0 at the
			// end of the reader.
			var buffer = new char[4096];
			int count;
			while ((count = reader.Read(buffer, 0, buffer.Length)) > 0)
				writer.Write(buffer, 0, count);
		}

		public static void CopyTo(this TextReader reader, XmlWriter writer)
		{
			// WriteRaw writes the text without escaping, so the reader's text must already be
			// valid XML at this point in the writer.
			writer.WriteRaw(reader.ReadToEnd());
		}

		public static void CopyTo(this Stream stream, XmlWriter writer, Encoding encoding)
		{
			// leaveOpen true keeps the caller's stream open after the reader is disposed, and
			// false for byte-order-mark detection keeps the given encoding in use.
			using (var reader = new StreamReader(stream, encoding, false, 4096, true))
				writer.WriteRaw(reader.ReadToEnd());
		}

		/// <summary>
		/// Reads up to (not including) <paramref name="value"/>, which is consumed.
		/// </summary>
		public static string ReadTo(this TextReader reader, char value)
		{
			var result = new StringBuilder();
			int c;
			// Read returns -1 at the end, so the rest of the text is returned when the delimiter
			// never comes. For "ab,c" read to ',', the result is "ab" and the reader is left at
			// "c".
			while ((c = reader.Read()) >= 0 && c != value)
				result.Append((char)c);
			return result.ToString();
		}

		public static TextReader AsTextReader(this StringBuilder value)
		{
			return new StringReader(value.ToString());
		}

		public static TextWriter AsTextWriter(this StringBuilder value)
		{
			return new StringWriter(value);
		}

		public static char[] Combine(this IEnumerable<ArraySegment<char>> chunks)
		{
			var result = new List<char>();
			// Only each segment's own slice, from Offset for Count chars, is taken, in the order
			// of the chunks.
			foreach (var chunk in chunks)
				result.AddRange(chunk.Array.Skip(chunk.Offset).Take(chunk.Count));
			return result.ToArray();
		}

		public static void Write(this Stream stream, ref string value, int index, int count, Encoding encoding)
		{
			var bytes = encoding.GetBytes(value.Substring(index, count));
			stream.Write(bytes, 0, bytes.Length);
		}

		public static void CreateAll(this DirectoryInfo directory)
		{
			// Create also makes any missing parent directories, and Refresh updates Exists and the
			// other cached properties.
			directory.Create();
			directory.Refresh();
		}

		public static DirectoryInfo GetDirectory(this DirectoryInfo directory, string name)
		{
			return new DirectoryInfo(Path.Combine(directory.FullName, name));
		}

		/// <summary>
		/// Replaces the file's content with the rest of <paramref name="source"/>.
		/// </summary>
		public static void Write(this FileInfo file, Stream source)
		{
			// FileMode.Create truncates an existing file. Refresh runs after the output is
			// disposed so that Length and Exists reflect the new content.
			using (var output = file.Open(FileMode.Create, FileAccess.Write, FileShare.None))
				source.CopyTo(output);
			file.Refresh();
		}

		/// <summary>
		/// Opens the file, trying again while another process still holds it, until the timeout.
		/// </summary>
		public static bool TryOpen(this FileInfo file, FileMode mode, FileAccess access, TimeSpan timeout, out FileStream result)
		{
			var until = DateTime.UtcNow + timeout;
			while (true)
			{
				try
				{
					result = file.Open(mode, access, FileShare.None);
					return true;
				}
				catch (IOException)
				{
					// FileShare.None makes any other open handle raise an IOException. The loop
					// gives up once the deadline has passed or Exists reports false, and otherwise
					// waits 100 ms, so a one-second timeout allows about ten tries.
					if (DateTime.UtcNow >= until || !file.Exists)
					{
						result = null;
						return false;
					}
					Thread.Sleep(100);
				}
			}
		}

		public static IDictionary<string, object> GetValues(this RegistryKey key)
		{
			// Names are compared without regard to case, so a lookup in the dictionary matches
			// whatever case the caller uses.
			return key.GetValueNames().ToDictionary(x => x, x => key.GetValue(x), StringComparer.OrdinalIgnoreCase);
		}

		public static void SetValue<T>(this RegistryKey key, string name, T value)
		{
			key.SetValue(name, value);
		}

		public static string TrimWithEllipses(this string value, int maxLength)
		{
			// A null value comes back as null. "Hello world" with maxLength 8 gives "Hello..."; a
			// maxLength below 3 leaves just "...".
			return value == null || value.Length <= maxLength ? value : value.Substring(0, Math.Max(0, maxLength - 3)) + "...";
		}

		public static string[] Split(this string value, string separator)
		{
			// Empty entries are kept: "a,,b" split on "," gives "a", "", "b".
			return value.Split(new[] { separator }, StringSplitOptions.None);
		}

		public static string[] Split(this string value, string[] separators)
		{
			return value.Split(separators, StringSplitOptions.None);
		}

		/// <summary>
		/// Breaks the text at spaces into lines no wider than <paramref name="maxWidth"/> in the font;
		/// a single word wider than that stands on its own line.
		/// </summary>
		public static IEnumerable<string> WordWrap(this string value, Font font, float maxWidth)
		{
			var line = string.Empty;
			// The first word on a line is never measured, so an over-wide word gets a line to
			// itself. Consecutive spaces give empty words, and empty input yields one empty line.
			foreach (var word in value.Split(' '))
			{
				var candidate = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && TextRenderer.MeasureText(candidate, font).Width > maxWidth)
				{
					yield return line;
					line = word;
				}
				else
					line = candidate;
			}
			yield return line;
		}

		public static bool IsValidXmlNameStart(this char value)
		{
			return XmlConvert.IsStartNCNameChar(value);
		}

		public static bool IsValidXmlNameNonStart(this char value)
		{
			return XmlConvert.IsNCNameChar(value);
		}

		public static T[] GetCustomAttributes<T>(this Type type) where T : Attribute
		{
			return GetCustomAttributes<T>(type, true);
		}

		public static T[] GetCustomAttributes<T>(this Type type, bool inherit) where T : Attribute
		{
			// The cast holds because this overload of GetCustomAttributes returns an array of the
			// requested attribute type.
			return (T[])type.GetCustomAttributes(typeof(T), inherit);
		}

		/// <summary>
		/// Sets the wait handle (an EventWaitHandle).
		/// </summary>
		public static bool Set(this WaitHandle waitHandle)
		{
			// Any other kind of wait handle, such as a Mutex, makes the cast throw
			// InvalidCastException.
			return ((EventWaitHandle)waitHandle).Set();
		}

		public static void CastAsyncState<T1, T2>(this IAsyncResult ar, out T1 value1, out T2 value2)
		{
			// AsyncState must be an object[] holding the values in parameter order; a shorter
			// array throws IndexOutOfRangeException.
			var state = (object[])ar.AsyncState;
			value1 = (T1)state[0];
			value2 = (T2)state[1];
		}

		public static void CastAsyncState<T1, T2, T3, T4>(this IAsyncResult ar, out T1 value1, out T2 value2, out T3 value3, out T4 value4)
		{
			var state = (object[])ar.AsyncState;
			value1 = (T1)state[0];
			value2 = (T2)state[1];
			value3 = (T3)state[2];
			value4 = (T4)state[3];
		}

		public static TDelegate Cast<TDelegate>(this Delegate source) where TDelegate : class
		{
			// A direct conversion is tried first. The only fallback wraps the delegate in a
			// Func<object> that calls DynamicInvoke with no arguments; for example, a Func<int>
			// cannot be converted to Func<object> directly, so it is wrapped and its int comes
			// back boxed.
			var result = source as TDelegate;
			if (result == null && typeof(TDelegate) == typeof(Func<object>))
				result = (TDelegate)(object)new Func<object>(() => source.DynamicInvoke());
			if (result == null)
				throw new InvalidCastException(string.Format("Cannot cast {0} to {1}", source.GetType(), typeof(TDelegate)));
			return result;
		}
	}
}
