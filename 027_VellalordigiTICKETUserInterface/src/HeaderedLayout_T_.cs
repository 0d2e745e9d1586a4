/*
 * Adds a text header to layouts and carries it through XML. The header element is written ahead of
 * the base layout's elements, and reading picks it out by element name. The generic form reports
 * the name of its type argument as the layout type.
 */
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface
{
    public abstract class HeaderedLayout : Layout, IHeaderedLayout
    {
        const string HEADER = "Header";

        string _Header;

        public string Header
        {
            get
            {
                return _Header;
            }
            set
            {
                // Change notification fires only on a real change, so setting the same string
                // again raises nothing.
                if (_Header != value)
                {
                    _Header = value;
                    OnPropertyChanged(HEADER);
                }
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(HEADER, Header);
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // The header element is matched by name, and every other element is passed on to the
            // base layout.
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

namespace Vellalor.digiTICKET.UserInterface
{
    public abstract class HeaderedLayout<T> : HeaderedLayout
    {
        protected override string LayoutType
        {
            // For PopupLayout, whose type argument is Form, this yields "Form".
            get { return typeof(T).Name; }
        }
    }
}
