/*
 * Keeps a condition's operands in a fixed-size array whose length the subclass chooses, with slot
 * 0 exposed as Source, and writes them to XML as numbered elements. Subclasses supply the rendered
 * text through GetValue and the reversed condition through ReverseCondition. Value and Reverse
 * call these afresh on every read.
 */
using System;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    /// <summary>
    /// Base of the unary, binary and ternary conditions: a fixed number of operands, Values[0]
    /// being the source.
    /// </summary>
    public abstract class ConditionBase : ICondition
    {
        private const string VALUE = "Value";

        protected ConditionBase([CanBeNull] IXsqlValue source, int valueCount)
        {
            // valueCount must be at least 1, because the Source setter writes slot 0 right after
            // this line.
            Values = new IXsqlValue[valueCount];
            Source = source;
        }

        public IXsqlValue[] Values { get; private set; }

        public IXsqlValue Source
        {
            get { return Values[0]; }
            set { Values[0] = value; }
        }

        public string Value
        {
            get { return GetValue(); }
        }

        public ICondition Reverse
        {
            get { return ReverseCondition(); }
        }

        protected abstract string GetValue();

        internal abstract ICondition ReverseCondition();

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

            // Operands are written as Value0, Value1, ... each wrapping the typed value, so an
            // empty position is simply absent.
            int index;
            // For example, an element named Value1 fills the second operand. Value5 on a
            // three-operand condition, a name like ValueX, or any other element name throws the
            // unexpected-element exception.
            if (reader.Name.StartsWith(VALUE, StringComparison.Ordinal) && int.TryParse(reader.Name.Substring(VALUE.Length), out index) && index < Values.Length)
                Values[index] = reader.ReadElementContentAs<IXsqlValue>();
            else
                throw reader.CreateUnexpectedElementException();
        }

        protected virtual void WriteXml([NotNull] XmlWriter writer)
        {
            for (var i = 0; i < Values.Length; i++)
            {
                // Null operands are skipped, so reading must accept missing positions.
                if (Values[i] == null) continue;
                writer.WriteStartElement(VALUE + i);
                writer.AddItem(Values[i]);
                writer.WriteEndElement();
            }
        }
    }
}
