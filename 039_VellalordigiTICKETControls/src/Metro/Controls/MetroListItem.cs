/*
 * Builds a short-lived, read-only view of one row of an owner list control, so the shared Metro
 * renderer can draw that row like a component. A constructor takes the row's index, bounds and
 * DrawItemState from a measure or draw event, or queries them live from the owner. It stores the
 * Selected, Focus and Checked bits in fields, and it pushes Disabled and HotLight into a lazily
 * created MetroStyle. The owner is held only weakly, and the geometry setters throw because a
 * row's position belongs to the owner. After Dispose, any path that reaches Style or
 * CheckIndicator throws ObjectDisposedException, including property setters that notify the style.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// A snapshot of one list row, taken when it is built: later changes to the owner's selection,
    /// focus or check state show up only in a new instance.
    /// </summary>
    [MetroStyleName("*.ListItem")]
    internal sealed class MetroListItem : IMetroListItem, IMetroChildStyle, IRelayThemeChanged
    {
        #region Public Events

        /// <summary>
        /// Raised once, by the first Dispose call, after IsDisposed is already true.
        /// </summary>
        public event EventHandler Disposed;

        public event EventHandler BackColorChanged;
        public event EventHandler FontChanged;
        public event EventHandler ForeColorChanged;
        public event EventHandler TextAlignChanged;
        public event EventHandler TextChanged;
        public event EventHandler VisibleChanged;

        #endregion

        #region Constructor functions

        /// <summary>
        /// Measure path: no draw state is available, so the state is None and the bounds are empty,
        /// which makes Size 0x0 and every GetBounds portion an empty rectangle.
        /// </summary>
        public MetroListItem([NotNull] IMetroSearchableListControl owner, MeasureItemEventArgs eventArgs)
            : this(owner, GetItemIndex(eventArgs), DrawItemState.None, Rectangle.Empty)
        {
        }

        /// <summary>
        /// Draw path: index and bounds come from the event, and the state is the event's state with
        /// Checked added for checked list boxes.
        /// </summary>
        public MetroListItem([NotNull] IMetroSearchableListControl owner, DrawItemEventArgs eventArgs)
            : this(owner, GetItemIndex(eventArgs), GetItemState(owner, eventArgs), GetItemBounds(eventArgs))
        {
        }

        /// <exception cref="System.ArgumentNullException"><paramref name="owner"/> is null.</exception>
        public MetroListItem([NotNull] IMetroSearchableListControl owner, int index, Rectangle bounds) : this(owner, index, GetItemState(owner, index), bounds)
        {
        }

        /// <summary>
        /// Every public constructor ends here, so the owner null check covers all of them, though
        /// the draw-path helpers run first and use the owner before this check.
        /// </summary>
        private MetroListItem([NotNull] IMetroSearchableListControl owner, int index, DrawItemState state, Rectangle bounds)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            _Index = index;
            _Bounds = bounds;
            // A negative index means no real row, so _Text stays null and Items is not indexed.
            if (index > -1)
            {
                _Text = ((IMetroListControl)owner).GetItemText(owner.Items[index]);
            }
            // The owner is passed explicitly because _WeakOwner is assigned only after this call,
            // so MetroParent would still be null inside SetStatus.
            SetStatus(owner, state);
            // A weak reference lets the item exist without keeping the owner control alive;
            // MetroParent turns null once the owner is collected.
            _WeakOwner = new WeakReference(owner);
            InitializeComponent();
        }

        #endregion

        #region Private Fields

        private IMetroCheckIndicator _CheckIndicator;
        private bool _Checked;
        private Color _BackColor;
        /// <summary>
        /// Values read by the IMetroRendered members when IsSelected is false; the Selected* fields
        /// below replace them when it is true.
        /// </summary>
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds a theme default (MetroBorderThickness) and an explicit override (BorderThickness);
        /// Value is what the bounds and rendering code reads.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private Rectangle _Bounds;
        private bool _DisplayCheckBox;
        private bool _DisplayFocus;
        private bool _Focused;
        private Font _Font;
        private Color _ForeColor;
        private int _Index;
        private Padding _Margin;
        private MetroValueOrDefaultSlim<Padding> _Padding;
        /// <summary>
        /// Captured from the owner's style name at construction and handed to the style system
        /// through TryGetParentStyleName.
        /// </summary>
        private string _ParentStyleName;
        private Color _SelectedBackColor;
        private BorderColors _SelectedBorderColor;
        private Padding _SelectedBorderThickness;
        private Font _SelectedFont;
        private Color _SelectedForeColor;
        private MetroStyle _Style;
        private string _Text;
        private ContentAlignment _TextAlign;
        private bool _Visible;
        private WeakReference _WeakOwner;

        #endregion

        #region Private Properties

        /// <summary>
        /// Reading this runs EnsureCheckIndicator, so it can create or dispose the indicator, and
        /// it throws once the item is disposed.
        /// </summary>
        private IMetroCheckIndicator CheckIndicator
        {
            get
            {
                EnsureCheckIndicator();
                return _CheckIndicator;
            }
        }

        /// <summary>
        /// Yields the check indicator as the only child when the owner is a checked list box,
        /// otherwise an empty sequence.
        /// </summary>
        private IEnumerable<IMetroComponent> ChildRenderers
        {
            get
            {
                var checkIndicator = CheckIndicator;
                // ReSharper disable HeapView.PossibleBoxingAllocation
                return checkIndicator != null ? new[] { checkIndicator } : Enumerable.Empty<IMetroComponent>();
                // ReSharper restore HeapView.PossibleBoxingAllocation
            }
        }

        private Padding CurrentBorderThickness
        {
            // No fallback here: a selected item uses SelectedBorderThickness even when that is
            // still the default empty Padding.
            get { return IsSelected ? SelectedBorderThickness : BorderThickness; }
        }

        private Font CurrentFont
        {
            // Unlike border thickness, a selected item falls back to Font when no SelectedFont is
            // set.
            get { return IsSelected ? (SelectedFont ?? Font) : Font; }
        }

        private Padding _InternalPadding;

        public Padding InternalPadding
        {
            get { return _InternalPadding; }
            set { _InternalPadding = value; }
        }

        private bool _IsSelected;

        private bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; }
        }

        private IMetroComponent MetroParent
        {
            // Null once the owner is collected, or if the owner does not implement
            // IMetroComponent.
            get { return _WeakOwner.Target as IMetroComponent; }
        }

        private IMetroRenderer Renderer
        {
            // Every item shares one renderer instance; per-item data is passed as the component
            // argument on each call.
            get { return MetroListItemRenderer.Default; }
        }

        private bool ShowCheckBoxes
        {
            // Checked live through the weak owner, whereas _DisplayCheckBox is fixed at
            // construction.
            get { return MetroParent is IMetroCheckedListBox; }
        }

        /// <summary>
        /// Created on first use; the constructor already reaches this through SetStatus and
        /// SetControlStates when the state has Disabled or HotLight.
        /// </summary>
        private MetroStyle Style
        {
            get
            {
                EnsureStyle();
                return _Style;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Keeps the indicator in step with the owner type: it is created on demand for checked
        /// list boxes and released when the owner no longer qualifies, which includes the owner
        /// having been collected.
        /// </summary>
        private void EnsureCheckIndicator()
        {
            EnsureNotDisposed();
            var showCheckBoxes = ShowCheckBoxes;
            if (showCheckBoxes)
            {
                if (_CheckIndicator == null)
                {
                    _CheckIndicator = new MetroCheckIndicator<IMetroListItem>(this);
                }
            }
            else
            {
                if (_CheckIndicator != null)
                {
                    // Swaps the field to null and disposes the old indicator in one step; the
                    // empty statement body is intended.
                    using (Interlocked.Exchange(ref _CheckIndicator, null)) ;
                }
            }
        }

        /// <summary>
        /// Lazily creates the style bound to this item; it throws rather than create a style after
        /// disposal.
        /// </summary>
        private void EnsureStyle()
        {
            EnsureNotDisposed();
            if (_Style == null)
            {
                _Style = new MetroStyle(this);
            }
        }

        /// <summary>
        /// Bounds are local, starting at (0,0), and shrink step by step as the portion goes deeper.
        /// This relies on the enum order None = Borders &lt; Padding. Example: size
        /// 100x20, border 1 all round, padding 2, no check box gives (1,1,98,18) after borders and
        /// (3,3,94,14) after padding.
        /// </summary>
        private Rectangle GetBounds(MetroBoundsPortion portion)
        {
            // Starts from Size alone, so the rectangle is in the item's own coordinates and not
            // the owner's, whatever Bounds.Location is.
            var bounds = new Rectangle(Point.Empty, Size);
            // None and any earlier portion return the full item size; Margin itself is never
            // subtracted here.
            if (portion > MetroBoundsPortion.None)
            {
                // Uses the selected or unselected thickness, so the content area moves when
                // selection changes and the two thicknesses differ.
                ShapeHelper.Deflate(ref bounds, CurrentBorderThickness);
                if (portion > MetroBoundsPortion.Borders)
                {
                    // The check box space is taken after the borders but before the padding, so a
                    // request for exactly the Padding portion returns the area beside the check
                    // box with padding still included.
                    var checkIndicator = CheckIndicator;
                    if (checkIndicator != null)
                    {
                        ShapeHelper.ExcludeAlign(ref bounds, checkIndicator.Size, checkIndicator.Margin, checkIndicator.Alignment);
                    }
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        ShapeHelper.Deflate(ref bounds, Padding);
                    }
                }
            }
            return bounds;
        }

        private void InitializeComponent()
        {
        }

        private void OnBackColorChanged()
        {
            var handler = BackColorChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void OnBorderColorChanged(BorderColors value)
        {
            // The border properties forward the new value to the style, while the plain colour,
            // font and text properties raise public events instead.
            Style.OnBorderColorChanged(value);
        }

        private void OnBorderThicknessChanged(Padding value)
        {
            Style.OnBorderThicknessChanged(value);
        }

        private void OnFontChanged()
        {
            var handler = FontChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void OnForeColorChanged()
        {
            var handler = ForeColorChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void OnMarginChanged()
        {
            Style.OnPropertyChanged();
        }

        /// <summary>
        /// A theme default is forwarded only while no explicit BorderThickness has been set; once
        /// overridden, theme changes are stored but not announced.
        /// </summary>
        private void OnMetroBorderThicknessChanged(Padding value)
        {
            if (!_BorderThickness.ValueOverrided)
            {
                OnBorderThicknessChanged(value);
            }
        }

        /// <summary>
        /// Same rule for padding: theme defaults are ignored for notification once Padding has been
        /// set directly.
        /// </summary>
        private void OnMetroPaddingChanged()
        {
            if (!_Padding.ValueOverrided)
            {
                OnPaddingChanged();
            }
        }

        private void OnPaddingChanged()
        {
        }

        private void OnSelectedBackColorChanged()
        {
            Style.OnPropertyChanged();
        }

        private void OnSelectedBorderColorChanged(BorderColors value)
        {
            Style.OnSelectedBorderColorChanged(value);
        }

        private void OnSelectedBorderThicknessChanged(Padding value)
        {
            Style.OnSelectedBorderThicknessChanged(value);
        }

        private void OnSelectedFontChanged()
        {
            Style.OnPropertyChanged();
        }

        private void OnSelectedForeColorChanged()
        {
            Style.OnPropertyChanged();
        }

        private void OnTextAlignChanged()
        {
            var handler = TextAlignChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private void OnTextChanged()
        {
            var handler = TextChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Converts screen to item coordinates in two steps: first to the owner's client area, then
        /// by subtracting the item's own offset. Example: with Bounds at (0,40), a point the owner
        /// maps to (10,50) becomes (10,10).
        /// </summary>
        private Point PointToClient(Point p)
        {
            p = MetroParent.PointToClient(p);
            p.Offset(-Bounds.X, -Bounds.Y);
            return p;
        }

        /// <summary>
        /// The inverse of PointToClient: the item's offset is added to the point before the owner
        /// maps it out to the screen.
        /// </summary>
        private Point PointToScreen(Point p)
        {
            p = MetroParent.PointToScreen(p);
            p.Offset(Bounds.X, Bounds.Y);
            return p;
        }

        private void SetControlStates(MetroControlStates value, bool add)
        {
            // Control states live on the style, so this creates the style if needed.
            Style.SetControlStates(value, add);
        }

        /// <summary>
        /// Splits DrawItemState into two kinds of storage: Disabled and HotLight become style
        /// control states (added, never removed here), while Selected, Focus and Checked go into
        /// fields.
        /// </summary>
        private void SetStatus(IMetroSearchableListControl owner, DrawItemState state)
        {
            if ((state & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                SetControlStates(MetroControlStates.Disabled, true);
            }
            if ((state & DrawItemState.HotLight) == DrawItemState.HotLight)
            {
                SetControlStates(MetroControlStates.Hover, true);
            }
            IsSelected = (state & DrawItemState.Selected) == DrawItemState.Selected;
            // The Focus bit counts only while the owner control itself has focus, so a focus flag
            // in the state is ignored for an unfocused list.
            _Focused = ((state & DrawItemState.Focus) == DrawItemState.Focus) && owner.Focused;
            _Checked = (state & DrawItemState.Checked) == DrawItemState.Checked;
            _Visible = owner.Visible;
            // Frozen at construction, unlike ShowCheckBoxes, which rechecks the live owner.
            _DisplayCheckBox = owner is IMetroCheckedListBox;
            _ParentStyleName = owner.Style.Name;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Guards lazy creation of the style and the check indicator, so a disposed item never
        /// builds new children.
        /// </summary>
        private void EnsureNotDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        private void OnDisposed()
        {
            var handler = Disposed;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        // ReSharper disable UnusedMethodReturnValue.Local
        private static Rectangle GetItemBounds([NotNull] DrawItemEventArgs eventArgs)
        {
            if (eventArgs == null) throw new ArgumentNullException("eventArgs");
            return eventArgs.Bounds;
        }

        /// <summary>
        /// Two overloads, one per event args type, because each public constructor must pass the
        /// index through its this(...) call.
        /// </summary>
        private static int GetItemIndex([NotNull] DrawItemEventArgs eventArgs)
        {
            if (eventArgs == null) throw new ArgumentNullException("eventArgs");
            return eventArgs.Index;
        }

        private static int GetItemIndex([NotNull] MeasureItemEventArgs eventArgs)
        {
            if (eventArgs == null) throw new ArgumentNullException("eventArgs");
            return eventArgs.Index;
        }

        /// <summary>
        /// Does not null-check owner; the as cast then yields null, so only the event's own state
        /// is used.
        /// </summary>
        private static DrawItemState GetItemState([NotNull] IMetroSearchableListControl owner, [NotNull] DrawItemEventArgs eventArgs)
        {
            if (eventArgs == null) throw new ArgumentNullException("eventArgs");

            DrawItemState state = eventArgs.State;

            // check box
            var checkedListBox = owner as IMetroCheckedListBox;
            if (checkedListBox != null)
            {
                // The Checked bit is added from the owner's check state, so it is set for checked
                // list boxes whenever the owner reports the row checked.
                if (checkedListBox.GetItemChecked(eventArgs.Index))
                {
                    state |= DrawItemState.Checked;
                }
            }

            return state;
        }

        /// <exception cref="System.ArgumentNullException">owner is null.</exception>
        private static DrawItemState GetItemState([NotNull] IMetroSearchableListControl owner, int index)
        {
            if (owner == null) throw new ArgumentNullException("owner");

            var state = DrawItemState.None;

            // selected?
            if (owner.SelectedIndex == index)
            {
                state |= DrawItemState.Selected;
            }

            // focused?
            var focusedIndex = owner.IsHandleCreated ? Win32.IntPtrToInt32(Win32.SendMessage(owner.Handle, Win32.LB_GETCARETINDEX, IntPtr.Zero, IntPtr.Zero)) : -1;
            if (focusedIndex == index)
            {
                // The caret row gets Focus when the list has focus and NoFocusRect otherwise, so
                // the two bits never appear together here.
                if (owner.Focused)
                {
                    state |= DrawItemState.Focus;
                }
                else
                {
                    state |= DrawItemState.NoFocusRect;
                }
            }

            // hot light?
            var cursorPosition = Cursor.Position;
            var clientPosition = owner.IsHandleCreated ? owner.PointToClient(cursorPosition) : Point.Empty;
            // The message is sent only for points inside the owner's border-deflated area; the
            // coordinates are packed as 16-bit values into the lparam, and any point outside gives
            // -1.
            int hotIndex = owner.IsHandleCreated && owner.GetBounds(MetroBoundsPortion.Borders).Contains(clientPosition)
                ? Win32.IntPtrToInt32(Win32.SendMessage(owner.Handle, Win32.LB_ITEMFROMPOINT, IntPtr.Zero, Win32.MAKELPARAM((UInt16)clientPosition.X, (UInt16)clientPosition.Y)))
                : -1;
            if (hotIndex == index)
            {
                state |= DrawItemState.HotLight;
            }

            // check box
            var checkedListBox = owner as IMetroCheckedListBox;
            if (checkedListBox != null)
            {
                if (checkedListBox.GetItemChecked(index))
                {
                    state |= DrawItemState.Checked;
                }
            }

            return state;
        }

        #endregion

        #region IMetroCheckable impl

        bool IMetroCheckable.Checked
        {
            // Reports the Checked bit captured at construction; setting it throws because the
            // check state is owned by the list control.
            get { return _Checked; }
            set { throw new NotSupportedException(); }
        }

        #endregion

        #region IMetroChildStyle Members

        bool IMetroChildStyle.TryGetParentStyleName(out string result)
        {
            // A null owner style name returns false, so the style system does not try to resolve a
            // null parent name.
            result = _ParentStyleName;
            return result != null;
        }

        #endregion

        #region IMetroComponent impl

        ISite IComponent.Site
        {
            get;
            set;
        }

        /// <summary>
        /// Can be called more than once: later calls do nothing and Disposed is raised only once.
        /// The indicator is released before IsDisposed is set and the event is raised.
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
            {
                using (Interlocked.Exchange(ref _CheckIndicator, null)) ;
                IsDisposed = true;
                OnDisposed();
            }
        }

        bool IMetroComponent.Enabled
        {
            // Always reports enabled; a disabled row is shown through the Disabled control state
            // on the style instead.
            get { return true; }
            set { throw new NotSupportedException(); }
        }

        bool IMetroComponent.Focused
        {
            get { return _Focused; }
        }

        public bool IsDisposed
        {
            get;
            private set;
        }

        public Padding Margin
        {
            get { return _Margin; }
            set
            {
                if (_Margin != value)
                {
                    _Margin = value;
                    OnMarginChanged();
                }
            }
        }

        public Padding MetroBorderThickness
        {
            // The theme default half of _BorderThickness, separate from the override that
            // BorderThickness sets.
            get { return _BorderThickness.DefaultValue; }
            set
            {
                // Compares against the stored default only, so an equal value causes no
                // notification even when an override is active.
                if (_BorderThickness.DefaultValue != value)
                {
                    _BorderThickness.DefaultValue = value;
                    OnMetroBorderThicknessChanged(value);
                }
            }
        }

        public Padding MetroPadding
        {
            get { return _Padding.DefaultValue; }
            set
            {
                if (_Padding.DefaultValue != value)
                {
                    _Padding.DefaultValue = value;
                    OnMetroPaddingChanged();
                }
            }
        }

        IMetroComponent IMetroComponent.MetroParent
        {
            get { return MetroParent; }
        }

        public Padding Padding
        {
            // Returns the override once Padding has been set, otherwise the MetroPadding default,
            // as read by GetBounds for the deepest portions.
            get { return _Padding.Value; }
            set
            {
                // Called before the comparison, so even setting a value equal to the current
                // override marks the padding as overridden and stops later MetroPadding
                // notifications.
                _Padding.OverridingValue();
                if (_Padding.OverrideValue != value)
                {
                    _Padding.OverrideValue = value;
                    OnPaddingChanged();
                }
            }
        }

        private RightToLeft _RightToLeft;
        public RightToLeft RightToLeft
        {
            get { return _RightToLeft; }
            set { _RightToLeft = value; }
        }

        MetroStyle IMetroComponent.Style
        {
            get
            {
                // EnsureStyle runs here and again in the Style getter; the second call finds the
                // style already created.
                EnsureStyle();
                return Style;
            }
        }

        bool IMetroComponent.Visible
        {
            get { return _Visible; }
            set { throw new NotSupportedException(); }
        }

        // ReSharper disable RedundantNameQualifier

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return GetBounds(portion);
        }

        // ReSharper restore RedundantNameQualifier

        public Size GetPreferredSize(Size proposedSize)
        {
            // Size is measured by the shared renderer from this item's current font, text and
            // thicknesses, independent of Bounds, which is empty on the measure path.
            return MetroListItemRenderer.Default.GetPreferredSize(this, proposedSize);
        }

        void IMetroComponent.Invalidate(Rectangle r)
        {
        }

        void IMetroComponent.Invalidate()
        {
        }

        Point IMetroComponent.PointToClient(Point p)
        {
            return PointToClient(p);
        }

        Point IMetroComponent.PointToScreen(Point p)
        {
            return PointToScreen(p);
        }

        public Rectangle RectangleToClient(Rectangle r)
        {
            // Only the location is converted; the size is kept as passed in.
            r.Location = PointToClient(r.Location);
            return r;
        }

        public Rectangle RectangleToScreen(Rectangle r)
        {
            r.Location = PointToScreen(r.Location);
            return r;
        }

        public void Render(Graphics graphics, bool renderBackground)
        {
            // The item does no drawing itself; the shared renderer reads colours, fonts, bounds
            // and child renderers back through the interfaces this class implements.
            Renderer.Render(this, graphics, renderBackground);
        }

        void IMetroComponent.RenderBackground(Graphics graphics)
        {
            Renderer.RenderBackground(this, graphics);
        }

        void IMetroComponent.ResumeLayout()
        {
        }

        void IMetroComponent.SuspendLayout()
        {
        }

        #endregion

        #region IMetroListItem impl

        bool IMetroListItem.DisplayCheckBox
        {
            // Fixed at construction from the owner's type, as opposed to ChildRenderers, which
            // reflects the live owner.
            get { return _DisplayCheckBox; }
        }

        public int Bottom
        {
            // All geometry derives from _Bounds, which is in the owner's client coordinates, and
            // every setter throws because the owner decides where rows go.
            get { return Bounds.Bottom; }
        }

        public Rectangle Bounds
        {
            get { return _Bounds; }
            set { throw new NotSupportedException(); }
        }

        public int Height
        {
            get { return Bounds.Height; }
            set { throw new NotSupportedException(); }
        }

        public int Left
        {
            get { return Bounds.Left; }
            set { throw new NotSupportedException(); }
        }

        public Point Location
        {
            get { return Bounds.Location; }
            set { throw new NotSupportedException(); }
        }

        public int Right
        {
            get { return Bounds.Right; }
        }

        public Size Size
        {
            get { return Bounds.Size; }
            set { throw new NotSupportedException(); }
        }

        public int Top
        {
            get { return Bounds.Top; }
            set { throw new NotSupportedException(); }
        }

        public int Width
        {
            get { return Bounds.Width; }
            set { throw new NotSupportedException(); }
        }

        #endregion

        #region IMetroRendered Members

        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get { return ChildRenderers; }
        }

        Color IMetroRendered.CurrentBackColor
        {
            get
            {
                // Picks the selected or normal colour by IsSelected; an empty colour trips the
                // assert in debug builds and is replaced with magenta in all builds rather than
                // handed to the renderer.
                var value = IsSelected ? SelectedBackColor : BackColor;
                Debug.Assert(!value.IsEmpty);
                if (value.IsEmpty) value = Color.Magenta;
                return value;
            }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get
            {
                // Same selection rule and magenta fallback as the back colour, applied to every
                // side of the border.
                var value = IsSelected ? SelectedBorderColor : BorderColor;
                Debug.Assert(!value.IsEmpty);
                if (value.IsEmpty) value = new BorderColors(Color.Magenta);
                return value;
            }
        }

        Padding IMetroRendered.CurrentBorderThickness
        {
            get { return CurrentBorderThickness; }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get
            {
                // The selected fore colour has no fallback to ForeColor; an unset one becomes
                // magenta like the other colours.
                var value = IsSelected ? SelectedForeColor : ForeColor;
                Debug.Assert(!value.IsEmpty);
                if (value.IsEmpty) value = Color.Magenta;
                return value;
            }
        }

        public bool DisplayFocus
        {
            get { return _DisplayFocus; }
            set { _DisplayFocus = value; }
        }

        #endregion

        #region IMetroRenderedText Members

        Font IMetroRenderedText.CurrentFont
        {
            get { return CurrentFont; }
        }

        bool IMetroSelectable.IsSelected
        {
            get { return IsSelected; }
        }

        public Color SelectedBackColor
        {
            get { return _SelectedBackColor; }
            set
            {
                // Every colour, font and border setter compares through the shared Metro comparer
                // first, so assigning an equal value changes nothing and raises nothing.
                if (!MetroComparerProvider<Color>.Default.Equals(_SelectedBackColor, value))
                {
                    _SelectedBackColor = value;
                    // Selected-state colours and fonts only notify the style; no public event
                    // exists for them.
                    OnSelectedBackColorChanged();
                }
            }
        }

        public BorderColors SelectedBorderColor
        {
            get { return _SelectedBorderColor; }
            set
            {
                if (!MetroComparerProvider<BorderColors>.Default.Equals(_SelectedBorderColor, value))
                {
                    _SelectedBorderColor = value;
                    OnSelectedBorderColorChanged(value);
                }
            }
        }

        public Padding SelectedBorderThickness
        {
            get { return _SelectedBorderThickness; }
            set
            {
                if (_SelectedBorderThickness != value)
                {
                    _SelectedBorderThickness = value;
                    OnSelectedBorderThicknessChanged(value);
                }
            }
        }

        public Color SelectedForeColor
        {
            get { return _SelectedForeColor; }
            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals(_SelectedForeColor, value))
                {
                    _SelectedForeColor = value;
                    OnSelectedForeColorChanged();
                }
            }
        }

        public Font SelectedFont
        {
            get { return _SelectedFont; }
            set
            {
                // A null SelectedFont is valid and makes CurrentFont fall back to Font.
                if (!MetroComparerProvider<System.Drawing.Font>.Default.Equals(_SelectedFont, value))
                {
                    _SelectedFont = value;
                    OnSelectedFontChanged();
                }
            }
        }

        #endregion

        #region IMetroText Members

        public Font Font
        {
            get { return _Font; }
            set
            {
                if (!MetroComparerProvider<System.Drawing.Font>.Default.Equals(_Font, value))
                {
                    _Font = value;
                    OnFontChanged();
                }
            }
        }

        public string Text
        {
            get { return _Text; }
            set
            {
                // Ordinal string comparison; setting the same text again raises no TextChanged.
                if (_Text != value)
                {
                    _Text = value;
                    OnTextChanged();
                }
            }
        }

        public ContentAlignment TextAlign
        {
            get { return _TextAlign; }
            set
            {
                if (_TextAlign != value)
                {
                    _TextAlign = value;
                    OnTextAlignChanged();
                }
            }
        }

        #endregion

        /// <summary>
        /// Invalidates only a style that already exists: it reads the field directly, so it neither
        /// creates a style nor throws on a disposed item.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (_Style != null)
            {
                _Style.InvalidateTheme();
            }
        }

        #region IMetroComponent impl

        public Color BackColor
        {
            get { return _BackColor; }
            set
            {
                // The normal colours raise public change events rather than notify the style,
                // unlike their Selected counterparts.
                if (!MetroComparerProvider<Color>.Default.Equals(_BackColor, value))
                {
                    _BackColor = value;
                    OnBackColorChanged();
                }
            }
        }

        public BorderColors BorderColor
        {
            get { return _BorderColor; }
            set
            {
                if (!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
                {
                    _BorderColor = value;
                    OnBorderColorChanged(value);
                }
            }
        }

        public Padding BorderThickness
        {
            get { return _BorderThickness.Value; }
            set
            {
                // Marks the thickness as overridden before comparing, so from now on
                // MetroBorderThickness changes are stored but not forwarded to the style.
                _BorderThickness.OverridingValue();
                if (_BorderThickness.OverrideValue != value)
                {
                    _BorderThickness.OverrideValue = value;
                    // The override change is always forwarded, even while IsSelected is true and
                    // SelectedBorderThickness is the value actually drawn.
                    OnBorderThicknessChanged(value);
                }
            }
        }

        public Color ForeColor
        {
            get { return _ForeColor; }
            set
            {
                if (!MetroComparerProvider<Color>.Default.Equals(_ForeColor, value))
                {
                    _ForeColor = value;
                    OnForeColorChanged();
                }
            }
        }

        #endregion
    }
}
