/*
 * Base for values placed in Xsql text. Value picks the derived class's aliased or plain form
 * depending on whether Alias is set. The XML methods read and write only the Alias element, and
 * derived classes handle their own elements and fall back here.
 */
using System;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    /// <summary>
    /// A value in an Xsql expression (field, table, sub-select). Its text is the form with the
    /// alias when one is set, else the form without.
    /// </summary>
    public abstract class XsqlValue : IXsqlValue
    {
        private const string ALIAS = "Alias";

        protected XsqlValue()
        {
        }

        protected XsqlValue([CanBeNull] string alias)
        {
            Alias = alias;
        }

        public string Alias { get; protected set; }

        public string Value
        {
            // Null and empty aliases are treated alike, and both give ValueWithoutAlias.
            get { return string.IsNullOrEmpty(Alias) ? ValueWithoutAlias : ValueWithAlias; }
        }

        protected abstract string ValueWithAlias { get; }

        protected abstract string ValueWithoutAlias { get; }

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
                case ALIAS:
                    Alias = reader.ReadElementContentAsString();
                    break;
                default:
                    // Any name that neither a derived override nor this method handles ends
                    // reading with an unexpected-element error.
                    throw reader.CreateUnexpectedElementException();
            }
        }

        protected virtual void WriteXml([NotNull] XmlWriter writer)
        {
            // Alias is written on every call, including when it is null or empty.
            writer.AddItem(ALIAS, Alias);
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
