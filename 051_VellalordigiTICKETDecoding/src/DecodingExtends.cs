using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding
{
	/// <summary>
	/// Helpers the decoders call on framework types. No part holds them; they are kept inside
	/// the decoding namespace, so copies added to the utilities later take no effect here.
	/// </summary>
	internal static class DecodingExtends
	{
		public static void Handle(this Exception exception)
		{
			ExceptionHandler.Handle(exception);
		}

		/// <summary>Whether a SQL Server datetime column can hold the value (1753 to 9999).</summary>
		public static bool IsValidSqlDate(this DateTime value)
		{
			return value >= SqlDateTime.MinValue.Value && value <= SqlDateTime.MaxValue.Value;
		}

		public static FileInfo GetFile(this DirectoryInfo directory, string fileName)
		{
			return new FileInfo(Path.Combine(directory.FullName, fileName));
		}

		public static byte[] Read(this FileInfo file)
		{
			return File.ReadAllBytes(file.FullName);
		}

		public static void Write(this FileInfo file, byte[] value)
		{
			File.WriteAllBytes(file.FullName, value);
		}

		public static IEnumerable<T> SelectMany<T>(this IEnumerable<IEnumerable<T>> source)
		{
			return source.SelectMany(x => x);
		}

		public static T[] SubArray<T>(this T[] source, int startIndex, int length)
		{
			var result = new T[length];
			Array.Copy(source, startIndex, result, 0, length);
			return result;
		}

		public static bool IsValidXml(this char value)
		{
			return XmlConvert.IsXmlChar(value);
		}

		public static System.Drawing.Image AsImage(this byte[] value)
		{
			return System.Drawing.Image.FromStream(new MemoryStream(value));
		}
	}
}
