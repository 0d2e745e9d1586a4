/*
 * Popup layout that stores its minimum size as an extra XML element, converted to and from text
 * with SizeConverter, ahead of the header and base layout elements.
 */
using System.Windows.Forms;
using System.Xml;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels
{
    public class PopupLayout : HeaderedLayout<Form>, IContainerLayout
    {
        const string MINIMUM_SIZE = "MinimumSize";

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(MINIMUM_SIZE, MinimumSize, new System.Drawing.SizeConverter());
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case MINIMUM_SIZE:
                    // Reading uses the same SizeConverter as writing, so the stored text turns
                    // back into the same Size.
                    MinimumSize = reader.ReadElementContentAs<System.Drawing.Size>(new System.Drawing.SizeConverter());
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }
    }
}
