/*
 * Represents a column used through a bitwise expression in generated SQL, rendered as the column
 * reference, an AND or OR operator and the integer ApplyValue, with an optional alias. It extends
 * Field with those two settings, adds them to equality, and reads and writes them as extra XML
 * elements next to what Field already persists. FromField converts a plain field into this form,
 * and the generic subclass lets ApplyValue be read and set as T.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    public class BitmaskField : Field, IEquatable<BitmaskField>
    {
        #region Public Constructors

        public BitmaskField()
        {    
        }

        public BitmaskField(Type ownerType, string name, string alias)
            : base(ownerType, name, alias)
        {
        }

        private BitmaskField(Table table, string name, string alias)
            : base(table, name, alias)
        {
        }

        internal BitmaskField(Type ownerType, string name)
            : base(ownerType, name)
        { }

        internal BitmaskField(Type ownerType, string name, string alias, int applyValue)
            : base(ownerType, name, alias)
        {
            ApplyValue = applyValue;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The mask operand, written into the SQL as a plain integer.
        /// </summary>
        public int ApplyValue { get; set; }

        public BitwiseOperator BitwiseOperator { get; set; }

        #endregion

        #region Protected Properties

        #region Overridable Properties

        protected override string ValueWithAlias
        {
            // With Table.Reference "t", Name "Flags", And, ApplyValue 4 and alias "HasFlag" this
            // yields "(t.[Flags] & 4) AS HasFlag"; the parentheses make the alias apply to the
            // whole expression.
            get { return string.Format(VALUE_ALIAS_FORMAT, Table.Reference, Name, _OperatorText[BitwiseOperator], ApplyValue, Alias); }
        }

        protected override string ValueWithoutAlias
        {
            // Same expression without parentheses or alias, e.g. "t.[Flags] | 2" for Or with
            // ApplyValue 2.
            get { return string.Format(VALUE_FORMAT, Table.Reference, Name, _OperatorText[BitwiseOperator], ApplyValue); }
        }

        #endregion

        #endregion

        #region Public Methods

        #region Overridable Methods

        public bool Equals(BitmaskField other)
        {
            // Field and table names are compared case-insensitively, with null treated as empty,
            // so a field "Flags" on table "Orders" equals "FLAGS" on "orders" when the operator
            // and mask also match.
            return other != null &&
                   string.Equals(Name ?? string.Empty, other.Name ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
                   string.Equals(Table.Name ?? string.Empty, (other.Table != null ? other.Table.Name : null) ?? string.Empty, StringComparison.OrdinalIgnoreCase) &&
                   BitwiseOperator == other.BitwiseOperator &&
                   ApplyValue == other.ApplyValue;
        }

        #endregion
        #region Overrides of Object

        public override bool Equals(object obj)
        {
            var isEqual = false;
            var value = obj as BitmaskField;
            if (value != null)
            {
                isEqual = base.Equals(obj)
                       && BitwiseOperator == value.BitwiseOperator
                       && ApplyValue == value.ApplyValue;
            }
            return isEqual;
        }

        public override int GetHashCode()
        {
            // The hash comes only from Field's name and table, so fields that differ only in
            // operator or mask share a hash code.
            return base.GetHashCode();
        }

        #endregion

        #endregion

        #region Protected Methods

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Elements are handled by name: these two are read here, and any other element goes to
            // Field.
            switch (reader.Name)
            {
                case BITWISE_OPERATOR:
                    BitwiseOperator = reader.ReadElementContentAsEnum<BitwiseOperator>();
                    break;
                case APPLY_VALUE:
                    ApplyValue = reader.ReadElementContentAsInt();
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            // Field's elements are written first, and the operator and mask are appended after
            // them.
            base.WriteXml(writer);
            writer.AddItem(BITWISE_OPERATOR, BitwiseOperator);
            writer.AddItem(APPLY_VALUE, ApplyValue);
        }

        #endregion

        #region Private Fields

        private const string APPLY_VALUE = "ApplyValue";
        private const string BITWISE_AND = "&";
        private const string BITWISE_OPERATOR = "BitwiseOperator";
        private const string BITWISE_OR = "|";
        private const string VALUE_ALIAS_FORMAT = "({0}.[{1}] {2} {3}) AS {4}";
        private const string VALUE_FORMAT = "{0}.[{1}] {2} {3}";

        /// <summary>
        /// Only And and Or have SQL text; rendering a field whose BitwiseOperator has no entry
        /// makes the dictionary lookup throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<BitwiseOperator, string> _OperatorText = new Dictionary<BitwiseOperator, string>
        {
            { BitwiseOperator.And, BITWISE_AND }, { BitwiseOperator.Or, BITWISE_OR }
        };

        #endregion

        #region Public Methods

        public static BitmaskField FromField([NotNull] Field value)
        {
            if (value == null) throw new ArgumentNullException("value");

            // Copies table, name and alias only; ApplyValue starts at 0, BitwiseOperator at its
            // default value, and the new field refers to the same Table instance.
            return new BitmaskField(value.Table, value.Name, value.Alias);
        }

        #endregion
    }

    public class BitmaskField<T> : BitmaskField
        where T : struct
    {
        #region Public Constructors

        public BitmaskField()
        {    
        }

        internal BitmaskField([NotNull] Type tableType, [NotNull] string name) : base(tableType, name)
        {    
        }

        internal BitmaskField([NotNull] Type ownerType, [NotNull] string name, [CanBeNull] string alias)
            : base(ownerType, name, alias)
        {
            
        }

        internal BitmaskField([NotNull] Type ownerType, [NotNull] string name, [CanBeNull] string alias, int applyValue)
            : base(ownerType, name, alias, applyValue)
        {   
        }

        #endregion

        #region Public Properties

        public new T ApplyValue
        {
            // Boxing through object means the unbox to T succeeds only when T is int or an enum
            // whose underlying type is int; other types throw InvalidCastException.
            get { return (T)(object) base.ApplyValue; }
            // The same restriction holds on set, since the boxed T must unbox as int. Code that
            // sees the field as a plain BitmaskField still reads the int property.
            set { base.ApplyValue = (int)(object) value; }
        }
        
        #endregion
    }
}
