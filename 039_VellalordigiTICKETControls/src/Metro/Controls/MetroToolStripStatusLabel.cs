using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Controls.VectorGraphics;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
	/// <summary>
	/// Provides a way for the '<see cref="MetroToolStrip"/>' to render content as text or '<see cref="VectorGraphic"/>'.
	/// </summary>
	[MetroStyleName(Name = "*.ToolStripStatusLabel",
		AlternateName = "*.ToolStripStatusLinkLabel")]
	[ToolboxBitmap(typeof(ToolStripStatusLabel))]
	[System.ComponentModel.DefaultEvent("Click")]
	internal class MetroToolStripStatusLabel : ToolStripStatusLabel, IMetroToolStripStatusLabel, IRelayThemeChanged, IMetroChildStyle, IMetroAlternateStyle
	{
		/// <summary>
		/// Occurs when the text alignment has changed.
		/// </summary>
		public event EventHandler TextAlignChanged;

		private BorderColors _BorderColor;

		private MetroValueOrDefaultSlim<Padding> _BorderThickness;
		
		private bool _DisplayFocus;

		private bool _Disposing;

		private MetroValueOrDefaultSlim<Padding> _Padding;

		private Color _SelectedBackColor;

		private BorderColors _SelectedBorderColor;

		private Padding _SelectedBorderThickness;

		private Font _SelectedFont;

		private Color _SelectedForeColor;

		private MetroStyle _Style;

		private VectorGraphic _VectorGraphic;

		/// <summary>
		/// Initializes a new instance of the <see cref="MetroToolStripStatusLabel"/> class.
		/// </summary>
		public MetroToolStripStatusLabel()
			: base()
		{
			this.InitializeComponent();
		}

		private Padding CurrentBorderThickness
		{
			get
			{
				return MetroToolStripItemHelper.GetCurrentBorderThickness(this);
			}
		}

		/// <summary>
		/// Gets the default value of the <see cref="Vellalor.digiTICKET.Controls.Metro.Controls.MetroToolStripStatusLabel.AutoToolTip" /> property.
		/// </summary>
		protected override bool DefaultAutoToolTip
		{
			get
			{
				// Tool tips are off unless AutoToolTip is set explicitly.
				return false;
			}
		}

		/// <summary>Gets the default <strong>Padding</strong> value for the control.</summary>
		/// <returns>
		/// A <see cref="T:System.Windows.Forms.Padding" /> value representing the default <strong>Padding</strong> between <see cref="P:System.Windows.Forms.ToolStripItem.Size" /> and <see cref="P:System.Windows.Forms.ToolStripItem.Bounds" />.
		/// </returns>
		protected sealed override Padding DefaultPadding
		{
			// Returns the theme default held in _Padding, so the base class sees the current
			// MetroPadding rather than a fixed value; sealed so subclasses cannot break that link.
			get { return _Padding.DefaultValue; }
		}

		private MetroStyle Style
		{
			get
			{
				this.EnsureStyle();

				return _Style;
			}
		}

		bool IMetroAlternateStyle.UseAlternateStyle
		{
			get
			{
				// Link labels use the alternate style name "*.ToolStripStatusLinkLabel" from the
				// class attribute; other labels use "*.ToolStripStatusLabel".
				return IsLink;
			}
		}

		/// <summary>
		/// Gets a value indicating whether there is a parent style name on which the this object bases its value.
		/// </summary>
		/// <param name="styleName">
		/// When this method returns, contains the name of the style on which this object bases its value;
		/// or <see cref="String.Empty"/> if this object doesn't base its value on a style.
		/// This parameter is passed uninitialized.
		/// </param>
		/// <returns>
		/// <c>true</c> if this object bases its value on a style; otherwise, <c>false</c>.
		/// </returns>
		bool IMetroChildStyle.TryGetParentStyleName(out string styleName)
		{
			return MetroToolStripItemHelper.TryGetParentStyleName(this, out styleName);
		}

		/// <summary>
		/// Gets or sets the border colors of the control.
		/// </summary>
		public BorderColors BorderColor
		{
			get
			{
				return _BorderColor;
			}
			set
			{
				// Uses the shared comparer, so assigning an equal value changes neither the field
				// nor the style.
				if (!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value))
				{
					_BorderColor = value;
					this.OnBorderColorChanged(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the thickness of the border.
		/// </summary>
		public Padding BorderThickness
		{
			get
			{
				return _BorderThickness.Value;
			}
			set
			{
				// Marks the value as overridden before the comparison, so assigning a value equal
				// to the current override still makes the override take effect over the theme
				// default, even though no change notification follows.
				_BorderThickness.OverridingValue();
				if (_BorderThickness.OverrideValue != value)
				{
					_BorderThickness.OverrideValue = value;
					this.OnBorderThicknessChanged(value);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this object currently has the input focus.
		/// </summary>
		bool IMetroComponent.Focused
		{
			get
			{
				// An item has no keyboard focus of its own, so the selected state stands in for
				// focus.
				return Selected;
			}
		}

		/// <summary>
		/// Gets or sets the default border thickness of the control.
		/// </summary>
		public Padding MetroBorderThickness
		{
			get
			{
				return _BorderThickness.DefaultValue;
			}
			set
			{
				// Stores the theme default; whether this becomes visible depends on
				// OnMetroBorderThicknessChanged.
				if (_BorderThickness.DefaultValue != value)
				{
					_BorderThickness.DefaultValue = value;
					this.OnMetroBorderThicknessChanged(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the default padding of the control.
		/// </summary>
		public Padding MetroPadding
		{
			get
			{
				return _Padding.DefaultValue;
			}
			set
			{
				if (_Padding.DefaultValue != value)
				{
					_Padding.DefaultValue = value;
					this.OnMetroPaddingChanged();
				}
			}
		}

		/// <summary>
		/// Gets the parent of this item.
		/// </summary>
		IMetroComponent IMetroComponent.MetroParent
		{
			get
			{
				return this.Parent as IMetroComponent;
			}
		}

		/// <summary>
		/// Gets or sets the padding of this item.
		/// </summary>
		/// <returns>
		/// The element padding.
		/// </returns>
		public override Padding Padding
		{
			get
			{
				return _Padding.Value;
			}
			set
			{
				// Marks the padding as overridden before comparing, so later MetroPadding changes
				// no longer reach Value or raise OnPaddingChanged, even when the same value was
				// assigned again.
				_Padding.OverridingValue();
				if (_Padding.OverrideValue != value)
				{
					_Padding.OverrideValue = value;

					this.OnPaddingChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets the style of the control.
		/// </summary>
		MetroStyle IMetroComponent.Style
		{
			get
			{
				this.EnsureStyle();

				return this.Style;
			}
		}

		/// <summary>
		/// Gets the bounds of the specified portion of the current instance.
		/// </summary>
		/// <param name="portion">One of the values of <see cref="Vellalor.digiTICKET.Controls.Metro.Controls.Internal.MetroBoundsPortion" />.</param>
		/// <returns>
		/// The bounds of the specified portion of the current instance.
		/// </returns>
		Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
		{
			return MetroToolStripItemHelper.GetBounds(this, portion);
		}

		/// <summary>
		/// Retrieves the size of a rectangular area into which a control can be fitted.
		/// </summary>
		/// <param name="proposedSize">The custom-sized area for a control.</param>
		/// <returns>
		/// An ordered pair of type <see cref="Size" /> representing the area into which the control can fit.
		/// </returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			// Lets the helper update layout state before the base class measures, so the preferred
			// size reflects the current theme values.
			MetroToolStripItemHelper.OnGetPreferredSize(this);

			return base.GetPreferredSize(proposedSize);
		}

		/// <summary>
		/// Forces this component to invalidate the specified region.
		/// </summary>
		/// <param name="r">A <see cref="Rectangle" /> representing the area to invalidate.</param>
		void IMetroComponent.Invalidate(Rectangle r)
		{
			base.Invalidate(r);
		}

		/// <summary>
		/// Forces this component to invalidate all of its bounds.
		/// </summary>
		void IMetroComponent.Invalidate()
		{
			base.Invalidate();
		}

		/// <summary>
		/// Retrieves the coordinates of a specified point in the screen to a client area.
		/// </summary>
		/// <param name="p">
		/// A <see cref="Point" /> that specifies the screen coordinates to be converted.
		/// </param>
		/// <returns>
		/// A <see cref="Point" /> that represents the converted <see cref="Point" />, <paramref name="p" />, in client coordinates.
		/// </returns>
		Point IMetroComponent.PointToClient(Point p)
		{
			MetroToolStripItemHelper.PointToClient(this, ref p);

			return p;
		}

		/// <summary>
		/// Retrieves the coordinates of a specified point in client coordinates to screen coordinates.
		/// </summary>
		/// <param name="p">
		/// A <see cref="Point" /> that specifies the client coordinates to be converted.
		/// </param>
		/// <returns>
		/// A <see cref="Point" /> that represents the converted <see cref="Point" />, <paramref name="p" />, in screen coordinates.
		/// </returns>
		Point IMetroComponent.PointToScreen(Point p)
		{
			MetroToolStripItemHelper.PointToScreen(this, ref p);

			return p;
		}

		/// <summary>
		/// Retrieves the coordinates of a specified <see cref="Rectangle" /> in screen coordinates to client coordinates.
		/// </summary>
		/// <param name="r">
		/// A <see cref="Point" /> that specifies the screen coordinates to be converted.
		/// </param>
		/// <returns>
		/// A <see cref="Rectangle" /> that represents the converted <see cref="Rectangle" />, <paramref name="r" />, in client coordinates.
		/// </returns>
		Rectangle IMetroComponent.RectangleToClient(Rectangle r)
		{
			MetroToolStripItemHelper.RectangleToClient(this, ref r);

			return r;
		}

		/// <summary>
		/// Retrieves the coordinates of a specified <see cref="Rectangle" /> in client coordinates to screen coordinates.
		/// </summary>
		/// <param name="r">
		/// A <see cref="Rectangle" /> that specifies the client coordinates to be converted.
		/// </param>
		/// <returns>
		/// A <see cref="Rectangle" /> that represents the converted <see cref="Rectangle" />, <paramref name="r" />, in screen coordinates.
		/// </returns>
		Rectangle IMetroComponent.RectangleToScreen(Rectangle r)
		{
			MetroToolStripItemHelper.RectangleToScreen(this, ref r);

			return r;
		}

		/// <summary>
		/// Renders the <see cref="MetroToolStripStatusLabel"/> using the specified <paramref name="graphics"/>.
		/// </summary>
		/// <param name="graphics">
		/// The <see cref="Graphics"/> use for rendering the <see cref="MetroToolStripStatusLabel"/>.
		/// </param>
		/// <param name="renderBackground">
		/// Determines whether to render the background.
		/// </param>
		void IMetroComponent.Render(Graphics graphics, bool renderBackground)
		{
			MetroToolStripItemHelper.Render(this, graphics, renderBackground);
		}

		/// <summary>
		/// Renders the background of the <see cref="MetroToolStripStatusLabel"/> using the specified <paramref name="graphics"/>.
		/// </summary>
		/// <param name="graphics">
		/// The <see cref="Graphics"/> use for rendering the background of the <see cref="MetroToolStripStatusLabel"/>.
		/// </param>
		void IMetroComponent.RenderBackground(Graphics graphics)
		{
			MetroToolStripItemHelper.RenderBackground(this, graphics);
		}

		/// <summary>
		/// Resumes the normal layout logic.
		/// </summary>
		void IMetroComponent.ResumeLayout()
		{}

		/// <summary>Suspends the normal layout logic.</summary>
		void IMetroComponent.SuspendLayout()
		{}

		/// <summary>
		/// Gets the <see cref="Image"/> currently used.
		/// </summary>
		Image IMetroImage.CurrentImage
		{
			get
			{
				return this.Image;
			}
		}

		/// <summary>
		/// Gets or sets the image that is displayed on a <see cref="ToolStripStatusLabel" />.
		/// </summary>
		public override Image Image
		{
			get
			{
				// Reads through the helper, which may return a different image than the one
				// assigned, for example one drawn from VectorGraphic.
				return MetroToolStripItemHelper.GetImageOverride(this);
			}
			set
			{
				base.Image = value;
			}
		}

		/// <summary>
		/// Gets or sets the vector graphic property.
		/// </summary>
		public VectorGraphic VectorGraphic
		{
			get
			{
				return _VectorGraphic;
			}
			set
			{
				if (_VectorGraphic != value)
				{
					_VectorGraphic = value;
					this.OnVectorGraphicChanged();
				}
			}
		}

		/// <summary>
		/// Gets the y-coordinate of the bottom edge of the control.
		/// </summary>
		/// <returns>The y-coordinate, in pixels, of the bottom edge of the control.</returns>
		public int Bottom
		{
			get
			{
				return this.Bounds.Bottom;
			}
		}

		/// <summary>
		/// Gets or sets the size and location of the control, including its nonclient elements, in pixels, relative to the parent control.
		/// </summary>
		/// <returns>A <see cref="Rectangle" /> representing the bounds of the control, in pixels, relative to the parent control.</returns>
		Rectangle IMetroPosition.Bounds
		{
			get
			{
				return this.Bounds;
			}
			set
			{
				// Position is set by the owning tool strip's layout, so setting Bounds, Left,
				// Location or Top always throws NotSupportedException.
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets or sets the x-coordinate of the control's left edge in pixels, relative to the left edge of the parent control.
		/// </summary>
		/// <returns>The value, in pixels, of the distance between the left edge of the control and the left edge of its container's client area.</returns>
		public int Left
		{
			get
			{
				return this.Bounds.Left;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets or sets the coordinates of the upper-left corner of the control relative to the upper-left corner of its container.
		/// </summary>
		/// <returns>A <see cref="Point" /> representing the upper-left corner of the control, in pixels, relative to the upper-left corner of its container.</returns>
		public Point Location
		{
			get
			{
				return this.Bounds.Location;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets the x-coordinate that is the sum of the <see cref="Left" /> and <see cref="Width" /> property values of the control.
		/// </summary>
		/// <returns>The <see cref="Left" /> coordinate plus the <see cref="Width" /> of the control.</returns>
		public int Right
		{
			get
			{
				return this.Bounds.Right;
			}
		}

		/// <summary>
		/// Gets or sets the y-coordinate of the control's top edge measured in pixels, relative to the top edge of the control's container.
		/// </summary>
		/// <returns>The distance, in pixels, between the top edge of the control and the top edge of its container's client area.</returns>
		public int Top
		{
			get
			{
				return this.Bounds.Top;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets an enumerable collection of renderers belonging to 
		/// this <see cref="Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroRendered" /> instance.
		/// </summary>
		IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
		{
			get 
			{
				// A status label has no child items, so the renderer list is always empty.
				return Enumerable.Empty<IMetroComponent>();
			}
		}

		/// <summary>
		/// Gets the <see cref="BackColor"/> which is currently used by the <see cref="MetroToolStripStatusLabel"/>.
		/// </summary>
		Color IMetroRendered.CurrentBackColor
		{
			get
			{
				return MetroToolStripItemHelper.GetCurrentBackColor(this);
			}
		}

		/// <summary>
		/// Gets the <see cref="BorderColor"/> which is currently used by the <see cref="MetroToolStripStatusLabel"/>.
		/// </summary>
		BorderColors IMetroRendered.CurrentBorderColor
		{
			get
			{
				return MetroToolStripItemHelper.GetCurrentBorderColor(this);
			}
		}

		/// <summary>
		/// Gets the <see cref="BorderThickness"/> which is currently used by the <see cref="MetroToolStripStatusLabel"/>.
		/// </summary>
		Padding IMetroRendered.CurrentBorderThickness
		{
			get
			{
				return this.CurrentBorderThickness;
			}
		}

		/// <summary>
		/// Gets the <see cref="ForeColor"/> which is currently used by the <see cref="MetroToolStripStatusLabel"/>.
		/// </summary>
		Color IMetroRendered.CurrentForeColor
		{
			get
			{
				return MetroToolStripItemHelper.GetCurrentForeColor(this);
			}
		}

		/// <summary>
		/// Gets or sets whether the focus should be displayed for the <see cref="MetroToolStripStatusLabel"/>.
		/// </summary>
		public bool DisplayFocus
		{
			get
			{
				return _DisplayFocus;
			}
			set
			{
				if (_DisplayFocus != value)
				{
					_DisplayFocus = value;
					this.OnDisplayFocusChanged();
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="Font"/> which is currently used by the <see cref="MetroToolStripStatusLabel"/>.
		/// </summary>
		Font IMetroRenderedText.CurrentFont
		{
			get
			{
				return MetroToolStripItemHelper.GetCurrentFont(this);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="MetroToolStripStatusLabel"/> is selected.
		/// </summary>
		public bool IsSelected
		{
			// Always false, so this label is never reported as selected through this property.
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="BackColor"/> which is used when the <see cref="MetroToolStripStatusLabel"/> is selected.
		/// </summary>
		public Color SelectedBackColor 
		{
			get
			{
				return _SelectedBackColor;
			}
			set
			{
				if (!MetroComparerProvider<Color>.Default.Equals(_SelectedBackColor, value))
				{
					_SelectedBackColor = value;
					this.OnSelectedBackColorChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="BorderColor"/> which is used when the <see cref="MetroToolStripStatusLabel"/> is selected.
		/// </summary>
		public BorderColors SelectedBorderColor 
		{
			get
			{
				return _SelectedBorderColor;
			}
			set
			{
				if (!MetroComparerProvider<BorderColors>.Default.Equals(_SelectedBorderColor, value))
				{
					_SelectedBorderColor = value;
					this.OnSelectedBorderColorChanged(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="BorderThickness"/> which is used when the <see cref="MetroToolStripStatusLabel"/> is selected.
		/// </summary>
		public Padding SelectedBorderThickness 
		{
			get
			{
				return _SelectedBorderThickness;
			}
			set
			{
				if (_SelectedBorderThickness != value)
				{
					_SelectedBorderThickness = value;
					this.OnSelectedBorderThicknessChanged(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ForeColor"/> which is used when the <see cref="MetroToolStripStatusLabel"/> is selected.
		/// </summary>
		public Color SelectedForeColor 
		{
			get
			{
				return _SelectedForeColor ;
			}
			set
			{
				if (!MetroComparerProvider<Color>.Default.Equals(_SelectedForeColor, value))
				{
					_SelectedForeColor = value;
					this.OnSelectedForeColorChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Font"/> which is used when the <see cref="MetroToolStripStatusLabel"/> is selected.
		/// </summary>
		public Font SelectedFont 
		{
			get
			{
				return _SelectedFont;
			}
			set
			{
				if (!MetroComparerProvider<Font>.Default.Equals(_SelectedFont, value))
				{
					_SelectedFont = value;
					this.OnSelectedFontChanged();
				}
			}
		}

		/// <summary>
		/// Gets the parent of this item.
		/// </summary>
		IMetroToolStrip IMetroToolStripItem.Owner
		{
			get
			{
				// Throws InvalidCastException if the owner does not implement IMetroToolStrip; a
				// null owner is returned as null.
				return (IMetroToolStrip)base.Owner;
			}
			set
			{
				// The value must be a ToolStrip, otherwise the cast throws InvalidCastException.
				base.Owner = (ToolStrip)value;
			}
		}

		/// <summary>
		/// Gets the parent of this item.
		/// </summary>
		IMetroComponent IMetroToolStripItem.Parent
		{
			get
			{
				// Falls back to the owner when the item has no parent; the cast throws if neither
				// implements IMetroComponent.
				return (IMetroComponent)(base.Parent ?? base.Owner);
			}
		}
		
		void IRelayThemeChanged.OnRelayThemeChanged()
		{
			// Only an already created style is invalidated; the style is not created here, so an
			// item that was never styled does not build one just to discard it.
			if (_Style != null)
				_Style.InvalidateTheme();
		}

		/// <summary>
		/// Forces a specific operation for objects to ensure that they are in a non-disposing state.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">Thrown when this object is disposing.</exception>
		protected void EnsureNotDisposing()
		{
			if (_Disposing)
				throw new InvalidOperationException(String.Format("Object '{0}' is in the process of being disposed", GetType().Name));
		}

		/// <summary>
		/// Creates the style lazily on first use. A disposed item always throws
		/// ObjectDisposedException; an item that is disposing can still use an existing style but
		/// throws InvalidOperationException if one would have to be created.
		/// </summary>
		private void EnsureStyle()
		{
			this.EnsureNotDisposed();

			if (_Style == null)
			{
				this.EnsureNotDisposing();

				_Style = new MetroStyle(this);
			}
		}

		private void InitializeComponent()
		{
			MetroToolStripItemHelper.InitializeComponent(this);
		}

		/// <summary>
		/// Called when the <see cref="BorderColor"/> property has changed.
		/// </summary>
		protected virtual void OnBorderColorChanged(BorderColors value)
		{
			this.Style.OnBorderColorChanged(value);
		}

		/// <summary>
		/// Called when the <see cref="BorderThickness"/> property has changed.
		/// </summary>
		protected virtual void OnBorderThicknessChanged(Padding value)
		{
			this.Style.OnBorderThicknessChanged(value);
		}

		/// <summary>
		/// Called when the <see cref="DisplayFocus"/> property has changed.
		/// </summary>
		protected virtual void OnDisplayFocusChanged()
		{
			this.Style.OnDisplayFocusChanged();
		}

		/// <summary>
		/// Handles changes to the <see cref="Enabled"/> property.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);

			// Runs after the base handler, so the helper sees the new Enabled value.
			MetroToolStripItemHelper.OnEnabledChanged(this, e);
		}

		/// <summary>
		/// Called when the <see cref="MetroBorderThickness"/> property has changed.
		/// </summary>
		protected virtual void OnMetroBorderThicknessChanged(Padding value)
		{
			// A new theme default only changes what is shown while no explicit BorderThickness has
			// been set; once overridden, the default is stored but the style is not told.
			if (!_BorderThickness.ValueOverrided)
			{
				this.OnBorderThicknessChanged(value);
			}
		}

		/// <summary>
		/// Called when the <see cref="MetroPadding"/> property has changed.
		/// </summary>
		protected virtual void OnMetroPaddingChanged()
		{
			// Same rule as for border thickness: a new default padding is reported only while
			// Padding has never been assigned directly.
			if (!_Padding.ValueOverrided)
			{
				this.OnPaddingChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Handles a click by the <see cref="Mouse"/>-<see cref="MouseButtons"/>.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> with data about the <see cref="Mouse"/>-<see cref="MouseButtons"/> which were clicked.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// The helper sees each mouse event before the base class raises it, so style state is
			// already updated when handlers run.
			MetroToolStripItemHelper.OnMouseDown(this, e);

			base.OnMouseDown(e);
		}

		/// <summary>
		/// Handles the <see cref="Mouse"/> entering the <see cref="MetroToolStripStatusLabel"/>.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> with data about the event.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			MetroToolStripItemHelper.OnMouseEnter(this, e);

			base.OnMouseEnter(e);
		}

		/// <summary>
		/// Handles the <see cref="Mouse"/> leaving the <see cref="MetroToolStripStatusLabel"/>.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> with data about the event.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			MetroToolStripItemHelper.OnMouseLeave(this, e);

			base.OnMouseLeave(e);
		}

		/// <summary>
		/// Handles a click by the <see cref="Mouse"/>-<see cref="MouseButtons"/>.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> with data about the <see cref="Mouse"/>-<see cref="MouseButtons"/> which were clicked.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			MetroToolStripItemHelper.OnMouseUp(this, e);

			base.OnMouseUp(e);
		}

		/// <summary>
		/// Called when the padding has changed.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
		protected virtual void OnPaddingChanged(EventArgs e)
		{
		}
		
		/// <summary>
		/// Handles a change of the parent <see cref="ToolStrip"/>.
		/// </summary>
		protected override void OnParentChanged(ToolStrip oldParent, ToolStrip newParent)
		{
			// The helper runs before the base handler and is given OnParentVisibleChanged, so
			// parent visibility changes are forwarded to this item as its own VisibleChanged.
			MetroToolStripItemHelper.OnParentChanged(this, OnParentVisibleChanged, oldParent, newParent);

			base.OnParentChanged(oldParent, newParent);
		}

		private void OnParentVisibleChanged(object sender, EventArgs e)
		{
			// Raises this item's visibility change when the parent's visibility changes, so
			// listeners on this item also see the parent being shown or hidden.
			this.OnVisibleChanged(e);
		}

		/// <summary>
		/// Called when the <see cref="SelectedBackColor"/> property has changed.
		/// </summary>
		protected virtual void OnSelectedBackColorChanged()
		{
			// The selected colours and font have no dedicated style hook, so a general property
			// change is reported instead.
			this.Style.OnPropertyChanged();
		}

		/// <summary>
		/// Called when the <see cref="SelectedBorderColor"/> property has changed.
		/// </summary>
		protected virtual void OnSelectedBorderColorChanged(BorderColors value)
		{
			this.Style.OnSelectedBorderColorChanged(value);
		}

		/// <summary>
		/// Called when the <see cref="SelectedBorderThickness"/> property has changed.
		/// </summary>
		protected virtual void OnSelectedBorderThicknessChanged(Padding value)
		{
			this.Style.OnSelectedBorderThicknessChanged(value);
		}

		/// <summary>
		/// Called when the <see cref="SelectedFont"/> property has changed.
		/// </summary>
		protected virtual void OnSelectedFontChanged()
		{
			this.Style.OnPropertyChanged();
		}

		/// <summary>
		/// Called when the <see cref="SelectedForeColor"/> property has changed.
		/// </summary>
		protected virtual void OnSelectedForeColorChanged()
		{
			this.Style.OnPropertyChanged();
		}

		/// <summary>
		/// Raises the <see cref="TextAlignChanged"/> event.
		/// </summary>
		protected virtual void OnTextAlignChanged()
		{
			// Copies the delegate first, so a handler removed on another thread cannot make it
			// null between the check and the call.
			var handler = TextAlignChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Called when the <see cref="VectorGraphic"/> property has changed.
		/// </summary>
		protected virtual void OnVectorGraphicChanged()
		{
			// Drops any image the helper derived earlier, so the next Image read matches the new
			// graphic; then redraws.
			MetroToolStripItemHelper.ClearImageOverride(this);

			this.Invalidate();
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="MetroToolStripStatusLabel"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// <c>true</c> to release both managed and unmanaged resources; otherwise, <c>false</c>.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			// Set before the helper and base disposal run, so any style access they trigger cannot
			// create a new MetroStyle on a half-disposed item.
			_Disposing = true;

			// Receives the same handler that OnParentChanged passes to the helper, so the helper
			// can unhook it from the parent.
			MetroToolStripItemHelper.OnDispose(this, OnParentVisibleChanged, disposing);

			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Forces a specific operation for objects to ensure that they are not disposed.
		/// </summary>
		/// <exception cref="System.ObjectDisposedException">Thrown when this object is disposed.</exception>
		protected void EnsureNotDisposed()
		{
			if (this.IsDisposed)
				throw new ObjectDisposedException(GetType().Name);
		}
		#region IMetroToolStripStatusLabel Members

		/// <summary>
		/// Gets or sets a value indicating whether a space should separate this instance from the item to its left.
		/// </summary>
		bool IMetroToolStripStatusLabel.Spring
		{
			// Spring lets the label stretch to fill the remaining space in the status strip.
			get { return base.Spring; }
			set { base.Spring = value; }
		}

		#endregion

		#region IMetroToolStripLabel Members

		/// <summary>
		/// Gets or sets the color to display for active links.
		/// </summary>
		Color IMetroToolStripLabel.ActiveLinkColor
		{
			get { return base.ActiveLinkColor; }
			set { base.ActiveLinkColor = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the item is treated like a hyperlink.
		/// </summary>
		bool IMetroToolStripLabel.IsLink
		{
			get { return base.IsLink; }
			set { base.IsLink = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating when the underline that appears below a link is shown.
		/// </summary>
		LinkBehavior IMetroToolStripLabel.LinkBehavior
		{
			get { return base.LinkBehavior; }
			set { base.LinkBehavior = value; }
		}

		/// <summary>
		/// Gets or sets the color to display for links that have not been visited.
		/// </summary>
		Color IMetroToolStripLabel.LinkColor
		{
			get { return base.LinkColor; }
			set { base.LinkColor = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the link should be displayed as though it were visited.
		/// </summary>
		bool IMetroToolStripLabel.LinkVisited
		{
			get { return base.LinkVisited; }
			set { base.LinkVisited = value; }
		}

		/// <summary>
		/// Gets or sets the color to display for links that have been visited.
		/// </summary>
		Color IMetroToolStripLabel.VisitedLinkColor
		{
			get { return base.VisitedLinkColor; }
			set { base.VisitedLinkColor = value; }
		}

		#endregion

		#region IMetroToolStripItem Members

		/// <summary>
		/// Gets or sets a value indicating where on the <see cref="T:System.Windows.Forms.ToolStrip" /> the item is positioned.
		/// </summary>
		/// <returns>
		/// One of the <see cref="T:System.Windows.Forms.ToolStripItemAlignment" /> values. The default is <see cref="F:System.Windows.Forms.ToolStripItemAlignment.Left" />.
		/// </returns>
		/// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">
		/// The assigned valued is not one of the <see cref="T:System.Windows.Forms.ToolStripItemAlignment" /> values.
		/// </exception>
		ToolStripItemAlignment IMetroToolStripItem.Alignment
		{
			get
			{
				return base.Alignment;
			}
			set
			{
				base.Alignment = value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		/// <returns>
		/// One of the <see cref="T:System.Windows.Forms.AnchorStyles" /> values.
		/// </returns>
		/// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">
		/// The value assigned is not one of the <see cref="T:System.Windows.Forms.AnchorStyles" /> values.
		/// </exception>
		AnchorStyles IMetroToolStripItem.Anchor
		{
			get
			{
				return base.Anchor;
			}
			set
			{
				base.Anchor = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="T:System.Windows.Forms.ToolStripItem" /> is automatically sized.
		/// </summary>
		/// <returns>
		/// true if the item is automatically sized; otherwise, false. The default is true.
		/// </returns>
		bool IMetroToolStripItem.AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				base.AutoSize = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether or not to display the text of the <see cref="P:System.Windows.Forms.ToolStripItem.ToolTipText" /> property.
		/// </summary>
		/// <returns>
		/// <c>true</c> to display the <see cref="P:System.Windows.Forms.ToolStripItem.ToolTipText" /> value of a <see cref="T:System.Windows.Forms.ToolStripItem" /> as the ToolTip; otherwise, <c>false</c>. The default is <c>false</c>.
		/// </returns>
		bool IMetroToolStripItem.AutoToolTip
		{
			get
			{
				return base.AutoToolTip;
			}
			set
			{
				base.AutoToolTip = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="MetroToolStripStatusLabel" /> should be available.
		/// </summary>
		/// <returns>
		/// true to make the <see cref="MetroToolStripStatusLabel" /> available; otherwise, false. The default is true.
		/// </returns>
		bool IMetroToolStripItem.Available
		{
			get
			{
				return base.Available;
			}
			set
			{
				base.Available = value;
			}
		}

		/// <summary>
		/// Gets the size and location of the item's content area.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Drawing.Rectangle" /> that represents the client area of the <see cref="T:System.Windows.Forms.ToolStripItem" />.
		/// </returns>
		Rectangle IMetroToolStripItem.ContentRectangle
		{
			get
			{
				return base.ContentRectangle;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		/// <returns>
		/// One of the <see cref="T:System.Windows.Forms.DockStyle" /> values. The default is <see cref="F:System.Windows.Forms.DockStyle.None" />.
		/// </returns>
		/// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">
		/// The value assigned is not one of the <see cref="T:System.Windows.Forms.DockStyle" /> values.
		/// </exception>
		DockStyle IMetroToolStripItem.Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		/// <returns>
		/// true if the double-click event occurs; otherwise, false. The default is false.
		/// </returns>
		bool IMetroToolStripItem.DoubleClickEnabled
		{
			get
			{
				return base.DoubleClickEnabled;
			}
			set
			{
				base.DoubleClickEnabled = value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		int IMetroToolStripItem.ImageIndex
		{
			get
			{
				return base.ImageIndex;
			}
			set
			{
				base.ImageIndex = value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		/// <returns>
		/// The key accessor for an associated <see cref="T:System.Windows.Forms.ImageList" />. The default is <see cref="F:System.String.Empty" />.
		/// </returns>
		string IMetroToolStripItem.ImageKey
		{
			get
			{
				return base.ImageKey;
			}
			set
			{
				base.ImageKey = value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		ToolStripItemImageScaling IMetroToolStripItem.ImageScaling
		{
			get
			{
				return base.ImageScaling;
			}
			set
			{
				base.ImageScaling = value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		Color IMetroToolStripItem.ImageTransparentColor
		{
			get
			{
				return base.ImageTransparentColor;
			}
			set
			{
				base.ImageTransparentColor = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="T:System.Windows.Forms.ToolStripItem" /> is on a drop-down.
		/// </summary>
		/// <returns>
		/// true if the item is on a drop-down; otherwise, false.
		/// </returns>
		bool IMetroToolStripItem.IsOnDropDown
		{
			get
			{
				return base.IsOnDropDown;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="T:System.Windows.Forms.ToolStripItem" /> appears in the overflow menu of its parent control.
		/// </summary>
		/// <returns>
		/// true if the item is on an overflow menu; otherwise, false.
		/// </returns>
		bool IMetroToolStripItem.IsOnOverflow
		{
			get
			{
				return base.IsOnOverflow;
			}
		}

		/// <summary>
		/// Gets or sets how a <see cref="T:System.Windows.Forms.ToolStripItem" /> is merged with a <see cref="T:System.Windows.Forms.ToolStripItem" />.
		/// </summary>
		/// <returns>
		/// One of the <see cref="T:System.Windows.Forms.MergeAction" /> values. The default is Append.
		/// </returns>
		/// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">
		/// The value assigned is not one of the <see cref="T:System.Windows.Forms.MergeAction" /> values.
		/// </exception>
		MergeAction IMetroToolStripItem.MergeAction
		{
			get
			{
				return base.MergeAction;
			}
			set
			{
				base.MergeAction = value;
			}
		}

		/// <summary>
		/// Gets or sets the position of a merged item within the current <see cref="T:System.Windows.Forms.ToolStrip" /> object.
		/// </summary>
		/// <returns>
		/// The position among the <see cref="P:System.Windows.Forms.ToolStripManager.ToolStrips" /> collection of this <see cref="T:System.Windows.Forms.ToolStripItem" />'s parent tool strip.
		/// </returns>
		/// <exception cref="T:System.ArgumentOutOfRangeException">
		/// Value assigned is less than -1.
		/// </exception>
		int IMetroToolStripItem.MergeIndex
		{
			get
			{
				return base.MergeIndex;
			}
			set
			{
				base.MergeIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the control.
		/// </summary>
		/// <returns>
		/// The name of the control. The default is the empty string ("") or <c>null</c>.
		/// </returns>
		string IMetroToolStripItem.Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the item should always appear on the overflow menu, never on the <see cref="T:System.Windows.Forms.ToolStrip" /> directly, or be allowed to move between.
		/// </summary>
		/// <returns>
		/// One of the <see cref="T:System.Windows.Forms.ToolStripItemOverflow" /> values. The default is <see cref="F:System.Windows.Forms.ToolStripItemOverflow.AsNeeded" />.
		/// </returns>
		/// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">
		/// The value assigned is not one of the <see cref="T:System.Windows.Forms.ToolStripItemOverflow" /> values.
		/// </exception>
		ToolStripItemOverflow IMetroToolStripItem.Overflow
		{
			get
			{
				return base.Overflow;
			}
			set
			{
				base.Overflow = value;
			}
		}

		/// <summary>
		/// Gets the <see cref="T:System.Windows.Forms.ToolStripItem" /> that owns this <see cref="T:System.Windows.Forms.ToolStripItem" />.
		/// </summary>
		/// <returns>
		/// The <see cref="T:System.Windows.Forms.ToolStripItem" /> that owns this <see cref="T:System.Windows.Forms.ToolStripItem" />.
		/// </returns>
		ToolStripItem IMetroToolStripItem.OwnerItem
		{
			get
			{
				return base.OwnerItem;
			}
		}

		/// <summary>
		/// Gets how the control is placed and managed on a <see cref="T:System.Windows.Forms.ToolStrip" />.
		/// </summary>
		/// <returns>
		/// One of the <see cref="T:System.Windows.Forms.ToolStripItemPlacement" /> values.
		/// </returns>
		ToolStripItemPlacement IMetroToolStripItem.Placement
		{
			get
			{
				return base.Placement;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		bool IMetroToolStripItem.RightToLeftAutoMirrorImage
		{
			get
			{
				return base.RightToLeftAutoMirrorImage;
			}
			set
			{
				base.RightToLeftAutoMirrorImage = value;
			}
		}

		/// <summary>
		/// Gets or sets the data associated with the control.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Object" /> that contains data about the control. The default is <c>null</c>.
		/// </returns>
		object IMetroToolStripItem.Tag
		{
			get
			{
				return base.Tag;
			}
			set
			{
				base.Tag = value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		TextImageRelation IMetroToolStripItem.TextImageRelation
		{
			get
			{
				return base.TextImageRelation;
			}
			set
			{
				base.TextImageRelation = value;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		string IMetroToolStripItem.ToolTipText
		{
			get
			{
				return base.ToolTipText;
			}
			set
			{
				base.ToolTipText = value;
			}
		}

		#endregion

		#region IMetroImage Members

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		ContentAlignment IMetroImage.ImageAlign
		{
			get
			{
				return base.ImageAlign;
			}
			set
			{
				base.ImageAlign = value;
			}
		}
		#endregion

		#region IMetroComponent Members

		event EventHandler IMetroComponent.VisibleChanged
		{
			add { base.VisibleChanged += value; }
			remove { base.VisibleChanged -= value; }
		}
		/// <summary>
		/// Gets a value indicating whether the control has been disposed of.
		/// </summary>
		/// <returns>
		/// true if the control has been disposed of; otherwise, false.
		/// </returns>
		bool IMetroComponent.IsDisposed
		{
			get
			{
				return base.IsDisposed;
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		Padding IMetroComponent.Margin
		{
			get
			{
				return base.Margin;
			}
			set
			{
				base.Margin = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control and all its child controls are displayed.
		/// </summary>
		/// <returns>
		/// true if the control and all its child controls are displayed; otherwise, false.
		/// </returns>
		bool IMetroComponent.Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}
		#endregion
		#region IMetroPosition Members

		/// <summary>
		/// Gets or sets the height of this instance.
		/// </summary>
		/// <returns>The height, in pixels, of this instance.</returns>
		int IMetroPosition.Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of this instance.
		/// </summary>
		/// <returns>The width, in pixels, of this instance.</returns>
		int IMetroPosition.Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}
		#endregion
		}
}
