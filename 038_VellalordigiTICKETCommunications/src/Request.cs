/*
 * Holds one request as a type, a list of XML-convertible items and a string header dictionary, and
 * converts it to and from XML as three named elements. Reading sends each element to
 * SetValueFromXml by name. UtilityOption stores its value in Header under its own key rather than
 * in a field. ToString builds a short log line that hides two header keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;

using StringCollection = System.Collections.ObjectModel.Collection<string>;

namespace Vellalor.digiTICKET.Communications
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506",
		Justification = "Maintainability does not apply to generated code.")]
	internal sealed class Request : IXmlConvertible
	{
		public Request()
		{
			// The header is created here so that ToString and UtilityOption can use it on a new
			// instance before any XML is read.
			Header = new XmlConvertibleDictionary();
		}

		void IXmlConvertible.WriteXml(XmlWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");

			// The cast to Enum makes the call pick the AddItem overload that takes enum values.
			writer.AddItem(REQUEST_TYPE, (Enum)RequestType);
			writer.AddItem(REQUEST_LIST, RequestList, false);
			writer.AddItem(HEADER, Header);
		}

		void IXmlConvertible.ReadXml(XmlReader reader)
		{
			// Each child element is passed to SetValueFromXml, which chooses what to set by the
			// element's name.
			reader.ReadXml(SetValueFromXml);
		}

		private void SetValueFromXml(XmlReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException("reader");

			switch (reader.Name)
			{
				case HEADER:
					Header = reader.ReadElementContentAsDictionary();
					break;
				case REQUEST_TYPE:
					RequestType = reader.ReadElementContentAsEnum<RequestType>();
					break;
				case REQUEST_LIST:
					// Items are read with IXmlConvertible as the base type and no extra known
					// types. Cast then gives a lazily converted sequence.
					RequestList = reader.ReadElementContentAsEnumerable(typeof(IXmlConvertible), new Type[0]).Cast<IXmlConvertible>();
					break;
				default:
					// Any element name other than the three constants throws rather than being
					// skipped.
					throw XmlReaderExtends.CreateUnexpectedElementException(reader);
			}	// End switch
		}

		private static readonly string[] _SuppressDisplayHeaderKeys = new[] { UTILITY_OPTION_KEY, "Password" };
		public override string ToString()
		{
			var displayString = new StringBuilder();
			displayString.Append(RequestType);
			switch (RequestType)
			{
				case RequestType.Select:
					if (RequestList != null && RequestList.Any())
					{
						var listItems = RequestList.Select(FormatRequestItem).ToArray();
						displayString.AppendFormat("({0})", string.Join(", ", listItems));
					}
					break;
				case RequestType.Utility:
					displayString.AppendFormat("({0})", UtilityOption);
					break;
			}	// End switch
			var headerItems = Header.Where(x => !_SuppressDisplayHeaderKeys.Contains(x.Key, StringComparer.OrdinalIgnoreCase))
				.Select(x => string.Format(CultureInfo.InvariantCulture, "{0}={1}", x.Key, x.Value)).ToArray();
			if (headerItems.Length > 0)
				displayString.AppendFormat(" {{{0}}}", string.Join(", ", headerItems));

			// Example: a Select request with one item named "abc" and header User=x gives
			// "Select(Item[\"abc\"]) {User=x}", cut to 80 characters.
			return displayString.ToString().TrimWithEllipses(80);
		}

		/// <summary>
		/// Uses the item's SelectFilter property, falls back to Name when that is empty, and shows
		/// the type name alone when both are missing.
		/// </summary>
		private static string FormatRequestItem(IXmlConvertible value)
		{
			var itemType = value.GetType();
			var itemName = itemType.Name;
			var itemValue = default(string);
			object propertyValue;
			if (itemType.TryGetPropertyValue("SelectFilter", value, null, out propertyValue))
				itemValue = propertyValue != null ? propertyValue.ToString() : null;
			if (string.IsNullOrEmpty(itemValue))
			{
				string propertyStringValue;
				if (itemType.TryGetPropertyValue("Name", value, null, out propertyStringValue))
					itemValue = propertyStringValue;
			}	// End if
			if (!string.IsNullOrEmpty(itemValue))
				itemName += string.Format(CultureInfo.InvariantCulture, "[\"{0}\"]", itemValue);
			return itemName;
		}

		public RequestType RequestType { get; set; }

		public IEnumerable<IXmlConvertible> RequestList { get; set; }

		// IMPLEMENTATION NOTE: The collection is guaranteed to be created by the constructor;
		// the property returns as IDictionary<string, string> to make it more accessible.
		public IDictionary<string, string> Header { get; private set; }

		public string UtilityOption
		{
			get
			{
				string value;
				// When the key is absent, TryGetValue leaves value null, so the getter returns
				// null.
				Header.TryGetValue(UTILITY_OPTION_KEY, out value);
				return value;
			}	// get
			set
			{
				// A null or empty value removes the key, so reading it back gives null.
				if (!string.IsNullOrEmpty(value))
				{
					if (Header.ContainsKey(UTILITY_OPTION_KEY))
						Header[UTILITY_OPTION_KEY] = value;
					else
						Header.Add(UTILITY_OPTION_KEY, value);
				}	// End if
				else
					Header.Remove(UTILITY_OPTION_KEY);
			}	// set
		}

		private const string HEADER = "Header";
		private const string REQUEST_LIST = "RequestList";
		private const string REQUEST_TYPE = "RequestType";
		private const string UTILITY_OPTION_KEY = "UtilityOption";
	}	// class Request
}
