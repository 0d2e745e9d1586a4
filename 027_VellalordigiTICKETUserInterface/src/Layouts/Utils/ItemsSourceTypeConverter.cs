/*
 * Parses comma-separated text into an items source for layouts. Null gives no result, and the
 * empty string gives an empty sequence. Other text is split on commas, with backslash as the
 * escape. If the raw text contains a semicolon anywhere, each non-empty comma item becomes a
 * key/value pair split on semicolons. Otherwise the split strings are the items themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Utils {
    public class ItemsSourceTypeConverter : ContentMayBeSerializedTypeConverter<IEnumerable, IXmlItemsSource> {
        private const Char DELIMITER = ',';
        private const String ESCAPE = @"\";
        private const Char INNER_DELIMITER = ';';

        public static readonly ItemsSourceTypeConverter Default = new ItemsSourceTypeConverter();

        protected override Boolean TryConvertText(String value, out IEnumerable result) {
            if (value == null) {
                result = null;
            } else if (value == String.Empty) {
                result = Enumerable.Empty<Object>();
            } else {
                String[] values = value.SplitAndUnescape(DELIMITER, ESCAPE);

                // The test runs on the raw text, so a single semicolon switches every item to pair
                // mode; for example, "a;1,b" yields (a,1) and (b,b).
                if (value.Contains(INNER_DELIMITER.ToString())) {
                    IList<Object> items = new List<Object>();
                    result = items;

                    foreach (String item in values) {
                        // Empty items, as in "a;1,,b", are skipped only in pair mode; in plain
                        // mode they stay in the array.
                        if (item != String.Empty) {
                            String[] itemValues = item.SplitAndUnescape(INNER_DELIMITER, ESCAPE);

                            switch (itemValues.Length) {
                                case 1:
                                    // An item without a semicolon uses its text as both key and
                                    // value.
                                    items.Add(new KeyValuePair<String, String>(itemValues[0], itemValues[0]));
                                    break;
                                case 2:
                                    items.Add(new KeyValuePair<String, String>(itemValues[0], itemValues[1]));
                                    break;
                                default:
                                    // Three or more parts, such as "a;b;c", abort the whole
                                    // conversion.
                                    throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Invalid items source '{0}'", value));
                            }
                        }
                    }
                } else {
                    result = values;
                }
            }

            // This returns false only for null input.
            return (result != null);
        }
    }
}
