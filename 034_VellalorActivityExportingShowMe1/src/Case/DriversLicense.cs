/*
 * Holds a driver license and writes it as a DriverLicense element without an ID of its own, nested
 * wherever the caller is writing.
 */
using System.Xml;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
	public class DriversLicense
	{
		public string State { get; set; }
		public string LicenseNumber { get; set; }
		public bool? CommercialDriversLicenseIndicator { get; set; }

		internal virtual void WriteDriversLicenseXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci)
		{
			writer.WriteStartElement("DriverLicense", "http://niem.gov/niem/niem-core/2.0");
			writer.WriteStartElement("DriverLicenseIdentification", "http://niem.gov/niem/niem-core/2.0");
			// Number and state are always written, as empty elements when null.
			writer.WriteElementString("IdentificationID", "http://niem.gov/niem/niem-core/2.0", this.LicenseNumber ?? "");
			writer.WriteElementString("IdentificationJurisdictionText", "http://niem.gov/niem/niem-core/2.0", this.State ?? "");
			writer.WriteEndElement(); // DriverLicenseIdentification
			// The commercial class is written as 'Y' or 'N', and only when the indicator is set.
			if (CommercialDriversLicenseIndicator != null)
				writer.WriteElementString("DriverLicenseCommercialClassText", "http://niem.gov/niem/niem-core/2.0", CommercialDriversLicenseIndicator.Value ? "Y" : "N");
			writer.WriteEndElement(); // DriverLicense
		}
	}
}
