/*
 * Converts a lookup table cell to and from one delimited string holding its row, column and value,
 * in that order. Each of the three parts goes through the converter chosen for its type when the
 * instance is built. The two directions round-trip only while no part's string contains the
 * separator.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Modules.Modules.CustomLookups
{
    class LookupTableCellTypeConverter : CustomTypeConverter<ILookupTableCell>
    {
        const char DEFAULT_SEPARATOR = '|';


        /// <summary>
        /// The same character joins the parts when writing and splits them when reading.
        /// </summary>
        readonly char _Separator;

        TypeConverter _ColumnTypeConverter;
        TypeConverter _RowTypeConverter;
        TypeConverter _ValueTypeConverter;

        public LookupTableCellTypeConverter(Type rowType, Type columnType, Type valueType)
            : this(rowType, columnType, valueType, DEFAULT_SEPARATOR)
        {
        }

        /// <summary>
        /// The three converters are looked up once, from the given types, and reused for every
        /// conversion.
        /// </summary>
        LookupTableCellTypeConverter(Type rowType, Type columnType, Type valueType, char separator)
        {
            this._Separator = separator;
            this._RowTypeConverter = SystemTypeConverter.GetDefault(rowType);
            this._ColumnTypeConverter = SystemTypeConverter.GetDefault(columnType);
            this._ValueTypeConverter = SystemTypeConverter.GetDefault(valueType);
        }

        #region CustomTypeConverter Members

        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, ILookupTableCell value, out string result)
        {
            // The placeholder 0 is the separator, so a cell with row 1, column A and value 5
            // becomes "1|A|5"; a null cell gives null and false.
            result = value != null ? string.Format(CultureInfo.InvariantCulture, "{1}{0}{2}{0}{3}", this._Separator, this._RowTypeConverter.ConvertToString(value.Row), this._ColumnTypeConverter.ConvertToString(value.Column), this._ValueTypeConverter.ConvertToString(value.Value)) : null;
            return result != null;
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, [NotNull] string value, out ILookupTableCell result)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Splitting on every separator means a part whose text contains it yields more than
            // three elements, and the string is rejected.
            var valueElementCollection = value.Split(this._Separator);
            // Only exactly three parts are accepted, so "1|A" or "1|A|5|x" give null and false.
            if (valueElementCollection.Length == 3)
            {
                try
                {
                    var row = this._RowTypeConverter.ConvertFromString(valueElementCollection[0]);
                    var column = this._ColumnTypeConverter.ConvertFromString(valueElementCollection[1]);
                    var valueValue = this._ValueTypeConverter.ConvertFromString(valueElementCollection[2]);

                    result = new LookupTableCell(row, column, valueValue);
                }
                catch
                {
                    // Any exception from a part's converter is swallowed, so a bad part makes the
                    // method return false rather than throw.
                    result = null;
                }
            }
            else
            {
                result = null;
            }

            return result != null;
        }

        #endregion
    }
}
