namespace Vellalor.Activity.Common.Activities.Parsing.CaptureInfos.CapturePatterns
{
    using global::Vellalor.digiTICKET.Utilities.Xml;
    using System.Xml;

    public class VINCapturePattern : CapturePattern
    {
        private const string FORMAT = "Format";

        private string _CustomFormat;

        /// <summary>
        /// Initializes a new instance of the <see cref="VINCapturePattern"/> class.
        /// </summary>
        public VINCapturePattern()
        {
            // No pattern is set, so matching is left to the base class defaults.
            Pattern = null;
        }

        /// <summary>
        /// Sets the value from XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case FORMAT:
                    _CustomFormat = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        /// <summary>
        /// Writes the XML.
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteXml(XmlWriter writer)
        {
            // The custom format is written before the base values, matching the Format element
            // read above.
            writer.AddItem(FORMAT, _CustomFormat);
            base.WriteXml(writer);
        }

        /// <summary>
        /// Does pattern formatting
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override string Format(string value)
        {
            // The value is returned unchanged; the stored custom format is not applied here.
            return value;
        }
    }
}
