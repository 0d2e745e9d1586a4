/*
 * Extension methods that attach, query and detach string-valued adapters on WinForms controls by
 * registering them with ExtensibleProxyManager. Each public overload picks a nested adapter class
 * from the compile-time type of the control and hands it to the private Add, Contains or Remove
 * helper. Each nested adapter subclasses ValueAsStringAdapter<T> and fills in four hooks:
 * subscribe a change handler to the control's event, unsubscribe it, read the control's value as a
 * string, and write a string back into the control. Because overloads bind at compile time, a
 * TextBox held in a Control variable gets the generic Control adapter, not the TextBox one.
 */
namespace Vellalor.digiTICKET.Modules.Modules.InputElements.Adapters
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel.DataAnnotations;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using System.Windows.Forms;

    using Vellalor.digiTICKET.Controls;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Adapters;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
    using Vellalor.digiTICKET.Utilities.Parsing;

    /// <summary>
    /// Groups, per control kind, an Add/Contains/Remove triple that differs only in the nested
    /// adapter type passed to the generic helpers.
    /// </summary>
    internal static class ValueAsStringAdapter
    {
        /// <summary>
        /// NumericUpDown values are read from the control's Text and written through its decimal
        /// Value, with an over-maximum check while typing.
        /// </summary>
        public static IValueAsStringAdapter AddValueAsStringAdapter(
            [NotNull]
            this NumericUpDown source
            )
        {
            // Each public entry point rejects null itself, so the exception names the caller's
            // argument before any proxy registration is attempted.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Add<ValueAsStringNumericUpDownAdapter>(source);
        }

        /// <summary>
        /// Answers whether an adapter of the NumericUpDown adapter type is registered on this
        /// control; other adapter types on the same control are not counted.
        /// </summary>
        public static Boolean ContainsValueAsStringAdapter(
            [NotNull]
            this NumericUpDown source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Contains<ValueAsStringNumericUpDownAdapter>(source);
        }

        /// <summary>
        /// Returns the result of ExtensibleProxyManager.Remove for the NumericUpDown adapter type.
        /// </summary>
        public static Boolean RemoveValueAsStringAdapter(
            [NotNull]
            this NumericUpDown source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Remove<ValueAsStringNumericUpDownAdapter>(source);
        }

        /// <summary>
        /// TextBox values are its Text, and a null written value becomes an empty string.
        /// </summary>
        public static IValueAsStringAdapter AddValueAsStringAdapter(
            [NotNull]
            this TextBox source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Add<ValueAsStringTextBoxAdapter>(source);
        }

        public static Boolean ContainsValueAsStringAdapter(
            [NotNull]
            this TextBox source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Contains<ValueAsStringTextBoxAdapter>(source);
        }

        public static Boolean RemoveValueAsStringAdapter(
            [NotNull]
            this TextBox source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Remove<ValueAsStringTextBoxAdapter>(source);
        }

        /// <summary>
        /// CheckBox values are the Checked flag as "True" or "False".
        /// </summary>
        public static IValueAsStringAdapter AddValueAsStringAdapter(
            [NotNull]
            this CheckBox source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Add<ValueAsStringCheckBoxAdapter>(source);
        }

        public static Boolean ContainsValueAsStringAdapter(
            [NotNull]
            this CheckBox source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Contains<ValueAsStringCheckBoxAdapter>(source);
        }

        public static Boolean RemoveValueAsStringAdapter(
            [NotNull]
            this CheckBox source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Remove<ValueAsStringCheckBoxAdapter>(source);
        }

        /// <summary>
        /// ComboBox values come from the selected item or the typed text, depending on
        /// DropDownStyle.
        /// </summary>
        public static IValueAsStringAdapter AddValueAsStringAdapter(
            [NotNull]
            this ComboBox source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Add<ValueAsStringComboBoxAdapter>(source);
        }

        public static Boolean ContainsValueAsStringAdapter(
            [NotNull]
            this ComboBox source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Contains<ValueAsStringComboBoxAdapter>(source);
        }

        public static Boolean RemoveValueAsStringAdapter(
            [NotNull]
            this ComboBox source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Remove<ValueAsStringComboBoxAdapter>(source);
        }

        /// <summary>
        /// CalendarControl values are its nullable date formatted with the control's CustomFormat.
        /// </summary>
        public static IValueAsStringAdapter AddValueAsStringAdapter(
            [NotNull]
            this CalendarControl source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Add<ValueAsStringCalendarControlAdapter>(source);
        }

        public static Boolean ContainsValueAsStringAdapter(
            [NotNull]
            this CalendarControl source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Contains<ValueAsStringCalendarControlAdapter>(source);
        }

        public static Boolean RemoveValueAsStringAdapter(
            [NotNull]
            this CalendarControl source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Remove<ValueAsStringCalendarControlAdapter>(source);
        }

        /// <summary>
        /// Fallback for any other Control, also chosen when a more specific control is passed
        /// through a Control-typed reference.
        /// </summary>
        public static IValueAsStringAdapter AddValueAsStringAdapter(
            [NotNull]
            this Control source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Add<ValueAsStringControlAdapter>(source);
        }

        public static Boolean ContainsValueAsStringAdapter(
            [NotNull]
            this Control source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Contains<ValueAsStringControlAdapter>(source);
        }

        public static Boolean RemoveValueAsStringAdapter(
            [NotNull]
            this Control source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Remove<ValueAsStringControlAdapter>(source);
        }

        /// <summary>
        /// Creates a fresh adapter on each call and registers it on the control, returning the same
        /// instance so callers can use it as IValueAsStringAdapter. The new() constraint is what
        /// lets each nested adapter be built without arguments.
        /// </summary>
        private static TInstance Add<TInstance>(
            [NotNull]
            Control source
            )
            where TInstance : IExtension<IExtensibleProxy>, new()
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            TInstance manager;

            manager = new TInstance();

            // Registration is the only link between control and adapter kept here; Contains and
            // Remove find it again by type through the manager.
            ExtensibleProxyManager.Add(source, manager);

            return manager;
        }

        /// <summary>
        /// Type-based lookup only: no instance is needed, so callers can check before deciding to
        /// Add.
        /// </summary>
        private static Boolean Contains<T>(
            [NotNull]
            Control source
            )
            where T : IExtension<IExtensibleProxy>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return ExtensibleProxyManager.Contains<T>(source);
        }

        /// <summary>
        /// Detaches by type through the manager and passes its Boolean result straight back to the
        /// caller.
        /// </summary>
        private static Boolean Remove<T>(
            [NotNull]
            Control source
            )
            where T : IExtension<IExtensibleProxy>
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return ExtensibleProxyManager.Remove<T>(source);
        }

        /// <summary>
        /// Button adapters carry no value; a click is treated as the change signal.
        /// </summary>
        public static IValueAsStringAdapter AddValueAsStringAdapter(
            [NotNull]
            this Button source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Add<ValueAsStringButtonAdapter>(source);
        }

        public static Boolean ContainsValueAsStringAdapter(
            [NotNull]
            this Button source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Contains<ValueAsStringButtonAdapter>(source);
        }

        public static Boolean RemoveValueAsStringAdapter(
            [NotNull]
            this Button source
            )
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return Remove<ValueAsStringButtonAdapter>(source);
        }

        /// <summary>
        /// Listens to TextChanged rather than the numeric value event, so callers are notified on
        /// every edit of the text, not only when the control commits a value. Before forwarding, it
        /// reports typed text above Maximum as a ValidationException through ExceptionHandler, then
        /// still calls the caller's handlers.
        /// </summary>
        private class ValueAsStringNumericUpDownAdapter : ValueAsStringAdapter<NumericUpDown>
        {
            /// <summary>
            /// Holds the caller's handlers, which are invoked from OnValueChanged instead of being
            /// attached to the control directly.
            /// </summary>
            private EventHandler _ValueChanged;

            /// <summary>
            /// Event handler on the control's TextChanged; the sender is the NumericUpDown itself,
            /// which the cast relies on.
            /// </summary>
            private void OnValueChanged(
                [NotNull]
                Object sender,
                [NotNull]
                EventArgs e
                )
            {
                Double value;

                var core = (NumericUpDown)sender;

                // The check runs only for a control that is on a form, visible, enabled and
                // editable, and only when the text parses to a number; for example, with Maximum
                // 100 and typed text "150", the value 150 exceeds 100 and the exception is
                // reported. Text that does not parse, or a hidden, disabled or read-only control,
                // skips the report entirely.
                if (!string.IsNullOrEmpty(core.Text) &&
                    core.TopLevelControl != null &&
                    core.Visible &&
                    core.Enabled &&
                    !core.ReadOnly &&
                    Parse.TryParse(core.Text, out value) && value > (Double)core.Maximum)
                {
                    // The message is built with the invariant culture, so the value and the
                    // maximum always print with a period as decimal separator.
                    var ex = new ValidationException(String.Format(CultureInfo.InvariantCulture, "The value entered '{0}' is greater than the allowed maximum '{1}'", value, core.Maximum));

                    ExceptionHandler.Handle(ex);
                }

                // Forwarding happens whether or not the maximum check fired, with the original
                // sender and empty event arguments.
                if (_ValueChanged != null)
                {
                    _ValueChanged(sender, EventArgs.Empty);
                }
            }

            protected override void ValueChangedHandlerAdd(
                [NotNull]
                NumericUpDown component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                // The caller's handler is stored in the delegate field, and OnValueChanged is what
                // gets attached to the control's event; the two steps in the removal method must
                // stay paired with these.
                _ValueChanged += handler;
                component.TextChanged += OnValueChanged;
            }

            protected override void ValueChangedHandlerRemove(
                [NotNull]
                NumericUpDown component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                // Mirrors the add: drops the caller's handler from the field and detaches
                // OnValueChanged from TextChanged.
                _ValueChanged -= handler;
                component.TextChanged -= OnValueChanged;
            }

            /// <summary>
            /// Returns the raw text, which can hold a value the control has not yet committed or
            /// one above Maximum.
            /// </summary>
            protected override String ValueGet(
                [NotNull]
                NumericUpDown component
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                return component.Text;
            }

            protected override void ValueSet(
                [NotNull]
                NumericUpDown component,
                String value
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                // An empty or null string resets to Minimum; any other string goes through
                // decimal.Parse with the current culture, so "12.5" becomes 12.5 only where the
                // period is the decimal separator. Text that does not parse throws
                // FormatException, and a number outside Minimum..Maximum makes the Value setter
                // throw ArgumentOutOfRangeException.
                component.Value = (string.IsNullOrEmpty(value) ? component.Minimum : decimal.Parse(value));
            }
        }

        /// <summary>
        /// Plain pass-through: the caller's handler is attached to TextChanged, and the value is
        /// the Text property.
        /// </summary>
        private class ValueAsStringTextBoxAdapter : ValueAsStringAdapter<TextBox>
        {
            protected override void ValueChangedHandlerAdd(
                [NotNull]
                TextBox component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                component.TextChanged += handler;
            }

            protected override void ValueChangedHandlerRemove(
                [NotNull]
                TextBox component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                component.TextChanged -= handler;
            }

            protected override String ValueGet(
                [NotNull]
                TextBox component
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                return component.Text;
            }

            protected override void ValueSet(
                [NotNull]
                TextBox component,
                String value
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                // A null value is stored as an empty string, so reading back always yields a
                // non-null string.
                component.Text = value ?? String.Empty;
            }
        }

        /// <summary>
        /// Maps the check state to a string; CheckStateChanged also fires for changes to and from
        /// Indeterminate.
        /// </summary>
        private class ValueAsStringCheckBoxAdapter : ValueAsStringAdapter<CheckBox>
        {
            protected override void ValueChangedHandlerAdd(
                [NotNull]
                CheckBox component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                component.CheckStateChanged += handler;
            }

            protected override void ValueChangedHandlerRemove(
                [NotNull]
                CheckBox component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                component.CheckStateChanged -= handler;
            }

            protected override String ValueGet(
                [NotNull]
                CheckBox component
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                // Checked is true for both Checked and Indeterminate states, so an indeterminate
                // box reads as "True".
                return component.Checked.ToString();
            }

            protected override void ValueSet(
                [NotNull]
                CheckBox component,
                String value
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                // Null or empty means unchecked; otherwise bool.Parse accepts "true" or "false" in
                // any letter case, ignoring surrounding whitespace, and throws FormatException on
                // anything else.
                component.Checked = (!string.IsNullOrEmpty(value) && bool.Parse(value));
            }
        }

        /// <summary>
        /// Besides the control's own events, follows the items collection exposed by an
        /// IItemsSourceAdapter registered on the same ComboBox. When items are removed, replaced,
        /// moved or reset, it re-reads the control and assigns the result to the base class Value,
        /// so a selection that vanished with its item is reflected.
        /// </summary>
        private class ValueAsStringComboBoxAdapter : ValueAsStringAdapter<ComboBox>
        {
            /// <summary>
            /// Backing field for the collection currently watched; null when no items-source
            /// adapter was found or after the handler was removed.
            /// </summary>
            private IEnumerable _ItemsSource;

            private IEnumerable ItemsSource
            {
                get
                {
                    return _ItemsSource;
                }
                set
                {
                    // Setting the same collection again does nothing, so the collection-changed
                    // handler is not subscribed twice.
                    if (Object.Equals(_ItemsSource, value) == false)
                    {
                        var old = _ItemsSource;

                        _ItemsSource = value;

                        // The old value is passed along so its subscription can be undone before
                        // the new one is made.
                        OnItemsSourceChanged(old, value);
                    }
                }
            }

            /// <summary>
            /// Moves the collection-changed subscription from the old collection to the new one. A
            /// collection that does not implement INotifyCollectionChanged is still stored but
            /// never triggers a refresh.
            /// </summary>
            private void OnItemsSourceChanged(
                [CanBeNull]
                IEnumerable oldValue,
                [CanBeNull]
                IEnumerable newValue
                )
            {
                var oldCollectionChanged = oldValue as INotifyCollectionChanged;
                if (oldCollectionChanged != null)
                {
                    oldCollectionChanged.CollectionChanged -= OnItemsSourceCollectionChanged;
                }

                var newCollectionChanged = newValue as INotifyCollectionChanged;
                if (newCollectionChanged != null)
                {
                    newCollectionChanged.CollectionChanged += OnItemsSourceCollectionChanged;
                }
            }

            /// <summary>
            /// Called when the items-source adapter swaps in a different collection; routing
            /// through the property moves the subscription.
            /// </summary>
            private void OnItemsSourceChanged(
                [NotNull]
                Object sender,
                [NotNull]
                Utilities.Events.ValueChangedEventArgs<IEnumerable> e
                )
            {
                ItemsSource = e.Value;
            }

            /// <summary>
            /// Additions cannot invalidate the current selection, so only the other actions re-read
            /// the control.
            /// </summary>
            private void OnItemsSourceCollectionChanged(
                [NotNull]
                Object sender,
                [NotNull]
                NotifyCollectionChangedEventArgs e
                )
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        break;
                    case NotifyCollectionChangedAction.Remove:
                    case NotifyCollectionChangedAction.Replace:
                    case NotifyCollectionChangedAction.Move:
                    case NotifyCollectionChangedAction.Reset:
                        // Value and Component belong to the base class; the value is recomputed
                        // from the control rather than taken from the event arguments.
                        Value = ValueGet(Component);
                        break;
                    default:
                        // Any action value outside the five known ones throws.
                        throw new ArgumentOutOfRangeException();
                }
            }

            protected override void ValueChangedHandlerAdd(
                [NotNull]
                ComboBox component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                // Only the DropDown style lets typed text be the value, so TextChanged is
                // subscribed only there; all styles report selection changes.
                if (component.DropDownStyle == ComboBoxStyle.DropDown)
                {
                    component.TextChanged += handler;
                }
                component.SelectedValueChanged += handler;

                // If an items-source adapter exists, the current collection is watched first, and
                // later replacements arrive through ItemsSourceChanged.
                var itemsSourceAdapter = ExtensibleProxyManager.Find<IItemsSourceAdapter>(component);
                if (itemsSourceAdapter != null)
                {
                    ItemsSource = itemsSourceAdapter.ItemsSource;
                    itemsSourceAdapter.ItemsSourceChanged += OnItemsSourceChanged;
                }
            }

            protected override void ValueChangedHandlerRemove(
                [NotNull]
                ComboBox component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                // The same style test decides what to detach, so DropDownStyle must be the same as
                // when the handler was added, or the TextChanged subscription stays.
                if (component.DropDownStyle == ComboBoxStyle.DropDown)
                {
                    component.TextChanged -= handler;
                }
                component.SelectedValueChanged -= handler;

                var itemsSourceAdapter = ExtensibleProxyManager.Find<IItemsSourceAdapter>(component);
                if (itemsSourceAdapter != null)
                {
                    // The event is detached before clearing the property, and setting null unhooks
                    // the watched collection.
                    itemsSourceAdapter.ItemsSourceChanged -= OnItemsSourceChanged;
                    ItemsSource = null;
                }
            }

            protected override String ValueGet(
                [NotNull]
                ComboBox component
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                String value;

                // In DropDownList the value comes from the selected item through
                // ComboBoxExtends.TryGetValue; a selection that cannot be converted throws, and no
                // selection reads as an empty string. Other styles return the Text as typed.
                if (component.DropDownStyle == ComboBoxStyle.DropDownList)
                {
                    if (component.SelectedItem != null)
                    {
                        if (ComboBoxExtends.TryGetValue(component, out value) == false)
                        {
                            throw new InvalidOperationException("Unable to get text value");
                        }
                    }
                    else
                    {
                        value = String.Empty;
                    }
                }
                else
                {
                    value = component.Text;
                }

                return value;
            }

            protected override void ValueSet(
                [NotNull]
                ComboBox component,
                String value
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                try
                {
                    // A non-empty value is first matched against the items through
                    // ComboBoxExtends.TrySetValue. If no item matches, a non-empty selection is
                    // cleared, and only DropDown keeps the value as free text; a DropDownList then
                    // ends with no item selected.
                    if (string.IsNullOrEmpty(value) == false)
                    {
                        if (ComboBoxExtends.TrySetValue(component, value) == false)
                        {
                            if (string.IsNullOrEmpty(component.Text) == false)
                            {
                                component.SelectedItem = null;
                                component.SelectedItem = null;
                            }

                            if (component.DropDownStyle == ComboBoxStyle.DropDown)
                            {
                                component.Text = value;
                            }
                        }
                    }
                    else
                    {
                        // An empty or null value clears the selection and the text, but only when
                        // the text is not already empty.
                        if (string.IsNullOrEmpty(component.Text) == false)
                        {
                            component.SelectedItem = null;
                            component.SelectedItem = null;

                            component.Text = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Handle(ex);
                }
            }
        }

        /// <summary>
        /// Represents the control's nullable date as a string and treats its ValueChanged event as
        /// the change signal.
        /// </summary>
        private class ValueAsStringCalendarControlAdapter : ValueAsStringAdapter<CalendarControl>
        {
            protected override void ValueChangedHandlerAdd(
                [NotNull]
                CalendarControl component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                component.ValueChanged += handler;
            }

            protected override void ValueChangedHandlerRemove(
                [NotNull]
                CalendarControl component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                component.ValueChanged -= handler;
            }

            protected override String ValueGet(
                [NotNull]
                CalendarControl component
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                // No date reads as an empty string; a date is formatted with CustomFormat, so
                // reading it back with ValueSet works only if DateTime.Parse in the current
                // culture accepts that format.
                return component.Value.HasValue ? component.Value.Value.ToString(component.CustomFormat) : String.Empty;
            }

            protected override void ValueSet(
                [NotNull]
                CalendarControl component,
                [CanBeNull]
                String value
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                // Null or empty clears the date; other text goes through DateTime.Parse with the
                // current culture and throws FormatException if it cannot be read as a date.
                component.Value = (string.IsNullOrEmpty(value) ? (DateTime?)null : DateTime.Parse(value));
            }
        }

        /// <summary>
        /// Generic fallback using Text and TextChanged, which every Control has.
        /// </summary>
        private class ValueAsStringControlAdapter : ValueAsStringAdapter<Control>
        {
            protected override void ValueChangedHandlerAdd(
                [NotNull]
                Control component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                component.TextChanged += handler;
            }

            protected override void ValueChangedHandlerRemove(
                [NotNull]
                Control component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                component.TextChanged -= handler;
            }

            protected override String ValueGet(
                [NotNull]
                Control component
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                return component.Text;
            }

            protected override void ValueSet(
                [NotNull]
                Control component,
                String value
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                // Unlike the TextBox adapter, the value is assigned as given, including null.
                component.Text = value;
            }
        }

        /// <summary>
        /// Uses Click as the change event, so registered handlers run on each click, while the
        /// value itself is never read or stored.
        /// </summary>
        private class ValueAsStringButtonAdapter : ValueAsStringAdapter<Button>
        {
            protected override void ValueChangedHandlerAdd(
                [NotNull]
                Button component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                component.Click += handler;
            }

            protected override void ValueChangedHandlerRemove(
                [NotNull]
                Button component,
                [NotNull]
                EventHandler handler
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                if (handler == null)
                {
                    throw new ArgumentNullException("handler");
                }

                component.Click -= handler;
            }

            protected override String ValueGet(
                [NotNull]
                Button component
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }

                // Always null, whatever the button shows.
                return null;
            }

            /// <summary>
            /// Only checks for null; the given value is ignored and the button is left unchanged.
            /// </summary>
            protected override void ValueSet(
                [NotNull]
                Button component,
                String value
                )
            {
                if (component == null)
                {
                    throw new ArgumentNullException("component");
                }
            }
        }
    }
}
