/*
 * Adds a header text to valued layouts, raising a change notification when the text changes and
 * carrying it through the XML form together with the inherited settings.
 */
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface
{
    public abstract class HeaderedValuedLayout<T> : ValuedLayout<T>, IHeaderedLayout
    {
        private const string HEADER = "Header";

        private string _Header;

        public string Header
        {
            get
            {
                return _Header;
            }
            set
            {
                // The string != operator compares by value, so assigning the same text again
                // raises no notification.
                if (_Header != value)
                {
                    _Header = value;
                    OnPropertyChanged(HEADER);
                }
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            // Header is written before the DefaultValue and other inherited elements. Reading
            // dispatches by element name, so any name other than Header falls through to the base
            // handlers.
            writer.AddItem(HEADER, Header);
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case HEADER:
                    Header = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }
    }
}
