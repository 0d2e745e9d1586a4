/*
 * Layout view model for a Label that holds its text, ellipsis setting and text alignment. It
 * raises a property-changed notification only when a value actually changes. For XML it adds a
 * Text element to what the base layout writes and reads, and it hands every other element to the
 * base class.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels
{
    [XmlAlias("Label")]
    public class LabelLayout : HeaderedLayout<Label>
    {
        #region Fields

        /// <summary>
        /// Serves both as the property-changed name and as the XML element name, so renaming it
        /// changes the stored XML.
        /// </summary>
        private const string TEXT = "Text";

        private string _Text;
        private bool _AutoEllipsis;
        /// <summary>
        /// Starts at TopLeft, so a new layout places label text in the upper-left corner until it
        /// is changed.
        /// </summary>
        private ContentAlignment _TextAlign = ContentAlignment.TopLeft;

        #endregion Fields

        #region Properties

        public string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                if (_Text != value)
                {
                    _Text = value;
                    OnPropertyChanged(TEXT);
                }
            }
        }

        public bool AutoEllipsis
        {
            get
            {
                return _AutoEllipsis;
            }
            set
            {
                if (_AutoEllipsis != value)
                {
                    _AutoEllipsis = value;
                    OnPropertyChanged("AutoEllipsis");
                }
            }
        }

        public ContentAlignment TextAlign
        {
            get
            {
                return _TextAlign;
            }
            set
            {
                if (_TextAlign != value)
                {
                    _TextAlign = value;
                    OnPropertyChanged("TextAlign");
                }
            }
        }

        #endregion Properties

        #region Methods

        #region Xml Serialization

        protected override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);

            // Only Text is written here; AutoEllipsis and TextAlign are not part of this class's
            // XML.
            writer.AddItem(TEXT, _Text);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Elements are matched by name, so their order in the XML does not matter. Any name
            // other than Text goes to the base reader.
            switch (reader.Name)
            {
                case TEXT:
                    // Goes through the property setter, so loading raises a Text change
                    // notification when the stored text differs from the current text.
                    Text = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        #endregion Xml Serialization
        #endregion Methods
    }
}
