using System;
using System.IO;
using System.Runtime.Serialization;
using Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters;
using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.digiTICKET.Utilities.Converters
{
	/// <summary>
	/// .Net's System.Runtime.Serialization.Formatters.Binary.BinaryFormatter has a number of significant short-comings, most notably
	/// the requirement that all types being serialized be tagged with the Serializable attribute. I could not find a way to deserialize
	/// a stream created by the BinaryFormatter without the Serializable attribute even when using ISerializable surrogate formatters.
	/// The intent of this class is to provide a binary serialization that is not subject to these limitations.
	/// </summary>
	public class digiBinaryFormatter : IFormatter
	{

		#region Constructors.

		/// <summary>
		/// Constructs a formatter without any serialization types.
		/// </summary>
		public digiBinaryFormatter()
		{
		}

		/// <summary>
		/// Constructs a formatter that assumes a single object to serialize/deserialice of a particular System.Type.
		/// </summary>
		/// <param name="serializationType">The System.Type that this formatter will be deserializing.</param>
		public digiBinaryFormatter(Type serializationType)
		{
			if (serializationType == null)
				throw new ArgumentNullException("serializationType");

			// Every Serialize and Deserialize call on the instance relies on this array; the
			// parameterless constructor leaves it null, so those calls fail until types are
			// supplied some other way.
			this._SerializationTypes = new Type[] { serializationType };
		}

		/// <summary>
		/// Constructs a formatter that assumes a list of objects to serialize/deserialize, in the order specified.
		/// </summary>
		/// <param name="serializationTypes">The list of System.Type that this formatter will be serializing/deserializing.</param>
		public digiBinaryFormatter(Type[] serializationTypes)
		{
			if (serializationTypes == null)
				throw new ArgumentNullException("serializationTypes");
			if (serializationTypes.Length == 0)
				throw new ArgumentEmptyException("serializationTypes");

			// The caller's array is kept by reference, so later changes to it change what this
			// formatter reads and writes.
			this._SerializationTypes = serializationTypes;
		}

		#endregion

		/// <summary>
		/// The list of types that we will be serializing or deserializing.
		/// </summary>
		private Type[] _SerializationTypes;

		#region IFormatter Members

		/// <summary>
		/// Deserializes the objects.
		/// </summary>
		/// <param name="serializationStream">The stream to read from.</param>
		/// <returns>An array of objects</returns>
		public Object Deserialize(Stream serializationStream)
		{
			if (serializationStream == null)
				throw new ArgumentNullException("serializationStream");

			Object[] result;

			if (!TryRead(serializationStream, this._SerializationTypes, out result))
				throw new FormatException();

			// A formatter built for one type returns the bare object rather than a one-element
			// array, mirroring how Serialize accepts a non-array graph in that case.
			return (this._SerializationTypes.Length == 1 ? result[0] : result);
		}

		/// <summary>
		/// Serializes and array of objects and writes them to the supplied stream.
		/// </summary>
		/// <param name="serializationStream">The stream to write results of the serialization to.</param>
		/// <param name="graph">An array of objects to serialize.</param>
		public void Serialize(Stream serializationStream, Object graph)
		{
			if (serializationStream == null)
				throw new ArgumentNullException("serializationStream");
			if (graph == null)
				throw new ArgumentNullException("graph");

			// With a single type, a non-array graph is written as that one value. An array graph
			// is always treated as one element per type, so a single type whose value is itself an
			// array must be wrapped in an outer one-element array.
			if (this._SerializationTypes.Length == 1 && !graph.GetType().IsArray)
			{
				digiBinaryFormatter.Write(graph, this._SerializationTypes[0], serializationStream);
			}
			else if (graph.GetType().IsArray)
			{
				Array arr = (Array) graph;
				if (arr.Length != this._SerializationTypes.Length) 
					throw new ArgumentOutOfRangeException("graph", "Incorrect number of elements in array");

				digiBinaryFormatter.Write(arr, this._SerializationTypes, serializationStream);
			}
		}

		/// <summary>
		/// The surrogate selector. It is stored but not used by this formatter.
		/// </summary>
		public ISurrogateSelector SurrogateSelector
		{
			get { return this.ss; }
			set { this.ss = value; }
		}
		private ISurrogateSelector ss;

		/// <summary>
		/// The serialization binder. It is stored but not used by this formatter.
		/// </summary>
		public SerializationBinder Binder
		{
			get { return this.sb; }
			set { this.sb = value; }
		}
		private SerializationBinder sb;

		/// <summary>
		/// Currently unused.
		/// </summary>
		public StreamingContext Context
		{
			get { return this.sc; }
			set { this.sc = value; }
		}
		private StreamingContext sc;

		#endregion

		#region Data serialize/deserialize methods.

		#region Instance methods

		/// <summary>
		/// Deserializes the objects.
		/// </summary>
		/// <param name="buffer">An array of bytes to read from.</param>
		/// <param name="offset">The offset in the byte array to start deserializing from.</param>
		/// <param name="count">The maximum number of bytes to read to deserialize the object.</param>
		/// <param name="bytesRead">An output paramater; returns the number of bytes read from the byte buffer.</param>
		/// <returns>An array of objects</returns>
		public object Deserialize(byte[] buffer, int offset, int count, out int bytesRead)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");

			int bufferLength = buffer.Length;
			if (offset < 0 || offset >= bufferLength)
				throw new ArgumentOutOfRangeException("offset");
			// Offset must fall inside the buffer, so an empty buffer is always rejected even when
			// count is zero. For a 10-byte buffer, offset 4 allows count up to 6.
			if (count < 0 || offset + count > bufferLength)
				throw new ArgumentOutOfRangeException("count");

			Object[] result;
			// On failure the bytes already consumed are lost, because FormatException replaces the
			// partial bytesRead.
			if (!TryRead(buffer, offset, count, this._SerializationTypes, out bytesRead, out result))
				throw new FormatException();

			return (this._SerializationTypes.Length == 1 ? result[0] : result);
		}

		/// <summary>
		/// Serializes the objects and writes them to the provided buffer.
		/// </summary>
		/// <param name="buffer">An array of bytes to write to.</param>
		/// <param name="offset">The offset of the buffer to write the serialized data to.</param>
		/// <param name="count">The maximum number of bytes to write to the buffer.</param>
		/// <param name="graph">The object(s) to serialize.</param>
		/// <returns>The number of bytes serialized and written to the buffer.</returns>
		public int Serialize(byte[] buffer, int offset, int count, object graph)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");

			int bufferLength = buffer.Length;
			if (offset < 0 || offset >= bufferLength)
				throw new ArgumentOutOfRangeException("offset");
			if (count < 0 || offset + count > bufferLength)
				throw new ArgumentOutOfRangeException("count");
			if (graph == null)
				throw new ArgumentNullException("graph");

			int bytesWritten;

			// Unlike the stream overload, a non-array graph with several types throws instead of
			// silently writing nothing.
			if (this._SerializationTypes.Length == 1 && !graph.GetType().IsArray)
			{
				bytesWritten = digiBinaryFormatter.Write(graph, this._SerializationTypes[0], buffer, offset, count);
			}
			else if (graph.GetType().IsArray)
			{
				Array arr = (Array) graph;
				if (arr.Length != this._SerializationTypes.Length)
					throw new ArgumentOutOfRangeException("graph", "Incorrect number of elements in array");

				bytesWritten = digiBinaryFormatter.Write(arr, this._SerializationTypes, buffer, offset, count);
			}
			else
			{
				throw new NotSupportedException();
			}

			return bytesWritten;
		}

		#endregion

		#region Static methods.

		/// <summary>
		/// Deserializes the objects.
		/// </summary>
		/// <param name="serializationStream">A stream to read from.</param>
		/// <param name="serializationTypes">An array of System.Type describing the types of the objects being deserialized.</param>
		/// <returns>An array of objects deserialized from the stream.</returns>
		public static object[] Deserialize(Stream serializationStream, Type[] serializationTypes)
		{
			if (serializationStream == null)
				throw new ArgumentNullException("serializationStream");
			if (serializationTypes == null)
				throw new ArgumentNullException("serializationTypes");
			if (serializationTypes.Length == 0)
				throw new ArgumentEmptyException("serializationTypes");

			Object[] result;
			if (!TryRead(serializationStream, serializationTypes, out result))
				throw new FormatException();

			return result;
		}

		/// <summary>
		/// Deserializes the objects.
		/// </summary>
		/// <param name="buffer">An array of bytes to read from.</param>
		/// <param name="offset">The offset in the byte array to start deserializing from.</param>
		/// <param name="count">The maximum number of bytes to read to deserialize the object.</param>
		/// <param name="serializationTypes">An array of System.Type describing the types of the objects being deserialized.</param>
		/// <param name="bytesRead">An output paramater; returns the number of bytes read from the byte buffer.</param>
		/// <returns>An array of objects deserialized from the buffer.</returns>
		public static object[] Deserialize(byte[] buffer, int offset, int count, Type[] serializationTypes, out int bytesRead)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");

			int bufferLength = buffer.Length;
			if (offset < 0 || offset >= bufferLength)
				throw new ArgumentOutOfRangeException("offset");
			if (count < 0 || offset + count > bufferLength)
				throw new ArgumentOutOfRangeException("count");

			if (serializationTypes == null)
				throw new ArgumentNullException("serializationTypes");
			if (serializationTypes.Length == 0)
				throw new ArgumentEmptyException("serializationTypes");

			Object[] result;
			if (!TryRead(buffer, offset, count, serializationTypes, out bytesRead, out result))
				throw new FormatException();

			return result;
		}

		/// <summary>
		/// Serializes and array of objects and writes them to the supplied stream.
		/// </summary>
		/// <param name="serializationStream">The stream to write results of the serialization to.</param>
		/// <param name="serializationTypes">An array of types that describe the types of the objects being serialized.</param>
		/// <param name="graph">An array of objects to serialize.</param>
		public static void Serialize(Stream serializationStream, Type[] serializationTypes, Object[] graph)
		{
			if (serializationStream == null)
				throw new ArgumentNullException("serializationStream");
			if (serializationTypes == null)
				throw new ArgumentNullException("serializationTypes");
			if (graph == null)
				throw new ArgumentNullException("graph");

			// The types array may be empty here, unlike the buffer overload; with an empty graph
			// as well, nothing is written.
			if (graph.Length != serializationTypes.Length)
				throw new ArgumentOutOfRangeException("graph", "Incorrect number of elements in array");

			digiBinaryFormatter.Write((Array) graph, serializationTypes, serializationStream);
		}

		/// <summary>
		/// Serializes the objects and writes them to the provided buffer.
		/// </summary>
		/// <param name="buffer">An array of bytes to write to.</param>
		/// <param name="offset">The offset of the buffer to write the serialized data to.</param>
		/// <param name="count">The maximum number of bytes to write to the buffer.</param>
		/// <param name="serializationTypes">An array of types describing the serialization types of the objects being serialized.</param>
		/// <param name="graph">The object(s) to serialize.</param>
		/// <returns>The number of bytes serialized and written to the buffer.</returns>
		public static int Serialize(byte[] buffer, int offset, int count, Type[] serializationTypes, Object[] graph)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");

			int bufferLength = buffer.Length;
			if (offset < 0 || offset >= bufferLength)
				throw new ArgumentOutOfRangeException("offset");
			if (count < 0 || offset + count > bufferLength)
				throw new ArgumentOutOfRangeException("count");

			if (serializationTypes == null)
				throw new ArgumentNullException("serializationTypes");
			if (serializationTypes.Length == 0)
				throw new ArgumentEmptyException("serializationTypes");
			if (graph == null)
				throw new ArgumentNullException("graph");
			if (graph.Length != serializationTypes.Length)
				throw new ArgumentOutOfRangeException("graph", "Incorrect number of elements in array");

			return digiBinaryFormatter.Write((Array) graph, serializationTypes, buffer, offset, count);
		}

		#endregion

		#region Stream-related methods.

		/// <summary>
		/// The underlying deserialization routine.
		/// </summary>
		/// <param name="serializationStream">The stream to read from.</param>
		/// <param name="types">The serialization types of the objects to deserialize.</param>
		/// <param name="result">An array of the objects that are deserialized.</param>
		/// <returns>True if successful, false otherwise.</returns>
		private static bool TryRead(Stream serializationStream, Type[] types, out Object[] result)
		{
			bool success = true;
			// Values are read strictly in type order, since the encoding carries no type tags; the
			// order must match the one used to write.
			result = new Object[types.Length];

			for (int idx = 0; idx < types.Length; idx++)
			{
				// Stops at the first type with no formatter or converter, leaving later slots
				// null; earlier values have already consumed stream bytes.
				if (!digiBinaryFormatter.TryRead(serializationStream, types[idx], out result[idx]))
				{
					success = false;
					break;
				}
			}

			return success;
		}

		/// <summary>
		/// The underlying byte[] deserialization routine.
		/// </summary>
		/// <param name="buffer">The buffer to read from.</param>
		/// <param name="offset">The offset to start deserializing from.</param>
		/// <param name="count">The maximum number of bytes to read from.</param>
		/// <param name="types">The serialization types of the objects to deserialize.</param>
		/// <param name="bytesRead">An output parameter, the number of bytes read by the deserialization process.</param>
		/// <param name="result">An array of the objects that are deserialized.</param>
		/// <returns>True if successful, false otherwise.</returns>
		private static bool TryRead(byte[] buffer, int offset, int count, Type[] types, out int bytesRead, out Object[] result)
		{
			bool success = true;
			bytesRead = 0;
			result = new Object[types.Length];

			for (int idx = 0; idx < types.Length; idx++)
			{
				int currentBytesRead;
				// Each value starts where the previous one ended. For example, with 10 bytes
				// available and a first value of 4 bytes, the second read gets offset+4 and 6
				// bytes.
				if (!digiBinaryFormatter.TryRead(buffer, offset + bytesRead, count - bytesRead, types[idx], out currentBytesRead, out result[idx]))
				{
					success = false;
					break;
				}

				bytesRead = bytesRead + currentBytesRead;
			}

			return success;
		}

		/// <summary>
		/// The underlying deserialization routine.
		/// </summary>
		/// <param name="serializationStream">The stream to read from.</param>
		/// <param name="type">The serialization type of the object to deserialize.</param>
		/// <param name="result">An output parameter, the object that has been deserialized.</param>
		/// <returns>True if successful, false otherwise.</returns>
		private static bool TryRead(Stream serializationStream, Type type, out Object result)
		{
			bool success = false;
			result = null;

			if (type != null && serializationStream != null)
			{
				IBinaryTypeFormatter formatter;
				System.ComponentModel.TypeConverter converter;

				// Lookup order matters: a dedicated binary formatter wins over a TypeConverter,
				// and the write side uses the same order so both ends agree on the encoding.
				if (BinaryTypeFormatter.TryGetDefault(type, out formatter))
				{
					result = formatter.Read(serializationStream);
					success = true;
				}
				else if (SystemTypeConverter.TryGetDefault(type, out converter))
				{
					// Types without a binary formatter travel as their TypeConverter string form,
					// encoded with the string formatter.
					result = converter.ConvertFromString(BinaryTypeFormatter<string>.Default.Read(serializationStream));
					success = true;
				}
			}

			return success;
		}

		/// <summary>
		/// The underlying byte[] deserialization routine.
		/// </summary>
		/// <param name="buffer">The buffer to read from.</param>
		/// <param name="offset">The offset to start deserializing from.</param>
		/// <param name="count">The maximum number of bytes to read from.</param>
		/// <param name="type">The serialization type of the object to deserialize.</param>
		/// <param name="bytesRead">An output parameter, the number of bytes read by the deserialization process.</param>
		/// <param name="result">An output parameter, the object that has been deserialized.</param>
		/// <returns>True if successful, false otherwise.</returns>
		private static bool TryRead(byte[] buffer, int offset, int count, Type type, out int bytesRead, out Object result)
		{
			bool success = false;
			// Stays -1 when no formatter or converter is found; callers only add it after a
			// successful read.
			bytesRead = -1;
			result = null;

			// Out-of-range arguments give a false result instead of an exception, which the public
			// callers turn into FormatException.
			if (type != null && buffer != null && offset >= 0 && count >= 0 && offset + count <= buffer.Length)
			{
				IBinaryTypeFormatter formatter;
				System.ComponentModel.TypeConverter converter;

				if (BinaryTypeFormatter.TryGetDefault(type, out formatter))
				{
					result = formatter.Read(buffer, offset, count, out bytesRead);
					success = true;
				}
				else if (SystemTypeConverter.TryGetDefault(type, out converter))
				{
					result = converter.ConvertFromString(BinaryTypeFormatter<string>.Default.Read(buffer, offset, count, out bytesRead));
					success = true;
				}
			}

			return success;
		}

		/// <summary>
		/// The underlying serialization routine.
		/// </summary>
		/// <param name="values">An array containing the objects to serialize.</param>
		/// <param name="types">An array containing the serialization types of the objects to serialize.</param>
		/// <param name="serializationStream">The stream to write the serialized object to.</param>
		private static void Write(Array values, Type[] types, Stream serializationStream)
		{
			// The loop is driven by the types array; callers check that the values array has the
			// same length first.
			int arrayLength = types.Length;
			for (int idx = 0; idx < arrayLength; idx++)
			{
				digiBinaryFormatter.Write(values.GetValue(idx), types[idx], serializationStream);
			}
		}

		/// <summary>
		/// The underlying serialization routine.
		/// </summary>
		/// <param name="values">An array containing the objects to serialize.</param>
		/// <param name="types">An array containing the serialization types of the objects to serialize.</param>
		/// <param name="buffer">The byte[] buffer to write the serialized object to.</param>
		/// <param name="offset">The offset of the buffer to write the serialized data to.</param>
		/// <param name="count">The maximum number of bytes to write to the buffer.</param>
		/// <returns>The number of bytes written to the buffer.</returns>
		private static int Write(Array values, Type[] types, byte[] buffer, int offset, int count)
		{
			int result = 0;
			int arrayLength = types.Length;

			for (int idx = 0; idx < arrayLength; idx++)
			{
				// The remaining capacity shrinks with each value, so a later value is limited to
				// what earlier ones left unused.
				result = result + digiBinaryFormatter.Write(values.GetValue(idx), types[idx], buffer, offset + result, count - result);
			}

			return result;
		}

		/// <summary>
		/// The underlying serialization routine.
		/// </summary>
		/// <param name="value">The object to serialize.</param>
		/// <param name="type">The serialization type of the object to serialize.</param>
		/// <param name="serializationStream">The stream to write the serialized object to.</param>
		private static void Write(Object value, Type type, Stream serializationStream)
		{
			IBinaryTypeFormatter formatter;
			System.ComponentModel.TypeConverter converter;

			if (BinaryTypeFormatter.TryGetDefault(type, out formatter))
			{
				formatter.Write(value, serializationStream);
			}
			else if (SystemTypeConverter.TryGetDefault(type, out converter))
			{
				BinaryTypeFormatter<string>.Default.Write(converter.ConvertToString(value), serializationStream);
			}
			else
			{
				// An unsupported type throws here on write, while the read side reports false
				// instead.
				throw new ArgumentOutOfRangeException("type");
			}
		}

		/// <summary>
		/// The underlying serialization routine.
		/// </summary>
		/// <param name="value">The object to serialize.</param>
		/// <param name="type">The serialization type of the object to serialize.</param>
		/// <param name="buffer">The byte[] buffer to write the serialized object to.</param>
		/// <param name="offset">The offset of the buffer to write the serialized data to.</param>
		/// <param name="count">The maximum number of bytes to write to the buffer.</param>
		/// <returns>The number of bytes written to the buffer.</returns>
		private static int Write(Object value, Type type, byte[] buffer, int offset, int count)
		{
			IBinaryTypeFormatter formatter;
			System.ComponentModel.TypeConverter converter;
			int result;

			if (BinaryTypeFormatter.TryGetDefault(type, out formatter))
			{
				result = formatter.Write(value, buffer, offset, count);
			}
			else if (SystemTypeConverter.TryGetDefault(type, out converter))
			{
				result = BinaryTypeFormatter<string>.Default.Write(converter.ConvertToString(value), buffer, offset, count);
			}
			else
			{
				throw new ArgumentOutOfRangeException("type");
			}

			return result;
		}

		#endregion

		#endregion
	}
}
