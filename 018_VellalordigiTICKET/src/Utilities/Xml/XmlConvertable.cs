namespace Vellalor.digiTICKET.Utilities.Xml
{
	using System;
	using System.Linq;
	using System.Xml;

	/// <summary>
	/// Base class for digiTICKET objects that convert themselves to and from XML.
	/// </summary>
	// WARNING: XmlConvertable is not XmlSerializeable and thus XmlConvertable types must implement Equals and GetHashCode if the
	// type is going to be XmlSerialized.  XmlConvertable.Read/WriteXml is not guaranteed to write all data needed to uniquely identify
	// the object.
	public abstract class XmlConvertable : IXmlConvertable
	{
		private string _ObjectName;

		/// <summary>
		/// Writes the XML for the current IXmlConvertable object to an XmlWriter.
		/// The object must write a single XML element, including any child elements or atrribute as valid XML.
		/// </summary>
		/// <param name="writer"></param>
		/// <remarks>
		/// Helper function: <seealso cref="XmlWriterExtends"/>
		/// </remarks>
		protected abstract void WriteXml(XmlWriter writer); // friendly version of Vellalor.digiTICKET.Utilities.Xml.XmlConvertable.WriteXml

		/// <summary>
		/// To be overridden by implementation classes.  Must read in one XML element
		/// </summary>
		/// <param name="reader"></param>
		/// <remarks>
		/// Helper methods: <seealso cref="XmlReaderExtends"/>.
		/// </remarks>
		protected abstract void SetValueFromXml(XmlReader reader);

		/// <summary>
		/// Computed on first use and cached; only the obsolete error helpers read it.
		/// </summary>
		private string ObjectName
		{
			get
			{
				if (this._ObjectName == null)
				{
					this._ObjectName = Serialization.GetTypeName(this.GetType());
				}
				return this._ObjectName;
			}
		}

		#region IXmlConvertable members

		/// <summary>
		/// Explicit implementation so the public interface call reaches the protected abstract
		/// writer.
		/// </summary>
		void IXmlConvertable.WriteXml(XmlWriter writer)
		{
			this.WriteXml(writer);
		}

		/// <summary>
		/// Reads the XML for object and it's properties from the XmlReader.
		/// </summary>
		/// <param name="reader"></param>
		/// <remarks>
		/// On entry, the Reader must be positioned on the object's opening element.
		/// On exit, the Reader must be positioned on the next node.
		/// The Object's properties are populated via SetValueFromXml().
		/// </remarks>
		public void ReadXml(XmlReader reader)
		{
			try
			{
				// Inside the try so that a null reader is still an ArgumentException, which the
				// general catch would otherwise see; the catch itself then dereferences the null
				// reader.
				if (reader == null)
					throw new ArgumentNullException("reader");

				// An empty element such as <X/> has no separate closing node, so only one Read is
				// needed to move past it.
				if (!reader.IsEmptyElement)
				{
					// read in the opening element
					reader.Read();

					// The loop stops on any non-element node, so each SetValueFromXml call must
					// advance the reader past one child element; a call that leaves the reader in
					// place loops forever.
					while (reader.NodeType == XmlNodeType.Element)
					{
						this.SetValueFromXml(reader);
					}

					// read in the closing element
					reader.Read();
				}
				else
				{
					reader.Read();
				}
			}
			catch (XmlException)
			{
				// XmlExceptions pass through unchanged so their own message and position survive.
				throw;
			}
			catch (Exception)
			{
				// Any non-XML failure, including one thrown by SetValueFromXml, is rethrown as an
				// unexpected-element error built from the reader's current position; the original
				// exception is not kept.
				throw reader.CreateUnexpectedElementException();
			}
		}

		#endregion

		// convenience method for derived types
		[Obsolete("use reader.CreateUnexpectedElementException()", true)]
		protected Exception GetInvalidXmlElementException(XmlReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");

			return GetInvalidXmlElementException(this.ObjectName, reader.Name);
		}

		/// <summary>
		/// Call delegate to set value from xml if the XmlReader isn't an empty element.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="setValueFromXmlDelegate"></param>
		/// <remarks>
		/// On Entry, the reader must be positioned at the node that started this Xml Element.
		/// On Exit, the reader is positioned after the end node.
		/// setValueFromXml delgate must read past one XmlNode.
		/// </remarks>
		[Obsolete("Use reader.ReadXml(Action<XmlReader>)", true)]
		public static void ReadXml(XmlReader reader, Action<XmlReader> setValueFromXmlDelegate)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");

			if (setValueFromXmlDelegate == null)
				throw new ArgumentNullException("setValueFromXmlDelegate");

			if (!reader.IsEmptyElement)
			{
				// read in the opening element
				reader.Read();

				// Same contract as the instance ReadXml: the delegate must consume one child
				// element per call or the loop never ends.
				while (reader.NodeType == XmlNodeType.Element)
				{
					setValueFromXmlDelegate(reader);
				}

				// read in the closing element
				reader.Read();
			}
			else
			{
				reader.Read();
			}
		}

		/// <summary>
		/// Constructs an XmlException for when setting a valueFromXml
		/// </summary>
		/// <param name="elementName"></param>
		/// <returns></returns>
		[Obsolete("use reader.CreateUnexpectedElementException()", true)]
		public static Exception GetInvalidXmlElementException(string elementName)
		{
			return GetInvalidXmlElementException(null, elementName);
		}

		/// <summary>
		/// Constructs an XmlException for when setting a valueFromXml
		/// </summary>
		/// <param name="objectName"></param>
		/// <param name="elementName"></param>
		/// <returns></returns>
		[Obsolete("use reader.CreateUnexpectedElementException()", true)]
		public static Exception GetInvalidXmlElementException(string objectName, string elementName)
		{
			return GetInvalidXmlElementException(objectName, elementName, null);
		}

		/// <summary>
		/// Constructs an XmlException for when setting a valueFromXml
		/// </summary>
		/// <param name="objectName"></param>
		/// <param name="elementName"></param>
		/// <param name="innterException"></param>
		/// <returns></returns>
		[Obsolete("use reader.CreateUnexpectedElementException()", true)]
		public static Exception GetInvalidXmlElementException(string objectName, string elementName, Exception innterException)
		{
			// With no object name the first placeholder is left out, giving e.g. Invalid Xml
			// Element "Foo"; otherwise Ticket.SetValueFromXml() - Invalid Xml Element "Foo".
			return new XmlException(
				string.Format(
					String.IsNullOrEmpty(objectName) ? "Invalid Xml Element \"{1}\"" : "{0}.SetValueFromXml() - Invalid Xml Element \"{1}\"",
					objectName,
					elementName), innterException);
		}
	}
} // end of namespace Vellalor.digiTICKET.Utilities.Xml
