/*
 * Holds a one-operand condition that renders its source followed by IS NULL or IS NOT NULL. Its
 * ConditionType round-trips through XML, and other elements are left to the base. ReverseCondition
 * flips the type over the same source.
 */
using System;
using System.Globalization;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    /// <summary>
    /// "source IS NULL" or "source IS NOT NULL".
    /// </summary>
    public class UnaryCondition : ConditionBase, IUnaryCondition
    {
        private const string CONDITION_TYPE = "ConditionType";

        /// <summary>
        /// Empty form, with a null source and IsNull, so the object can be built first and filled
        /// from XML afterwards.
        /// </summary>
        public UnaryCondition()
            : this(null, UnaryConditionType.IsNull)
        {
        }

        internal UnaryCondition([CanBeNull] IXsqlValue source, UnaryConditionType conditionType)
            : base(source, 1)
        {
            ConditionType = conditionType;
        }

        public UnaryConditionType ConditionType { get; private set; }

        protected override string GetValue()
        {
            // A statement source is wrapped in parentheses so it reads as one operand, as in
            // "(statement text) IS NULL"; a null source leaves only " IS NULL".
            var source = Source == null ? string.Empty : (Source is IStatement ? string.Format(CultureInfo.InvariantCulture, "({0})", Source.Value) : Source.Value);
            return string.Format(CultureInfo.InvariantCulture, ConditionType == UnaryConditionType.IsNull ? "{0} IS NULL" : "{0} IS NOT NULL", source);
        }

        internal override ICondition ReverseCondition()
        {
            return new UnaryCondition(Source, ConditionType == UnaryConditionType.IsNull ? UnaryConditionType.IsNotNull : UnaryConditionType.IsNull);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            // Only the ConditionType element is read here; any other name goes to the base reader.
            if (reader.Name == CONDITION_TYPE)
                ConditionType = reader.ReadElementContentAsEnum<UnaryConditionType>();
            else
                base.SetValueFromXml(reader);
        }

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(CONDITION_TYPE, ConditionType);
            base.WriteXml(writer);
        }

        public override string ToString()
        {
            return Value;
        }
    }
}
