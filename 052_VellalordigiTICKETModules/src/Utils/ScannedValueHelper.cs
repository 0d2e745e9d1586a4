/*
 * Fills form inputs from scanned values and compares scanned name and address groups loosely. Each
 * public setter first requires the input to exist. String inputs then go one of three ways:
 * through ParameterHelper, which applies configured value overrides and resolves a Parameter by
 * key or description; through a fixed drop-down list check; or as plain upper-cased text. Every
 * successful path ends in TrySetScannedValueInternal, which writes the value and sets IsScanned
 * together. DuplicateScannedValuesHelper reuses the loose comparisons to decide whether one
 * person's scanned name or address could be copied to another, and asks a yes/no question.
 */
using Vellalor.digiTICKET.Data.DataFramework.DataFacade;
using Vellalor.digiTICKET.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Views.Dialogs;
using Vellalor.digiTICKET.Transformers.Parsers;
using Vellalor.digiTICKET.Transformers.Parsers.Hanlon;
using Vellalor.digiTICKET.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Modules.Utils
{
    public static class ScannedValueHelper
    {
        /// <summary>
        /// All four name parts must match loosely, and the &amp;&amp; chain stops at the first part
        /// that differs.
        /// </summary>
        public static bool ApproximatelyEquals(CommonNameInputInfos source, CommonNameInputInfos target)
        {
            return ApproximatelyEquals(source.Last.Value, target.Last.Value) &&
                   ApproximatelyEquals(source.First.Value, target.First.Value) &&
                   ApproximatelyEquals(source.Middle.Value, target.Middle.Value) &&
                   ApproximatelyEquals(source.Suffix.Value, target.Suffix.Value);
        }

        /// <summary>
        /// Each part uses the string or nullable-int comparison below, depending on that property's
        /// value type; all four must match.
        /// </summary>
        public static bool ApproximatelyEquals(CommonAddressInputInfos source, CommonAddressInputInfos target)
        {
            return ApproximatelyEquals(source.Line1.Value, target.Line1.Value) &&
                   ApproximatelyEquals(source.City.Value, target.City.Value) &&
                   ApproximatelyEquals(source.State.Value, target.State.Value) &&
                   ApproximatelyEquals(source.Zip.Value, target.Zip.Value);
        }

        private static bool ApproximatelyEquals(string value1, string value2)
        {
            // An empty side counts as a match, and otherwise either value may be a prefix of the
            // other, compared case-sensitively: "123 MAIN" and "123 MAIN ST" match, but "MAIN" and
            // "123 MAIN" do not.
            return string.IsNullOrEmpty(value1) || string.IsNullOrEmpty(value2) || value1.StartsWith(value2) || value2.StartsWith(value1);
        }

        private static bool ApproximatelyEquals(int? value1, int? value2)
        {
            // A missing value on either side counts as a match; only when both are present are
            // they compared exactly.
            return value1.HasValue && value2.HasValue ? value1.Value == value2.Value : true;
        }

        /// <summary>
        /// Throws on a null input, and returns false without touching an input that does not exist.
        /// </summary>
        public static bool TrySetScannedValue<T>(IInputInfo<T> input, T value)
        {
            if (input == null)
                throw new ArgumentNullException("input");
            return input.Exists && TrySetScannedValueInternal(input, value);
        }

        /// <summary>
        /// Performs additional processing and mapping for string values.
        /// </summary>
        public static bool TrySetScannedValue(IInputInfo<string> input, string value)
        {
            if (input == null)
            {
                throw new ArgumentNullException(nameof(input));
            }

            var success = false;

            // Parameter-typed inputs are checked first, then drop-down-only combo boxes, and
            // anything else is treated as free text.
            if (input.Exists)
            {
                if (ParameterHelper.IsParameter(input))
                {
                    // The value is upper-cased before override mapping and lookup; a null value
                    // stays null, and no default is supplied, so an unmatched value yields false.
                    success = TrySetScannedParameterValueInternal(input, value?.ToUpper(), null);
                }

                else if (IsFixedList(input))
                {
                    // The value is accepted only if it equals a list key ignoring case;
                    // SingleOrDefault throws if more than one key matches that way.
                    var listItems = GetListItems(input);
                    var listItem = listItems.SingleOrDefault(x => string.Equals(x.Key, value, StringComparison.OrdinalIgnoreCase));

                    // Comparing with the default pair, whose key and value are null, is how a
                    // missing match is detected.
                    if (!listItem.Equals(default(KeyValuePair<string, string>)))
                    {
                        // The stored value is the upper-cased scanned text, not the list key's own
                        // spelling.
                        success = TrySetScannedValueInternal(input, value.ToUpper());
                    }
                }
                else
                {
                    // Null is rejected here before ToUpper; an empty string still passes on and is
                    // rejected by CanSetScannedValue.
                    if (value != null)
                    {
                        success = TrySetScannedValueInternal(input, value.ToUpper());
                    }
                }
            }


            return success;
        }

        /// <summary>
        /// Always goes through parameter resolution, without checking IsParameter, so the value
        /// must resolve to a Parameter key; a Parameter object is resolved by its Key.
        /// </summary>
        public static bool TrySetScannedValue(IInputInfo<string> input, object value)
        {
            if (input == null)
                throw new ArgumentNullException("input");
            return input.Exists && TrySetScannedParameterValueInternal(input, value, null);
        }


        /// <summary>
        /// The default value is tried only when the scanned value is empty or finds no Parameter;
        /// the stored result is the matched Parameter's Key.
        /// </summary>
        public static bool TrySetScannedValue(IInputInfo<string> input, object value, string defaultValue)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            string result;
            if (input.Exists && ParameterHelper.TryGetParameterValue(input, value, defaultValue, out result))
                return TrySetScannedValueInternal(input, result);
            return false;
        }

        private static bool TrySetScannedParameterValueInternal(IInputInfo<string> input, object value, string defaultValue)
        {
            string result;
            if (ParameterHelper.TryGetParameterValue(input, value, defaultValue, out result))
                return TrySetScannedValueInternal(input, result);
            return false;
        }

        /// <summary>
        /// The value and IsScanned are set together, so a rejected value leaves the input
        /// unchanged.
        /// </summary>
        private static bool TrySetScannedValueInternal<T>(IInputInfo<T> input, T value)
        {
            if (CanSetScannedValue(input, value))
            {
                input.Value = value;
                input.IsScanned = true;
                return true;
            }
            return false;
        }

        private static bool CanSetScannedValue<T>(IInputInfo<T> input, T value)
        {
            return input.Exists && !IsNullOrDefault(value);
        }

        /// <summary>
        /// Strings count as default when null or empty; other types are compared with default(T),
        /// so scanning 0 into an int input returns false.
        /// </summary>
        private static bool IsNullOrDefault<T>(T value)
        {
            var s = value as string;
            if (s != null)
                return string.IsNullOrEmpty(s);
            else
                return Object.Equals(value, default(T));
        }

        /// <summary>
        /// Only a ComboBox in DropDownList style counts as a fixed list; editable combos and other
        /// controls are treated as free text.
        /// </summary>
        private static bool IsFixedList(IInputInfo value)
        {
            var result = false;

            if (value.Exists)
            {
                var combo = value.Control as ComboBox;

                if (combo != null)
                {
                    result = combo.DropDownStyle == ComboBoxStyle.DropDownList;
                }

            }
            return result;
        }

        private static IEnumerable<KeyValuePair<string, string>> GetListItems(IInputInfo value)
        {
            // When called from TrySetScannedValue, IsFixedList has already confirmed a ComboBox,
            // so this throw applies only to other callers.
            if (!(value.Control is ComboBox))
                throw new InvalidOperationException("Item does not have a list");
            return value.ItemsSource;
        }

        private static class DuplicateScannedValuesHelper
        {
            #region Static Methods

            /// <summary>
            /// Unlike the public comparison, a target whose values are all empty or default matches
            /// any source.
            /// </summary>
            private static bool IsMatch(CommonNameInputInfos source, CommonNameInputInfos target)
            {
                return target.ValuesAreEmptyOrDefault ||
                       ApproximatelyEquals(source.Last.Value, target.Last.Value) &&
                       ApproximatelyEquals(source.First.Value, target.First.Value) &&
                       ApproximatelyEquals(source.Middle.Value, target.Middle.Value) &&
                       ApproximatelyEquals(source.Suffix.Value, target.Suffix.Value);
            }

            private static bool IsMatch(CommonAddressInputInfos source, CommonAddressInputInfos target)
            {
                return target.ValuesAreEmptyOrDefault ||
                       ApproximatelyEquals(source.Line1.Value, target.Line1.Value) &&
                       ApproximatelyEquals(source.City.Value, target.City.Value) &&
                       ApproximatelyEquals(source.State.Value, target.State.Value) &&
                       ApproximatelyEquals(source.Zip.Value, target.Zip.Value);
            }

            private static bool IsCopyCandidate(InputInfoCollection source, InputInfoCollection target)
            {
                // The source must hold some value, with at least one field filled by a scan, and
                // the target must be wholly empty.
                return !source.ValuesAreEmptyOrDefault && source.Any(x => x.IsScanned) && target.ValuesAreEmptyOrDefault;
            }

            public static void CheckCopyPerson(CommonPersonInputInfos sourcePerson, CommonPersonInputInfos targetPerson)
            {
                if (sourcePerson == null)
                    throw new ArgumentNullException("sourcePerson");

                if (targetPerson == null)
                    throw new ArgumentNullException("targetPerson");

                // The name is offered only if the addresses agree, and the address only if the
                // names agree. A fully empty target person satisfies both IsMatch checks, so both
                // parts can be offered.
                var copyName = IsCopyCandidate(sourcePerson.Name, targetPerson.Name) &&
                               IsMatch(sourcePerson.Address, targetPerson.Address);
                var copyAddress = IsCopyCandidate(sourcePerson.Address, targetPerson.Address) && IsMatch(sourcePerson.Name, targetPerson.Name);


                if (copyName || copyAddress)
                {
                    var caption = "";
                    if (copyName && copyAddress)
                    {
                        caption = "Copy Both...";
                    }
                    else if (copyName)
                    {
                        caption = "Copy Name...";
                    }
                    else
                    {
                        caption = "Copy Address...";
                    }

                    MessageHandler.ShowQuestion(caption, "Copy Information", QuestionType.YesNo);
                }
            }

            #endregion Static Methods
        }

        /// <summary>
        /// Applies translations to captured InputInfo values to convert them into
        /// keys compatible with <see cref="Data.DataFramework.Parameter" />.
        /// </summary>
        private static class ParameterHelper
        {
            public static bool TryGetParameterValue(IInputInfo<string> input, object value, string defaultValue, out string result)
            {
                return TryGetParameterValue(input, GetString(value), defaultValue, out result);
            }

            /// <summary>
            /// Throws if the input has no bound field name or parameter category. Otherwise both
            /// the value and the default pass through the override map before lookup.
            /// </summary>
            private static bool TryGetParameterValue(IInputInfo<string> input, string value, string defaultValue, out string result)
            {
                result = null;
                if (input != null && input.Exists)
                {
                    var fieldName = GetFieldName(input);
                    if (string.IsNullOrEmpty(fieldName))
                        throw new InvalidOperationException("Unable to locate field name");

                    var parameterName = input.Input.ParameterCategory;
                    if (string.IsNullOrEmpty(parameterName))
                        throw new InvalidOperationException("Unable to locate parameter category");
                    value = CheckReplaceMappedValue(input.Module, fieldName, value);
                    defaultValue = CheckReplaceMappedValue(input.Module, fieldName, defaultValue);

                    Data.DataFramework.Parameter parameterResult;
                    // The mapped value is tried first; the mapped default is tried only if the
                    // value is empty or finds nothing. A null result means the method returns
                    // false.
                    if ((!string.IsNullOrEmpty(value) && TryGetParameter(parameterName, value, out parameterResult)) || (!string.IsNullOrEmpty(defaultValue) && TryGetParameter(parameterName, defaultValue, out parameterResult)))
                    {
                        result = parameterResult.Key;
                    }
                }

                return result != null;
            }

            private static string GetString(object value)
            {
                if(value == null)
                {
                    return null;
                }

                var s = value as string;
                if(s != null)
                {
                    return s;
                }

                var parameter = value as Data.DataFramework.Parameter;
                // Other types fall back to ToString, so an int 5 becomes "5".
                return parameter != null ? parameter.Key : value.ToString();
            }

            public static bool IsParameter(IInputInfo<string> input)
            {
                if (input == null)
                    throw new ArgumentNullException("input");

                return input.Exists && input.ValueType == typeof(Data.DataFramework.Parameter);
            }

            private static string GetFieldName(IInputInfo input)
            {
                if (input == null)
                    throw new ArgumentNullException("input");

                // The bound target type's Name is used as the key into the scanned-value
                // overrides.
                return input.Exists ? input.Binding.TargetType.Name : null;
            }

            private static bool TryGetParameter(string parameterName, string value, out Data.DataFramework.Parameter result)
            {
                result = null;

                if (!string.IsNullOrEmpty(parameterName) && !string.IsNullOrEmpty(value))
                {
                    // Lookup by key comes first; the description lookup is used only when the key
                    // lookup returns null.
                    result = Data.DataFramework.Parameter.Lookup(parameterName, value) ??
                             Data.DataFramework.Parameter.LookupByDescription(parameterName, value);
                }
                return result != null;
            }

            private static string CheckReplaceMappedValue(IModule module, string fieldName, string value)
            {
                var result = value;

                KeyValuePair<string, string> capturedFieldValue;

                // An override entry holds pipe-separated scanned values and replacements, paired
                // by position. For example, a key of "A|B" with a value of "X|Y" maps "b" to "Y".
                if (module.ConfigSettings.DlScannedValueOverrides.Value.TryGetValue(fieldName, out capturedFieldValue))
                {
                    var fieldValues = capturedFieldValue.Key.Split('|');
                    var values = capturedFieldValue.Value.Split('|');

                    // Unequal counts would leave some scanned values with no replacement, so the
                    // configuration is rejected.
                    if (fieldValues.Length != values.Length)
                        throw new InvalidOperationException("Replacement Keys and Values mismatch");

                    var dictionary = fieldValues.Select((t, index) => new KeyValuePair<string, string>(t, values[index])).ToList();

                    // The first match, ignoring case, wins. A null or unmatched value is returned
                    // unchanged.
                    foreach (var matchedRule in dictionary.Where(x => x.Key.Equals(value, StringComparison.OrdinalIgnoreCase)))
                    {
                        result = matchedRule.Value;
                        break;
                    }
                }

                return result;
            }
        }
    }
}
