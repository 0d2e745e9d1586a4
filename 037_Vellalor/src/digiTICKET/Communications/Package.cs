using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Communications
{
	/// <summary>
	/// What is posted to the server's request handler: who sends (user id, device name) and the Request.
	/// </summary>
	internal sealed class Package : IXmlConvertible
	{
		private const string USER_ID = "UserId";
		private const string DEVICE_NAME = "DeviceName";
		private const string REQUEST = "Request";

		public int? UserId { get; set; }

		public string DeviceName { get; set; }

		public Request Request { get; set; }

		public static bool TryCreate(int? userId, string deviceName, string utilityOption, IEnumerable<KeyValuePair<string, object>> options, out Package result)
		{
			return new PackageProvider().TryGetItem(userId, deviceName, utilityOption, options, out result);
		}

		public static bool TryCreate<T>(int? userId, string deviceName, RequestType requestType, IEnumerable<T> items, IEnumerable<KeyValuePair<string, object>> options, out Package result)
			where T : IXmlConvertible
		{
			return new PackageProvider<T>().TryGetItem(userId, deviceName, requestType, items, options, out result);
		}

		public void Serialize(Stream output)
		{
			Serialization.Serialize(this, output);
		}

		void IXmlConvertible.WriteXml(XmlWriter writer)
		{
			if (writer == null)
				throw new ArgumentNullException("writer");
			if (UserId.HasValue)
				writer.AddItem(USER_ID, UserId.Value);
			writer.AddItem(DEVICE_NAME, DeviceName);
			writer.AddItem(REQUEST, (IXmlConvertible)Request);
		}

		void IXmlConvertible.ReadXml(XmlReader reader)
		{
			reader.ReadXml(SetValueFromXml);
		}

		private void SetValueFromXml(XmlReader reader)
		{
			switch (reader.Name)
			{
				case USER_ID:
					UserId = reader.ReadElementContentAsInt();
					break;
				case DEVICE_NAME:
					DeviceName = reader.ReadElementContentAsString();
					break;
				case REQUEST:
					Request = reader.ReadElementContentAs<Request>();
					break;
				default:
					throw XmlReaderExtends.CreateUnexpectedElementException(reader);
			}
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}@{1} {2}", UserId, DeviceName, Request);
		}
	}
}
