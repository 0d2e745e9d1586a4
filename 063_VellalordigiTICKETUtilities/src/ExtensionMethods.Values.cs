using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Windows.Input;
using Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters;
using Vellalor.digiTICKET.Utilities.Cryptography;

namespace Vellalor.digiTICKET.Utilities
{
	public static partial class ExtensionMethods
	{
		public static string FormatInvariant(this string format, params object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, format, args);
		}

		/// <summary>The word with an "s" added unless the count is one.</summary>
		public static string Pluralize(this string word, int count)
		{
			return count == 1 ? word : word + "s";
		}

		/// <summary>Each word capitalised, the rest lower case ("AT OR NEAR" gives "At Or Near").</summary>
		public static string ToProper(this string value)
		{
			return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value.ToLower(CultureInfo.CurrentCulture));
		}

		public static DateTime RoundToSecond(this DateTime value)
		{
			var ticks = (value.Ticks + TimeSpan.TicksPerSecond / 2) / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond;
			return new DateTime(ticks, value.Kind);
		}

		/// <summary>Moves the date by a number of weekdays, skipping Saturdays and Sundays.</summary>
		public static DateTime AddWorkdays(this DateTime value, int days)
		{
			var step = days < 0 ? -1 : 1;
			for (var remaining = Math.Abs(days); remaining > 0;)
			{
				value = value.AddDays(step);
				if (value.DayOfWeek != DayOfWeek.Saturday && value.DayOfWeek != DayOfWeek.Sunday)
					remaining--;
			}
			return value;
		}

		public static FileInfo GetFile(this DirectoryInfo directory, string fileName)
		{
			return new FileInfo(Path.Combine(directory.FullName, fileName));
		}

		/// <summary>Moves the file into the directory, replacing a file of the same name when asked to.</summary>
		public static void MoveTo(this FileInfo file, DirectoryInfo directory, bool overwrite)
		{
			var destination = directory.GetFile(file.Name);
			if (overwrite && destination.Exists)
				destination.Delete();
			file.MoveTo(destination.FullName);
		}

		public static FileInfo CopyTo(this FileInfo file, FileInfo destination, bool overwrite)
		{
			return file.CopyTo(destination.FullName, overwrite);
		}

		/// <summary>The stream's content from its current position, decoded as text.</summary>
		public static string ToString(this Stream stream, Encoding encoding)
		{
			using (var reader = new StreamReader(stream, encoding, false, 1024, true))
				return reader.ReadToEnd();
		}

		public static byte[] Read(this FileInfo file)
		{
			return File.ReadAllBytes(file.FullName);
		}

		/// <summary>The bytes with every run that encodes <paramref name="oldValue"/> replaced by <paramref name="newValue"/>.</summary>
		public static byte[] Replace(this byte[] value, string oldValue, string newValue, Encoding encoding)
		{
			var oldBytes = encoding.GetBytes(oldValue);
			var newBytes = encoding.GetBytes(newValue);
			var result = new System.Collections.Generic.List<byte>(value.Length);
			for (var i = 0; i < value.Length;)
			{
				if (oldBytes.Length > 0 && i + oldBytes.Length <= value.Length && value.Skip(i).Take(oldBytes.Length).SequenceEqual(oldBytes))
				{
					result.AddRange(newBytes);
					i += oldBytes.Length;
				}
				else
					result.Add(value[i++]);
			}
			return result.ToArray();
		}

		public static T ReadSerialized<T>(this Stream stream)
		{
			return BinaryTypeFormatter<T>.Default.Read(stream);
		}

		public static object ReadSerialized(this Stream stream, IBinaryTypeFormatter formatter)
		{
			return formatter.Read(stream);
		}

		public static void WriteSerialized<T>(this Stream stream, T value)
		{
			BinaryTypeFormatter<T>.Default.Write(value, stream);
		}

		public static void WriteSerialized(this Stream stream, IBinaryTypeFormatter formatter, object value)
		{
			formatter.Write(value, stream);
		}

		/// <summary>Reads a value written by WriteSerializedEncrypted: its encrypted length, then its encrypted bytes.</summary>
		public static object ReadSerializedEncrypted(this Stream stream, IBinaryTypeFormatter formatter, string userName, string password)
		{
			var length = stream.ReadSerialized<int>();
			var buffer = new byte[length];
			if (stream.Read(buffer, 0, length) != length)
				throw new EndOfStreamException();
			var bytes = AesHelper.Decrypt(userName, password, buffer);
			int bytesRead;
			return formatter.Read(bytes, 0, bytes.Length, out bytesRead);
		}

		public static void WriteSerializedEncrypted(this Stream stream, IBinaryTypeFormatter formatter, object value, string userName, string password)
		{
			var bytes = AesHelper.Encrypt(userName, password, formatter.ToBytes(value));
			stream.WriteSerialized(bytes.Length);
			stream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>Transforms the whole input as a final block into the output buffer; returns the bytes written.</summary>
		public static int Transform(this ICryptoTransform transform, byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, int outputCount)
		{
			var result = transform.TransformFinalBlock(input, inputOffset, inputCount);
			if (result.Length > outputCount)
				throw new ArgumentException("Output buffer too small", "output");
			Buffer.BlockCopy(result, 0, output, outputOffset, result.Length);
			return result.Length;
		}

		/// <summary>Transforms the input from its current position to the end into the output, which stays open.</summary>
		public static void Transform(this ICryptoTransform transform, Stream input, Stream output)
		{
			var cryptoStream = new CryptoStream(output, transform, CryptoStreamMode.Write);
			input.CopyTo(cryptoStream);
			cryptoStream.FlushFinalBlock();
		}

		/// <summary>
		/// Reads what the device sends until nothing more arrives within the timeout; true when
		/// anything was read.
		/// </summary>
		public static bool TryReadAll(this Stream stream, TimeSpan timeout, out byte[] buffer)
		{
			var result = new MemoryStream();
			var chunk = new byte[256];
			if (stream.CanTimeout)
				stream.ReadTimeout = (int)timeout.TotalMilliseconds;
			try
			{
				int count;
				while ((count = stream.Read(chunk, 0, chunk.Length)) > 0)
				{
					result.Write(chunk, 0, count);
					if (!stream.CanTimeout) break;
				}
			}
			catch (Exception e) when (e is TimeoutException || e is IOException)
			{
			}
			buffer = result.ToArray();
			return buffer.Length > 0;
		}

		public static bool TryConvertTo(this TypeConverter converter, object value, Type destinationType, out object result)
		{
			try
			{
				result = converter.ConvertTo(value, destinationType);
				return true;
			}
			catch (Exception e) when (e is NotSupportedException || e is FormatException || e is InvalidCastException || e is ArgumentException)
			{
				result = null;
				return false;
			}
		}

		/// <summary>Executes the command when it can execute; returns whether it did.</summary>
		public static bool TryExecute(this ICommand command, object parameter)
		{
			if (!command.CanExecute(parameter))
				return false;
			command.Execute(parameter);
			return true;
		}

		public static T SetDock<T>(this T control, DockStyle dock) where T : Control
		{
			control.Dock = dock;
			return control;
		}

		public static T CastAsyncState<T>(this IAsyncResult ar)
		{
			return (T)ar.AsyncState;
		}

		public static void DisposeIfNotNull(this IDisposable value)
		{
			if (value != null) value.Dispose();
		}
	}
}
