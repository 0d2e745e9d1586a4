/*
 * Stores any object together with its runtime type. It writes both to XML as a Type element
 * holding the full type name and a Value element holding invariant-culture text. Reading resolves
 * the name back to a Type and converts the text to it, so the value returns with its original type
 * rather than as a string. Setting Value keeps Type in step, while reading writes the field
 * directly so that the type read from XML is the one kept.
 */
using System;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    /// <summary>
    /// A value written to XML with its type, so it reads back as the same type (an Int32 stays an
    /// Int32, not its text).
    /// </summary>
    public class XmlTypedValue : IXmlConvertible
    {
        private const string TYPE = "Type";
        private const string VALUE = "Value";

        private object _Value;

        public XmlTypedValue()
        {
        }

        public XmlTypedValue([CanBeNull] object value)
        {
            Value = value;
        }

        public object Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                // Type follows the runtime type, so setting 5 gives Int32, and setting null clears
                // Type.
                Type = value == null ? null : value.GetType();
            }
        }

        public Type Type { get; private set; }

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            WriteXml(writer);
        }

        protected virtual void SetValueFromXml([NotNull] XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            switch (reader.Name)
            {
                case TYPE:
                    Type = GetType(reader.ReadElementContentAsString());
                    break;
                case VALUE:
                    // The type comes first, so the text can be turned back into it.
                    var type = Type;
                    var text = reader.ReadElementContentAsString();
                    // A null type, including a name that could not be resolved, or a string type
                    // keeps the raw text; otherwise Type Int32 with text "42" yields a boxed 42.
                    _Value = type == null || type == typeof(string) ? text : SystemTypeConverter.ConvertFromInvariantString(type, text);
                    break;
                default:
                    throw reader.CreateUnexpectedElementException();
            }
        }

        protected virtual void WriteXml([NotNull] XmlWriter writer)
        {
            if (writer == null) throw new ArgumentNullException("writer");

            // With no type, which means a null value, nothing is written, so reading it back
            // leaves both Value and Type null.
            if (Type != null)
            {
                writer.AddItem(TYPE, Type.FullName);
                writer.AddItem(VALUE, SystemTypeConverter.ConvertToInvariantString(Type, _Value));
            }
        }

        private static Type GetType(string name)
        {
            // Type.GetType with a bare full name searches only the calling assembly and the core
            // library, so every loaded assembly is then tried and the first match wins; if none
            // has it, the result is null.
            return Type.GetType(name) ?? AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(name)).FirstOrDefault(x => x != null);
        }
    }
}
