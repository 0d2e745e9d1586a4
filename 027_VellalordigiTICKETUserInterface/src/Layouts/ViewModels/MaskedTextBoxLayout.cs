/*
 * Layout for a masked text box: a text box layout that adds an input mask, which is saved to and
 * restored from XML as a Mask element.
 */
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels
{
    [XmlAlias("MaskedTextBox")]
    public class MaskedTextBoxLayout : TextBoxLayout
    {
        private const string MASK = "Mask";
        private string _Mask;

        #region Layout Type

        protected override string LayoutType
        {
            // Matches the XmlAlias on the class.
            get { return "MaskedTextBox"; }
        }

        #endregion Layout Type

        #region MASK Property

        public string Mask
        {
            get { return _Mask; }
            set
            {
                // Raises a Mask change only when the value actually differs.
                if (_Mask != value)
                {
                    _Mask = value;
                    OnPropertyChanged(MASK);
                }
            }
        }

        #endregion MASK Property

        protected override void WriteXml(XmlWriter writer)
        {
            // The base elements are written first and Mask after them, so Mask comes last.
            base.WriteXml(writer);
            writer.AddItem(MASK, _Mask);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Only Mask is read here; every other element goes to TextBoxLayout and its bases.
            switch (reader.Name)
            {
                case MASK:
                    Mask = reader.ReadElementContentAsString();
                    break;

                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }
    }
}
