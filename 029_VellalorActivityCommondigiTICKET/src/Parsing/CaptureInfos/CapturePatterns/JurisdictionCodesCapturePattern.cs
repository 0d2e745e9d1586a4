/*
 * Formats captured jurisdiction codes through JurisdictionCodesConverter. It returns the codes
 * with colons removed, followed by ": " and the description when there is one, or null when
 * conversion fails. An optional Delimiter read from XML configuration is passed to the converter
 * and also decides how the input is split first.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using Vellalor.Activity.digiTICKET.Decoding.DriversLicense;

namespace Vellalor.Activity.Common.digiTICKET.Activities.Parsing.CaptureInfos.CapturePatterns
{
    public class JurisdictionCodesCapturePattern : CapturePattern
    {
        const string DELIMITER = "Delimiter";
        const string FORMAT = "Format";
        string _CustomFormat = null;

        protected string Delimiter = null;

        public JurisdictionCodesCapturePattern()
        {
            Pattern = null;
        }

        public override string Format(string value)
        {
            string retValue = null;

            // Delimiter is used as a regular expression pattern, not as literal text. With no
            // delimiter the whole value is treated as a single part.
            string[] parts = !string.IsNullOrEmpty(Delimiter) ? Regex.Split(value.Trim(), Delimiter) : new string[] { value };
            // With three or more parts only the first two are kept, so parts A, B and C become "A
            // : B". With one or two parts the original untrimmed value goes to the converter.
            if (parts.Length > 2)
            {
                value = parts[0] + " : " + parts[1];
            }

            IJurisdictionCodes o;
            if (JurisdictionCodesConverter.TryConvert(value, Delimiter, out o))
            {
                retValue = o.Codes.Replace(":", string.Empty).Trim();
                if (!string.IsNullOrEmpty(o.Description))
                {
                    retValue += ": " + o.Description;
                }
            }
            return retValue;
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case FORMAT:
                    _CustomFormat = reader.ReadElementContentAsString();
                    break;

                case DELIMITER:
                    Delimiter = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }
    }
}
