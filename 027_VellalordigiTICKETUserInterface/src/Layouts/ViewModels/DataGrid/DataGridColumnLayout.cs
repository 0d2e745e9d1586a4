/*
 * Column settings for a data grid layout: header text, binding path, an optional value converter
 * with its parameter, and a string format, added to the alignment and padding of the base class.
 * Each setter raises a property change only when the value differs. WriteXml and SetValueFromXml
 * round-trip these settings through XML elements named by the constants.
 */
using System.Windows.Data;
using System.Windows.Forms;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Xml;


namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.DataGrid
{
    public class DataGridColumnLayout : DataGridStyleBase
    {
        #region Constants (10) 

        private const string CONVERTER = "Converter";
        private const string CONVERTER_PARAMETER = "ConverterParameter";
        private const string HEADER = "Header";
        private const string PATH = "Path";
        private const string STRING_FORMAT = "StringFormat";

        /// <summary>
        /// The arguments are left, top, right, bottom: 2 left, 1 top, 5 right and 1 bottom, applied
        /// to every new column.
        /// </summary>
        private static readonly Padding _DefaultPadding = new Padding(2, 1, 5, 1);

        #endregion Constants (10) 

        #region Fields (5) 

        private string _Header;
        private string _Path;
        private IValueConverter _Converter;
        private object _ConverterParameter;
        private string _StringFormat;

        #endregion Fields (5) 

        #region Constructors (1) 

        public DataGridColumnLayout()
        {
            Padding = _DefaultPadding;
        }

        #endregion Constructors (1) 

        #region Properties (10) 

        public string Header
        {
            get { return _Header; }
            set
            {
                // Strings compare by value, so assigning an equal string raises no change.
                if (_Header != value)
                {
                    _Header = value;
                    OnPropertyChanged(HEADER);
                }
            }
        }

        public string StringFormat
        {
            get { return _StringFormat; }
            set
            {
                if (_StringFormat != value)
                {
                    _StringFormat = value;
                    OnPropertyChanged(STRING_FORMAT);
                }
            }
        }

        public string Path
        {
            get { return _Path; }
            set
            {
                if (_Path != value)
                {
                    _Path = value;
                    OnPropertyChanged(PATH);
                }
            }
        }

        public IValueConverter Converter
        {
            get { return _Converter; }
            set
            {
                if (_Converter != value)
                {
                    _Converter = value;
                    OnPropertyChanged(CONVERTER);
                }
            }
        }

        public object ConverterParameter
        {
            get { return _ConverterParameter; }
            set
            {
                // Object comparison is by reference, so boxing an equal number again, for example
                // 5 and then another boxed 5, still counts as a change.
                if (_ConverterParameter != value)
                {
                    _ConverterParameter = value;
                    OnPropertyChanged(CONVERTER_PARAMETER);
                }
            }
        }

        #endregion Properties (10)

        protected override void WriteXml(XmlWriter writer)
        {
            // The column items are written before base.WriteXml adds Alignment and Padding, so
            // they come first in the element.
            writer.AddItem(HEADER, Header);
            writer.AddItem(PATH, Path);
            // The cast requires the converter to implement IXmlConvertible; a null converter casts
            // without error.
            writer.AddItem(CONVERTER, (IXmlConvertible)_Converter);
            // The parameter has no fixed type, so it goes through
            // ContentMayBeSerializedTypeConverter, which the reading code also uses.
            writer.AddItem(CONVERTER_PARAMETER, ConverterParameter, ContentMayBeSerializedTypeConverter.Default);
            writer.AddItem(STRING_FORMAT, StringFormat);
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Each child element is dispatched by name. Unknown names go to the base class, which
            // handles Alignment and Padding and passes the rest further up.
            switch (reader.Name)
            {
                case HEADER:
                    Header = reader.ReadElementContentAsString();
                    break;

                case PATH:
                    Path = reader.ReadElementContentAsString();
                    break;
                case CONVERTER:
                    // The field is set directly, so reading a converter raises no Converter
                    // change, unlike the other elements here.
                    _Converter = (IValueConverter)reader.ReadElementContentAs<IXmlConvertible>();
                    break;
                case CONVERTER_PARAMETER:
                    ConverterParameter = reader.ReadElementContentAs<object>(ContentMayBeSerializedTypeConverter.Default);
                    break;
                case STRING_FORMAT:
                    StringFormat = reader.ReadElementContentAsString();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }
    }
}
