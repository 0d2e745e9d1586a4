/*
 * Adapts a WinForms ToolStripSplitButton to the Metro theming layer, so it can be styled, rendered
 * and positioned like other Metro components. Most rendering, geometry, mouse, parent-tracking and
 * disposal work is handed to the generic MetroToolStripItemHelper, with this class as the type
 * argument. Property setters store a value only when it changes, then notify a MetroStyle that is
 * created on first use. Padding and border thickness each keep a themed default, set through the
 * Metro* properties, and an override set through the ordinary property. The many explicit
 * interface members forward to base ToolStripSplitButton members so code typed to the Metro
 * interfaces can reach them.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Linq;
	using System.Threading;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
	using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
	using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
	using Vellalor.digiTICKET.Controls.VectorGraphics;

	/// <summary>
	/// Ties the style name "*.ToolStripSplitButton" to this class for the Metro style lookup.
	/// </summary>
	[MetroStyleName("*.ToolStripSplitButton")]
	internal class MetroToolStripSplitButton : ToolStripSplitButton, IMetroToolStripSplitButton, IMetroToolStripDropDownItem, IMetroToolStripItem, IMetroSelectableText, IMetroText, IMetroRenderedText, IMetroSelectable, IMetroImage, IMetroComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged, IMetroChildStyle
	{
		/// <summary>
		/// Backing delegate for TextAlignChanged, invoked only from OnTextAlignChanged.
		/// </summary>
		private EventHandler textAlignChanged;
		private BorderColors _BorderColor;
		/// <summary>
		/// Holds both the themed default (MetroBorderThickness) and the override (BorderThickness);
		/// the getters read Value or DefaultValue from it.
		/// </summary>
		private MetroValueOrDefaultSlim<Padding> _BorderThickness;
		private bool _DisplayFocus;
		/// <summary>
		/// Set to true at the start of Dispose and never cleared; EnsureNotDisposing checks it.
		/// </summary>
		private bool _Disposing;
		private MetroValueOrDefaultSlim<Padding> _Padding;
		private Color _SelectedBackColor;
		private BorderColors _SelectedBorderColor;
		private Padding _SelectedBorderThickness;
		private Font _SelectedFont;
		private Color _SelectedForeColor;
		/// <summary>
		/// Null until EnsureStyle first creates it; OnRelayThemeChanged relies on the null case to
		/// skip items whose style was never built.
		/// </summary>
		private MetroStyle _Style;
		private VectorGraphic _VectorGraphic;

		public event EventHandler TextAlignChanged
		{
			// Lock-free add: combine with the delegate just read, and store it only if the field
			// still holds that delegate; otherwise retry with the newer value, so concurrent
			// subscribers are not lost.
			add
			{
				EventHandler eventHandler = this.textAlignChanged;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.textAlignChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			// Mirrors the add loop using Delegate.Remove; removing a handler that was never added
			// leaves the list unchanged.
			remove
			{
				EventHandler eventHandler = this.textAlignChanged;
				EventHandler eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
					eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.textAlignChanged, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}

		private Padding CurrentBorderThickness
		{
			get
			{
				return MetroToolStripItemHelper.GetCurrentBorderThickness<MetroToolStripSplitButton>(this);
			}
		}

		/// <summary>
		/// With false, the item does not fall back to showing its text as a tooltip unless
		/// AutoToolTip is set explicitly.
		/// </summary>
		protected override bool DefaultAutoToolTip
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Sealed so the base ToolStripItem always sees the Metro default padding as its default,
		/// even in derived classes.
		/// </summary>
		protected sealed override Padding DefaultPadding
		{
			get
			{
				return this._Padding.DefaultValue;
			}
		}

		/// <summary>
		/// Each read goes through EnsureStyle, so it throws ObjectDisposedException after disposal
		/// and InvalidOperationException if the style would first be created during disposal.
		/// </summary>
		private MetroStyle Style
		{
			get
			{
				this.EnsureStyle();
				return this._Style;
			}
		}

		public MetroToolStripSplitButton()
		{
			this.InitializeComponent();
		}

		bool IMetroChildStyle.TryGetParentStyleName(out string result)
		{
			return MetroToolStripItemHelper.TryGetParentStyleName<MetroToolStripSplitButton>(this, out result);
		}

		/// <summary>
		/// Equality goes through MetroComparerProvider, so assigning an equal value stores nothing
		/// and sends no style notification.
		/// </summary>
		public BorderColors BorderColor
		{
			get
			{
				return this._BorderColor;
			}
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
		/// OverridingValue runs before the comparison, so it runs on every assignment, including
		/// one equal to the current override.
		/// </summary>
		public Padding BorderThickness
		{
			get
			{
				return this._BorderThickness.Value;
			}
			set
			{
				this._BorderThickness.OverridingValue();
				if (this._BorderThickness.OverrideValue != value)
				{
					this._BorderThickness.OverrideValue = value;
					this.OnBorderThicknessChanged(value);
				}
			}
		}

		/// <summary>
		/// Metro focus maps to the ToolStrip Selected state (hover or keyboard highlight), not to
		/// Pressed, which IsSelected uses.
		/// </summary>
		bool IMetroComponent.Focused
		{
			get
			{
				return Selected;
			}
		}

		/// <summary>
		/// Changes the default slot only; OnMetroBorderThicknessChanged forwards the change only
		/// while no override is set.
		/// </summary>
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
		/// Same pattern as MetroBorderThickness; the default is also what DefaultPadding reports to
		/// the base class.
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
		/// Null when there is no parent or the parent is not a Metro component.
		/// </summary>
		IMetroComponent IMetroComponent.MetroParent
		{
			get
			{
				return Parent as IMetroComponent;
			}
		}

		/// <summary>
		/// Assigning here marks padding as overridden, after which MetroPadding changes no longer
		/// raise OnPaddingChanged.
		/// </summary>
		public override Padding Padding
		{
			get
			{
				return this._Padding.Value;
			}
			set
			{
				this._Padding.OverridingValue();
				if (this._Padding.OverrideValue != value)
				{
					this._Padding.OverrideValue = value;
					this.OnPaddingChanged(EventArgs.Empty);
				}
			}
		}

		MetroStyle IMetroComponent.Style
		{
			get
			{
				this.EnsureStyle();
				return this.Style;
			}
		}

		Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
		{
			return MetroToolStripItemHelper.GetBounds<MetroToolStripSplitButton>(this, portion);
		}

		/// <summary>
		/// The helper runs before the base class measures, so anything it adjusts on this item is
		/// in place for the base calculation.
		/// </summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			MetroToolStripItemHelper.OnGetPreferredSize<MetroToolStripSplitButton>(this);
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
		/// The helper converts the point in place through the ref parameter; the coordinate methods
		/// below follow the same pattern.
		/// </summary>
		Point IMetroComponent.PointToClient(Point p)
		{
			MetroToolStripItemHelper.PointToClient<MetroToolStripSplitButton>(this, ref p);
			return p;
		}

		Point IMetroComponent.PointToScreen(Point p)
		{
			MetroToolStripItemHelper.PointToScreen<MetroToolStripSplitButton>(this, ref p);
			return p;
		}

		Rectangle IMetroComponent.RectangleToClient(Rectangle r)
		{
			MetroToolStripItemHelper.RectangleToClient<MetroToolStripSplitButton>(this, ref r);
			return r;
		}

		Rectangle IMetroComponent.RectangleToScreen(Rectangle r)
		{
			MetroToolStripItemHelper.RectangleToScreen<MetroToolStripSplitButton>(this, ref r);
			return r;
		}

		void IMetroComponent.Render(Graphics graphics, bool renderBackground)
		{
			MetroToolStripItemHelper.Render<MetroToolStripSplitButton>(this, graphics, renderBackground);
		}

		void IMetroComponent.RenderBackground(Graphics graphics)
		{
			MetroToolStripItemHelper.RenderBackground<MetroToolStripSplitButton>(this, graphics);
		}

		/// <summary>
		/// Layout suspension requested through IMetroComponent has no effect on this item; both
		/// bodies are empty.
		/// </summary>
		void IMetroComponent.ResumeLayout()
		{
		}

		void IMetroComponent.SuspendLayout()
		{
		}

		Image IMetroImage.CurrentImage
		{
			get
			{
				return this.Image;
			}
		}

		/// <summary>
		/// The getter returns what the helper produces for this item rather than base.Image
		/// directly, while the setter stores into base.Image.
		/// </summary>
		public override Image Image
		{
			get
			{
				return MetroToolStripItemHelper.GetImageOverride<MetroToolStripSplitButton>(this);
			}
			set
			{
				base.Image = value;
			}
		}

		/// <summary>
		/// Compared by reference, so assigning a different but equivalent graphic still counts as a
		/// change.
		/// </summary>
		public VectorGraphic VectorGraphic
		{
			get
			{
				return this._VectorGraphic;
			}
			set
			{
				if (!object.ReferenceEquals(value, this._VectorGraphic))
				{
					this._VectorGraphic = value;
					this.OnVectorGraphicChanged();
				}
			}
		}

		/// <summary>
		/// These position members are read from Bounds. Any setter throws NotSupportedException,
		/// because the owning ToolStrip's layout places its items.
		/// </summary>
		public int Bottom
		{
			get
			{
				return Bounds.Bottom;
			}
		}

		Rectangle IMetroPosition.Bounds
		{
			get
			{
				return Bounds;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public int Left
		{
			get
			{
				return Bounds.Left;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public Point Location
		{
			get
			{
				return Bounds.Location;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public int Right
		{
			get
			{
				return Bounds.Right;
			}
		}

		public int Top
		{
			get
			{
				return Bounds.Top;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Always empty: the drop-down items are not reported as child renderers of this button.
		/// </summary>
		IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
		{
			get
			{
				return Enumerable.Empty<IMetroComponent>();
			}
		}

		Color IMetroRendered.CurrentBackColor
		{
			get
			{
				return MetroToolStripItemHelper.GetCurrentBackColor<MetroToolStripSplitButton>(this);
			}
		}

		BorderColors IMetroRendered.CurrentBorderColor
		{
			get
			{
				return MetroToolStripItemHelper.GetCurrentBorderColor<MetroToolStripSplitButton>(this);
			}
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
			get
			{
				return MetroToolStripItemHelper.GetCurrentForeColor<MetroToolStripSplitButton>(this);
			}
		}

		public bool DisplayFocus
		{
			get
			{
				return this._DisplayFocus;
			}
			set
			{
				if (this._DisplayFocus != value)
				{
					this._DisplayFocus = value;
					this.OnDisplayFocusChanged();
				}
			}
		}

		Font IMetroRenderedText.CurrentFont
		{
			get
			{
				return MetroToolStripItemHelper.GetCurrentFont<MetroToolStripSplitButton>(this);
			}
		}

		/// <summary>
		/// Selection for IMetroSelectable means the button is pressed, unlike
		/// IMetroComponent.Focused.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return Pressed;
			}
		}

		/// <summary>
		/// The selected colours and font notify the style through the general OnPropertyChanged,
		/// while the selected border members have dedicated notifications.
		/// </summary>
		public Color SelectedBackColor
		{
			get
			{
				return this._SelectedBackColor;
			}
			set
			{
				if (!MetroComparerProvider<Color>.Default.Equals(this._SelectedBackColor, value))
				{
					this._SelectedBackColor = value;
					this.OnSelectedBackColorChanged();
				}
			}
		}

		public BorderColors SelectedBorderColor
		{
			get
			{
				return this._SelectedBorderColor;
			}
			set
			{
				if (!MetroComparerProvider<BorderColors>.Default.Equals(this._SelectedBorderColor, value))
				{
					this._SelectedBorderColor = value;
					this.OnSelectedBorderColorChanged(value);
				}
			}
		}

		public Padding SelectedBorderThickness
		{
			get
			{
				return this._SelectedBorderThickness;
			}
			set
			{
				if (this._SelectedBorderThickness != value)
				{
					this._SelectedBorderThickness = value;
					this.OnSelectedBorderThicknessChanged(value);
				}
			}
		}

		public Color SelectedForeColor
		{
			get
			{
				return this._SelectedForeColor;
			}
			set
			{
				if (!MetroComparerProvider<Color>.Default.Equals(this._SelectedForeColor, value))
				{
					this._SelectedForeColor = value;
					this.OnSelectedForeColorChanged();
				}
			}
		}

		public Font SelectedFont
		{
			get
			{
				return this._SelectedFont;
			}
			set
			{
				if (!MetroComparerProvider<Font>.Default.Equals(this._SelectedFont, value))
				{
					this._SelectedFont = value;
					this.OnSelectedFontChanged();
				}
			}
		}

		/// <summary>
		/// Both casts throw InvalidCastException if the owner is a ToolStrip that is not an
		/// IMetroToolStrip, or if the value assigned is not a ToolStrip; null passes through.
		/// </summary>
		IMetroToolStrip IMetroToolStripItem.Owner
		{
			get
			{
				return (IMetroToolStrip)Owner;
			}
			set
			{
				Owner = (ToolStrip)value;
			}
		}

		/// <summary>
		/// Falls back to Owner when Parent is null; the cast throws if the one chosen is not an
		/// IMetroComponent.
		/// </summary>
		IMetroComponent IMetroToolStripItem.Parent
		{
			get
			{
				return (IMetroComponent)(Parent ?? Owner);
			}
		}

		/// <summary>
		/// Reads the field, not Style, so a theme change never creates a style for an item that has
		/// not used one yet.
		/// </summary>
		void IRelayThemeChanged.OnRelayThemeChanged()
		{
			if (this._Style != null)
			{
				this._Style.InvalidateTheme();
			}
		}

		/// <summary>
		/// Throws from the moment Dispose begins, before IsDisposed becomes true.
		/// </summary>
		protected void EnsureNotDisposing()
		{
			if (this._Disposing)
			{
				throw new InvalidOperationException(string.Format("Object '{0}' is in the process of being disposed", this.GetType().Name));
			}
		}

		/// <summary>
		/// The disposed check runs on every call, but the disposing check only when a style must be
		/// created. An existing style therefore stays reachable during Dispose, while a first
		/// creation at that point throws.
		/// </summary>
		private void EnsureStyle()
		{
			this.EnsureNotDisposed();
			if (this._Style == null)
			{
				this.EnsureNotDisposing();
				this._Style = new MetroStyle(this);
			}
		}

		/// <summary>
		/// All setup is done by the shared helper; the constructor calls this and nothing else.
		/// </summary>
		private void InitializeComponent()
		{
			MetroToolStripItemHelper.InitializeComponent<MetroToolStripSplitButton>(this);
		}

		/// <summary>
		/// Reading Style here creates the style if needed, so the first property change on a new
		/// item builds it.
		/// </summary>
		protected virtual void OnBorderColorChanged(BorderColors value)
		{
			this.Style.OnBorderColorChanged(value);
		}

		protected virtual void OnBorderThicknessChanged(Padding value)
		{
			this.Style.OnBorderThicknessChanged(value);
		}

		protected virtual void OnDisplayFocusChanged()
		{
			this.Style.OnDisplayFocusChanged();
		}

		/// <summary>
		/// The base handler runs first, then the helper.
		/// </summary>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			MetroToolStripItemHelper.OnEnabledChanged<MetroToolStripSplitButton>(this, e);
		}

		/// <summary>
		/// Example: with BorderThickness set to 1 and MetroBorderThickness then changed to 2,
		/// ValueOverrided is true and nothing is raised.
		/// </summary>
		protected virtual void OnMetroBorderThicknessChanged(Padding value)
		{
			if (!this._BorderThickness.ValueOverrided)
			{
				this.OnBorderThicknessChanged(value);
			}
		}

		/// <summary>
		/// Same rule as for border thickness: a new default padding raises OnPaddingChanged only
		/// while Padding has not been overridden.
		/// </summary>
		protected virtual void OnMetroPaddingChanged()
		{
			if (!this._Padding.ValueOverrided)
			{
				this.OnPaddingChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// In each mouse handler the helper runs before the base class raises the event to
		/// subscribers.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			MetroToolStripItemHelper.OnMouseDown<MetroToolStripSplitButton>(this, e);
			base.OnMouseDown(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			MetroToolStripItemHelper.OnMouseEnter<MetroToolStripSplitButton>(this, e);
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			MetroToolStripItemHelper.OnMouseLeave<MetroToolStripSplitButton>(this, e);
			base.OnMouseLeave(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			MetroToolStripItemHelper.OnMouseUp<MetroToolStripSplitButton>(this, e);
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Empty here; derived classes can override it to react to padding changes.
		/// </summary>
		protected virtual void OnPaddingChanged(EventArgs e)
		{
		}

		/// <summary>
		/// The same handler method goes to the helper here and in Dispose. Delegates built from the
		/// same target and method compare equal, so it can later be detached from the old parent.
		/// </summary>
		protected override void OnParentChanged(ToolStrip oldParent, ToolStrip newParent)
		{
			MetroToolStripItemHelper.OnParentChanged<MetroToolStripSplitButton>(this, new EventHandler(this.OnParentVisibleChanged), oldParent, newParent);
			base.OnParentChanged(oldParent, newParent);
		}

		/// <summary>
		/// Turns a visibility change on the parent ToolStrip into this item's own OnVisibleChanged.
		/// </summary>
		private void OnParentVisibleChanged(object sender, EventArgs e)
		{
			this.OnVisibleChanged(e);
		}

		protected virtual void OnSelectedBackColorChanged()
		{
			this.Style.OnPropertyChanged();
		}

		protected virtual void OnSelectedBorderColorChanged(BorderColors value)
		{
			this.Style.OnSelectedBorderColorChanged(value);
		}

		protected virtual void OnSelectedBorderThicknessChanged(Padding value)
		{
			this.Style.OnSelectedBorderThicknessChanged(value);
		}

		protected virtual void OnSelectedFontChanged()
		{
			this.Style.OnPropertyChanged();
		}

		protected virtual void OnSelectedForeColorChanged()
		{
			this.Style.OnPropertyChanged();
		}

		/// <summary>
		/// Copying the field to a local before the null check means a handler removed on another
		/// thread between the check and the call cannot cause a null invocation.
		/// </summary>
		protected virtual void OnTextAlignChanged()
		{
			EventHandler eventHandler = this.textAlignChanged;
			if (eventHandler != null)
			{
				eventHandler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Empty here; derived classes can override it to react to a new graphic.
		/// </summary>
		protected virtual void OnVectorGraphicChanged()
		{
		}

		/// <summary>
		/// The flag is set before the helper and the base cleanup run, so any first style creation
		/// they trigger throws instead of building a style on a dying item.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			this._Disposing = true;
			MetroToolStripItemHelper.OnDispose<MetroToolStripSplitButton>(this, new EventHandler(this.OnParentVisibleChanged), disposing);
			base.Dispose(disposing);
		}

		/// <summary>
		/// Uses the base IsDisposed, which only becomes true once the base Dispose has run.
		/// </summary>
		protected void EnsureNotDisposed()
		{
			if (base.IsDisposed)
			{
				throw new ObjectDisposedException(this.GetType().Name);
			}
		}

		/// <summary>
		/// These members expose the base split-button geometry and pressed or selected states to
		/// code holding IMetroToolStripSplitButton.
		/// </summary>
		Rectangle IMetroToolStripSplitButton.ButtonBounds
		{
			get
			{
				return this.ButtonBounds;
			}
		}

		bool IMetroToolStripSplitButton.ButtonPressed
		{
			get
			{
				return this.ButtonPressed;
			}
		}

		bool IMetroToolStripSplitButton.ButtonSelected
		{
			get
			{
				return this.ButtonSelected;
			}
		}

		ToolStripItem IMetroToolStripSplitButton.DefaultItem
		{
			get
			{
				return this.DefaultItem;
			}
		}

		Rectangle IMetroToolStripSplitButton.DropDownButtonBounds
		{
			get
			{
				return this.DropDownButtonBounds;
			}
		}

		bool IMetroToolStripSplitButton.DropDownButtonPressed
		{
			get
			{
				return this.DropDownButtonPressed;
			}
		}

		bool IMetroToolStripSplitButton.DropDownButtonSelected
		{
			get
			{
				return this.DropDownButtonSelected;
			}
		}

		int IMetroToolStripSplitButton.DropDownButtonWidth
		{
			get
			{
				return this.DropDownButtonWidth;
			}
			set
			{
				this.DropDownButtonWidth = value;
			}
		}

		Rectangle IMetroToolStripSplitButton.SplitterBounds
		{
			get
			{
				return this.SplitterBounds;
			}
		}

		/// <summary>
		/// Forwards drop-down access to the base ToolStripDropDownItem members.
		/// </summary>
		ToolStripDropDown IMetroToolStripDropDownItem.DropDown
		{
			get
			{
				return this.DropDown;
			}
			set
			{
				this.DropDown = value;
			}
		}

		ToolStripDropDownDirection IMetroToolStripDropDownItem.DropDownDirection
		{
			get
			{
				return this.DropDownDirection;
			}
			set
			{
				this.DropDownDirection = value;
			}
		}

		ToolStripItemCollection IMetroToolStripDropDownItem.DropDownItems
		{
			get
			{
				return this.DropDownItems;
			}
		}

		/// <summary>
		/// From here on, IMetroToolStripItem members forward to the matching ToolStripItem
		/// properties without changing the values.
		/// </summary>
		ToolStripItemAlignment IMetroToolStripItem.Alignment
		{
			get
			{
				return this.Alignment;
			}
			set
			{
				this.Alignment = value;
			}
		}

		AnchorStyles IMetroToolStripItem.Anchor
		{
			get
			{
				return this.Anchor;
			}
			set
			{
				this.Anchor = value;
			}
		}

		bool IMetroToolStripItem.AutoSize
		{
			get
			{
				return this.AutoSize;
			}
			set
			{
				this.AutoSize = value;
			}
		}

		bool IMetroToolStripItem.AutoToolTip
		{
			get
			{
				return this.AutoToolTip;
			}
			set
			{
				this.AutoToolTip = value;
			}
		}

		bool IMetroToolStripItem.Available
		{
			get
			{
				return this.Available;
			}
			set
			{
				this.Available = value;
			}
		}

		Rectangle IMetroToolStripItem.ContentRectangle
		{
			get
			{
				return this.ContentRectangle;
			}
		}

		DockStyle IMetroToolStripItem.Dock
		{
			get
			{
				return this.Dock;
			}
			set
			{
				this.Dock = value;
			}
		}

		bool IMetroToolStripItem.DoubleClickEnabled
		{
			get
			{
				return this.DoubleClickEnabled;
			}
			set
			{
				this.DoubleClickEnabled = value;
			}
		}

		int IMetroToolStripItem.ImageIndex
		{
			get
			{
				return this.ImageIndex;
			}
			set
			{
				this.ImageIndex = value;
			}
		}

		string IMetroToolStripItem.ImageKey
		{
			get
			{
				return this.ImageKey;
			}
			set
			{
				this.ImageKey = value;
			}
		}

		ToolStripItemImageScaling IMetroToolStripItem.ImageScaling
		{
			get
			{
				return this.ImageScaling;
			}
			set
			{
				this.ImageScaling = value;
			}
		}

		Color IMetroToolStripItem.ImageTransparentColor
		{
			get
			{
				return this.ImageTransparentColor;
			}
			set
			{
				this.ImageTransparentColor = value;
			}
		}

		bool IMetroToolStripItem.IsOnDropDown
		{
			get
			{
				return this.IsOnDropDown;
			}
		}

		bool IMetroToolStripItem.IsOnOverflow
		{
			get
			{
				return this.IsOnOverflow;
			}
		}

		MergeAction IMetroToolStripItem.MergeAction
		{
			get
			{
				return this.MergeAction;
			}
			set
			{
				this.MergeAction = value;
			}
		}

		int IMetroToolStripItem.MergeIndex
		{
			get
			{
				return this.MergeIndex;
			}
			set
			{
				this.MergeIndex = value;
			}
		}

		string IMetroToolStripItem.Name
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

		ToolStripItemOverflow IMetroToolStripItem.Overflow
		{
			get
			{
				return this.Overflow;
			}
			set
			{
				this.Overflow = value;
			}
		}

		ToolStripItem IMetroToolStripItem.OwnerItem
		{
			get
			{
				return this.OwnerItem;
			}
		}

		ToolStripItemPlacement IMetroToolStripItem.Placement
		{
			get
			{
				return this.Placement;
			}
		}

		bool IMetroToolStripItem.RightToLeftAutoMirrorImage
		{
			get
			{
				return this.RightToLeftAutoMirrorImage;
			}
			set
			{
				this.RightToLeftAutoMirrorImage = value;
			}
		}

		object IMetroToolStripItem.Tag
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

		TextImageRelation IMetroToolStripItem.TextImageRelation
		{
			get
			{
				return this.TextImageRelation;
			}
			set
			{
				this.TextImageRelation = value;
			}
		}

		string IMetroToolStripItem.ToolTipText
		{
			get
			{
				return this.ToolTipText;
			}
			set
			{
				this.ToolTipText = value;
			}
		}

		ContentAlignment IMetroImage.ImageAlign
		{
			get
			{
				return this.ImageAlign;
			}
			set
			{
				this.ImageAlign = value;
			}
		}

		/// <summary>
		/// Subscriptions through the interface attach directly to the base VisibleChanged event,
		/// which OnParentVisibleChanged also raises.
		/// </summary>
		event EventHandler IMetroComponent.VisibleChanged
		{
			add
			{
				base.VisibleChanged += value;
			}
			remove
			{
				base.VisibleChanged -= value;
			}
		}

		bool IMetroComponent.IsDisposed
		{
			get
			{
				return this.IsDisposed;
			}
		}

		Padding IMetroComponent.Margin
		{
			get
			{
				return this.Margin;
			}
			set
			{
				this.Margin = value;
			}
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

		/// <summary>
		/// Unlike the position setters above, size can be set and is passed to the base Height and
		/// Width.
		/// </summary>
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
	}
}
