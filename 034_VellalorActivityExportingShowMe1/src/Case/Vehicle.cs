/*
 * Holds a vehicle's description and its plate registration, and writes them as two separate XML
 * elements that each get an id from the XmlIDManager under their own key, 'Vehicle' and
 * 'ConveyanceRegistration', for the same object. WriteVehicleXml covers color, year, style, VIN,
 * make, model and actual weight, while WriteConveyanceRegistrationXml covers registered weight and
 * the plate number, state, expiration date and year. Each optional field is written only when
 * non-empty. Weights pass through as text with a fixed LBS unit, so the writer neither parses nor
 * checks them.
 */
using System;
using System.Xml;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
    public class Vehicle
    {
        public bool? IsOffendersVehicle { get; set; }
        public String VIN { get; set; }
        public String Year { get; set; }
        public String Make { get; set; }
        public String Model { get; set; }
        public String Color { get; set; }
        public String LicenseNumber { get; set; }
        public String LicenseState { get; set; }
        public DateTime? LicenseExpirationDate { get; set; }
        public string RegisteredWeight { get; set; }
        public string ActualWeight { get; set; }
        public string Style { get; set; }
        public string LicenseYear { get; set; }

        internal void WriteVehicleXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci)
        {
            writer.WriteStartElement("Vehicle", "http://www.courts.mo.gov/exchanges/MoCriminalDataExchangeExtensions/1.0");
            // AssignID under 'Vehicle' gives this element its id; the registration element gets
            // its own id from the same object under a different key.
            writer.WriteAttributeString("id", "http://niem.gov/niem/structures/2.0", xidm.AssignID(this, "Vehicle"));
            //<VehicleColorPrimaryCode>
            if (!string.IsNullOrEmpty(Color))
                writer.WriteElementString("VehicleColorPrimaryCode", "http://niem.gov/niem/niem-core/2.0", Color);
            //<ItemModelYearDate>
            if (!string.IsNullOrEmpty(Year))
                writer.WriteElementString("ItemModelYearDate", "http://niem.gov/niem/niem-core/2.0", Year);
            // Style goes out as VehicleStyleCode between year and VIN, because element order
            // follows the order of these checks.
            if (!string.IsNullOrEmpty(Style))
                writer.WriteElementString("VehicleStyleCode", "http://niem.gov/niem/niem-core/2.0", Style);
           //<VehicleIdentification>
           //<IdentificationID>
           if (!string.IsNullOrEmpty(VIN))
            {
                // The VIN is wrapped in VehicleIdentification with an inner IdentificationID
                // rather than being written as a flat element.
                writer.WriteStartElement("VehicleIdentification", "http://niem.gov/niem/niem-core/2.0");
                writer.WriteElementString("IdentificationID", "http://niem.gov/niem/niem-core/2.0", VIN);
                writer.WriteEndElement();
            }
           //</VehicleIdentification>
           //</IdentificationID>
           //<VehicleMakeCode>
           if (!string.IsNullOrEmpty(Make))
                writer.WriteElementString("VehicleMakeCode", "http://niem.gov/niem/niem-core/2.0", Make);
            //<VehicleModelCode>
            if (!string.IsNullOrEmpty(Model))
                writer.WriteElementString("VehicleModelCode", "http://niem.gov/niem/niem-core/2.0", Model);
            //<VehicleCurrentWeightMeasure>
            if (!string.IsNullOrEmpty(ActualWeight))
            {
                // ActualWeight is copied as given under a fixed LBS unit, so the text "3500" gives
                // MeasureText 3500 with no numeric check.
                writer.WriteStartElement("VehicleCurrentWeightMeasure", "http://niem.gov/niem/niem-core/2.0");
                //<MeasureText>
                writer.WriteElementString("MeasureText", "http://niem.gov/niem/niem-core/2.0", ActualWeight);
                //<MeasureUnitText>
                writer.WriteElementString("MeasureUnitText", "http://niem.gov/niem/niem-core/2.0", "LBS");
                writer.WriteEndElement();
            }
            //</VehicleCurrentWeightMeasure>
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the ConveyanceRegistration element with its own id, the registered gross weight
        /// and a plate block, each part only when it has data; an empty registration still yields
        /// the element with just its id.
        /// </summary>
        internal void WriteConveyanceRegistrationXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci)
        {
            writer.WriteStartElement("ConveyanceRegistration", "http://niem.gov/niem/niem-core/2.0");
            writer.WriteAttributeString("id", "http://niem.gov/niem/structures/2.0", xidm.AssignID(this, "ConveyanceRegistration"));
            //<ConveyanceRegistrationGrossWeightMeasure>
            if (!String.IsNullOrEmpty(RegisteredWeight))
            {
                // RegisteredWeight, unlike ActualWeight, goes here as the gross weight measure,
                // again as raw text in LBS.
                writer.WriteStartElement("ConveyanceRegistrationGrossWeightMeasure", "http://niem.gov/niem/niem-core/2.0");
                //<MeasureText>
                writer.WriteElementString("MeasureText", "http://niem.gov/niem/niem-core/2.0", RegisteredWeight);
                //<MeasureUnitText>
                writer.WriteElementString("MeasureUnitText", "http://niem.gov/niem/niem-core/2.0", "LBS");
                writer.WriteEndElement();
            }
            //</ConveyanceRegistrationGrossWeightMeasure>
            //<ConveyanceRegistrationPlateIdentification>
            if (!String.IsNullOrEmpty(LicenseNumber) || LicenseExpirationDate.HasValue || !String.IsNullOrEmpty(LicenseState) || !String.IsNullOrEmpty(LicenseYear))
            {
                // The plate wrapper appears when any of number, expiration date, state or year is
                // present, so a plate with only a state still yields the wrapper holding just
                // IdentificationJurisdictionText.
                writer.WriteStartElement("ConveyanceRegistrationPlateIdentification", "http://niem.gov/niem/niem-core/2.0");
                //<IdentificationID>
                if (!String.IsNullOrEmpty(LicenseNumber))
                    writer.WriteElementString("IdentificationID", "http://niem.gov/niem/niem-core/2.0", LicenseNumber);
                //<IdentificationExpirationDate>
                if (LicenseExpirationDate != null || !String.IsNullOrEmpty(LicenseYear))
                {
                    // This is written when either an expiration date or a LicenseYear exists, and
                    // inside it Date and Year are each optional, so setting only LicenseYear gives
                    // an element holding just Year.
                    writer.WriteStartElement("IdentificationExpirationDate", "http://niem.gov/niem/niem-core/2.0");
                    //<Date>
                    if (LicenseExpirationDate.HasValue)
                    {
                        DateTime licenseExpirationDate = LicenseExpirationDate.Value;
                        // The date format matches Person's birth date: month and day are padded to
                        // two digits (month 3 gives 03) and the year is not padded.
                        writer.WriteElementString("Date", "http://niem.gov/niem/niem-core/2.0", String.Format("{0}-{1}-{2}", licenseExpirationDate.Year, licenseExpirationDate.Month.ToString().PadLeft(2, '0'), licenseExpirationDate.Day.ToString().PadLeft(2, '0')));
                    }
                    //</Date>
                    //<Year>
                    if (!String.IsNullOrEmpty(LicenseYear))
                        writer.WriteElementString("Year", "http://niem.gov/niem/niem-core/2.0", LicenseYear);
                    writer.WriteEndElement();
                }
                //</IdentificationExpirationDate>
                //<IdentificationJurisdictionText>
                if (!String.IsNullOrEmpty(LicenseState))
                    writer.WriteElementString("IdentificationJurisdictionText", "http://niem.gov/niem/niem-core/2.0", LicenseState);
                // This closes the plate wrapper, and the final end-element call closes
                // ConveyanceRegistration.
                writer.WriteEndElement();
            }
            //</ConveyanceRegistrationPlateIdentification>
            writer.WriteEndElement();
        }
    }
}
