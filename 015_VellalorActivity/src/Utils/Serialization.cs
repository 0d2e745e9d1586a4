/*
 * Copies and restores objects with BinaryFormatter. Serialize turns a value into a byte array, the
 * Deserialize overloads rebuild an object from bytes or a stream, and Clone chains the two to get
 * a deep copy of a serializable object graph.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Vellalor.Activity.Utils
{
	public class Serialization
	{
		public static Object Clone(Object value)
		{
			return Deserialize(Serialize(value));
		}


		public static byte[] Serialize(Object value)
		{
			// Null yields null rather than an empty array, and Deserialize rejects null, so
			// Clone(null) ends in ArgumentNullException.
			if (value == null)
			{
				return null;
			}
			using (var stream = new MemoryStream())
			{
				var formatter = new BinaryFormatter();
				formatter.Serialize(stream, value);
				return stream.ToArray();
			}
		}


		public static Object Deserialize(byte[] arrBytes)
		{
			if (arrBytes == null)
			{
				throw new ArgumentNullException("arrBytes");
			}
			Object obj;
			using (var memStream = new MemoryStream())
			{
				var binForm = new BinaryFormatter();
				memStream.Write(arrBytes, 0, arrBytes.Length);
				memStream.Seek(0, SeekOrigin.Begin);
				obj = binForm.Deserialize(memStream);
			}
			return obj;
		}


		public static Object Deserialize(Stream stream)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}
			// Rewinds first: the job reads its output once for logging before handing it on.
			if (stream.CanSeek)
			{
				stream.Seek(0, SeekOrigin.Begin);
			}
			return new BinaryFormatter().Deserialize(stream);
		}
	}
}
