/*
 * Holds one person's identifying and descriptive data for a case and writes it as a Person XML
 * element, along with a Victim element that points back to it. The coded traits (race, sex, hair
 * and eye colors, each in a plain and an FBI form) are backed by fields whose getters fill in
 * lazily from the default item of a named list in XmlFileListManager, and whose setters reject any
 * value that list does not verify. WritePersonXml registers the object with the XmlIDManager under
 * the 'Person' key, and WriteVictimXml looks that same key up again, so the person has to be
 * written before its victim role. Types that implement IOffender or derive from PersonVictim add
 * data that the writers find through type checks.
 */
using Vellalor.Activity.Utils.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace Vellalor.Activity.Exporting.ShowMe_1_1.Case
{
    public class Person : IEntity
    {

        /// <summary>
        /// The collections are created with the object and exposed only through getters, so callers
        /// fill them in place and the writer can loop over them without null checks on the lists
        /// themselves.
        /// </summary>
        private List<PersonAlias> _aliases = new List<PersonAlias>();
        private List<Location> _addresses = new List<Location>();
        private List<string> _aliasSSNs = new List<string>();
        private List<DriversLicense> _driversLicenses = new List<DriversLicense>();
        /// <summary>
        /// A null backing field means no code has been set or defaulted yet, and the matching
        /// getter treats null as the signal to consult its list's default.
        /// </summary>
        private String _race;
        private String _fbiRace;
        private String _sex;
        private String _hairColor;
        private String _hairColorFBI;
        private String _eyeColor;
        private String _fbiEyeColor;

        /// <summary>
        /// Returns true if the entity is a person.
        /// </summary>
        public bool IsPerson => true;

        /// <summary>
        /// Returns true if the entity is an organization.
        /// </summary>
        public bool IsOrganization => false;

        /// <summary>
        /// Gets or sets the primary name.
        /// </summary>
        public PersonName Name { get; set; }

        /// <summary>
        /// Gets or sets the date of birth.
        /// </summary>
        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Gets or sets the race.
        /// </summary>
        public String Race
        {
            // The first read with nothing set asks for the 'Race' list's default item and stores
            // its Code, which fixes the value for later reads; if the list has no default, the
            // field stays null and every read asks again.
            get
            {
                if (_race == null)
                {
                    ListItem defaultValue = XmlFileListManager.GetDefaultItem("Race");
                    if (defaultValue != null)
                        _race = defaultValue.Code;
                }
                return _race;
            }
            set
            {
                // Only a code that XmlFileListManager accepts for the 'Race' list is stored;
                // anything else throws ArgumentException and keeps the earlier value.
                if (XmlFileListManager.VerifyCode("Race", value))
                    _race = value;
                else
                    throw new ArgumentException(value + " is not a valid code for the 'Race' list.");
            }
        }

        /// <summary>
        /// Follows the same lazy default and checked set as Race, but against the 'FBIRace' list;
        /// the writer emits this as PersonRaceCode and Race as PersonRaceText.
        /// </summary>
        public String FBIRace
        {
            get
            {
                if (_fbiRace == null)
                {
                    ListItem defaultValue = XmlFileListManager.GetDefaultItem("FBIRace");
                    if (defaultValue != null)
                        _fbiRace = defaultValue.Code;
                }
                return _fbiRace;
            }
            set
            {
                if (XmlFileListManager.VerifyCode("FBIRace", value))
                    _fbiRace = value;
                else
                    throw new ArgumentException(value + " is not a valid code for the 'FBIRace' list.");
            }
        }

        /// <summary>
        /// Gets or sets the ethnicity.
        /// </summary>
        public String Ethnicity { get; set; }

        /// <summary>
        /// Gets or sets the sex.
        /// </summary>
        public String Sex
        {
            get
            {
                if (_sex == null)
                {
                    // Sex draws both its default and its check from the 'Gender' list rather than
                    // from a list named after the property.
                    ListItem defaultValue = XmlFileListManager.GetDefaultItem("Gender");
                    if (defaultValue != null)
                        _sex = defaultValue.Code;
                }
                return _sex;
            }
            set
            {
                // Because the setter checks against 'Gender', a caller setting Sex must pass a
                // code from that list, not free text.
                if (XmlFileListManager.VerifyCode("Gender", value))
                    _sex = value;
                else
                    throw new ArgumentException(value + " is not a valid code for the 'Gender' list.");
            }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public int? Height { get; set; }

        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        public int? Weight { get; set; }

        /// <summary>
        /// Gets or sets the hair color.
        /// </summary>
        public String HairColor
        {
            get
            {
                if (_hairColor == null) {
                    // HairColor uses the 'HairColor' list for its default and its check, and the
                    // writer emits it as PersonHairColorText.
                    ListItem defaultValue = XmlFileListManager.GetDefaultItem("HairColor");
                    if (defaultValue != null)
                        _hairColor = defaultValue.Code;
                }
                return _hairColor;
            }
            set
            {
                if (XmlFileListManager.VerifyCode("HairColor", value))
                    _hairColor = value;
                else
                    throw new ArgumentException(value + " is not a valid code for the 'HairColor' list.");
            }
        }

        /// <summary>
        /// Its backing field is _hairColorFBI, and it checks against the 'FBIHairColor' list; the
        /// writer emits it as PersonHairColorCode, ahead of the plain hair color.
        /// </summary>
        public String FBIHairColor
        {
            get
            {
                if (_hairColorFBI == null)
                {
                    ListItem defaultValue = XmlFileListManager.GetDefaultItem("FBIHairColor");
                    if (defaultValue != null)
                        _hairColorFBI = defaultValue.Code;
                }
                return _hairColorFBI;
            }
            set
            {
                if (XmlFileListManager.VerifyCode("FBIHairColor", value))
                    _hairColorFBI = value;
                else
                    throw new ArgumentException(value + " is not a valid code for the 'FBIHairColor' list.");
            }
        }

        /// <summary>
        /// Gets or sets the eye color.
        /// </summary>
        public String EyeColor
        {
            get
            {
                if (_eyeColor == null)
                {
                    // EyeColor defaults from and checks against 'EyeColor', and is written as
                    // PersonEyeColorText after the FBI code.
                    ListItem defaultValue = XmlFileListManager.GetDefaultItem("EyeColor");
                    if (defaultValue != null)
                        _eyeColor = defaultValue.Code;
                }
                return _eyeColor;
            }
            set
            {
                if (XmlFileListManager.VerifyCode("EyeColor", value))
                    _eyeColor = value;
                else
                    throw new ArgumentException(value + " is not a valid code for the 'EyeColor' list.");
            }
        }

        /// <summary>
        /// FBIEyeColor uses the 'FBIEyeColor' list and is written as PersonEyeColorCode, the first
        /// of the eye and hair elements.
        /// </summary>
        public String FBIEyeColor
        {
            get
            {
                if (_fbiEyeColor == null)
                {
                    ListItem defaultValue = XmlFileListManager.GetDefaultItem("FBIEyeColor");
                    if (defaultValue != null)
                        _fbiEyeColor = defaultValue.Code;
                }
                return _fbiEyeColor;
            }
            set
            {
                if (XmlFileListManager.VerifyCode("FBIEyeColor", value))
                    _fbiEyeColor = value;
                else
                    throw new ArgumentException(value + " is not a valid code for the 'FBIEyeColor' list.");
            }
        }

        /// <summary>
        /// Gets or sets the social security number.
        /// </summary>
        public String SSN { get; set; }

        /// <summary>
        /// Gets a reference to the collection of alias social security numbers.
        /// </summary>
        public List<String> AliasSSNs => _aliasSSNs;

        /// <summary>
        /// Gets or sets the employer identification number.
        /// </summary>
        public String EIN { get; set; }

        /// <summary>
        /// Gets or sets the state identification number.
        /// </summary>
        public String StateIdentificationNumber { get; set; }

        /// <summary>
        /// Gets or sets the local identification number.
        /// </summary>
        public String LocalIdentificationNumber { get; set; }

        /// <summary>
        /// Gets or sets the federal employer identification number.
        /// </summary>
        public String FEID { get; set; }

        /// <summary>
        /// Gets a reference to the collection of drivers licenses held by the person.
        /// </summary>
        public List<DriversLicense> DriversLicenses => _driversLicenses;

        /// <summary>
        /// Gets a reference to the collection of alias names.
        /// </summary>
        public List<PersonAlias> Aliases => _aliases;

        /// <summary>
        /// Gets a reference to the collection of addresses associated with the person.
        /// </summary>
        public List<Location> Addresses => _addresses;

        /// <summary>
        /// Writes the Person element in the exchange extensions namespace, with children in the
        /// fixed order of the calls below and most of them only when they hold a value. ci is
        /// passed on to the alias, name and license writers but is not read here. Since the coded
        /// getters fall back to list defaults, their elements can appear even for a person whose
        /// traits were never set.
        /// </summary>
        internal virtual void WritePersonXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci)
        {
            writer.WriteStartElement("Person", "http://www.courts.mo.gov/exchanges/MoCriminalDataExchangeExtensions/1.0");
            // AssignID registers this object under the 'Person' key, and the id it returns is the
            // one WriteVictimXml later looks up for its reference.
            writer.WriteAttributeString("id", "http://niem.gov/niem/structures/2.0", xidm.AssignID(this, "Person"));
            //<PersonAlternateName>
            foreach (PersonAlias alias in Aliases)
                if (alias != null)
                    alias.WriteAlternateNameXml(writer, xidm, ci);
            //<PersonBirthDate>
            if (DateOfBirth.HasValue)
            {
                // The date is built by hand as year-month-day, with month and day padded to two
                // digits (month 3 and day 7 become 03 and 07), while the year is written as
                // DateTime.Year with no padding.
                writer.WriteStartElement("PersonBirthDate", "http://niem.gov/niem/niem-core/2.0");
                //<Date>
                writer.WriteElementString("Date", "http://niem.gov/niem/niem-core/2.0", String.Format("{0}-{1}-{2}", DateOfBirth.Value.Year, DateOfBirth.Value.Month.ToString().PadLeft(2, '0'), DateOfBirth.Value.Day.ToString().PadLeft(2, '0')));
                //</Date>
                writer.WriteEndElement();
            }
            //</PersonBirthDate>
            //<PersonEthnicityText>
            if (!String.IsNullOrEmpty(Ethnicity))
                writer.WriteElementString("PersonEthnicityText", "http://niem.gov/niem/niem-core/2.0", Ethnicity ?? "");
            //<PersonEyeColorCode>
            if (!String.IsNullOrEmpty(FBIEyeColor))
                writer.WriteElementString("PersonEyeColorCode", "http://niem.gov/niem/niem-core/2.0", FBIEyeColor ?? "");
            //<PersonEyeColorText>
            if (!String.IsNullOrEmpty(EyeColor))
                writer.WriteElementString("PersonEyeColorText", "http://niem.gov/niem/niem-core/2.0", EyeColor ?? "");
            //<PersonHairColorCode>
            if (!String.IsNullOrEmpty(FBIHairColor))
                writer.WriteElementString("PersonHairColorCode", "http://niem.gov/niem/niem-core/2.0", FBIHairColor ?? "");
            //<PersonHairColorText>
            if (!String.IsNullOrEmpty(HairColor))
                writer.WriteElementString("PersonHairColorText", "http://niem.gov/niem/niem-core/2.0", HairColor ?? "");
            //<PersonHeightMeasure>
            if (Height.HasValue)
            {
                // Height is written as a bare integer under a fixed INCHES unit with no
                // conversion, so it must already hold inches; for example 70 gives MeasureText 70.
                writer.WriteStartElement("PersonHeightMeasure", "http://niem.gov/niem/niem-core/2.0");
                //<MeasureText>
                writer.WriteElementString("MeasureText", "http://niem.gov/niem/niem-core/2.0", Height.Value.ToString());
                //</MeasureText>
                //<MeasureUnitText>
                writer.WriteElementString("MeasureUnitText", "http://niem.gov/niem/niem-core/2.0", "INCHES");
                //</MeasureUnitText>
                writer.WriteEndElement();
            }
            //</PersonHeightMeasure>
            if (Name != null)
                Name.WriteNameXml(writer, xidm, ci);
            //</PersonName>
            //<PersonOtherIdentification>
            //<IdentificationID>
            if (!String.IsNullOrEmpty(FEID))
            {
                // FEID, EIN, the state id and the local id each become their own
                // PersonOtherIdentification, told apart only by the source text FEID, EIN, SID or
                // LID; any that are null or empty are skipped.
                writer.WriteStartElement("PersonOtherIdentification", "http://niem.gov/niem/niem-core/2.0");
                writer.WriteElementString("IdentificationID", "http://niem.gov/niem/niem-core/2.0", FEID ?? "");
                //<IdentificationSourceText>
                writer.WriteElementString("IdentificationSourceText", "http://niem.gov/niem/niem-core/2.0", "FEID");
                //</IdentificationSourceText>
                writer.WriteEndElement();
            }
            //</PersonOtherIdentification>
            if (!String.IsNullOrEmpty(EIN))
            {
                writer.WriteStartElement("PersonOtherIdentification", "http://niem.gov/niem/niem-core/2.0");
                writer.WriteElementString("IdentificationID", "http://niem.gov/niem/niem-core/2.0", EIN ?? "");
                //<IdentificationSourceText>
                writer.WriteElementString("IdentificationSourceText", "http://niem.gov/niem/niem-core/2.0", "EIN");
                //</IdentificationSourceText>
                writer.WriteEndElement();
            }
            if (!String.IsNullOrEmpty(StateIdentificationNumber))
            {
                writer.WriteStartElement("PersonOtherIdentification", "http://niem.gov/niem/niem-core/2.0");
                writer.WriteElementString("IdentificationID", "http://niem.gov/niem/niem-core/2.0", StateIdentificationNumber ?? "");
                //<IdentificationSourceText>
                writer.WriteElementString("IdentificationSourceText", "http://niem.gov/niem/niem-core/2.0", "SID");
                //</IdentificationSourceText>
                writer.WriteEndElement();
            }
            if (!String.IsNullOrEmpty(LocalIdentificationNumber))
            {
                writer.WriteStartElement("PersonOtherIdentification", "http://niem.gov/niem/niem-core/2.0");
                writer.WriteElementString("IdentificationID", "http://niem.gov/niem/niem-core/2.0", LocalIdentificationNumber ?? "");
                //<IdentificationSourceText>
                writer.WriteElementString("IdentificationSourceText", "http://niem.gov/niem/niem-core/2.0", "LID");
                //</IdentificationSourceText>
                writer.WriteEndElement();
            }

            //<PersonRaceCode>
            if (!String.IsNullOrEmpty(FBIRace))
                writer.WriteElementString("PersonRaceCode", "http://niem.gov/niem/niem-core/2.0", FBIRace ?? "");
            //<PersonRaceText>
            if (!String.IsNullOrEmpty(Race))
                writer.WriteElementString("PersonRaceText", "http://niem.gov/niem/niem-core/2.0", Race ?? "");
            //<PersonSexCode>
            if (!String.IsNullOrEmpty(Sex))
                writer.WriteElementString("PersonSexCode", "http://niem.gov/niem/niem-core/2.0", Sex ?? "");
            //<PersonSSNIdentification>
            if (!String.IsNullOrEmpty(SSN))
            {
                // The primary SSN is written first, and alias SSNs follow as further
                // PersonSSNIdentification elements of the same shape.
                writer.WriteStartElement("PersonSSNIdentification", "http://niem.gov/niem/niem-core/2.0");
                //<IdentificationID>
                writer.WriteElementString("IdentificationID", "http://niem.gov/niem/niem-core/2.0", SSN ?? "");
                writer.WriteEndElement();
            }
            //</PersonSSNIdentification>
            if (AliasSSNs.Count > 0)
            {
                // Alias SSNs go out in list order, one element each, and a null entry still
                // produces an element with an empty IdentificationID.
                foreach (String ssn in AliasSSNs)
                {
                    writer.WriteStartElement("PersonSSNIdentification", "http://niem.gov/niem/niem-core/2.0");
                    //<IdentificationID>
                    writer.WriteElementString("IdentificationID", "http://niem.gov/niem/niem-core/2.0", ssn ?? "");
                    writer.WriteEndElement();
                }
            }
            //</PersonSSNIdentification>
            //<PersonWeightMeasure>
            if (Weight.HasValue)
            {
                // Weight goes out as a bare integer with a fixed LBS unit and no conversion.
                writer.WriteStartElement("PersonWeightMeasure", "http://niem.gov/niem/niem-core/2.0");
                //<MeasureText>
                writer.WriteElementString("MeasureText", "http://niem.gov/niem/niem-core/2.0", Weight.Value.ToString());
                //<MeasureUnitText>
                writer.WriteElementString("MeasureUnitText", "http://niem.gov/niem/niem-core/2.0", "LBS");
                writer.WriteEndElement();
            }
            //</PersonWeightMeasure>
            if (DriversLicenses.Find(lic => lic != null) != null ||
                (this is IOffender && ((IOffender)this).Incidents.Find(inc => inc != null && !String.IsNullOrEmpty(inc.OffenseCycleNumber)) != null))
            {
                // This is reached only when the test above finds a non-null license or, for an
                // IOffender, an incident with a non-empty OffenseCycleNumber; the test mirrors the
                // loops below, so PersonAugmentation always gets at least one child.
                writer.WriteStartElement("PersonAugmentation", "http://www.courts.mo.gov/exchanges/MoCriminalDataExchangeExtensions/1.0");
                //<DriversLicense>
                foreach (DriversLicense lic in DriversLicenses)
                    if (lic != null)
                        lic.WriteDriversLicenseXml(writer, xidm, ci);

                if (this is IOffender)
                {
                    IOffender offender = (IOffender)this;
                    foreach (Incident inc in offender.Incidents)
                    {
                        if (inc != null && !String.IsNullOrEmpty(inc.OffenseCycleNumber))
                        {
                            // Each qualifying incident adds its own PersonAFISIdentification in
                            // the jxdm namespace holding the offense cycle number, and duplicate
                            // numbers across incidents are written again.
                            writer.WriteStartElement("PersonAFISIdentification", "http://niem.gov/niem/domains/jxdm/4.1");
                            writer.WriteElementString("IdentificationID", "http://niem.gov/niem/niem-core/2.0", inc.OffenseCycleNumber);
                            writer.WriteEndElement();
                        }
                    }
                }
                // This closes PersonAugmentation, and the next end-element call closes Person
                // itself.
                writer.WriteEndElement();
            }
            //</PersonAugmentation>
            writer.WriteEndElement();
        }
        /// <summary>
        /// Writes a Victim role that does not repeat the person's data and refers to it through the
        /// id WritePersonXml assigned under the 'Person' key, so it should run after that call with
        /// the same xidm.
        /// </summary>
        internal virtual void WriteVictimXml(XmlWriter writer, XmlIDManager xidm, CaseInformation ci)
        {
            writer.WriteStartElement("Victim", "http://niem.gov/niem/domains/jxdm/4.1");
            //<RoleOfPersonReference>
            writer.WriteStartElement("RoleOfPersonReference", "http://niem.gov/niem/niem-core/2.0");
            writer.WriteAttributeString("ref", "http://niem.gov/niem/structures/2.0", xidm.LookupID(this, "Person"));
            // After the reference closes, only a PersonVictim adds VictimCategoryText from
            // DomesticViolenceRelationship; a null relationship still produces the element, left
            // empty.
            writer.WriteEndElement();
            //<VictimCategoryText>
            if (this is PersonVictim)
                writer.WriteElementString("VictimCategoryText", "http://niem.gov/niem/domains/jxdm/4.1", ((PersonVictim)this).DomesticViolenceRelationship ?? "");
            writer.WriteEndElement();
        }
    }
}
