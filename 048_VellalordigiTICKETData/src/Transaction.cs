/*
 * Pairs an optional XML-convertible result with an optional exception, for example the outcome
 * delivered as a ResultEventArgs<TextReader>. The reader constructor deserializes the text at
 * once, so Result holds the parsed object rather than the reader. The object round-trips through
 * XML as Result and Error elements, and exceptions are converted by ExceptionTypeConverter. It has
 * no usable primary key: the database-object key property throws on both get and set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Data
{
	public class Transaction : IDatabaseObject, IXmlConvertible
	{
		const string ERROR = @"Error";
		const string RESULT = @"Result";

		[CanBeNull]
		IXmlConvertible _Result;
		[CanBeNull]
		Exception _Error;

		[CanBeNull]
		public IXmlConvertible Result
		{
			get { return _Result; }
			// The setter is protected, so only this class and subclasses can replace Result after
			// construction.
			protected set { _Result = value; }
		}

		[CanBeNull]
		public Exception Error
		{
			get { return _Error; }
			set { _Error = value; }
		}

		public Transaction() { }

		public Transaction([CanBeNull] TextReader reader, [CanBeNull] Exception error) : this()
		{
			// A null reader leaves Result null; otherwise Result receives the deserialized object,
			// not the reader.
			Result = reader != null ? Serialization.Deserialize<IXmlConvertible>(reader) : null;
			Error = error;
		}

		public Transaction([CanBeNull] IXmlConvertible result, [CanBeNull] Exception error)
			: this()
		{
			Result = result;
			Error = error;
		}

		[NotNull]
		static TextReader GetReader([NotNull] ResultEventArgs<TextReader> value)
		{
			// These helpers run in the constructor initializer, so the null check happens before
			// the chained constructor reads the arguments.
			if (value == null)
				throw new ArgumentNullException("value");
			return value.Result;
		}

		[NotNull]
		static Exception GetError([NotNull] ResultEventArgs<TextReader> value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			return value.Error;
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
			Justification="TextReader value is saved to Result property.")]
		public Transaction([NotNull] ResultEventArgs<TextReader> result)
			: this(GetReader(result), GetError(result)) { }

		#region IXmlConvertible Members

		void IXmlConvertible.WriteXml(XmlWriter writer)
		{
			writer.AddItem(RESULT, Result);
			writer.AddItem(ERROR, Error, new ExceptionTypeConverter());
		}

		void IXmlConvertible.ReadXml(XmlReader reader)
		{
			reader.ReadXml(SetValueFromXml);
		}

		void SetValueFromXml([NotNull] XmlReader reader)
		{
			switch (reader.Name)
			{
				case RESULT:
					Result = reader.ReadElementContentAs<IXmlConvertible>();
					break;
				case ERROR:
					Error = reader.ReadElementContentAs<Exception>(new ExceptionTypeConverter());
					break;
				default:
					// Any element other than Result or Error aborts the read with an exception.
					throw reader.CreateUnexpectedElementException();
			}
		}

		#endregion

		#region IDatabaseObject Members

		object IDatabaseObject.PrimaryKeyValue
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		#endregion
	}
}
