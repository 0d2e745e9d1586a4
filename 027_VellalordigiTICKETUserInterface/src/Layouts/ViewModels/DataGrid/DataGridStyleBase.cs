/*
 * Shared base for data grid styles that holds cell alignment and padding, and implements
 * IXmlConvertible by routing to the layout's protected WriteXml and SetValueFromXml. Derived
 * classes override both methods, add their own elements and call down to this class, which handles
 * its two elements and defers the rest.
 */
using System.Windows.Forms;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.DataGrid
{
    public abstract class DataGridStyleBase : LayoutUi, IXmlConvertible
    {
        private const string ALIGNMENT = "Alignment";
        private const DataGridViewContentAlignment DEFAULT_ALIGNMENT = DataGridViewContentAlignment.MiddleLeft;
        private const string PADDING = "Padding";
        /// <summary>
        /// Starts at MiddleLeft, the same value that is passed as the default when writing.
        /// </summary>
        private DataGridViewContentAlignment _Alignment = DEFAULT_ALIGNMENT;
        private Padding _Padding;


        public DataGridViewContentAlignment Alignment
        {
            get { return _Alignment; }
            // The setter is private, so outside this class Alignment changes only when it is read
            // from XML.
            private set
            {
                if (_Alignment != value)
                {
                    _Alignment = value;
                    OnPropertyChanged(ALIGNMENT);
                }
            }
        }

        public Padding Padding
        {
            get { return _Padding; }
            set
            {
                if (_Padding != value)
                {
                    _Padding = value;
                    OnPropertyChanged(PADDING);
                }
            }
        }

        #region  IXmlConvertible Members

        /// <summary>
        /// This explicit implementation forwards to the virtual WriteXml, so the most derived
        /// override writes the element.
        /// </summary>
        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }

        /// <summary>
        /// Reads the XML.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void ReadXml(XmlReader reader)
        {
            // reader.ReadXml calls back into SetValueFromXml, which dispatches each element to the
            // most derived override.
            reader.ReadXml(SetValueFromXml);
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(ALIGNMENT, Alignment, DEFAULT_ALIGNMENT);
            // Padding is turned into text through PaddingTypeConverter, the same converter used
            // when reading.
            writer.AddItem(PADDING, Padding, PaddingTypeConverter.Default);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case ALIGNMENT:
                    Alignment = reader.ReadElementContentAsEnum<DataGridViewContentAlignment>();
                    break;

                case PADDING:
                    Padding = reader.ReadElementContentAs<Padding>(PaddingTypeConverter.Default);
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        #endregion  #region  IXmlConvertible Members
    }
}
