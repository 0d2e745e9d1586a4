/*
 * Converts a table cell location to and from text of the form column[-columnSpan],row[-rowSpan],
 * where a span of 1 is left out. Formatting picks one of four format strings, and parsing splits
 * on the comma and then on the dash.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Parsing;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.Table
{
    public class TableLayoutCellLocationTypeConverter : CustomTypeConverter<TableLayoutCellLocation>
    {
        private const string COLUMN_FORMAT = "{0},";
        private const string COLUMN_SPAN_FORMAT = "{0}-{1},";
        private const string ROW_FORMAT = "{2}";
        private const string ROW_SPAN_FORMAT = "{2}-{3}";

        #region  CustomTypeConverter<TableLayoutCellLocation> Members

        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TableLayoutCellLocation value,
                                            out string result)
        {
            // For example, Column 2, ColumnSpan 1, Row 3 and RowSpan 2 give the format
            // "{0},{2}-{3}" and then the text "2,3-2". Arguments the format does not name are
            // ignored.
            string format = value.ColumnSpan == 1 ? COLUMN_FORMAT : COLUMN_SPAN_FORMAT;
            format += value.RowSpan == 1 ? ROW_FORMAT : ROW_SPAN_FORMAT;
            result = String.Format(format, value.Column, value.ColumnSpan, value.Row, value.RowSpan);
            return true;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Returns false on failure."
            )]
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TableLayoutCellLocation result)
        {
            var returnValue = false;
            result = default(TableLayoutCellLocation);
            // Null or empty text fails and leaves the default location.
            if (!String.IsNullOrEmpty(value))
            {
                int column, columnSpan, row, rowSpan;
                var parts = value.Split(',');
                // Exactly one comma is required, so "1,2,3" and "1" both fail. For example,
                // "0-3,4" parses to column 0 with span 3 and row 4 with span 1.
                if ((parts.Length == 2) &&
                     TryParsePart(parts[0], out column, out columnSpan) &&
                     TryParsePart(parts[1], out row, out rowSpan))
                {
                    // The constructor takes the column, the row and then the two spans, not the
                    // order used in the text.
                    result = new TableLayoutCellLocation(column, row, columnSpan, rowSpan);
                    returnValue = true;
                }
            }
            return returnValue;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Returns false on failure.")]
        private static bool TryParsePart(string value, out int result, out int span)
        {
            var returnValue = false;
            result = 0;
            span = 0;
            if (!String.IsNullOrEmpty(value))
            {
                // A number with no dash gets span 1; with one dash, the second number is the span;
                // more than one dash fails.
                var parts = value.Split('-');
                // The first piece must parse as the position before the span is considered.
                if (Parse.TryParse(parts[0], out result))
                {
                    switch (parts.Length)
                    {
                        case 1:
                            span = 1;
                            returnValue = true;
                            break;

                        case 2:
                            returnValue = Parse.TryParse(parts[1], out span);
                            break;
                    }
                }
            }
            return returnValue;
        }

        #endregion  #region CustomTypeConverter<TableLayoutCellLocation> Members

        /// <summary>
        /// A shared instance; the converter has no fields, so it keeps no state between calls.
        /// </summary>
        public static readonly TableLayoutCellLocationTypeConverter Default = new TableLayoutCellLocationTypeConverter();
    }
}
