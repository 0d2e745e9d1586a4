/*
 * Extension methods that treat a WinForms ComboBox as holding one value, read from and written to
 * its selection, its ValueMember property or its free-form text. Reading uses the selected index:
 * the item's ValueMember property value or the item itself, then the typed text of an editable
 * combo, and otherwise null. Writing searches the items by equality, then by ValueMember, then by
 * DisplayMember, and falls back to setting the text when the combo accepts typing. TryCastValue
 * converts the value for the generic getters, and GetMaxTextWidth measures item text for sizing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

using Vellalor.digiTICKET.Utilities.Comparers;

namespace Vellalor.digiTICKET.Controls
{
    public static class ComboBoxExtends
    {
        /// <summary>
        /// Shared measuring format: NoWrap and MeasureTrailingSpaces make each item measure as one
        /// line at its full width, spaces included.
        /// </summary>
        private static readonly StringFormat _MeasuringTextStringFormat = new StringFormat
        {
            Alignment = StringAlignment.Near,
            FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap,
            LineAlignment = StringAlignment.Near,
            Trimming = StringTrimming.None
        };

        /// <summary>
        /// Only DropDownList blocks typing, so DropDown and Simple styles both count as accepting
        /// free-form text.
        /// </summary>
        private static bool AllowsFreeFormText(ComboBox control)
        {
            return (control.DropDownStyle != ComboBoxStyle.DropDownList);
        }

        /// <summary>
        /// Out-of-range indexes such as -1 or Items.Count, and null items, give an empty string
        /// instead of throwing.
        /// </summary>
        public static string GetItemText([NotNull] this ComboBox source, int index)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            string text;
            if ((index > -1) && (index < source.Items.Count))
            {
                object item = source.Items[index];
                text = ((item == null) ? string.Empty : source.GetItemText(item));
            }
            else
            {
                text = string.Empty;
            }
            return text;
        }

        /// <summary>
        /// The call on the next lines binds to ListControl's own GetItemText, because an instance
        /// method wins over this extension, so there is no recursion.
        /// </summary>
        public static string GetItemText([NotNull] this ListControl source, object item)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            return ((item == null) ? string.Empty : source.GetItemText(item));
        }

        /// <summary>
        /// Returns the widest truncated item width in pixels plus a fixed 30, using the control's
        /// Font; for example a widest width of 120.7 becomes 120 and then 150.
        /// </summary>
        public static int GetMaxTextWidth([NotNull] this ComboBox source)
        {
            int max;
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            using (Graphics graphics = source.CreateGraphics())
            {
                max = source.Items.Cast<object>().Max(x => (int)MeasureItem(source, graphics, x, _MeasuringTextStringFormat).Width);
                max += 30;
            }
            return max;
        }

        /// <summary>
        /// Returns null both when no value is present and when the private TryGetValue fails, which
        /// happens only if the selected item is null.
        /// </summary>
        public static object GetValue(this ComboBox control)
        {
            object value;
            if (control.TryGetValue(out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Throws InvalidOperationException when the value can't be converted to T, for example a
        /// selected int read as a DateTime.
        /// </summary>
        public static T GetValue<T>(this ComboBox control)
        {
            T local;
            object value = control.GetValue();
            if (!TryCastValue<T>(control, value, out local))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unable to cast '{0}' to type '{1}'", new object[] { value, typeof(T).Name }));
            }
            return local;
        }

        /// <summary>
        /// Passing a width of 0 to MeasureString leaves the layout width unlimited, so with NoWrap
        /// the full text is measured; null items measure as empty.
        /// </summary>
        private static SizeF MeasureItem(ComboBox source, Graphics graphics, object item, StringFormat format)
        {
            return ((item == null) ? SizeF.Empty : graphics.MeasureString(source.GetItemText(item), source.Font, 0, format));
        }

        /// <summary>
        /// The success flag of TrySetValue is discarded, so a failed set only shows up in the debug
        /// output.
        /// </summary>
        public static void SetValue(this ComboBox control, object value)
        {
            control.TrySetValue(value);
        }
        /// <summary>
        /// Null succeeds only when CanBeNull accepts T; a value assignable to T is cast directly;
        /// any other value succeeds only for string, through the combo's item text. Every other
        /// case returns false with default(T).
        /// </summary>
        private static bool TryCastValue<T>(ComboBox comboBox, object value, out T result)
        {
            bool success = false;
            Type destinationType = typeof(T);

            result = default(T);
            if (value == null)
            {
                if (destinationType.CanBeNull())
                {
                    result = default(T);
                    success = true;
                }
            }
            else
            {
                Type sourceType = value.GetType();

                if (destinationType.IsAssignableFrom(sourceType))
                {
                    result = (T)value;
                    success = true;
                }
                else if (destinationType == typeof(string))
                {
                    // The cast goes through object because C# has no direct conversion from string
                    // to an open type parameter T.
                    result = (T)(object)comboBox.GetItemText(value);
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// A null value counts as found at -1, meaning no selection, while an empty Items list is
        /// not found. The comparer is the default one for the value's runtime type.
        /// </summary>
        public static bool TryGetIndexOf(this ComboBox comboBox, object value, out int result)
        {
            if (comboBox == null)
            {
                throw new ArgumentNullException("comboBox");
            }
            bool found;
            if (value == null)
            {
                result = -1;
                found = true;
            }
            else if (comboBox.Items.Count == 0)
            {
                result = -1;
                found = false;
            }
            else
            {
                found = comboBox.TryGetIndexOf(value, EqualityComparer.GetDefault(value.GetType()), out result);
            }
            return found;
        }

        /// <summary>
        /// Tries the items themselves, then the ValueMember property, then the DisplayMember
        /// property, stopping at the first pass that matches. Each pass resets result to -1 before
        /// it searches.
        /// </summary>
        public static bool TryGetIndexOf(this ComboBox comboBox, object value, IEqualityComparer comparer, out int result)
        {
            if (comboBox == null)
            {
                throw new ArgumentNullException("comboBox");
            }
            bool found;
            if (value == null)
            {
                result = -1;
                found = true;
            }
            else if (comboBox.Items.Count == 0)
            {
                result = -1;
                found = false;
            }
            else if ((TryGetIndexOfItems(comboBox.Items, value, comparer, out result) || TryGetIndexOfMember(comboBox.Items, value, comboBox.ValueMember, comparer, out result)) || TryGetIndexOfMember(comboBox.Items, value, comboBox.DisplayMember, comparer, out result))
            {
                found = true;
            }
            else
            {
                found = false;
            }
            return found;
        }

        /// <summary>
        /// An item must be an instance of the value's runtime type before the comparer runs, so an
        /// int 5 never matches a long 5. The first matching index wins.
        /// </summary>
        private static bool TryGetIndexOfItems(IList items, object value, IEqualityComparer comparer, out int result)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            bool found = false;

            result = -1;

            Type valueType = value.GetType();

            for (int i = 0; i < items.Count; i++)
            {
                object item = items[i];
                if ((item != null) && valueType.IsInstanceOfType(item) && (comparer.Equals(value, item)))
                {
                    result = i;
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// An empty member name gives not found. The property is looked up again only when an
        /// item's type differs from the previous non-null item's type, so a list of one type
        /// reflects once.
        /// </summary>
        private static bool TryGetIndexOfMember(IList items, object value, string memberName, IEqualityComparer comparer, out int result)
        {
            bool found = false;

            if (string.IsNullOrEmpty(memberName))
            {
                result = -1;
            }
            else
            {
                result = -1;

                Type valueType = value.GetType();

                Type prevType = null;
                PropertyInfo propertyInfo = null;
                for (int i = 0; i < items.Count; i++)
                {
                    object item = items[i];
                    if (item != null)
                    {
                        Type itemType = item.GetType();
                        if (prevType != itemType)
                        {
                            // The property is used only if its declared type can be assigned to
                            // the value's type; for example a string value matches a string
                            // property but not an object property.
                            if (!(itemType.TryGetProperty(memberName, out propertyInfo) && (valueType.IsAssignableFrom(propertyInfo.PropertyType))))
                            {
                                propertyInfo = null;
                            }
                            prevType = itemType;
                        }
                        // Null items are skipped without changing prevType, and the property value
                        // is compared with the value as the comparer's first argument.
                        if ((propertyInfo != null) && (comparer.Equals(value, propertyInfo.GetValue(item, null))))
                        {
                            result = i;
                            found = true;
                            break;
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Both steps must succeed; if either fails, result stays default(T).
        /// </summary>
        public static bool TryGetValue<T>(this ComboBox control, out T result)
        {
            result = default(T);
            object value;
            return (control.TryGetValue(out value) && TryCastValue<T>(control, value, out result));
        }

        /// <summary>
        /// Reports failure only when the selected item is null. No selection with no usable text
        /// still succeeds, with result null.
        /// </summary>
        private static bool TryGetValue(this ComboBox control, out object result)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            bool success = false;

            result = null;

            int selectedIndex = control.SelectedIndex;
            if (selectedIndex > -1)
            {
                object item = control.Items[selectedIndex];
                if (item != null)
                {
                    // The ValueMember property value is used when ValueMember is set and
                    // TryGetPropertyValue succeeds; otherwise the whole item is the value.
                    if (string.IsNullOrEmpty(control.ValueMember) || (!item.GetType().TryGetPropertyValue(control.ValueMember, item, null, out result)))
                    {
                        result = item;
                    }
                    success = true;
                }
            }
            else if (AllowsFreeFormText(control) && !string.IsNullOrEmpty(control.Text))
            {
                result = control.Text;
                success = true;
            }
            else
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Null or an empty string clears the selection, and also the text when typing is allowed.
        /// A DropDownList with no items fails at once.
        /// </summary>
        public static bool TrySetValue(this ComboBox control, object value)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            bool success = true;
            if ((value == null) || (value.Equals(string.Empty)))
            {
                if (control.SelectedIndex != -1)
                {
                    control.SelectedIndex = -1;
                }
                if (AllowsFreeFormText(control))
                {
                    control.Text = string.Empty;
                }
            }
            else if ((control.DropDownStyle != ComboBoxStyle.DropDownList) || (control.Items.Count > 0))
            {
                int index;
                // A match found in the items, through ValueMember or through DisplayMember,
                // selects that index.
                if (control.TryGetIndexOf(value, EqualityComparer.GetDefault(value.GetType()), out index))
                {
                    if (control.SelectedIndex != index)
                    {
                        control.SelectedIndex = index;
                    }
                }
                else
                {
                    string text;
                    // With no match, an editable combo shows the value as text. TryCastValue to
                    // string succeeds for any non-null value here, because non-strings go through
                    // the item text.
                    if (AllowsFreeFormText(control) && TryCastValue<string>(control, value, out text))
                    {
                        // Must set it to null first to jump out the focus.
                        control.Text = null;
                        control.Text = text;
                    }
                    else
                    {
                        if (!(value.Equals(string.Empty) && control.TrySetValue(null)))
                        {
                            success = false;
                        }
                    }
                }
            }
            else
            {
                success = false;
            }
            if (!success)
            {
                Vellalor.digiTICKET.Utilities.DebugX.WriteLine("{0}.TrySetValue - Cannot set ComboBox '{1}' value to '{2}'", new object[] { typeof(ControlExtends).Name, control.Name, value });
            }
            return success;
        }
    }
}
