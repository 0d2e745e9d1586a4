/*
 * Base for a table band style that holds one VariableLength size and reads and writes it as XML.
 * Subclasses supply ValueName, which serves as both the property-change name and the XML element
 * name, and they also supply Orientation. Reading passes SetValueFromXml to the reader's ReadXml
 * extension, and writing emits the single ValueName element.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.Table
{
    public abstract class TableLayoutBandStyle : NotifyPropertyChangedBase, IXmlConvertible
    {
        private VariableLength _Value;

        internal VariableLength Value
        {
            get { return _Value; }
            set
            {
                // Listeners are notified only on a real change, and under ValueName, so a column
                // style reports "Width" rather than "Value".
                if (_Value != value)
                {
                    _Value = value;
                    OnPropertyChanged(ValueName);
                }
            }
        }

        internal abstract Orientation Orientation
        {
            get;
        }

        protected TableLayout TableLayout
        {
            get;
            set;
        }

        protected abstract String ValueName
        {
            get;
        }

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }

        protected virtual void WriteXml(XmlWriter writer)
        {
            // VariableLength.Auto is passed as the default value, alongside the converter that
            // formats the size.
            writer.AddItem(ValueName, Value, VariableLengthTypeConverter.Default, VariableLength.Auto);
        }

        protected virtual void SetValueFromXml(XmlReader reader)
        {
            if (reader.Name == ValueName)
            {
                Value = reader.ReadElementContentAs<VariableLength>(VariableLengthTypeConverter.Default);
            }
            else
            {
                // Only the ValueName element is accepted here, and any other element raises an
                // exception instead of being skipped.
                throw reader.CreateUnexpectedElementException();
            }
        }
    }
}
