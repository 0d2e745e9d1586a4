/*
 * Wraps Windows Forms controls behind one interface, so callers can read and write a single typed
 * value, listen to one change event and, for combo boxes, bind an item collection. Normalize picks
 * a wrapper from the control's runtime type. The generic base forwards layout and appearance
 * members to the wrapped control, and each subclass supplies value access, event wiring and item
 * syncing. Values are converted toward the wrapper's ValueType on both read and write. The
 * control's change events are hooked when the first ValueChanged subscriber arrives and unhooked
 * when the last one leaves, and disposing the control also disposes its wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls {
    /// <summary>
    /// Static entry point that also nests every wrapper type and the list adapter, so the wrappers
    /// stay internal while the factory is public.
    /// </summary>
    public static class NormalizedControl {
        /// <summary>
        /// Returns a new wrapper on each call, so two calls for one control give two wrappers that
        /// each hook the control on their own.
        /// </summary>
        public static INormalizedControl Normalize(Control control) {
            if (control == null) {
                throw new ArgumentNullException("control");
            }

            var controlType = control.GetType();

            INormalizedControl result;
            // IsAssignableFrom is used in place of an exact type match, so a subclass of TextBox,
            // CheckBox or ComboBox gets the wrapper of its base class.
            if (typeof(TextBox).IsAssignableFrom(controlType)) {
                result = new NormalizedTextBox((TextBox) control);
            } else if (typeof(CheckBox).IsAssignableFrom(controlType)) {
                result = new NormalizedCheckBox((CheckBox) control);
            } else if (typeof(ComboBox).IsAssignableFrom(controlType)) {
                result = new NormalizedComboBox((ComboBox) control);
            } else {
                // Any control that is not one of the three tested types ends up here, and the
                // exception carries no message.
                throw new NotSupportedException();
            }

            return result;
        }

        /// <summary>
        /// Generic base for all wrappers. It keeps the typed control, forwards the common Control
        /// members to it, and builds the shared Value, ValueChanged and ItemsSource members on top
        /// of the abstract hooks each subclass fills in. Disposal comes from Disposable and is also
        /// triggered by the control's own Disposed event.
        /// </summary>
        internal abstract class NormalizedControlBase<TControl> : Disposable, INormalizedControl where TControl : Control {
            /// <summary>
            /// The collection last assigned through ItemsSource. It stays null until the first
            /// assignment, even when the constructor gave the listener an initial source.
            /// </summary>
            private IEnumerable _ItemsSource;
            /// <summary>
            /// Routes collection notifications into OnItemsSourceCollectionChanged. It is created
            /// by the two-argument constructor, or by the first ItemsSource assignment when no
            /// constructor created it.
            /// </summary>
            private CollectionListener _ItemsSourceListener;
            /// <summary>
            /// Backing delegate for ValueChanged. Whether it is null decides if the control's
            /// change events are currently hooked.
            /// </summary>
            private EventHandler<ValueChangedEventArgs<object>> _ValueChanged;

            /// <summary>
            /// Set once by the constructor and never null afterwards, because a null control throws
            /// first.
            /// </summary>
            public TControl BaseControl { get; private set; }

            /// <summary>
            /// Reached through the interface member below, which checks SupportsItemsSource first,
            /// so wrappers without item support only ever throw here.
            /// </summary>
            protected abstract string DisplayMember { get; set; }

            protected abstract string ValueMember { get; set; }

            /// <summary>
            /// The type that Value converts to on both read and write. ComboBox wrappers compute it
            /// from the bound items.
            /// </summary>
            public abstract Type ValueType { get; }

            /// <summary>
            /// When false, ItemsSource, DisplayMember and ValueMember throw NotSupportedException
            /// through EnsureSupportsItemsSource before any other work is done.
            /// </summary>
            public abstract bool SupportsItemsSource { get; }

            /// <summary>
            /// Chains to the one-argument constructor first, so the null check and the Disposed
            /// hook happen before the listener exists.
            /// </summary>
            protected NormalizedControlBase(TControl control, IEnumerable initialItemsSource) : this(control) {
                // Because the listener already exists, a later first assignment to ItemsSource
                // skips the Reset step in OnItemsSourceChanged.
                _ItemsSourceListener = new CollectionListener() { Source = initialItemsSource };
                _ItemsSourceListener.CollectionChanged += OnItemsSourceCollectionChanged;
            }

            /// <summary>
            /// Throws for a null control before touching it.
            /// </summary>
            protected NormalizedControlBase(TControl control) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                BaseControl = control;
                // Subscribing to Disposed ties the wrapper's lifetime to the control: when the
                // control is disposed, the wrapper disposes itself.
                BaseControl.Disposed += OnControlDisposed;
            }

            #region INormalizedControl Members
            #region Events
            /// <summary>
            /// Custom accessors keep the control hooked only while someone listens. Each raise
            /// reads Value again and passes BaseControl, not the wrapper, as the sender.
            /// </summary>
            public event EventHandler<ValueChangedEventArgs<object>> ValueChanged {
                add {
                    // Checked before the add, so the subclass hook runs on the step from no
                    // subscribers to one.
                    if (_ValueChanged == null) {
                        AddValueChangedHandlers();
                    }

                    _ValueChanged += value;
                }
                remove {
                    _ValueChanged -= value;

                    // Checked after the removal, so the control is unhooked once the last
                    // subscriber is gone. Removing a handler that was never added leaves the
                    // delegate unchanged and the hooks in place.
                    if (_ValueChanged == null) {
                        RemoveValueChangedHandler();
                    }
                }
            }
            #endregion

            #region SystemControl Properties
            /// <summary>
            /// Returns the generic argument, not the runtime type. A TextBox subclass wrapped by
            /// NormalizedTextBox reports TextBox.
            /// </summary>
            public Type ControlType {
                get { return typeof(TControl); }
            }
            #endregion

            #region NormalizedControl Properties

            /// <summary>
            /// Explicit interface members add the SupportsItemsSource check in front of the
            /// protected abstract members, which subclasses without item support implement as
            /// throwing.
            /// </summary>
            string INormalizedControl.DisplayMember {
                get {
                    EnsureSupportsItemsSource();
                    return DisplayMember;
                }
                set {
                    EnsureSupportsItemsSource();
                    DisplayMember = value;
                }
            }

            string INormalizedControl.ValueMember {
                get {
                    EnsureSupportsItemsSource();
                    return ValueMember;
                }
                set {
                    EnsureSupportsItemsSource();
                    ValueMember = value;
                }
            }

            /// <summary>
            /// Getter and setter both check for item support. Assigning the same reference does
            /// nothing; any other value is stored and then passed to OnItemsSourceChanged, which
            /// points the listener at it.
            /// </summary>
            public IEnumerable ItemsSource {
                get {
                    EnsureSupportsItemsSource();

                    return _ItemsSource;
                }
                set {
                    EnsureSupportsItemsSource();

                    // This compares references, so a different collection that holds the same
                    // items still counts as a change.
                    if (_ItemsSource == value) {
                        return;
                    }

                    var oldValue = _ItemsSource;
                    _ItemsSource = value;
                    OnItemsSourceChanged(oldValue, value);
                }
            }
            #endregion

            #region SystemControl Members
            /// <summary>
            /// Every member of this region reads or writes the member of the same name on
            /// BaseControl, with no checks or extra logic.
            /// </summary>
            public AnchorStyles Anchor {
                get { return BaseControl.Anchor; }
                set { BaseControl.Anchor = value; }
            }

            public Color BackColor {
                get { return BaseControl.BackColor; }
                set { BaseControl.BackColor = value; }
            }

            public int Bottom {
                get { return BaseControl.Bottom; }
            }

            public Rectangle Bounds {
                get { return BaseControl.Bounds; }
                set { BaseControl.Bounds = value; }
            }

            public bool Capture {
                get { return BaseControl.Capture; }
                set { BaseControl.Capture = value; }
            }

            public Rectangle ClientRectangle {
                get { return BaseControl.ClientRectangle; }
            }

            public Size ClientSize {
                get { return BaseControl.ClientSize; }
                set { BaseControl.ClientSize = value; }
            }

            public ContextMenu ContextMenu {
                get { return BaseControl.ContextMenu; }
                set { BaseControl.ContextMenu = value; }
            }

            public Control.ControlCollection Controls {
                get { return BaseControl.Controls; }
            }

            public DockStyle Dock {
                get { return BaseControl.Dock; }
                set { BaseControl.Dock = value; }
            }

            public bool Enabled {
                get { return BaseControl.Enabled; }
                set { BaseControl.Enabled = value; }
            }

            public bool Focused {
                get { return BaseControl.Focused; }
            }

            public Font Font {
                get { return BaseControl.Font; }
                set { BaseControl.Font = value; }
            }

            public Color ForeColor {
                get { return BaseControl.ForeColor; }
                set { BaseControl.ForeColor = value; }
            }

            /// <summary>
            /// Reading this forces the control to create its window handle if it does not have one
            /// yet.
            /// </summary>
            public IntPtr Handle {
                get { return BaseControl.Handle; }
            }

            public int Height {
                get { return BaseControl.Height; }
                set { BaseControl.Height = value; }
            }

            public bool InvokeRequired {
                get { return BaseControl.InvokeRequired; }
            }

            /// <summary>
            /// Reports the control's state, not whether the wrapper itself has been disposed.
            /// </summary>
            public bool IsDisposed {
                get { return BaseControl.IsDisposed; }
            }

            public int Left {
                get { return BaseControl.Left; }
                set { BaseControl.Left = value; }
            }

            public Point Location {
                get { return BaseControl.Location; }
                set { BaseControl.Location = value; }
            }

            public string Name {
                get { return BaseControl.Name; }
                set { BaseControl.Name = value; }
            }

            public Control Parent {
                get { return BaseControl.Parent; }
                set { BaseControl.Parent = value; }
            }

            public int Right {
                get { return BaseControl.Right; }
            }

            public Size Size {
                get { return BaseControl.Size; }
                set { BaseControl.Size = value; }
            }

            public int TabIndex {
                get { return BaseControl.TabIndex; }
                set { BaseControl.TabIndex = value; }
            }

            public bool TabStop {
                get { return BaseControl.TabStop; }
                set { BaseControl.TabStop = value; }
            }

            public object Tag {
                get { return BaseControl.Tag; }
                set { BaseControl.Tag = value; }
            }

            public int Top {
                get { return BaseControl.Top; }
                set { BaseControl.Top = value; }
            }

            public Control TopLevelControl {
                get { return BaseControl.TopLevelControl; }
            }

            public bool Visible {
                get { return BaseControl.Visible; }
                set { BaseControl.Visible = value; }
            }

            public int Width {
                get { return BaseControl.Width; }
                set { BaseControl.Width = value; }
            }

            public bool Focus() {
                return BaseControl.Focus();
            }

            public void Show() {
                BaseControl.Show();
            }

            public void Hide() {
                BaseControl.Hide();
            }

            public void Invalidate() {
                BaseControl.Invalidate();
            }

            public void Invalidate(Rectangle rectangle) {
                BaseControl.Invalidate(rectangle);
            }

            public void Refresh() {
                BaseControl.Refresh();
            }

            public void Update() {
                BaseControl.Update();
            }

            public void BringToFront() {
                BaseControl.BringToFront();
            }

            public void SendToBack() {
                BaseControl.SendToBack();
            }

            public Point PointToScreen(Point p) {
                return BaseControl.PointToScreen(p);
            }

            public Rectangle RectangleToScreen(Rectangle r) {
                return BaseControl.RectangleToScreen(r);
            }

            public Rectangle RectangleToClient(Rectangle r) {
                return BaseControl.RectangleToClient(r);
            }

            public Point PointToClient(Point p) {
                return BaseControl.PointToClient(p);
            }

            public void ResumeLayout() {
                BaseControl.ResumeLayout();
            }

            public void ResumeLayout(bool performLayout) {
                BaseControl.ResumeLayout(performLayout);
            }

            public void SuspendLayout() {
                BaseControl.SuspendLayout();
            }

            public void Scale(SizeF factor) {
                BaseControl.Scale(factor);
            }

            /// <summary>
            /// The interface sees the control as a plain Control, while code holding the concrete
            /// wrapper keeps the typed public property.
            /// </summary>
            Control INormalizedControl.BaseControl {
                get { return BaseControl; }
            }
            #endregion

            #region NormalizedComboBox Members

            /// <summary>
            /// Reading and writing both throw on failure instead of falling back to a default: the
            /// getter throws InvalidOperationException and the setter throws ArgumentException.
            /// </summary>
            public object Value {
                get { return GetValue(); }
                set { SetValue(value); }
            }

            /// <summary>
            /// The subclass reads the raw control value, and the virtual ConvertValue then shapes
            /// it. For ComboBox wrappers that step can return typed text instead of a converted
            /// item.
            /// </summary>
            private object GetValue() {
                object rawValue;
                if (!TryGetValue(BaseControl, out rawValue)) {
                    throw new InvalidOperationException("Unable to get control value");
                }

                // ValueType is read on every call, so for ComboBox wrappers it reflects the
                // current ItemsSource.
                return ConvertValue(rawValue, ValueType);
            }

            /// <summary>
            /// Hook for reads only. The base just delegates to the static Convert, and ComboBox
            /// overrides it.
            /// </summary>
            protected virtual object ConvertValue(object value, Type toType) {
                return Convert(value, toType);
            }

            /// <summary>
            /// Writes call the static Convert directly rather than the virtual ConvertValue, so
            /// overrides of ConvertValue never affect values being set.
            /// </summary>
            private void SetValue(object value) {
                // The error message quotes the value before conversion, as the caller passed it.
                if (!TrySetValue(BaseControl, Convert(value, ValueType))) {
                    throw new ArgumentException(string.Format("Unable to set control value \"{0}\"", value), "value");
                }
            }

            /// <summary>
            /// Returning false makes SetValue throw ArgumentException. Of the shown subclasses,
            /// only the ComboBox wrapper can return false, since it passes on its helper's result.
            /// </summary>
            protected abstract bool TrySetValue(TControl control, object value);

            /// <summary>
            /// Returning false makes GetValue throw. The result reaches ConvertValue unchanged.
            /// </summary>
            protected abstract bool TryGetValue(TControl control, out object result);
            #endregion
            #endregion

            private void AddValueChangedHandlers() {
                AddValueChangedEventHandlers(BaseControl);
            }

            /// <summary>
            /// Subclasses subscribe their control's change events to OnValueChanged here. It is
            /// called on the first ValueChanged subscription.
            /// </summary>
            protected abstract void AddValueChangedEventHandlers(TControl control);

            private void RemoveValueChangedHandler() {
                RemoveValueChangedEventHandlers(BaseControl);
            }

            /// <summary>
            /// Must undo exactly what AddValueChangedEventHandlers attached, or the control keeps a
            /// reference to this wrapper after the last subscriber leaves.
            /// </summary>
            protected abstract void RemoveValueChangedEventHandlers(TControl control);

            /// <summary>
            /// Runs when the control is disposed and disposes the wrapper, which unhooks this
            /// handler and any value handlers.
            /// </summary>
            private void OnControlDisposed(object sender, EventArgs e) {
                Dispose();
            }

            /// <summary>
            /// The message names the generic control type, for example TextBox or CheckBox.
            /// </summary>
            private void EnsureSupportsItemsSource() {
                if (!SupportsItemsSource) {
                    throw new NotSupportedException(string.Format(
                        "BaseControl \"{0}\" does not support ItemsSource",
                        typeof(TControl).Name
                    ));
                }
            }

            /// <summary>
            /// Wrappers built without an initial source have no listener yet. For them, the first
            /// assignment first sends the subclass a Reset so it clears its items, and only then
            /// creates the listener.
            /// </summary>
            private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue) {
                if (_ItemsSourceListener == null) {
                    // The Reset is sent before the listener exists, so it reaches the subclass
                    // directly with BaseControl as the control.
                    OnItemsSourceCollectionChanged(BaseControl, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                    _ItemsSourceListener = new CollectionListener();
                    _ItemsSourceListener.CollectionChanged += OnItemsSourceCollectionChanged;
                }

                // When a listener already exists, as it does for ComboBox wrappers, no Reset is
                // sent from here and only the listener's source changes.
                _ItemsSourceListener.Source = newValue;
            }

            /// <summary>
            /// Adapter that matches the listener's event signature. It drops the sender and always
            /// passes BaseControl to the typed hook.
            /// </summary>
            private void OnItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
                OnItemsSourceCollectionChanged(BaseControl, e);
            }

            /// <summary>
            /// Implementations mirror each notification into the control's items, and wrappers
            /// without item support throw.
            /// </summary>
            protected abstract void OnItemsSourceCollectionChanged(TControl control, NotifyCollectionChangedEventArgs e);

            /// <summary>
            /// Shaped like an EventHandler, so subclasses can attach it straight to control events.
            /// It reads Value again so subscribers get the converted value. If that read fails, the
            /// InvalidOperationException comes out of the control's own event.
            /// </summary>
            protected void OnValueChanged(object sender, EventArgs e) {
                OnValueChanged(Value);
            }

            /// <summary>
            /// Checks for subscribers before raising, so a change arriving after the last
            /// unsubscribe and before the unhook does nothing.
            /// </summary>
            private void OnValueChanged(object value) {
                if (_ValueChanged != null) {
                    _ValueChanged(BaseControl, new ValueChangedEventArgs<object>(value));
                }
            }

            /// <summary>
            /// The Disposed hook is removed on both the disposing and finalizer paths. Control
            /// handlers are detached only on the disposing path and only while subscribers remain.
            /// </summary>
            protected override void Dispose(bool disposing) {
                BaseControl.Disposed -= OnControlDisposed;

                // Touching subclass hooks is limited to explicit disposal.
                if (disposing) {
                    if (_ValueChanged != null) {
                        RemoveValueChangedHandler();
                    }
                }
            }

            /// <summary>
            /// Null values, and values already of the target type, pass through unchanged. Anything
            /// else goes to SystemTypeConverter using the value's runtime type. For example, "abc"
            /// bound for string is returned as is, a null headed for bool stays null, and an int
            /// headed for string is converted.
            /// </summary>
            private static object Convert(object value, Type toType) {
                // Because the check uses IsAssignableFrom, a target of object accepts everything
                // unchanged, and a DateTime boxed for a DateTime? target passes through too.
                if (value == null || toType.IsAssignableFrom(value.GetType())) {
                    return value;
                }

                // Any exception thrown by the converter reaches the Value getter or setter
                // unchanged.
                return SystemTypeConverter.ConvertTo(value.GetType(), value, toType);
            }
        }

        /// <summary>
        /// Exposes the text box's Text as a string value, uses TextChanged as its change event, and
        /// has no item support.
        /// </summary>
        internal class NormalizedTextBox : NormalizedControlBase<TextBox> {
            public override Type ValueType {
                get { return typeof(string); }
            }

            public override bool SupportsItemsSource {
                get { return false; }
            }

            protected override string DisplayMember {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            protected override string ValueMember {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public NormalizedTextBox(TextBox control) : base(control) {
            }

            protected override void AddValueChangedEventHandlers(TextBox control) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                // TextChanged fires for each edit, so ValueChanged is raised once per keystroke or
                // programmatic Text assignment.
                control.TextChanged += OnValueChanged;
            }

            protected override void RemoveValueChangedEventHandlers(TextBox control) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                control.TextChanged -= OnValueChanged;
            }

            protected override bool TryGetValue(TextBox control, out object result) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                result = control.Text;
                return true;
            }

            protected override bool TrySetValue(TextBox control, object value) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                // Convert has already turned the value into a string or left it null, so this cast
                // does not fail on converted input.
                control.Text = (string) value;
                return true;
            }

            protected override void OnItemsSourceCollectionChanged(TextBox control, NotifyCollectionChangedEventArgs e) {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Exposes Checked as a bool value and uses CheckStateChanged as its change event. In a
        /// three-state box, moving between Checked and Indeterminate raises ValueChanged while the
        /// bool value stays true.
        /// </summary>
        internal class NormalizedCheckBox : NormalizedControlBase<CheckBox> {
            public override Type ValueType {
                get { return typeof(bool); }
            }

            public override bool SupportsItemsSource {
                get { return false; }
            }

            protected override string DisplayMember {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            protected override string ValueMember {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public NormalizedCheckBox(CheckBox control) : base(control) {
            }

            protected override bool TrySetValue(CheckBox control, object value) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                // Null means unchecked. Any non-null value has already been converted to bool by
                // Convert.
                control.Checked = value != null && (bool) value;
                return true;
            }

            protected override bool TryGetValue(CheckBox control, out object result) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                result = control.Checked;
                return true;
            }

            protected override void AddValueChangedEventHandlers(CheckBox control) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                // Listens to CheckStateChanged rather than CheckedChanged, so indeterminate
                // transitions are reported as well.
                control.CheckStateChanged += OnValueChanged;
            }

            protected override void RemoveValueChangedEventHandlers(CheckBox control) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                control.CheckStateChanged -= OnValueChanged;
            }

            protected override void OnItemsSourceCollectionChanged(CheckBox control, NotifyCollectionChangedEventArgs e) {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Wraps a ComboBox. The value is read and set through ComboBoxExtends, and the bound
        /// collection is mirrored into Items. For editable combos, typed text counts as the value
        /// and is matched against the list as the user types.
        /// </summary>
        internal class NormalizedComboBox : NormalizedControlBase<ComboBox> {
            /// <summary>
            /// Cached item type, valid only for the collection stored next to it.
            /// </summary>
            private Type _ItemSourceItemType;
            /// <summary>
            /// The ItemsSource instance the cached item type was computed for.
            /// </summary>
            private IEnumerable _ItemSourceItemTypeSource;

            /// <summary>
            /// Falls back to object while the item type is unknown, which makes Convert pass every
            /// value through. Since ItemsSource stays null until it is assigned, ValueType is
            /// object until then.
            /// </summary>
            public override Type ValueType {
                get { return ItemSourceItemType ?? typeof(object); }
            }

            /// <summary>
            /// The item type is worked out once per source and cached. Empty sources and sources
            /// whose first item is null leave it unset, so it is tried again on the next read.
            /// </summary>
            private Type ItemSourceItemType {
                get {
                    var itemsSource = ItemsSource;
                    // A different collection instance, even one with the same items, clears the
                    // cached type.
                    if (!ReferenceEquals(_ItemSourceItemTypeSource, itemsSource)) {
                        _ItemSourceItemType = null;
                        _ItemSourceItemTypeSource = itemsSource;
                    }

                    if (_ItemSourceItemType == null) {
                        if (itemsSource != null) {
                            var itemsSourceType = itemsSource.GetType();
                            // The declared generic element type is tried first, so a typed list
                            // yields its element type without being enumerated.
                            if (!itemsSourceType.TryGetGenericEnumerableItemType(out _ItemSourceItemType)) {
                                object firstItem;
                                // Otherwise the runtime type of the first item is used. With mixed
                                // item types, that first item decides the type.
                                if (itemsSource.TryGetFirst(out firstItem) && firstItem != null) {
                                    _ItemSourceItemType = firstItem.GetType();
                                } else {
                                    _ItemSourceItemType = null;
                                }
                            }
                        }
                    }

                    return _ItemSourceItemType;
                }
            }

            public override bool SupportsItemsSource {
                get { return true; }
            }

            /// <summary>
            /// Forwarded straight to the ComboBox, so binding rules for display and value members
            /// are those of the control.
            /// </summary>
            protected override string DisplayMember {
                get { return BaseControl.DisplayMember; }
                set { BaseControl.DisplayMember = value; }
            }

            protected override string ValueMember {
                get { return BaseControl.ValueMember; }
                set { BaseControl.ValueMember = value; }
            }

            /// <summary>
            /// Passes the control's own Items as the initial source. The listener therefore exists
            /// from the start, and assigning ItemsSource later only repoints it.
            /// </summary>
            public NormalizedComboBox(ComboBox control) : base(control, control.Items) {
            }

            protected override bool TrySetValue(ComboBox control, object value) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                // The helper's result is passed through, so a value it cannot match makes SetValue
                // throw ArgumentException.
                return ComboBoxExtends.TrySetValue(control, value);
            }

            protected override bool TryGetValue(ComboBox control, out object result) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                return ComboBoxExtends.TryGetValue(control, out result);
            }

            /// <summary>
            /// Affects reads only, since SetValue does not call ConvertValue.
            /// </summary>
            protected override object ConvertValue(object value, Type toType) {
                object result;
                // In an editable combo with nothing selected and non-empty text, the typed text is
                // returned as is without conversion. Typing "Blue" that matches no item gives the
                // string "Blue" even when ValueType is an item class.
                if (BaseControl.DropDownStyle == ComboBoxStyle.DropDown && BaseControl.SelectedIndex == -1 && !string.IsNullOrEmpty(BaseControl.Text)) {
                    result = BaseControl.Text;
                } else {
                    result = base.ConvertValue(value, toType);
                }

                return result;
            }

            /// <summary>
            /// TextChanged is hooked only for the editable DropDown style, while
            /// SelectedValueChanged is hooked for every style. The style is read at the moment of
            /// hooking.
            /// </summary>
            protected override void AddValueChangedEventHandlers(ComboBox control) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                // The remove hook reads DropDownStyle again and only detaches TextChanged when it
                // still finds DropDown.
                if (control.DropDownStyle == ComboBoxStyle.DropDown) {
                    control.TextChanged += OnTextChanged;
                }

                control.SelectedValueChanged += OnSelectedValueChanged;
            }

            /// <summary>
            /// When typed text matches an item, the item is selected and the user's caret and
            /// selection are kept. ValueChanged is then left to the selection change that follows;
            /// otherwise it is raised directly from here.
            /// </summary>
            private void OnTextChanged(object sender, EventArgs e) {
                var handled = false;

                if (BaseControl.DropDownStyle == ComboBoxStyle.DropDown) {
                    if (BaseControl.SelectedIndex == -1 && !string.IsNullOrEmpty(BaseControl.Text)) {
                        int index;
                        // This only runs while nothing is selected and there is text, so editing
                        // text that already matches the selected item goes straight to
                        // OnValueChanged.
                        if (ComboBoxExtends.TryGetIndexOf(BaseControl, BaseControl.Text, out index)) {

                            handled = true;

                            // Captured before SelectedIndex is set, because changing the selection
                            // rewrites the text and its selection. Restoring them lets the user
                            // keep typing where they were.
                            var selectionStart = BaseControl.SelectionStart;
                            var selectionLength = BaseControl.SelectionLength;

                            // Setting SelectedIndex raises the combo box's selection events, so
                            // ValueChanged comes through OnSelectedValueChanged and is not raised
                            // twice from here.
                            BaseControl.SelectedIndex = index;

                            BaseControl.Select(selectionStart, selectionLength);
                        }
                    }
                }

                if (!handled) {
                    OnValueChanged(sender, e);
                }
            }

            /// <summary>
            /// Every selection change raises ValueChanged, including changes made by OnTextChanged
            /// and by clearing the selection during item syncing.
            /// </summary>
            private void OnSelectedValueChanged(object sender, EventArgs e) {
                OnValueChanged(sender, e);
            }

            /// <summary>
            /// Must mirror AddValueChangedEventHandlers. The style check decides whether
            /// TextChanged is detached.
            /// </summary>
            protected override void RemoveValueChangedEventHandlers(ComboBox control) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                if (control.DropDownStyle == ComboBoxStyle.DropDown) {
                    control.TextChanged -= OnTextChanged;
                }

                control.SelectedValueChanged -= OnSelectedValueChanged;
            }

            /// <summary>
            /// Mirrors one collection notification into Items. A Reset clears everything. Any other
            /// action first removes the OldItems range and then inserts the NewItems range, so
            /// Replace and Move are handled as removal plus insertion. For example, moving one item
            /// from 0 to 3 removes index 0 and then inserts at index 3.
            /// </summary>
            protected override void OnItemsSourceCollectionChanged(ComboBox control, NotifyCollectionChangedEventArgs e) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                if (e == null) {
                    throw new ArgumentNullException("e");
                }

                // Any selection is dropped explicitly before Items.Clear runs.
                if (e.Action == NotifyCollectionChangedAction.Reset) {
                    if (BaseControl.SelectedIndex > -1) {
                        BaseControl.SelectedIndex = -1;
                    }

                    control.Items.Clear();
                } else {
                    if (e.OldItems != null) {
                        // Works from the highest index down, so each removal leaves the indexes
                        // still to be removed unchanged. With OldStartingIndex 2 and three old
                        // items, it removes 4, then 3, then 2.
                        for (var i = e.OldStartingIndex + e.OldItems.Count - 1; i >= e.OldStartingIndex; i--) {
                            if (BaseControl.SelectedIndex == i) {
                                BaseControl.SelectedIndex = -1;
                            }

                            control.Items.RemoveAt(i);
                        }
                    }

                    // New items go in one after another from NewStartingIndex, which keeps their
                    // order. Three items starting at 1 land at 1, 2 and 3.
                    if (e.NewItems != null) {
                        var index = e.NewStartingIndex;
                        foreach (var item in e.NewItems) {
                            control.Items.Insert(index++, item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exposes the decimal Value, uses TextChanged as its change event, and has no item
        /// support. Unlike the check box wrapper, it rejects null on write.
        /// </summary>
        internal class NormalizedNumericUpDown : NormalizedControlBase<NumericUpDown> {
            public override Type ValueType {
                get { return typeof(decimal); }
            }

            public override bool SupportsItemsSource {
                get { return false; }
            }

            protected override string DisplayMember {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            protected override string ValueMember {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public NormalizedNumericUpDown(NumericUpDown control) : base(control) {
            }


            protected override bool TrySetValue(NumericUpDown control, object value) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                // Null cannot stand for a number here, so it is rejected before the unboxing
                // below.
                if (value == null) {
                    throw new ArgumentNullException("value");
                }

                // Convert has already produced a decimal. Values outside the control's Minimum and
                // Maximum make NumericUpDown throw ArgumentOutOfRangeException.
                control.Value = (decimal)value;
                return true;
            }

            protected override bool TryGetValue(NumericUpDown control, out object result) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                result = control.Value;
                return true;
            }
            
            protected override void AddValueChangedEventHandlers(NumericUpDown control) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                // ValueChanged is raised on text changes of the control.
                control.TextChanged += OnValueChanged;
            }

            protected override void RemoveValueChangedEventHandlers(NumericUpDown control) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                control.TextChanged -= OnValueChanged;
            }

            protected override void OnItemsSourceCollectionChanged(NumericUpDown control, NotifyCollectionChangedEventArgs e) {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Exposes the control's nullable DateTime Value and its ValueChanged event, and has no
        /// item support.
        /// </summary>
        internal class NormalizedCalendarControl : NormalizedControlBase<CalendarControl> {
            public override Type ValueType {
                get { return typeof(DateTime?); }
            }

            public override bool SupportsItemsSource {
                get { return false; }
            }

            protected override string DisplayMember {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            protected override string ValueMember {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public NormalizedCalendarControl(CalendarControl control) : base(control) {
            }


            protected override bool TrySetValue(CalendarControl control, object value) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                // Null passes through Convert and clears the value. A boxed DateTime also passes
                // unchanged, because DateTime? is assignable from DateTime, and it unboxes here.
                control.Value = (DateTime?)value;
                return true;
            }

            protected override bool TryGetValue(CalendarControl control, out object result) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                result = control.Value;
                return true;
            }

            protected override void AddValueChangedEventHandlers(CalendarControl control) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                control.ValueChanged += OnValueChanged;
            }

            protected override void RemoveValueChangedEventHandlers(CalendarControl control) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                control.ValueChanged -= OnValueChanged;
            }

            protected override void OnItemsSourceCollectionChanged(CalendarControl control, NotifyCollectionChangedEventArgs e) {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Treats a UserControl's Text as a string value and uses TextChanged as its change event,
        /// following the same pattern as the text box wrapper.
        /// </summary>
        internal class NormalizedUserControl : NormalizedControlBase<UserControl> {
            public override Type ValueType {
                get { return typeof(string); }
            }

            public override bool SupportsItemsSource {
                get { return false; }
            }

            protected override string DisplayMember {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            protected override string ValueMember {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public NormalizedUserControl(UserControl control) : base(control) {
            }

            protected override bool TrySetValue(UserControl control, object value) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                control.Text = (string)value;
                return true;
            }

            protected override bool TryGetValue(UserControl control, out object result) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                result = control.Text;
                return true;
            }

            protected override void AddValueChangedEventHandlers(UserControl control) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                control.TextChanged += OnValueChanged;
            }

            protected override void RemoveValueChangedEventHandlers(UserControl control) {
                if (control == null) {
                    throw new ArgumentNullException("control");
                }

                control.TextChanged -= OnValueChanged;
            }

            protected override void OnItemsSourceCollectionChanged(UserControl control, NotifyCollectionChangedEventArgs e) {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Read-only list view over an IList. It passes on the source's own collection
        /// notifications when the source raises them. It also turns each notification into
        /// ListChanged events for binding consumers, and announces a source swap as a Reset plus an
        /// Add of the new contents.
        /// </summary>
        internal class BindingItemsSource : ICollectionListener, INotifyCollectionChanged, IBindingList {
            /// <summary>
            /// May be null. Every member then acts like an empty list rather than throwing.
            /// </summary>
            private IList _Source;

            /// <summary>
            /// Assigning the same reference does nothing. Otherwise the old source is unhooked, the
            /// new one is hooked, and the swap is announced, in that order.
            /// </summary>
            public IList Source {
                get { return _Source; }
                set {
                    // This compares references, so a different list with equal contents still
                    // counts as a swap.
                    if (_Source == value) {
                        return;
                    }

                    var oldValue = _Source;
                    // The old source is unhooked first, so it raises nothing into this object once
                    // the new source is set.
                    if (oldValue != null) {
                        OnStopListening(oldValue);
                    }

                    _Source = value;
                    // Runs even for null, because OnStartListening only acts on sources that
                    // implement INotifyCollectionChanged.
                    OnStartListening(_Source);
                    // Announced after _Source is updated, so handlers that read Count or the
                    // indexer see the new list.
                    OnSourceChanged(oldValue, _Source);
                }
            }

            #region ICollection Members
            /// <summary>
            /// Copies nothing when there is no source.
            /// </summary>
            public void CopyTo(Array array, int index) {
                if (_Source != null) {
                    _Source.CopyTo(array, index);
                }
            }

            /// <summary>
            /// Reports 0 when there is no source, so consumers see an empty list.
            /// </summary>
            public int Count {
                get { return _Source != null ? _Source.Count : 0; }
            }

            public object SyncRoot {
                get { return _Source != null ? _Source.SyncRoot : new object(); }
            }

            public bool IsSynchronized {
                get { return false; }
            }
            #endregion

            #region IList Members
            /// <summary>
            /// Every mutating IList member throws. Only the indexer forwards to the source.
            /// </summary>
            int IList.Add(object value) {
                throw new NotSupportedException();
            }

            bool IList.Contains(object value) {
                throw new NotSupportedException();
            }

            void IList.Clear() {
                throw new NotSupportedException();
            }

            int IList.IndexOf(object value) {
                throw new NotSupportedException();
            }

            void IList.Insert(int index, object value) {
                throw new NotSupportedException();
            }

            void IList.Remove(object value) {
                throw new NotSupportedException();
            }

            void IList.RemoveAt(int index) {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Without a source, reading returns null for any index and writing is silently
            /// dropped. With a source, the source's own index checks apply.
            /// </summary>
            object IList.this[int index] {
                get { return _Source != null ? _Source[index] : null; }
                set {
                    if (_Source != null) {
                        _Source[index] = value;
                    }
                }
            }

            bool IList.IsReadOnly {
                get { return _Source != null ? _Source.IsReadOnly : false; }
            }

            bool IList.IsFixedSize {
                get { return _Source != null ? _Source.IsFixedSize : false; }
            }
            #endregion

            #region IBindingList Members
            /// <summary>
            /// Adding, indexing, searching and sorting are all unsupported. The flags below report
            /// this, so binding consumers do not call these members.
            /// </summary>
            object IBindingList.AddNew() {
                throw new NotSupportedException();
            }

            void IBindingList.AddIndex(PropertyDescriptor property) {
                throw new NotSupportedException();
            }

            void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) {
                throw new NotSupportedException();
            }

            int IBindingList.Find(PropertyDescriptor property, object key) {
                throw new NotSupportedException();
            }

            void IBindingList.RemoveIndex(PropertyDescriptor property) {
                throw new NotSupportedException();
            }

            void IBindingList.RemoveSort() {
                throw new NotSupportedException();
            }

            bool IBindingList.AllowNew {
                get { return false; }
            }

            bool IBindingList.AllowEdit {
                get { return false; }
            }

            bool IBindingList.AllowRemove {
                get { return false; }
            }

            /// <summary>
            /// True because every notification, including the synthetic ones from a source swap, is
            /// also raised as ListChanged.
            /// </summary>
            public bool SupportsChangeNotification {
                get { return true; }
            }

            bool IBindingList.SupportsSearching {
                get { return false; }
            }

            bool IBindingList.SupportsSorting {
                get { return false; }
            }

            bool IBindingList.IsSorted {
                get { return false; }
            }

            PropertyDescriptor IBindingList.SortProperty {
                get { return null; }
            }

            ListSortDirection IBindingList.SortDirection {
                get { return ListSortDirection.Ascending; }
            }
            #endregion

            /// <summary>
            /// Subscribers to ListChanged, which is raised before CollectionChanged for each
            /// notification.
            /// </summary>
            private ListChangedEventHandler _ListChanged;

            public event ListChangedEventHandler ListChanged {
                add { _ListChanged += value; }
                remove { _ListChanged -= value; }
            }

            #region IEnumerable Members
            /// <summary>
            /// Without a source, an enumerator over an empty array is returned, so foreach simply
            /// yields nothing.
            /// </summary>
            public IEnumerator GetEnumerator() {
                return _Source != null ? _Source.GetEnumerator() : new object[0].GetEnumerator();
            }
            #endregion

            /// <summary>
            /// Subscribers to CollectionChanged. The sender is this adapter, not the underlying
            /// source.
            /// </summary>
            private NotifyCollectionChangedEventHandler _CollectionChanged;
            #region INotifyCollectionChanged Members
            public event NotifyCollectionChangedEventHandler CollectionChanged {
                add { _CollectionChanged += value; }
                remove { _CollectionChanged -= value; }
            }
            #endregion

            /// <summary>
            /// Assignments through the listener interface are cast to IList. A null source passes
            /// the cast, but an enumerable that is not an IList throws InvalidCastException.
            /// </summary>
            IEnumerable ICollectionListener.Source {
                get { return Source; }
                set { Source = (IList) value; }
            }

            /// <summary>
            /// Virtual, so subclasses can watch other change mechanisms. Here only
            /// INotifyCollectionChanged sources are detached.
            /// </summary>
            protected virtual void OnStopListening(IEnumerable oldValue) {
                var oldCollectionChanged = oldValue as INotifyCollectionChanged;
                if (oldCollectionChanged != null) {
                    oldCollectionChanged.CollectionChanged -= OnCollectionChanged;
                }
            }

            /// <summary>
            /// Must attach exactly what OnStopListening detaches, or an old source keeps raising
            /// into this adapter.
            /// </summary>
            protected virtual void OnStartListening(IEnumerable newValue) {
                var newCollectionChanged = newValue as INotifyCollectionChanged;
                if (newCollectionChanged != null) {
                    newCollectionChanged.CollectionChanged += OnCollectionChanged;
                }
            }

            /// <summary>
            /// Notifications from the source are passed on unchanged, and this adapter becomes the
            /// sender.
            /// </summary>
            private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
                OnCollectionChanged(e);
            }

            /// <summary>
            /// Swapping sources raises no event of its own. Consumers instead get synthetic Reset
            /// and Add notifications, as if the old list had been cleared and the new one filled.
            /// </summary>
            private void OnSourceChanged(IEnumerable oldValue, IEnumerable newValue) {
                OnCollectionChanged(GetInitialNotifications(oldValue, newValue));
            }

            private void OnCollectionChanged(IEnumerable<NotifyCollectionChangedEventArgs> eventArgsColleciton) {
                foreach (var eventArgs in eventArgsColleciton) {
                    OnCollectionChanged(eventArgs);
                }
            }

            /// <summary>
            /// ListChanged subscribers hear about each change before CollectionChanged subscribers
            /// do.
            /// </summary>
            private void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs) {
                OnListChanged(eventArgs);

                if (_CollectionChanged != null) {
                    _CollectionChanged(this, eventArgs);
                }
            }

            /// <summary>
            /// One collection notification can become several ListChanged events, for example one
            /// per added item.
            /// </summary>
            private void OnListChanged(NotifyCollectionChangedEventArgs eventArgs) {
                foreach (var listChanged in Cast(eventArgs)) {
                    OnListChanged(listChanged);
                }
            }

            private void OnListChanged(ListChangedEventArgs eventArgs) {
                if (_ListChanged != null) {
                    _ListChanged(this, eventArgs);
                }
            }

            /// <summary>
            /// Builds at most two notifications. For example, swapping [a, b] for [x, y, z], with
            /// GetAny true for both, gives a Reset and then an Add of x, y, z at index 0. That
            /// becomes ListChanged Reset followed by ItemAdded at 0, 1 and 2.
            /// </summary>
            private static IEnumerable<NotifyCollectionChangedEventArgs> GetInitialNotifications(IEnumerable oldSource, IEnumerable newSource) {
                var nótifications = new List<NotifyCollectionChangedEventArgs>();
                // An old source for which GetAny is false produces no Reset.
                if (oldSource != null && oldSource.GetAny()) {
                    nótifications.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }

                // The new items are copied into a list at this moment, so the Add notification is
                // a fixed snapshot of the source.
                if (newSource != null && newSource.GetAny()) {
                    nótifications.Add(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newSource.Cast<object>().ToList(), 0));
                }

                return nótifications;
            }

            /// <summary>
            /// An iterator, so nothing runs until it is enumerated, including the exception for
            /// unknown actions. Each case below yields the ListChanged events that match one
            /// notification.
            /// </summary>
            private static IEnumerable<ListChangedEventArgs> Cast(NotifyCollectionChangedEventArgs value) {
                switch (value.Action) {
                    // Each added item gets its own ItemAdded at consecutive indexes. Two items
                    // added at 4 give 4 and 5.
                    case NotifyCollectionChangedAction.Add:
                        if (value.NewItems != null) {
                            var index = value.NewStartingIndex;
                            foreach (var item in value.NewItems) {
                                yield return new ListChangedEventArgs(ListChangedType.ItemAdded, index++);
                            }
                        }
                        break;
                    // Each removed item reports the same starting index, because every deletion
                    // shifts the next item down into that slot. Three items removed at 2 give
                    // ItemDeleted at 2, three times.
                    case NotifyCollectionChangedAction.Remove:
                        if (value.OldItems != null) {
                            foreach (var item in value.OldItems) {
                                yield return new ListChangedEventArgs(ListChangedType.ItemDeleted, value.OldStartingIndex);
                            }
                        }
                        break;
                    // Each replaced item gets an ItemChanged whose new and old index are the same,
                    // counting up from NewStartingIndex.
                    case NotifyCollectionChangedAction.Replace:
                        if (value.NewItems != null) {
                            var index = value.NewStartingIndex;
                            foreach (var item in value.NewItems) {
                                yield return new ListChangedEventArgs(ListChangedType.ItemChanged, index, index);

                                index++;
                            }
                        }
                        break;
                    // One Reset event, whatever the size of the list.
                    case NotifyCollectionChangedAction.Reset:
                        yield return new ListChangedEventArgs(ListChangedType.Reset, 0);
                        break;
                    // Exactly one ItemMoved is raised with the new and old starting index, however
                    // many items moved.
                    case NotifyCollectionChangedAction.Move:
                        yield return new ListChangedEventArgs(ListChangedType.ItemMoved, value.NewStartingIndex, value.OldStartingIndex);
                        break;
                    // Reached only for an action value outside the five named ones, and raised
                    // while the caller is enumerating the result.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
