/*
 * Extends the Windows Forms DataGridView so that a fixed set of grid settings stays locked, window
 * messages pass through a message router, and painting is handed to an external renderer. The
 * REQUIRED_* constants are applied in InitializeComponent. The matching On...Changed overrides
 * write a required value back whenever a change moves away from it, so only the restoring pass
 * reaches the base event. Border thickness and padding are kept as default/override pairs, and
 * style-related changes are forwarded to a MetroStyle that is created on first use. A large block
 * of explicit interface members forwards Metro interface calls to the inherited control and grid
 * members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// Represents a Metro style data grid view.
    /// </summary>
    [MetroStyleName("DataGridView")]
    internal class MetroDataGridView : DataGridView, IMetroDataGridView, IRelayThemeChanged
    {


        #region Constants
        /// <summary>
        /// These constants are the values the grid is held to. InitializeComponent assigns six of
        /// them; REQUIRED_BORDERSTYLE and REQUIRED_CELL_BORDERSTYLE take effect only when their
        /// On...Changed override runs after a change.
        /// </summary>
        private const Boolean
            REQUIRED_ALLOW_USER_TO_RESIZE_ROWS = false;
        private const BorderStyle
            REQUIRED_BORDERSTYLE = BorderStyle.None;
        private const DataGridViewCellBorderStyle
            REQUIRED_CELL_BORDERSTYLE = DataGridViewCellBorderStyle.None;
        private const DataGridViewHeaderBorderStyle
            REQUIRED_COLUMN_HEADERS_BORDER_STYLE = DataGridViewHeaderBorderStyle.None;
        private const Boolean
            REQUIRED_ENABLE_HEADERS_VISUAL_STYLES = false;
        private const DataGridViewHeaderBorderStyle
            REQUIRED_ROW_HEADERS_BORDER_STYLE = DataGridViewHeaderBorderStyle.None;
        private const DataGridViewRowHeadersWidthSizeMode
            REQUIRED_ROW_HEADERS_WIDTH_SIZE_MODE = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
        private const DataGridViewSelectionMode
            REQUIRED_SELECTION_MODE = DataGridViewSelectionMode.FullRowSelect;
        #endregion


        #region Fields
        /// <summary>
        /// Scroll-bar map filled through the out parameter of the static TryGetBaseScrollBars. That
        /// method assigns a dictionary on every call, so the field is non-null after the first
        /// lookup and is then reused as is.
        /// </summary>
        private IDictionary<Orientation, ScrollBar> _BaseScrollBars;
        /// <summary>
        /// Compared with MetroComparerProvider's default comparer in the BorderColor setter, so two
        /// values that comparer treats as equal raise no change.
        /// </summary>
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds two thickness values. DefaultValue is read and written by MetroBorderThickness,
        /// OverrideValue is written by the BorderThickness setter, and the BorderThickness getter
        /// reads Value. ValueOverrided decides whether a default change is passed on.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        /// <summary>
        /// Backing value for DisplayFocus; the only thing a change does here is notify Style.
        /// </summary>
        private Boolean _DisplayFocus;
        /// <summary>
        /// Created in the constructor through EnsureMessageRouter and set back to null by Dispose.
        /// WndProc routes messages through it only while it is non-null.
        /// </summary>
        private MessageRouter _MessageRouter;
		/// <summary>
		/// Only DefaultValue and ValueOverrided are used in this class. DefaultValue feeds
		/// DefaultPadding and MetroPadding, and ValueOverrided gates OnMetroPaddingChanged.
		/// </summary>
		private MetroValueOrDefaultSlim<Padding> _Padding;
        /// <summary>
        /// Created on first use by EnsureStyle. OnRelayThemeChanged reads the field directly so
        /// that a theme change never creates it.
        /// </summary>
        private MetroStyle _Style;
        private ContentAlignment _TextAlign;
        #endregion

        #region Event handlers

        /// <summary>
        /// Invocation list for TextAlignChanged; OnTextAlignChanged invokes it after a TextAlign
        /// change.
        /// </summary>
        EventHandler
            _TextAlignChanged;

        /// <summary>
        /// Occurs when the value of the TextAlign property changes.
        /// </summary>
        public event EventHandler TextAlignChanged
        {
            // Adds a handler without a lock. The loop reads the current list, builds the combined
            // list, and publishes it with CompareExchange only if the field still holds the list
            // that was read. For example, if list A is read and another thread stores B first,
            // CompareExchange returns B, the comparand A differs from it, and the loop retries by
            // combining into B.
            add
            {
                var wasValue = this._TextAlignChanged;
                while (true)
                {
                    var comparand = wasValue;
                    var value2 = (EventHandler)Delegate.Combine(comparand, value);
                    wasValue = Interlocked.CompareExchange(ref this._TextAlignChanged, value2, comparand);
                    if (comparand == wasValue) break;
                }

            }
            // Same retry loop as add, built on Delegate.Remove. Removing the last handler leaves
            // the field null, which the raise method checks for.
            remove
            {
                var wasValue = this._TextAlignChanged;
                while (true)
                {
                    var comparand = wasValue;
                    var value2 = (EventHandler)Delegate.Remove(comparand, value);
                    wasValue = Interlocked.CompareExchange(ref this._TextAlignChanged, value2, comparand);
                    if (comparand == wasValue) break;
                }

            }
        }
        #endregion


        #region Properties

        /// <summary>
        /// Gets the current border thickness of the control.
        /// </summary>
        /// <value>
        /// The current <see cref="MetroDataGridView.BorderThickness"/> of the control.
        /// </value>
        private Padding CurrentBorderThickness
        {
            // Returns the effective BorderThickness. GetBounds and
            // IMetroRendered.CurrentBorderThickness both read thickness through this property.
            get { return this.BorderThickness; }
        }

        /// <summary>
        /// Sealed so derived grids cannot replace it. The value comes from the default half of the
        /// padding pair, so MetroPadding is the padding the base control falls back to.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get
            {
                return this._Padding.DefaultValue;
            }
        }

        /// <summary>
        /// Goes through EnsureMessageRouter before returning, so the read applies the disposed
        /// checks and creates a router if the field is null.
        /// </summary>
        internal virtual MessageRouter MessageRouter
        {
            get
            {
                this.EnsureMessageRouter();
                return this._MessageRouter;
            }
        }

        /// <summary>
        /// Render and RenderBackground both use the renderer obtained from
        /// MetroDataGridViewRenderer.Default, passing this control as the item to draw.
        /// </summary>
        internal IMetroRenderer Renderer
        {
            get { return MetroDataGridViewRenderer.Default; }
        }

        /// <summary>
        /// Calls EnsureStyle before returning the field, so no caller of this property sees null;
        /// the disposed check in EnsureStyle runs first.
        /// </summary>
        private MetroStyle Style
        {
            get
            {
                this.EnsureStyle();
                return this._Style;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ContentAlignment"/> for painting the <see cref="MetroDataGridView.Text"/> of the control.
        /// </summary>
        /// <value>
        /// The <see cref="ContentAlignment"/> for painting the <see cref="MetroDataGridView.Text"/> of the control.
        /// </value>
        public ContentAlignment TextAlign
        {
            get
            {
                return this._TextAlign;
            }
            // Stores the value and notifies only when it differs, so assigning the current
            // alignment neither repaints nor raises TextAlignChanged.
            set
            {
                if (this._TextAlign != value)
                {
                    this._TextAlign = value;
                    this.OnTextAlignChanged();
                }
            }
        }
        #endregion


        /// <summary>
        /// InitializeComponent runs before the constructor returns. The router and the locked grid
        /// settings are therefore in place before the control is returned to any caller.
        /// </summary>
        public MetroDataGridView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the <see cref="BorderColors"/> of the border of the <see cref="MetroDataGridView"/>.
        /// </summary>
        /// <value>
        /// One of the values of <see cref="BorderColors"/>.
        /// </value>
        public BorderColors BorderColor
        {
            get { return this._BorderColor; }
            // A change is stored first and then forwarded to Style through OnBorderColorChanged.
            // Setting a colour can therefore create the MetroStyle instance.
            set
            {
                if (!MetroComparerProvider<BorderColors>.Default.Equals(this._BorderColor, value))
                {
                    this._BorderColor = value;
                    this.OnBorderColorChanged(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Padding"/> of the border of the control currently.
        /// </summary>
        /// <value>
        /// A <see cref="Padding"/> that represents the border thickness currently; the default is <see cref="Padding.Empty"/>.
        /// </value>
        public Padding BorderThickness
        {
            get
            {
                // Reads Value from the thickness pair, which is the result CurrentBorderThickness
                // and GetBounds build on.
                return this._BorderThickness.Value;
            }
            set
            {
                // OverridingValue is called before the comparison. It runs even when the new value
                // equals the stored override and no change is raised.
                this._BorderThickness.OverridingValue();
                if (this._BorderThickness.OverrideValue != value)
                {
                    this._BorderThickness.OverrideValue = value;
                    this.OnBorderThicknessChanged(value);
                }
            }
        }

        /// <summary>
        /// Explicit interface members such as this one forward to the base Control member, so Metro
        /// code reaches the grid's real state.
        /// </summary>
        Boolean IMetroComponent.Focused
        {
            get { return base.Focused; }
        }

        Padding IMetroComponent.Margin
        {
            get { return base.Margin; }
            set { base.Margin = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="MetroDataGridView.BorderThickness"/> of the control.
        /// </summary>
        /// <value>
        /// A <see cref="Padding"/> contains the <see cref="MetroDataGridView.BorderThickness"/> won't be overrided; the default is <see cref="Padding.Empty"/>.
        /// </value>
        public Padding MetroBorderThickness
        {
            get
            {
                return this._BorderThickness.DefaultValue;
            }
            set
            {
                if (this._BorderThickness.DefaultValue != value)
                {
                    this._BorderThickness.DefaultValue = value;
                    this.OnMetroBorderThicknessChanged(value);
                }
            }
        }

        /// <summary>
        /// Gets or Sets the padding within the control.
        /// </summary>
        public Padding MetroPadding
        {
            get
            {
                return this._Padding.DefaultValue;
            }
            set
            {
                if (this._Padding.DefaultValue != value)
                {
                    this._Padding.DefaultValue = value;
                    this.OnMetroPaddingChanged();
                }
            }
        }

        /// <summary>
        /// Uses an "as" cast, so the parent is null when the control has no parent or when the
        /// parent does not implement IMetroComponent.
        /// </summary>
        IMetroComponent IMetroComponent.MetroParent
        {
            get { return base.Parent as IMetroComponent; }
        }

        /// <summary>
        /// The style is ensured here and again inside the Style getter; the second call finds it
        /// already created.
        /// </summary>
        MetroStyle IMetroComponent.Style
        {
            get
            {
                this.EnsureStyle();
                return this.Style;
            }
        }

        Padding IMetroComponent.Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        /// <summary>
        /// Forwards to the internal GetBounds, which deflates the control's size by border and
        /// padding according to the portion.
        /// </summary>
        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return this.GetBounds(portion);
        }

        /// <summary>
        /// Retrieves the size of a rectangular area into which a control can be
        /// fitted.
        /// </summary>
        /// <param name="proposedSize">
        /// The custom-sized area for a control.
        /// </param>
        /// <returns>
        /// An ordered pair of type <see cref="Size"/> representing the width and
        /// height of a rectangle.
        /// </returns>
        public sealed override Size GetPreferredSize(Size proposedSize)
        {
            // The base computation is returned unchanged; the sealed modifier stops subclasses
            // from overriding preferred sizing.
            return base.GetPreferredSize(proposedSize);
        }

        void IMetroComponent.Invalidate(Rectangle r)
        {
            base.Invalidate(r);
        }

        void IMetroComponent.Invalidate()
        {
            base.Invalidate();
        }

        /// <summary>
        /// Drawing is handed on through the protected Render to the renderer. The renderer receives
        /// this control and whether it should also draw the background.
        /// </summary>
        void IMetroComponent.Render(Graphics graphics, Boolean renderBackground)
        {
            this.Render(graphics, renderBackground);
        }

        void IMetroComponent.RenderBackground(Graphics graphics)
        {
            this.RenderBackground(graphics);
        }

        #region Event handlers

        /// <summary>
        /// Invocation list for CustomPaint; OnCustomPaint invokes it when it is non-null.
        /// </summary>
        EventHandler<MetroPaintEventArgs>
            _CustomPaint;

        /// <summary>
        /// Occurs for customizing drawing on a <see cref="MetroDataGridView"/>.
        /// </summary>
        public event EventHandler<MetroPaintEventArgs> CustomPaint
        {
            // Same compare-and-swap loop as TextAlignChanged, so concurrent add and remove calls
            // on this event are not lost.
            add
            {
                var wasValue = this._CustomPaint;
                while (true)
                {
                    var comparand = wasValue;
                    var value2 = (EventHandler<MetroPaintEventArgs>)Delegate.Combine(comparand, value);
                    wasValue = Interlocked.CompareExchange(ref this._CustomPaint, value2, comparand);
                    if (comparand == wasValue) break;
                }

            }
            // Retries until the field still holds the list that was read; an empty result leaves
            // the field null.
            remove
            {
                var wasValue = this._CustomPaint;
                while (true)
                {
                    var comparand = wasValue;
                    var value2 = (EventHandler<MetroPaintEventArgs>)Delegate.Remove(comparand, value);
                    wasValue = Interlocked.CompareExchange(ref this._CustomPaint, value2, comparand);
                    if (comparand == wasValue) break;
                }

            }
        }

        /// <summary>
        /// Invocation list for CustomPaintBackground; OnCustomPaintBackground invokes it when it is
        /// non-null.
        /// </summary>
        EventHandler<MetroPaintEventArgs>
            _CustomPaintBackground;

        /// <summary>
        /// Occurs for customizing painting the background of a <see cref="MetroDataGridView"/>.
        /// </summary>
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground
        {
            // Adds with the same lock-free retry loop as the other events in this class.
            add
            {
                var wasValue = this._CustomPaintBackground;
                while (true)
                {
                    var comparand = wasValue;
                    var value2 = (EventHandler<MetroPaintEventArgs>)Delegate.Combine(comparand, value);
                    wasValue = Interlocked.CompareExchange(ref this._CustomPaintBackground, value2, comparand);
                    if (comparand == wasValue) break;
                }

            }
            // Removes with the same lock-free retry loop; removing the last handler leaves the
            // field null.
            remove
            {
                var wasValue = this._CustomPaintBackground;
                while (true)
                {
                    var comparand = wasValue;
                    var value2 = (EventHandler<MetroPaintEventArgs>)Delegate.Remove(comparand, value);
                    wasValue = Interlocked.CompareExchange(ref this._CustomPaintBackground, value2, comparand);
                    if (comparand == wasValue) break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Goes through the class property, so interface callers also get a router created on
        /// demand rather than a null field.
        /// </summary>
        MessageRouter IMetroControl.MessageRouter
        {
            get { return this.MessageRouter; }
        }

        /// <summary>
        /// Reports no child components, so the renderer treats the grid as a single rendered
        /// surface.
        /// </summary>
        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get { return Enumerable.Empty<IMetroComponent>(); }
        }

        /// <summary>
        /// The current colours are read from the base properties and are not transformed here; the
        /// border colour comes from BorderColor.
        /// </summary>
        Color IMetroRendered.CurrentBackColor
        {
            get { return base.BackColor; }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get { return this.BorderColor; }
        }

        Padding IMetroRendered.CurrentBorderThickness
        {
            get
            {
                return this.CurrentBorderThickness;
            }
        }

        Color IMetroRendered.CurrentForeColor
        {
            get { return base.ForeColor; }
        }

        /// <summary>
        /// Gets or sets whether the focus of the <see cref="T:System.Windows.Forms.Control"/> should be displayed in <see cref="F:Vellalor.digiTICKET.Control.Metro.MetroControlStates.Focused"/>.
        /// </summary>
        /// <value>
        /// True: The focus of the <see cref="T:System.Windows.Forms.Control"/> should be displayed in <see cref="F:Vellalor.digiTICKET.Control.Metro.MetroControlStates.Focused"/>
        /// False: Otherwise
        /// </value>
        public Boolean DisplayFocus
        {
            get { return this._DisplayFocus; }
            // Only a real change calls OnDisplayFocusChanged, which passes the change to Style.
            set
            {
                if (this._DisplayFocus != value)
                {
                    this._DisplayFocus = value;
                    this.OnDisplayFocusChanged();
                }
            }
        }

        /// <summary>
        /// Uses the fields rather than the properties, so a theme change reaches only a style and
        /// router that already exist. The style theme is invalidated before the router is told, and
        /// neither object is created by this call.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (this._Style != null)
                this._Style.InvalidateTheme();


            if (this._MessageRouter != null)
                this._MessageRouter.OnRelayThemeChanged();
        }

        #region Methods

        /// <summary>
        /// The disposed check runs on every call, the disposing check only when a router must be
        /// created. The router receives base.WndProc, which is a delegate bound to the base
        /// implementation, so routed messages reach DataGridView's handling without re-entering
        /// this class's WndProc override.
        /// </summary>
        private void EnsureMessageRouter()
        {
            this.EnsureNotDisposed();
            if (this._MessageRouter == null)
            {
                this.EnsureNotDisposing();
                this._MessageRouter = new MessageRouter(base.WndProc);
            }
        }

        /// <summary>
        /// Creates the MetroStyle with this control as its argument, once per control. Later calls
        /// return after the disposed check.
        /// </summary>
        private void EnsureStyle()
        {
            this.EnsureNotDisposed();
            if (this._Style == null)
            {
                this._Style = new MetroStyle(this);
            }
        }

        /// <summary>
        /// Starts from a rectangle at the origin with the control's size. For a portion of None the
        /// result is the full size. Any later portion removes the border thickness, and only
        /// portions ordered after Padding also remove base.Padding. The Border and Padding portions
        /// therefore give the same rectangle.
        /// </summary>
        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            Rectangle result = new Rectangle(Point.Empty, base.Size);
            if (portion > MetroBoundsPortion.None)
            {
                ShapeHelper.Deflate(ref result, this.CurrentBorderThickness);
                // This branch changes nothing by itself; only the nested comparison adds the
                // padding deflation.
                if (portion > MetroBoundsPortion.Border)
                {
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        ShapeHelper.Deflate(ref result, base.Padding);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Enables double buffering, then creates the router and applies the required settings
        /// between BeginInit/EndInit and SuspendLayout/ResumeLayout. Each setting equals its
        /// required value, so any On...Changed override that runs lets the base event through.
        /// EnableHeadersVisualStyles and SelectionMode have no guarding override in this class, so
        /// later assignments to them stay in effect.
        /// </summary>
        private void InitializeComponent()
        {
            this.DoubleBuffered = true;
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.EnsureMessageRouter();
            this.EnableHeadersVisualStyles = REQUIRED_ENABLE_HEADERS_VISUAL_STYLES;
            this.SelectionMode = REQUIRED_SELECTION_MODE;
            this.RowHeadersWidthSizeMode = REQUIRED_ROW_HEADERS_WIDTH_SIZE_MODE;
            this.AllowUserToResizeRows = REQUIRED_ALLOW_USER_TO_RESIZE_ROWS;
            this.ColumnHeadersBorderStyle = REQUIRED_COLUMN_HEADERS_BORDER_STYLE;
            this.RowHeadersBorderStyle = REQUIRED_ROW_HEADERS_BORDER_STYLE;
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion


        #region On...Changed methods

        /// <summary>
        /// Keeps resizing of rows by the user disabled.
        /// </summary>
        protected override void OnAllowUserToResizeRowsChanged(EventArgs e)
        {
            // Example: a caller sets AllowUserToResizeRows to true. This handler sees true and
            // writes false back, which raises the change again. The second pass sees false and
            // raises the base event, so subscribers are notified once, with the value false.
            if (base.AllowUserToResizeRows) base.AllowUserToResizeRows = REQUIRED_ALLOW_USER_TO_RESIZE_ROWS;
            else base.OnAllowUserToResizeRowsChanged(e);
        }

        /// <summary>
        /// Passes the new border color to the style.
        /// </summary>
        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            // Forwards to Style, creating the MetroStyle if this is the first style access.
            this.Style.OnBorderColorChanged(value);
        }

        /// <summary>
        /// Raises the BorderStyleChanged event.
        /// </summary>
        protected override void OnBorderStyleChanged(EventArgs e)
        {
            // A BorderStyle other than None is replaced with None. The re-entrant change then
            // raises the base event, so BorderStyleChanged subscribers see only the None state.
            if (base.BorderStyle != REQUIRED_BORDERSTYLE) base.BorderStyle = REQUIRED_BORDERSTYLE;
            else base.OnBorderStyleChanged(e);
        }

        /// <summary>
        /// Passes the new border thickness to the style.
        /// </summary>
        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            // Called both for override changes from BorderThickness and for default changes from
            // OnMetroBorderThicknessChanged while no override is active.
            this.Style.OnBorderThicknessChanged(value);
        }

        /// <summary>
        /// Keeps the cell border style at its required value.
        /// </summary>
        protected override void OnCellBorderStyleChanged(EventArgs e)
        {
            // Same write-back pattern: a cell border style other than None is reset, and only the
            // resulting change reaches the base event.
            if (base.CellBorderStyle != REQUIRED_CELL_BORDERSTYLE) base.CellBorderStyle = REQUIRED_CELL_BORDERSTYLE;
            else base.OnCellBorderStyleChanged(e);
        }

        /// <summary>
        /// Keeps the column headers border style at its required value.
        /// </summary>
        protected override void OnColumnHeadersBorderStyleChanged(EventArgs e)
        {
            // Resets any column header border style other than None; the base event fires only on
            // the pass that finds None.
            if (base.ColumnHeadersBorderStyle != REQUIRED_COLUMN_HEADERS_BORDER_STYLE) base.ColumnHeadersBorderStyle = REQUIRED_COLUMN_HEADERS_BORDER_STYLE;
            else base.OnColumnHeadersBorderStyleChanged(e);
        }

        /// <summary>
        /// Raises the ColumnStateChanged event.
        /// </summary>
        protected override void OnColumnStateChanged(DataGridViewColumnStateChangedEventArgs e)
        {
            base.OnColumnStateChanged(e);
            if (e.StateChanged == DataGridViewElementStates.Visible)
            {
            }
        }

        /// <summary>
        /// Raises the <see cref="MetroDataGridView.CustomPaint"/> event.
        /// </summary>
        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            // Raises only when at least one handler is attached, passing this control as the
            // sender.
            if (this._CustomPaint != null)
                this._CustomPaint(this, e);
        }

        /// <summary>
        /// Raises the <see cref="MetroDataGridView.CustomPaintBackground"/> event.
        /// </summary>
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            // Raises only when at least one handler is attached, passing this control as the
            // sender.
            if (this._CustomPaintBackground != null)
                this._CustomPaintBackground(this, e);
        }

        protected virtual void OnDisplayFocusChanged()
        {
            // Display-focus handling is left entirely to Style; this call creates it if needed.
            this.Style.OnDisplayFocusChanged();
        }

        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            // A new default matters only while no override is active. Otherwise the override stays
            // in effect and notifying Style would report a thickness that is not in use.
            if (!this._BorderThickness.ValueOverrided)
                this.OnBorderThicknessChanged(value);
        }

        protected virtual void OnMetroPaddingChanged()
        {
            // Raises OnPaddingChanged with empty arguments only while padding is not overridden,
            // so the base control picks up the new default padding.
            if (!this._Padding.ValueOverrided)
                this.OnPaddingChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Runs after the base wheel handling and then moves the first displayed row by one more
        /// row. A positive delta moves up unless row 0 is already first; a negative delta moves
        /// down unless the last row is already first. For example, with RowCount 10 and row 9
        /// first, scrolling down changes nothing. Grids with fewer than two rows are left to the
        /// base handling.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (this.RowCount > 1)
            {
                if (e.Delta > 0 && this.FirstDisplayedScrollingRowIndex > 0)
                {
                    this.FirstDisplayedScrollingRowIndex -= 1;
                }
                else if (e.Delta < 0 && this.FirstDisplayedScrollingRowIndex < this.RowCount - 1)
                {
                    this.FirstDisplayedScrollingRowIndex += 1;
                }
            }
        }

        /// <summary>
        /// Keeps the row headers border style at its required value.
        /// </summary>
        protected override void OnRowHeadersBorderStyleChanged(EventArgs e)
        {
            // Resets any row header border style other than None and lets only that resulting
            // change reach the base event.
            if (base.RowHeadersBorderStyle != REQUIRED_ROW_HEADERS_BORDER_STYLE) base.RowHeadersBorderStyle = REQUIRED_ROW_HEADERS_BORDER_STYLE;
            else base.OnRowHeadersBorderStyleChanged(e);
        }

        /// <summary>
        /// Keeps the row headers width size mode at its required value.
        /// </summary>
        protected override void OnRowHeadersWidthSizeModeChanged(DataGridViewAutoSizeModeEventArgs e)
        {
            // Keeps resizing of the row header width disabled: a different mode is written back,
            // and the base event fires on the pass that sees DisableResizing.
            if (base.RowHeadersWidthSizeMode != REQUIRED_ROW_HEADERS_WIDTH_SIZE_MODE) base.RowHeadersWidthSizeMode = REQUIRED_ROW_HEADERS_WIDTH_SIZE_MODE;
            else base.OnRowHeadersWidthSizeModeChanged(e);
        }

        /// <summary>
        /// Raises the TextAlignChanged event.
        /// </summary>
        protected virtual void OnTextAlignChanged()
        {
            // Invalidates before raising TextAlignChanged, so a repaint with the new alignment is
            // queued whatever the handlers do.
            this.Invalidate();
            if (this._TextAlignChanged != null)
                this._TextAlignChanged(this, EventArgs.Empty);
        }
        #endregion

        protected void Render(Graphics graphics, Boolean renderBackground)
        {
            // Hands the whole paint, with or without the background, to the renderer along with
            // this control.
            this.Renderer.Render(this, graphics, renderBackground);
        }

        protected void RenderBackground(Graphics graphics)
        {
            // Background-only painting through the same renderer.
            this.Renderer.RenderBackground(this, graphics);
        }

        /// <summary>
        /// Sets a control's state.
        /// </summary>
        /// <param name="value">The value of <see cref="MetroControlStates"/>.</param>
        /// <param name="add">
        /// If set to <c>true</c> add the value of <see cref="MetroControlStates"/>.
        /// Othewise remove it.
        /// </param>
        protected virtual void SetControlStates(MetroControlStates value, Boolean add)
        {
            // Adds or removes the given state flags on Style; add true adds, false removes.
            this.Style.SetControlStates(value, add);
        }

        /// <summary>
        /// On first use the static overload writes straight into the cache field. Because that
        /// overload always assigns a dictionary, later calls find the field non-null and return
        /// true with the cached map, whatever the first lookup found.
        /// </summary>
        private Boolean TryGetBaseScrollBars(out IDictionary<Orientation, ScrollBar> result)
        {
            if (this._BaseScrollBars != null || TryGetBaseScrollBars(this, out this._BaseScrollBars))
            {
                result = this._BaseScrollBars;
            }
            else
            {
                result = null;
            }
            return result != null;
        }

        /// <summary>
        /// Messages pass through the router while it exists; before construction creates it and
        /// after Dispose clears it, they go straight to the base grid. The router was built around
        /// base.WndProc, so routed messages end in DataGridView's handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (this._MessageRouter != null)
                this._MessageRouter.RouteMessage(ref m);
            else base.WndProc(ref m);
        }

        /// <summary>
        /// Interlocked.Exchange clears the field and hands the previous router to the using block,
        /// which disposes it; a null router is skipped by using. WndProc falls back to the base
        /// grid from then on, and base.Dispose runs afterwards.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
                using (Interlocked.Exchange(ref this._MessageRouter, null)) { }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Scans the grid's child controls for exact VScrollBar and HScrollBar types; subclasses do
        /// not match because GetType is compared. A later match of the same type overwrites an
        /// earlier one. The method returns true only when both orientations are present. For
        /// example, with only a vertical bar it returns false while result still holds that bar.
        /// </summary>
        private static Boolean TryGetBaseScrollBars(DataGridView grid, out IDictionary<Orientation, ScrollBar> result)
        {
            result = new Dictionary<Orientation, ScrollBar>();
            foreach (var ctrl in grid.Controls)
            {
                if (ctrl.GetType() == typeof(VScrollBar))
                {
                    result[Orientation.Vertical] = (ScrollBar)ctrl;
                }
                if (ctrl.GetType() == typeof(HScrollBar))
                {
                    result[Orientation.Horizontal] = (ScrollBar)ctrl;
                }

            }
            return result.Count == 2;
        }

        #region IMetroDataGridView Members

        /// <summary>
        /// The IMetroDataGridView members forward to the inherited DataGridView members. Setters
        /// use the base properties, so the locking overrides above still apply to values set
        /// through the interface.
        /// </summary>
        System.Windows.Forms.DataGridViewAdvancedBorderStyle IMetroDataGridView.AdvancedCellBorderStyle
        {
            get { return this.AdvancedCellBorderStyle; }
        }

        System.Windows.Forms.DataGridViewAdvancedBorderStyle IMetroDataGridView.AdvancedColumnHeadersBorderStyle
        {
            get { return this.AdvancedColumnHeadersBorderStyle; }
        }

        System.Windows.Forms.DataGridViewAdvancedBorderStyle IMetroDataGridView.AdvancedRowHeadersBorderStyle
        {
            get { return this.AdvancedRowHeadersBorderStyle; }
        }

        bool IMetroDataGridView.AllowUserToAddRows
        {
            get
            {
                return this.AllowUserToAddRows;
            }
            set
            {
                this.AllowUserToAddRows = value;
            }
        }

        bool IMetroDataGridView.AllowUserToDeleteRows
        {
            get
            {
                return this.AllowUserToDeleteRows;
            }
            set
            {
                this.AllowUserToDeleteRows = value;
            }
        }

        bool IMetroDataGridView.AllowUserToOrderColumns
        {
            get
            {
                return this.AllowUserToOrderColumns;
            }
            set
            {
                this.AllowUserToOrderColumns = value;
            }
        }

        bool IMetroDataGridView.AllowUserToResizeColumns
        {
            get
            {
                return this.AllowUserToResizeColumns;
            }
            set
            {
                this.AllowUserToResizeColumns = value;
            }
        }

        /// <summary>
        /// Setting true through the interface is reverted to false by
        /// OnAllowUserToResizeRowsChanged, so this property reads false after any assignment.
        /// </summary>
        bool IMetroDataGridView.AllowUserToResizeRows
        {
            get
            {
                return this.AllowUserToResizeRows;
            }
            set
            {
                this.AllowUserToResizeRows = value;
            }
        }

        DataGridViewCellStyle IMetroDataGridView.AlternatingRowsDefaultCellStyle
        {
            get
            {
                return this.AlternatingRowsDefaultCellStyle;
            }
            set
            {
                this.AlternatingRowsDefaultCellStyle = value;
            }
        }

        bool IMetroDataGridView.AutoGenerateColumns
        {
            get
            {
                return this.AutoGenerateColumns;
            }
            set
            {
                this.AutoGenerateColumns = value;
            }
        }

        DataGridViewAutoSizeColumnsMode IMetroDataGridView.AutoSizeColumnsMode
        {
            get
            {
                return this.AutoSizeColumnsMode;
            }
            set
            {
                this.AutoSizeColumnsMode = value;
            }
        }

        DataGridViewAutoSizeRowsMode IMetroDataGridView.AutoSizeRowsMode
        {
            get
            {
                return this.AutoSizeRowsMode;
            }
            set
            {
                this.AutoSizeRowsMode = value;
            }
        }

        Color IMetroDataGridView.BackgroundColor
        {
            get
            {
                return this.BackgroundColor;
            }
            set
            {
                this.BackgroundColor = value;
            }
        }

        /// <summary>
        /// Read-only through the interface; values set on the grid directly are forced back to None
        /// by OnCellBorderStyleChanged.
        /// </summary>
        DataGridViewCellBorderStyle IMetroDataGridView.CellBorderStyle
        {
            get { return this.CellBorderStyle; }
        }

        DataGridViewClipboardCopyMode IMetroDataGridView.ClipboardCopyMode
        {
            get
            {
                return this.ClipboardCopyMode;
            }
            set
            {
                this.ClipboardCopyMode = value;
            }
        }

        int IMetroDataGridView.ColumnCount
        {
            get { return this.ColumnCount; }
        }

        /// <summary>
        /// Any value other than None assigned here is reset by OnColumnHeadersBorderStyleChanged.
        /// </summary>
        DataGridViewHeaderBorderStyle IMetroDataGridView.ColumnHeadersBorderStyle
        {
            get
            {
                return this.ColumnHeadersBorderStyle;
            }
            set
            {
                this.ColumnHeadersBorderStyle = value;
            }
        }

        DataGridViewCellStyle IMetroDataGridView.ColumnHeadersDefaultCellStyle
        {
            get
            {
                return this.ColumnHeadersDefaultCellStyle;
            }
            set
            {
                this.ColumnHeadersDefaultCellStyle = value;
            }
        }

        int IMetroDataGridView.ColumnHeadersHeight
        {
            get
            {
                return this.ColumnHeadersHeight;
            }
            set
            {
                this.ColumnHeadersHeight = value;
            }
        }

        DataGridViewColumnHeadersHeightSizeMode IMetroDataGridView.ColumnHeadersHeightSizeMode
        {
            get
            {
                return this.ColumnHeadersHeightSizeMode;
            }
            set
            {
                this.ColumnHeadersHeightSizeMode = value;
            }
        }

        bool IMetroDataGridView.ColumnHeadersVisible
        {
            get
            {
                return this.ColumnHeadersVisible;
            }
            set
            {
                this.ColumnHeadersVisible = value;
            }
        }

        DataGridViewColumnCollection IMetroDataGridView.Columns
        {
            get { return this.Columns; }
        }

        DataGridViewCell IMetroDataGridView.CurrentCell
        {
            get { return this.CurrentCell; }
        }

        Point IMetroDataGridView.CurrentCellAddress
        {
            get { return this.CurrentCellAddress; }
        }

        DataGridViewRow IMetroDataGridView.CurrentRow
        {
            get { return this.CurrentRow; }
        }

        string IMetroDataGridView.DataMember
        {
            get
            {
                return this.DataMember;
            }
            set
            {
                this.DataMember = value;
            }
        }

        Object IMetroDataGridView.DataSource
        {
            get
            {
                return this.DataSource;
            }
            set
            {
                this.DataSource = value;
            }
        }

        DataGridViewCellStyle IMetroDataGridView.DefaultCellStyle
        {
            get
            {
                return this.DefaultCellStyle;
            }
            set
            {
                this.DefaultCellStyle = value;
            }
        }

        Control IMetroDataGridView.EditingControl
        {
            get { return this.EditingControl; }
        }

        Panel IMetroDataGridView.EditingPanel
        {
            get { return this.EditingPanel; }
        }

        DataGridViewEditMode IMetroDataGridView.EditMode
        {
            get
            {
                return this.EditMode;
            }
            set
            {
                this.EditMode = value;
            }
        }

        /// <summary>
        /// No override in this class locks this setting, so a value set here replaces the one
        /// applied in InitializeComponent.
        /// </summary>
        bool IMetroDataGridView.EnableHeadersVisualStyles
        {
            get
            {
                return this.EnableHeadersVisualStyles;
            }
            set
            {
                this.EnableHeadersVisualStyles = value;
            }
        }

        DataGridViewCell IMetroDataGridView.FirstDisplayedCell
        {
            get { return this.FirstDisplayedCell; }
        }

        int IMetroDataGridView.FirstDisplayedScrollingColumnHiddenWidth
        {
            get { return this.FirstDisplayedScrollingColumnHiddenWidth; }
        }

        int IMetroDataGridView.FirstDisplayedScrollingColumnIndex
        {
            get
            {
                return this.FirstDisplayedScrollingColumnIndex;
            }
            set
            {
                this.FirstDisplayedScrollingColumnIndex = value;
            }
        }

        /// <summary>
        /// Assignments go to the base property, the same one OnMouseWheel adjusts one row at a
        /// time.
        /// </summary>
        int IMetroDataGridView.FirstDisplayedScrollingRowIndex
        {
            get
            {
                return this.FirstDisplayedScrollingRowIndex;
            }
            set
            {
                this.FirstDisplayedScrollingRowIndex = value;
            }
        }

        Color IMetroDataGridView.GridColor
        {
            get
            {
                return this.GridColor;
            }
            set
            {
                this.GridColor = value;
            }
        }

        int IMetroDataGridView.HorizontalScrollingOffset
        {
            get
            {
                return this.HorizontalScrollingOffset;
            }
            set
            {
                this.HorizontalScrollingOffset = value;
            }
        }

        bool IMetroDataGridView.IsCurrentCellDirty
        {
            get { return this.IsCurrentCellDirty; }
        }

        bool IMetroDataGridView.IsCurrentCellInEditMode
        {
            get { return this.IsCurrentCellInEditMode; }
        }

        bool IMetroDataGridView.IsCurrentRowDirty
        {
            get { return this.IsCurrentRowDirty; }
        }

        bool IMetroDataGridView.MultiSelect
        {
            get
            {
                return this.MultiSelect;
            }
            set
            {
                this.MultiSelect = value;
            }
        }

        int IMetroDataGridView.NewRowIndex
        {
            get { return this.NewRowIndex; }
        }

        bool IMetroDataGridView.ReadOnly
        {
            get
            {
                return this.ReadOnly;
            }
            set
            {
                this.ReadOnly = value;
            }
        }

        int IMetroDataGridView.RowCount
        {
            get
            {
                return this.RowCount;
            }
            set
            {
                this.RowCount = value;
            }
        }

        /// <summary>
        /// Any value other than None assigned here is reset by OnRowHeadersBorderStyleChanged.
        /// </summary>
        DataGridViewHeaderBorderStyle IMetroDataGridView.RowHeadersBorderStyle
        {
            get
            {
                return this.RowHeadersBorderStyle;
            }
            set
            {
                this.RowHeadersBorderStyle = value;
            }
        }

        DataGridViewCellStyle IMetroDataGridView.RowHeadersDefaultCellStyle
        {
            get
            {
                return this.RowHeadersDefaultCellStyle;
            }
            set
            {
                this.RowHeadersDefaultCellStyle = value;
            }
        }

        bool IMetroDataGridView.RowHeadersVisible
        {
            get
            {
                return this.RowHeadersVisible;
            }
            set
            {
                this.RowHeadersVisible = value;
            }
        }

        int IMetroDataGridView.RowHeadersWidth
        {
            get
            {
                return this.RowHeadersWidth;
            }
            set
            {
                this.RowHeadersWidth = value;
            }
        }

        /// <summary>
        /// Any mode other than DisableResizing assigned here is reset by
        /// OnRowHeadersWidthSizeModeChanged.
        /// </summary>
        DataGridViewRowHeadersWidthSizeMode IMetroDataGridView.RowHeadersWidthSizeMode
        {
            get
            {
                return this.RowHeadersWidthSizeMode;
            }
            set
            {
                this.RowHeadersWidthSizeMode = value;
            }
        }

        DataGridViewRowCollection IMetroDataGridView.Rows
        {
            get { return this.Rows; }
        }

        DataGridViewCellStyle IMetroDataGridView.RowsDefaultCellStyle
        {
            get
            {
                return this.RowsDefaultCellStyle;
            }
            set
            {
                this.RowsDefaultCellStyle = value;
            }
        }

        DataGridViewRow IMetroDataGridView.RowTemplate
        {
            get
            {
                return this.RowTemplate;
            }
            set
            {
                this.RowTemplate = value;
            }
        }

        ScrollBars IMetroDataGridView.ScrollBars
        {
            get
            {
                return this.ScrollBars;
            }
            set
            {
                this.ScrollBars = value;
            }
        }

        DataGridViewSelectedCellCollection IMetroDataGridView.SelectedCells
        {
            get { return this.SelectedCells; }
        }

        DataGridViewSelectedColumnCollection IMetroDataGridView.SelectedColumns
        {
            get { return this.SelectedColumns; }
        }

        DataGridViewSelectedRowCollection IMetroDataGridView.SelectedRows
        {
            get { return this.SelectedRows; }
        }

        /// <summary>
        /// Not locked by an override, so this can replace the FullRowSelect mode set in
        /// InitializeComponent.
        /// </summary>
        DataGridViewSelectionMode IMetroDataGridView.SelectionMode
        {
            get
            {
                return this.SelectionMode;
            }
            set
            {
                this.SelectionMode = value;
            }
        }

        bool IMetroDataGridView.ShowCellErrors
        {
            get
            {
                return this.ShowCellErrors;
            }
            set
            {
                this.ShowCellErrors = value;
            }
        }

        bool IMetroDataGridView.ShowCellToolTips
        {
            get
            {
                return this.ShowCellToolTips;
            }
            set
            {
                this.ShowCellToolTips = value;
            }
        }

        bool IMetroDataGridView.ShowEditingIcon
        {
            get
            {
                return this.ShowEditingIcon;
            }
            set
            {
                this.ShowEditingIcon = value;
            }
        }

        bool IMetroDataGridView.ShowRowErrors
        {
            get
            {
                return this.ShowRowErrors;
            }
            set
            {
                this.ShowRowErrors = value;
            }
        }

        DataGridViewColumn IMetroDataGridView.SortedColumn
        {
            get { return this.SortedColumn; }
        }

        SortOrder IMetroDataGridView.SortOrder
        {
            get { return this.SortOrder; }
        }

        bool IMetroDataGridView.StandardTab
        {
            get
            {
                return this.StandardTab;
            }
            set
            {
                this.StandardTab = value;
            }
        }

        DataGridViewHeaderCell IMetroDataGridView.TopLeftHeaderCell
        {
            get
            {
                return this.TopLeftHeaderCell;
            }
            set
            {
                this.TopLeftHeaderCell = value;
            }
        }

        Cursor IMetroDataGridView.UserSetCursor
        {
            get { return this.UserSetCursor; }
        }

        int IMetroDataGridView.VerticalScrollingOffset
        {
            get { return this.VerticalScrollingOffset; }
        }

        bool IMetroDataGridView.VirtualMode
        {
            get
            {
                return this.VirtualMode;
            }
            set
            {
                this.VirtualMode = value;
            }
        }

        /// <summary>
        /// Both indexers forward to the base grid indexers, one by column index and one by column
        /// name, each with the row index.
        /// </summary>
        DataGridViewCell IMetroDataGridView.this[int columnIndex, int rowIndex]
        {
            get
            {
                return this[columnIndex, rowIndex];
            }
            set
            {
                this[columnIndex, rowIndex] = value;
            }
        }

        DataGridViewCell IMetroDataGridView.this[string columnName, int rowIndex]
        {
            get
            {
                return this[columnName, rowIndex];
            }
            set
            {
                this[columnName, rowIndex] = value;
            }
        }

        bool IMetroControl.CanFocus
        {
            get { return this.CanFocus; }
        }

        bool IMetroControl.CanSelect
        {
            get { return this.CanSelect; }
        }

        bool IMetroControl.Capture
        {
            get { return this.Capture; }
        }

        bool IMetroControl.CausesValidation
        {
            get
            {
                return this.CausesValidation;
            }
            set
            {
                this.CausesValidation = value;
            }
        }

        Rectangle IMetroControl.ClientRectangle
        {
            get { return this.ClientRectangle; }
        }

        Size IMetroControl.ClientSize
        {
            get
            {
                return this.ClientSize;
            }
            set
            {
                this.ClientSize = value;
            }
        }

        IContainer IMetroControl.Container
        {
            get { return this.Container; }
        }

        bool IMetroControl.ContainsFocus
        {
            get { return this.ContainsFocus; }
        }

        /// <summary>
        /// The same child collection that the static TryGetBaseScrollBars scans for scroll bars.
        /// </summary>
        Control.ControlCollection IMetroControl.Controls
        {
            get { return this.Controls; }
        }

        bool IMetroControl.Created
        {
            get { return this.Created; }
        }

        bool IMetroControl.Disposing
        {
            get { return this.Disposing; }
        }

        bool IMetroControl.HasChildren
        {
            get { return this.HasChildren; }
        }

        bool IMetroControl.IsHandleCreated
        {
            get { return this.IsHandleCreated; }
        }

        string IMetroControl.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        Control IMetroControl.Parent
        {
            get
            {
                return this.Parent;
            }
            set
            {
                this.Parent = value;
            }
        }

        Size IMetroControl.PreferredSize
        {
            get { return this.PreferredSize; }
        }

        Region IMetroControl.Region
        {
            get
            {
                return this.Region;
            }
            set
            {
                this.Region = value;
            }
        }

        int IMetroControl.TabIndex
        {
            get
            {
                return this.TabIndex;
            }
            set
            {
                this.TabIndex = value;
            }
        }

        bool IMetroControl.TabStop
        {
            get
            {
                return this.TabStop;
            }
            set
            {
                this.TabStop = value;
            }
        }

        object IMetroControl.Tag
        {
            get
            {
                return this.Tag;
            }
            set
            {
                this.Tag = value;
            }
        }

        bool IMetroControl.UseWaitCursor
        {
            get
            {
                return this.UseWaitCursor;
            }
            set
            {
                this.UseWaitCursor = value;
            }
        }

        /// <summary>
        /// Subscriptions are attached to and detached from the control's own VisibleChanged event,
        /// so no separate invocation list is kept for it.
        /// </summary>
        event EventHandler IMetroComponent.VisibleChanged
        {
            add
            {
                this.VisibleChanged += value;
            }
            remove
            {
                this.VisibleChanged -= value;
            }
        }

        bool IMetroComponent.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        bool IMetroComponent.IsDisposed
        {
            get { return this.IsDisposed; }
        }

        bool IMetroComponent.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        Point IMetroComponent.PointToClient(Point a)
        {
            return this.PointToClient(a);
        }

        Point IMetroComponent.PointToScreen(Point a)
        {
            return this.PointToScreen(a);
        }

        Rectangle IMetroComponent.RectangleToClient(Rectangle a)
        {
            return this.RectangleToClient(a);
        }

        Rectangle IMetroComponent.RectangleToScreen(Rectangle a)
        {
            return this.RectangleToScreen(a);
        }

        void IMetroComponent.ResumeLayout()
        {
            this.ResumeLayout();
        }

        void IMetroComponent.SuspendLayout()
        {
            this.SuspendLayout();
        }

        /// <summary>
        /// The IMetroPosition members forward to the control's position and size properties.
        /// </summary>
        int IMetroPosition.Bottom
        {
            get { return this.Bottom; }
        }

        /// <summary>
        /// Forwards to Control.Bounds.
        /// </summary>
        Rectangle IMetroPosition.Bounds { get { return this.Bounds; } set { this.Bounds = value; } }

        int IMetroPosition.Height
        {
            get
            {
                return this.Height;
            }
            set
            {
                this.Height = value;
            }
        }

        int IMetroPosition.Left
        {
            get
            {
                return this.Left;
            }
            set
            {
                this.Left = value;
            }
        }

        Point IMetroPosition.Location
        {
            get
            {
                return this.Location;
            }
            set
            {
                this.Location = value;
            }
        }

        int IMetroPosition.Right
        {
            get { return this.Right; }
        }

        /// <summary>
        /// Changing Size through this member also changes the rectangle GetBounds starts from.
        /// </summary>
        Size IMetroPosition.Size
        {
            get
            {
                return this.Size;
            }
            set
            {
                this.Size = value;
            }
        }

        int IMetroPosition.Top
        {
            get
            {
                return this.Top;
            }
            set
            {
                this.Top = value;
            }
        }

        int IMetroPosition.Width
        {
            get
            {
                return this.Width;
            }
            set
            {
                this.Width = value;
            }
        }
        #endregion
    }

}
