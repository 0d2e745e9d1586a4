/*
 * Abstract base for value converters that also take part in XML conversion: Convert and
 * ConvertBack are left to subclasses, and the explicit XML interface members forward to protected
 * virtual hooks.
 */
#region Using Directives

using System;
using System.Globalization;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;
using IXmlConvertible = Vellalor.digiTICKET.Utilities.Xml.IXmlConvertible;

#endregion

namespace Vellalor.digiTICKET.Utilities.Binding
{
    public abstract class XmlValueConverter
        : IXmlValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);

        void Xml.IXmlConvertible.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            // SetValueFromXml is handed to the reader extension as the callback that consumes
            // content.
            reader.ReadXml(SetValueFromXml);
        }

        protected virtual void SetValueFromXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            // Any content this callback is given is rejected unless a subclass overrides it.
            throw reader.CreateUnexpectedElementException();
        }

        protected virtual void WriteXml(XmlWriter writer)
        { }
    }
}
