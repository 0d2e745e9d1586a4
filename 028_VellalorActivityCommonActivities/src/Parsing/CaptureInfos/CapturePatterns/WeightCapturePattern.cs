/*
 * Formats a captured weight as its pound figure, using an optional custom format that is read from
 * and written back to the pattern's XML. A value that fails to parse formats to null instead of
 * the raw text.
 */
using System.Xml;
using Vellalor.Activity.Common.Activities.Parsing.DecodedObjects;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.Activity.Common.Activities.Parsing.CaptureInfos.CapturePatterns
{
    public class WeightCapturePattern : CapturePattern
    {
        private const string FORMAT = "Format";

        private string _CustomFormat = null;

        public WeightCapturePattern()
        {
            Pattern = null;
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case FORMAT:
                    _CustomFormat = reader.ReadElementContentAsString();
                    break;
                // Any other element goes to the base reader, so Format is the only setting this
                // class adds.
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(FORMAT, _CustomFormat);
            base.WriteXml(writer);
        }

        public override string Format(string value)
        {
            string formatted = null;
            DecodedWeight weight;
            if (DecodedWeight.TryParseWeight(value, _CustomFormat, out weight))
            {
                // Only the Lbs value of the parsed weight is kept; formatted stays null when
                // TryParseWeight fails.
                formatted = weight.Lbs.ToString();
            }
            return formatted;
        }
    }
}
