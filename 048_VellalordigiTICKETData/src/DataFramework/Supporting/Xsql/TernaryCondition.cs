/*
 * Holds a condition that tests a source against two bounds and renders it as BETWEEN or NOT
 * BETWEEN text. The constructor turns both bounds into Xsql values in slots 1 and 2 of the base's
 * Values array, and Target1, Target2 and Targets all read those same slots. ReverseCondition
 * builds a new condition over the same operand objects with the opposite type. The XML methods add
 * only the ConditionType element to the base's items.
 */
using System;
using System.Globalization;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    /// <summary>
    /// "source BETWEEN a AND b" or its NOT form; plain bounds are taken as literals.
    /// </summary>
    public sealed class TernaryCondition : ConditionBase, ITernaryCondition
    {
        private const string CONDITION_TYPE = "ConditionType";

        public TernaryCondition()
            : this(null, null, null, TernaryConditionType.Between)
        {
        }

        internal TernaryCondition([CanBeNull] IXsqlValue source, [CanBeNull] object value1, [CanBeNull] object value2, TernaryConditionType conditionType)
            : base(source, 3)
        {
            Values[1] = AsXsqlValue(value1);
            Values[2] = AsXsqlValue(value2);
            ConditionType = conditionType;
            // Targets index 0 maps to Values[1] and index 1 to Values[2], so a write through
            // Targets changes Target1 or Target2 as well.
            Targets = new MultiValue(2, i => Values[i + 1], (i, x) => Values[i + 1] = x);
        }

        public TernaryConditionType ConditionType { get; private set; }

        public IMultiValue Targets { get; private set; }

        public IXsqlValue Target1
        {
            get { return Values[1]; }
        }

        public IXsqlValue Target2
        {
            get { return Values[2]; }
        }

        private static IXsqlValue AsXsqlValue(object value)
        {
            // Null stays null and an IXsqlValue passes through as it is; anything else is wrapped,
            // so 10 becomes a Literal holding 10.
            return value == null ? null : value as IXsqlValue ?? new Literal(value);
        }

        protected override string GetValue()
        {
            // A missing operand prints as empty text, so source x with bounds null and 5 gives "x
            // BETWEEN  AND 5".
            return string.Format(CultureInfo.InvariantCulture,
                ConditionType == TernaryConditionType.Between ? "{0} BETWEEN {1} AND {2}" : "{0} NOT BETWEEN {1} AND {2}",
                Source == null ? string.Empty : Source.Value, Values[1] == null ? string.Empty : Values[1].Value, Values[2] == null ? string.Empty : Values[2].Value);
        }

        internal override ICondition ReverseCondition()
        {
            return new TernaryCondition(Source, Values[1], Values[2], ConditionType == TernaryConditionType.Between ? TernaryConditionType.NotBetween : TernaryConditionType.Between);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            if (reader == null) throw new ArgumentNullException("reader");

            if (reader.Name == CONDITION_TYPE)
                ConditionType = reader.ReadElementContentAsEnum<TernaryConditionType>();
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
