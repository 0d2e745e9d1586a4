/*
 * Builds the list of named, coercible values that can be read, written and watched on a Windows
 * Forms control, choosing entries by the control type given to the constructor.
 * GetCreateValueDelegates always starts with the BackColor, ForeColor, Visible and IsSelected
 * entries. It then appends one "Value" or "Text" entry for each control family that the type is
 * assignable to. Each entry pairs a property name with a factory that makes a fresh
 * CoercibleControlValue subclass. That subclass subscribes to the control's change events, reads
 * the property from AssociatedObject and writes it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;
using Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils;

namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers.Controls
{
    /// <summary>
    /// The generic argument fixes what AssociatedObject is typed as in the nested value classes.
    /// The Type passed to the constructor decides which entries are offered, and it can be narrower
    /// than TControl.
    /// </summary>
    internal class ControlValueProvider<TControl> : CoercibleValueProvider<TControl> where TControl : Control, IExtensibleObject<TControl>
    {
        /// <summary>
        /// Checked only with IsAssignableFrom in GetCreateValueDelegates, so any subclass of a
        /// supported control also gets that family's entries.
        /// </summary>
        private readonly Type _ControlType;

        public ControlValueProvider(Type controlType)
        {
            _ControlType = controlType;
        }

        /// <summary>
        /// Builds the result by appending the per-family dictionaries onto the common one, in a
        /// fixed order. For a type deriving from CheckBox, the result is BackColor, ForeColor,
        /// Visible, IsSelected, then Value. For a type deriving from DataGridView, the last entry
        /// is the selection-backed Value instead. The result is a list of pairs rather than a
        /// dictionary, so an entry name is kept once per family that contributes it.
        /// </summary>
        protected override IEnumerable<KeyValuePair<string, CreateCoercibleValueDelegate<TControl>>> GetCreateValueDelegates()
        {
            // Materialised into a List so that the family entries below can be appended with
            // AddRange.
            var createValueDelegates = ControlCoercibleValues
                .GetCreateValueDelegates()
                .ToList();

            if (typeof(CheckBox).IsAssignableFrom(_ControlType))
                createValueDelegates
                    .AddRange(CheckBoxCoercibleValues
                        .GetCreateValueDelegates());

            if (typeof(ComboBox).IsAssignableFrom(_ControlType))
                createValueDelegates
                    .AddRange(ComboBoxCoercibleValues
                        .GetCreateValueDelegates());

            if (typeof(TextBox).IsAssignableFrom(_ControlType))
                createValueDelegates
                    .AddRange(TextBoxCoercibleValues
                        .GetCreateValueDelegates());

            if (typeof(MaskedTextBox).IsAssignableFrom(_ControlType))
                createValueDelegates
                    .AddRange(MaskedTextBoxCoercibleValues
                        .GetCreateValueDelegates());

            if (typeof(Label).IsAssignableFrom(_ControlType))
                createValueDelegates
                    .AddRange(LabelCoercibleValues
                        .GetCreateValueDelegates());

            if (typeof(DataGridView).IsAssignableFrom(_ControlType))
                createValueDelegates
                    .AddRange(DataGridViewCoercibleValues
                        .GetCreateValueDelegates());

            if (createValueDelegates.Count == 0)
                throw new NotImplementedException(string.Format(CultureInfo.InvariantCulture, "'{0}' has not been implemented",
                    _ControlType.FriendlyName()));

            return createValueDelegates;
        }


        /// <summary>
        /// Holds the entries every control type receives, since these properties and events exist
        /// on Control itself.
        /// </summary>
        private static class ControlCoercibleValues
        {
            public static IEnumerable<KeyValuePair<string, CreateCoercibleValueDelegate<TControl>>> GetCreateValueDelegates()
            {
                // Dictionary.Add throws on a repeated key, so each property name can appear only
                // once within one family.
                var createValueDelegates = new Dictionary<string, CreateCoercibleValueDelegate<TControl>>();

                // Each factory ignores its argument and returns a new value object on every call,
                // so no value instance is shared between controls.
                createValueDelegates
                    .Add(BackColorValue.PROPERTY_NAME, x => new BackColorValue());

                createValueDelegates
                    .Add(ForeColorValue.PROPERTY_NAME, x => new ForeColorValue());

                createValueDelegates
                    .Add(VisibleValue.PROPERTY_NAME, x => new VisibleValue());

                createValueDelegates
                    .Add(IsSelectedValue.PROPERTY_NAME, x => new IsSelectedValue());

                return createValueDelegates;
            }

            /// <summary>
            /// Mirrors Control.BackColor and raises a change whenever the control's
            /// BackColorChanged event fires.
            /// </summary>
            private class BackColorValue : CoercibleControlValue<TControl, System.Drawing.Color>
            {
                internal const string PROPERTY_NAME = "BackColor";

                public BackColorValue()
                    : base(PROPERTY_NAME)
                {
                }

                /// <summary>
                /// The base class receives a single handler, and the subclass attaches it to
                /// whichever control events signal that the value changed. The Remove override must
                /// detach exactly the same events, or the handler keeps firing.
                /// </summary>
                protected override void AddValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedObject.BackColorChanged += eventHandler;
                }

                protected override void RemoveValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedObject.BackColorChanged -= eventHandler;
                }

                protected override System.Drawing.Color ValueGetThreadSafe()
                {
                    return AssociatedObject.BackColor;
                }

                protected override void ValueSetThreadSafe(System.Drawing.Color value)
                {
                    AssociatedObject.BackColor = value;
                }
            }

            /// <summary>
            /// Same pattern as BackColorValue, bound to ForeColor and its ForeColorChanged event.
            /// </summary>
            private class ForeColorValue : CoercibleControlValue<TControl, System.Drawing.Color>
            {
                internal const string PROPERTY_NAME = "ForeColor";

                public ForeColorValue()
                    : base(PROPERTY_NAME)
                {
                }

                protected override void AddValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedObject.ForeColorChanged += eventHandler;
                }

                protected override void RemoveValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedObject.ForeColorChanged -= eventHandler;
                }

                protected override System.Drawing.Color ValueGetThreadSafe()
                {
                    return AssociatedObject.ForeColor;
                }

                protected override void ValueSetThreadSafe(System.Drawing.Color value)
                {
                    AssociatedObject.ForeColor = value;
                }
            }

            /// <summary>
            /// Same pattern, bound to Visible and VisibleChanged.
            /// </summary>
            private class VisibleValue : CoercibleControlValue<TControl, bool>
            {
                internal const string PROPERTY_NAME = "Visible";

                public VisibleValue()
                    : base(PROPERTY_NAME)
                {
                }

                protected override void AddValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedObject.VisibleChanged += eventHandler;
                }

                protected override void RemoveValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedObject.VisibleChanged -= eventHandler;
                }

                protected override bool ValueGetThreadSafe()
                {
                    return AssociatedObject.Visible;
                }

                protected override void ValueSetThreadSafe(bool value)
                {
                    AssociatedObject.Visible = value;
                }
            }

            /// <summary>
            /// Exposes keyboard focus as a boolean value named IsSelected.
            /// </summary>
            private class IsSelectedValue : CoercibleControlValue<TControl, bool>
            {
                internal const string PROPERTY_NAME = "IsSelected";

                public IsSelectedValue()
                    : base(PROPERTY_NAME)
                {
                }

                /// <summary>
                /// The handler is attached to both GotFocus and LostFocus, so a listener hears both
                /// the true and the false transition.
                /// </summary>
                protected override void AddValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedObject.GotFocus += eventHandler;
                    AssociatedObject.LostFocus += eventHandler;
                }

                /// <summary>
                /// Detaches from both events so that it stays symmetric with the Add override.
                /// </summary>
                protected override void RemoveValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedObject.GotFocus -= eventHandler;
                    AssociatedObject.LostFocus -= eventHandler;
                }

                /// <summary>
                /// Reads Focused, which is true only while this control itself holds the focus.
                /// </summary>
                protected override bool ValueGetThreadSafe()
                {
                    return AssociatedObject.Focused;
                }

                /// <summary>
                /// Writing true calls Focus(), and writing false does nothing. Through this value,
                /// focus can only be taken; it leaves the control only when something else takes
                /// it.
                /// </summary>
                protected override void ValueSetThreadSafe(bool value)
                {
                    if (value)
                        AssociatedObject.Focus();
                }
            }
        }

        /// <summary>
        /// Adds the Value entry for MaskedTextBox types. Reading and writing go through
        /// ControlValueHelper rather than a single property.
        /// </summary>
        private static class MaskedTextBoxCoercibleValues
        {
            public static IEnumerable<KeyValuePair<string, CreateCoercibleValueDelegate<TControl>>> GetCreateValueDelegates()
            { 
                var createValueDelegates = new Dictionary<string, CreateCoercibleValueDelegate<TControl>>();

                createValueDelegates
                    .Add(ValueValue.PROPERTY_NAME, x => new ValueValue());

                return createValueDelegates;
            }

            /// <summary>
            /// Typed as object, so the shape of the value is whatever ControlValueHelper returns
            /// and accepts for a masked text box.
            /// </summary>
            private class ValueValue : CoercibleControlValue<TControl, object>
            {
                internal const string PROPERTY_NAME = "Value";

                /// <summary>
                /// The as-cast gives null when the associated object is not an
                /// ExtensibleMaskedTextBox, so every member below requires that concrete type.
                /// </summary>
                private ExtensibleMaskedTextBox AssociatedMaskedTextBox
                {
                    get { return AssociatedObject as ExtensibleMaskedTextBox; }
                }

                public ValueValue()
                    : this(PROPERTY_NAME)
                {
                }

                protected ValueValue(string propertyName)
                    : base(propertyName)
                {
                }

                /// <summary>
                /// Any edit of the text, typed or set in code, is reported as a change of Value.
                /// </summary>
                protected override void AddValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedMaskedTextBox.TextChanged += eventHandler;
                }

                protected override void RemoveValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedMaskedTextBox.TextChanged -= eventHandler;
                }

                /// <summary>
                /// Returns whatever ControlValueHelper extracts from the masked text box, with no
                /// conversion here.
                /// </summary>
                protected override object ValueGetThreadSafe()
                {
                    return ControlValueHelper.GetValue(AssociatedMaskedTextBox);
                }

                protected override void ValueSetThreadSafe(object value)
                {
                    ControlValueHelper.SetValue(AssociatedMaskedTextBox, value);
                }
            }
        }

        /// <summary>
        /// Adds the Value entry for CheckBox types.
        /// </summary>
        private static class CheckBoxCoercibleValues
        {
            public static IEnumerable<KeyValuePair<string, CreateCoercibleValueDelegate<TControl>>> GetCreateValueDelegates()
            {
                var createValueDelegates = new Dictionary<string, CreateCoercibleValueDelegate<TControl>>();

                createValueDelegates
                    .Add(ValueValue.PROPERTY_NAME, x => new ValueValue());

                return createValueDelegates;
            }

            /// <summary>
            /// The value changes with CheckState rather than Checked, so the Indeterminate state
            /// also raises a change.
            /// </summary>
            private class ValueValue : CoercibleControlValue<TControl, object>
            {
                internal const string PROPERTY_NAME = "Value";

                /// <summary>
                /// Returns null unless the associated control is an ExtensibleCheckBox, and every
                /// member below depends on that.
                /// </summary>
                private ExtensibleCheckBox AssociatedCheckBox
                {
                    get { return AssociatedObject as ExtensibleCheckBox; }
                }

                public ValueValue()
                    : base(PROPERTY_NAME)
                {
                }

                protected override void AddValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedCheckBox.CheckStateChanged += eventHandler;
                }

                protected override void RemoveValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedCheckBox.CheckStateChanged -= eventHandler;
                }

                /// <summary>
                /// Conversion between the check state and an object value is left entirely to
                /// ControlValueHelper.
                /// </summary>
                protected override object ValueGetThreadSafe()
                {
                    return ControlValueHelper.GetValue(AssociatedCheckBox);
                }

                protected override void ValueSetThreadSafe(object value)
                {
                    ControlValueHelper.SetValue(AssociatedCheckBox, value);
                }
            }
        }

        /// <summary>
        /// Labels expose their text under the name Text rather than Value.
        /// </summary>
        private static class LabelCoercibleValues
        {
            public static IEnumerable<KeyValuePair<string, CreateCoercibleValueDelegate<TControl>>> GetCreateValueDelegates()
            {
                var createValueDelegates = new Dictionary<string, CreateCoercibleValueDelegate<TControl>>();

                createValueDelegates
                    .Add(TextValue.PROPERTY_NAME, x => new TextValue());

                return createValueDelegates;
            }

            /// <summary>
            /// Text and TextChanged are declared on Control, so no cast is needed and this works on
            /// AssociatedObject directly.
            /// </summary>
            private class TextValue : CoercibleControlValue<TControl, string>
            {
                internal const string PROPERTY_NAME = "Text";

                public TextValue()
                    : this(PROPERTY_NAME)
                {
                }

                protected TextValue(string propertyName)
                    : base(propertyName)
                {
                }

                protected override void AddValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedObject.TextChanged += eventHandler;
                }

                protected override void RemoveValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedObject.TextChanged -= eventHandler;
                }

                protected override string ValueGetThreadSafe()
                {
                    return AssociatedObject.Text;
                }

                /// <summary>
                /// The string is assigned unchanged, and TextChanged then reports the change back
                /// through the handler.
                /// </summary>
                protected override void ValueSetThreadSafe(string value)
                {
                    AssociatedObject.Text = value;
                }
            }
        }

        /// <summary>
        /// Adds the Value entry for ComboBox types.
        /// </summary>
        private static class ComboBoxCoercibleValues
        {
            public static IEnumerable<KeyValuePair<string, CreateCoercibleValueDelegate<TControl>>> GetCreateValueDelegates()
            {
                var createValueDelegates = new Dictionary<string, CreateCoercibleValueDelegate<TControl>>();

                createValueDelegates
                    .Add(ValueValue.PROPERTY_NAME, x => new ValueValue());

                return createValueDelegates;
            }

            /// <summary>
            /// A combo box value can change by picking a list item or by typing, so both paths are
            /// watched.
            /// </summary>
            private class ValueValue : CoercibleControlValue<TControl, object>
            {
                internal const string PROPERTY_NAME = "Value";

                private ExtensibleComboBox AssociatedComboBox
                {
                    get { return AssociatedObject as ExtensibleComboBox; }
                }

                public ValueValue()
                    : base(PROPERTY_NAME)
                {
                }

                /// <summary>
                /// With both events attached, one user action can raise the handler twice, once for
                /// the selection and once for the text.
                /// </summary>
                protected override void AddValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedComboBox.SelectedValueChanged += eventHandler;
                    AssociatedComboBox.TextChanged += eventHandler;
                }

                /// <summary>
                /// Both events must be detached, matching the Add override.
                /// </summary>
                protected override void RemoveValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedComboBox.SelectedValueChanged -= eventHandler;
                    AssociatedComboBox.TextChanged -= eventHandler;
                }

                /// <summary>
                /// Whether the selected item or the typed text wins is decided inside
                /// ControlValueHelper.
                /// </summary>
                protected override object ValueGetThreadSafe()
                {
                    return ControlValueHelper.GetValue(AssociatedComboBox);
                }

                protected override void ValueSetThreadSafe(object value)
                {
                    ControlValueHelper.SetValue(AssociatedComboBox, value);
                }
            }
        }

        /// <summary>
        /// Adds the Value entry for TextBox types.
        /// </summary>
        private static class TextBoxCoercibleValues
        {
            public static IEnumerable<KeyValuePair<string, CreateCoercibleValueDelegate<TControl>>> GetCreateValueDelegates()
            {
                var createValueDelegates = new Dictionary<string, CreateCoercibleValueDelegate<TControl>>();

                createValueDelegates
                    .Add(ValueValue.PROPERTY_NAME, x => new ValueValue());

                return createValueDelegates;
            }

            /// <summary>
            /// Same wiring as the masked text box value, with TextChanged as the change signal.
            /// </summary>
            private class ValueValue : CoercibleControlValue<TControl, object>
            {
                internal const string PROPERTY_NAME = "Value";

                /// <summary>
                /// Returns null unless the associated control is an ExtensibleTextBox.
                /// </summary>
                private ExtensibleTextBox AssociatedTextBox
                {
                    get { return AssociatedObject as ExtensibleTextBox; }
                }

                public ValueValue()
                    : this(PROPERTY_NAME)
                {
                }

                protected ValueValue(string propertyName)
                    : base(propertyName)
                {
                }

                protected override void AddValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedTextBox.TextChanged += eventHandler;
                }

                protected override void RemoveValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedTextBox.TextChanged -= eventHandler;
                }

                protected override object ValueGetThreadSafe()
                {
                    return ControlValueHelper.GetValue(AssociatedTextBox);
                }

                protected override void ValueSetThreadSafe(object value)
                {
                    ControlValueHelper.SetValue(AssociatedTextBox, value);
                }
            }
        }

        /// <summary>
        /// Adds the Value entry for DataGridView types, where the value is the current row
        /// selection.
        /// </summary>
        private static class DataGridViewCoercibleValues
        {
            public static IEnumerable<KeyValuePair<string, CreateCoercibleValueDelegate<TControl>>> GetCreateValueDelegates()
            {
                var createValueDelegates = new Dictionary<string, CreateCoercibleValueDelegate<TControl>>();

                createValueDelegates
                    .Add(ValueValue.PROPERTY_NAME, x => new ValueValue());

                return createValueDelegates;
            }

            /// <summary>
            /// The value is the set of data items behind the selected rows, not the rows
            /// themselves. Writing it reselects rows by comparing those items.
            /// </summary>
            private class ValueValue : CoercibleControlValue<TControl, System.Collections.IEnumerable>
            {
                internal const string PROPERTY_NAME = "Value";

                private ExtensibleDataGridView AssociatedDataGridView
                {
                    get { return AssociatedObject as ExtensibleDataGridView; }
                }

                public ValueValue()
                    : base(PROPERTY_NAME)
                {
                }

                /// <summary>
                /// Only SelectionChanged is watched, so edits to cell contents do not report a
                /// change of this value.
                /// </summary>
                protected override void AddValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedDataGridView.SelectionChanged += eventHandler;
                }

                protected override void RemoveValueChangedEventHandler(EventHandler eventHandler)
                {
                    AssociatedDataGridView.SelectionChanged -= eventHandler;
                }

                /// <summary>
                /// Each read builds a new array, so a caller holding an earlier result does not see
                /// later selection changes.
                /// </summary>
                protected override System.Collections.IEnumerable ValueGetThreadSafe()
                {
                    return GetSelectedItems(AssociatedDataGridView);
                }

                /// <summary>
                /// Applies a new selection as a difference against the current one, so rows that
                /// stay selected are never touched. For example, if {A, B} is selected and {B, C}
                /// is written, A's row is deselected, C's row is selected, and B's row stays as it
                /// is.
                /// </summary>
                protected override void ValueSetThreadSafe(System.Collections.IEnumerable value)
                {
                    // A null value is treated as an empty selection, which deselects every
                    // currently selected row.
                    var newValue = value == null ? new object[0] : value.GetToArray();
                    var dataGridView = AssociatedDataGridView;
                    var oldValue = GetSelectedItems(dataGridView);

                    // Filled by GetAddedRemovedItems, which can return null for either side.
                    System.Array addedItems;
                    System.Array removedItems;
                    GetAddedRemovedItems(oldValue, newValue, out addedItems, out removedItems);
                    // Nulls are replaced with empty arrays so that the Length checks below hold.
                    addedItems = addedItems ?? new object[0];
                    removedItems = removedItems ?? new object[0];

                    // Deselection runs before selection. The two sets do not overlap, so neither
                    // pass undoes the other.
                    if (removedItems.Length > 0)
                        SetSelectedRows(dataGridView, removedItems, false);

                    if (addedItems.Length > 0)
                        SetSelectedRows(dataGridView, addedItems, true);
                }

                /// <summary>
                /// Splits two item sets into what appears only in the new set and what appears only
                /// in the old set. The two empty cases are answered directly: with old empty,
                /// everything new is added; with new empty, everything old is removed. The empty
                /// side is returned as null.
                /// </summary>
                private static void GetAddedRemovedItems(System.Array oldValue, System.Array newValue, out System.Array addedItems, out System.Array removedItems)
                {
                    // Null inputs are normalised first, so the Length tests below cannot fail on
                    // null.
                    oldValue = oldValue ?? new object[0];
                    newValue = newValue ?? new object[0];

                    if (oldValue.Length == 0)
                    {
                        removedItems = null;
                        addedItems = newValue;
                    }
                    else if (newValue.Length == 0)
                    {
                        removedItems = oldValue;
                        addedItems = null;
                    }
                    else
                    {
                        // Both sides have items here. The items found in both arrays are collected
                        // once and then excluded from each side. With old {A, B} and new {B, C},
                        // the intersection is {B}, so added is {C} and removed is {A}.
                        var intersectItems = newValue.GetIntersect(oldValue).GetToArray();
                        addedItems = newValue.GetExcept(intersectItems).GetToArray();
                        removedItems = oldValue.GetExcept(intersectItems).GetToArray();
                    }
                }

                /// <summary>
                /// Walks every row and sets Selected on each row whose data item occurs in items,
                /// which costs rows times items comparisons. Rows whose item is not listed keep
                /// their current selection.
                /// </summary>
                private static void SetSelectedRows(DataGridView control, System.Array items, bool isSelected)
                {
                    items = items ?? new object[0];
                    if (items.Length > 0)
                        for (var i = 0; i < control.Rows.Count; i++)
                        {
                            var row = control.Rows[i];
                            // Array.IndexOf matches by Equals, so all rows bound to equal items
                            // change together. It also compares the unwrapped item from
                            // GetDataBoundItem, matching what GetSelectedItems returns.
                            if (System.Array.IndexOf(items, GetDataBoundItem(row)) > -1)
                                row.Selected = isSelected;
                        }
                }

                /// <summary>
                /// Projects SelectedRows through the same unwrapping used for matching. This keeps
                /// values that are read and then written back comparable with one another.
                /// </summary>
                private static System.Array GetSelectedItems(DataGridView control)
                {
                    return control.SelectedRows
                        .Cast<DataGridViewRow>()
                        .Select(GetDataBoundItem)
                        .ToArray();
                }

                /// <summary>
                /// Rows bound through BindableDataGridViewItemsSource carry a DataBoundObject
                /// wrapper, and this returns the wrapped Value in its place. Any other bound item
                /// is returned as it is.
                /// </summary>
                private static object GetDataBoundItem(DataGridViewRow row)
                {
                    var value = row.DataBoundItem;
                    var databoundObject = value as BindableDataGridViewItemsSource.DataBoundObject;

                    return databoundObject != null
                        ? databoundObject.Value
                        : value;
                }
            }
        }
    }
}
