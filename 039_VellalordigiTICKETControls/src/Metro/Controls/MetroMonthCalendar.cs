/*
 * A WinForms MonthCalendar subclass whose painting, window messages and visual state go through
 * the Metro framework. OnPaint and OnPaintBackground first let CustomPaint and
 * CustomPaintBackground handlers draw, then fall back to the shared MetroMonthCalendarRenderer.
 * Mouse and Enabled changes set state flags on a lazily created MetroStyle. Setters for border
 * colour, border thickness, padding and focus display forward their changes to that style. A
 * MessageRouter created in the constructor around base.WndProc receives window messages until
 * Dispose clears it. Theme changes are relayed to whichever of the style and router already exist.
 */
using System;
using System.Native;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
	[MetroStyleName("MonthCalendar")]
	class MetroMonthCalendar 
		: MonthCalendar
		, IMetroMonthCalendar
		, IMetroControl
		, IMetroRendered
		, IRelayThemeChanged
	{
		#region fields

		private BorderColors _BorderColor;
		/// <summary>
		/// Holds a default, written through MetroBorderThickness, and an override, written through
		/// BorderThickness. The getter reads Value.
		/// </summary>
		private MetroValueOrDefaultSlim<Padding> _BorderThickness;
		private bool _DisplayFocus;
		/// <summary>
		/// Created in the constructor and swapped to null in Dispose. While it is non-null, WndProc
		/// hands every message to it.
		/// </summary>
		private MessageRouter _MessageRouter;
		/// <summary>
		/// Only DefaultValue is read or written here; it backs both MetroPadding and
		/// DefaultPadding.
		/// </summary>
		private MetroValueOrDefaultSlim<Padding> _Padding;
		/// <summary>
		/// Created on first use by EnsureStyle, not in the constructor.
		/// </summary>
		private MetroStyle _Style;

		#endregion

		#region ctors

		public MetroMonthCalendar()
		{
			InitializeComponent();
		}

		#endregion

		#region properties

		public BorderColors BorderColor
		{
			get { return _BorderColor; }
			set
			{
				// The change notification fires only when the comparer reports a real difference,
				// so assigning the same colors again does nothing.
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
				// OverridingValue is called on every set, before the equality check, even when the
				// new value matches the current override.
				_BorderThickness.OverridingValue();
				if (_BorderThickness.OverrideValue != value)
				{
					_BorderThickness.OverrideValue = value;
					OnBorderThicknessChanged(value);
				}
			}
		}

		public Padding MetroBorderThickness
		{
			get { return _BorderThickness.DefaultValue; }
			set
			{
				// This changes only the default. OnMetroBorderThicknessChanged passes it on only
				// while no override has been set through BorderThickness.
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

		public bool DisplayFocus
		{
			get { return _DisplayFocus; }
			set
			{
				if (_DisplayFocus != value)
				{
					_DisplayFocus = value;
					OnDisplayFocusChanged();
				}
			}
		}

		#region IMetroRendered Members

		internal virtual IEnumerable<IMetroComponent> ChildRenderers
		{
			// No child renderers, so the renderer has nothing nested to draw.
			get { return Enumerable.Empty<IMetroComponent>(); }
		}

		/// <summary>
		/// Returns the effective BorderThickness; GetBounds and
		/// IMetroRendered.CurrentBorderThickness both read it.
		/// </summary>
		private Padding CurrentBorderThickness
		{
			get { return BorderThickness; }
		}

		protected sealed override Padding DefaultPadding
		{
			// The base Padding default comes from the MetroPadding default value, not from
			// MonthCalendar's own default.
			get { return _Padding.DefaultValue; }
		}

		internal virtual MessageRouter MessageRouter
		{
			get
			{
				// Creates the router if it is missing, after the disposal check in
				// EnsureMessageRouter.
				EnsureMessageRouter();
				return _MessageRouter;
			}
		}

		internal virtual IMetroRenderer Renderer
		{
			// One shared renderer instance draws, sizes and paints the background for every
			// MetroMonthCalendar.
			get { return MetroMonthCalendarRenderer.Default; }
		}

		private MetroStyle Style
		{
			get
			{
				EnsureStyle();
				return _Style;
			}
		}

		#endregion

		#endregion

		#region interfaces

		IMetroComponent IMetroComponent.MetroParent
		{
			get { return (Parent as IMetroComponent); }
		}

		MetroStyle IMetroComponent.Style
		{
			get
			{
				EnsureStyle();
				return Style;
			}
		}

		bool IMetroComponent.Visible
		{
			get { return Visible; }
			set { Visible = value; }
		}

		Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
		{
			return GetBounds(portion);
		}

		/// <summary>
		/// Gets the size of a rectangular area into which the month calendar can be fit.
		/// </summary>
		/// <param name="proposedSize">The custom-sized area for a month calendar.</param>
		/// <returns>
		/// An ordered pair of type <see cref="T:System.Drawing.Size"/> representing the height and width, in pixels, of a rectangular area.
		/// </returns>
		public sealed override Size GetPreferredSize(Size proposedSize)
		{
			// Sizing is left entirely to the renderer instead of MonthCalendar's own calculation.
			return Renderer.GetPreferredSize(this, proposedSize);
		}

		void IMetroComponent.Invalidate(Rectangle r)
		{
			base.Invalidate(r);
		}

		void IMetroComponent.Invalidate()
		{
			base.Invalidate();
		}

		void IMetroComponent.Render(Graphics graphics, bool renderBackground)
		{
			Render(graphics, renderBackground);
		}

		void IMetroComponent.RenderBackground(Graphics graphics)
		{
			RenderBackground(graphics);
		}

		#endregion

		#region events

		/// <summary>
		///     Occurs when the <see cref="T:System.Windows.Forms.MonthCalendar" /> is redrawn.
		/// </summary>
		[Category("Metro Appearance")]
		public event EventHandler<MetroPaintEventArgs> CustomPaint;

		/// <summary>
		///     Occurs when the <see cref="T:System.Windows.Forms.MonthCalendar" /> control's background is redrawn.
		/// </summary>
		[Category("Metro Appearance")]
		public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

		#endregion

		#region IRelayThemeChanged Implementation

		void IRelayThemeChanged.OnRelayThemeChanged()
		{
			// Only objects that already exist are notified, so a theme change never forces the
			// style or router to be created.
			if (_Style != null)
			{
				_Style.InvalidateTheme();
			}
			if (_MessageRouter != null)
			{
				_MessageRouter.OnRelayThemeChanged();
			}
		}

		#endregion


		#region interfaces

		#region IMetroControl Members

		MessageRouter IMetroControl.MessageRouter
		{
			get { return MessageRouter; }
		}

		IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
		{
			get { return ChildRenderers; }
		}

		Color IMetroRendered.CurrentBackColor
		{
			get { return BackColor; }
		}

		BorderColors IMetroRendered.CurrentBorderColor
		{
			get { return BorderColor; }
		}

		Padding IMetroRendered.CurrentBorderThickness
		{
			get { return CurrentBorderThickness; }
		}

		Color IMetroRendered.CurrentForeColor
		{
			get { return ForeColor; }
		}

		#endregion

		#endregion

		#region methods

		private void EnsureMessageRouter()
		{
			ControlExtends.EnsureNotDisposed(this);
			if (_MessageRouter == null)
			{
				// The disposing check runs only when a new router would be created; an existing
				// router is returned as is.
				ControlExtends.EnsureNotDisposing(this);
				// Binding base.WndProc makes messages the router passes on reach MonthCalendar's
				// handling directly; binding this override instead would send them back into the
				// router.
				_MessageRouter = new MessageRouter(base.WndProc);
			}
		}

		private void EnsureStyle()
		{
			ControlExtends.EnsureNotDisposed(this);
			if (_Style == null)
			{
				_Style = new MetroStyle(this);
			}
		}

		internal virtual Rectangle GetBounds(MetroBoundsPortion portion)
		{
			// The rectangle starts at the origin and is sized from the native window rect once a
			// handle exists, otherwise from Size.
			Rectangle r = new Rectangle(Point.Empty, (IsHandleCreated) ? Win32.GetWindowRect(Handle).Size : this.Size);
			// Portions are compared by order: None returns the full rectangle, and anything above
			// None removes CurrentBorderThickness.
			if (portion > MetroBoundsPortion.None)
			{
				ShapeHelper.Deflate(ref r, CurrentBorderThickness);
				if (portion > MetroBoundsPortion.Border)
				{
					// Border and Padding both yield the border-reduced rectangle; only a portion
					// above Padding also removes this.Padding.
					if (portion > MetroBoundsPortion.Padding)
					{
						ShapeHelper.Deflate(ref r, this.Padding);
					}
				}
			}
			return r;
		}

		private void InitializeComponent()
		{
			EnsureMessageRouter();
		}

		protected virtual void OnBorderColorChanged(BorderColors value)
		{
			Style.OnBorderColorChanged(value);
		}

		protected virtual void OnBorderThicknessChanged(Padding value)
		{
			Style.OnBorderThicknessChanged(value);
		}

		protected virtual void OnCustomPaint(MetroPaintEventArgs e)
		{
			EventHandler<MetroPaintEventArgs> custompaint = CustomPaint;
			if (custompaint != null)
			{
				custompaint(this, e);
			}
		}

		protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
		{
			EventHandler<MetroPaintEventArgs> custompaintbackground = CustomPaintBackground;
			// A background handler is skipped once an earlier handler has marked the arguments
			// handled.
			if ((!(e.Handled) && (custompaintbackground != null)))
			{
				custompaintbackground(this, e);
			}
		}

		protected virtual void OnDisplayFocusChanged()
		{
			Style.OnDisplayFocusChanged();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			// Adds the Disabled flag when the control becomes disabled and removes it when it is
			// enabled again.
			SetControlStates(MetroControlStates.Disabled, (Enabled == false));
		}

		protected virtual void OnMetroBorderThicknessChanged(Padding value)
		{
			if (!_BorderThickness.ValueOverrided)
			{
				OnBorderThicknessChanged(value);
			}
		}

		protected virtual void OnMetroPaddingChanged()
		{
			if (!(_Padding.ValueOverrided))
			{
				this.OnPaddingChanged(EventArgs.Empty);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Only the left button sets or clears Press; other buttons leave the flag unchanged.
			if (e.Button == MouseButtons.Left)
			{
				SetControlStates(MetroControlStates.Press, true);
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			SetControlStates(MetroControlStates.Hover, true);
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			SetControlStates(MetroControlStates.Hover, false);
			base.OnMouseLeave(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				SetControlStates(MetroControlStates.Press, false);
			}
			base.OnMouseUp(e);
		}

		protected sealed override void OnPaint(PaintEventArgs e)
		{
			// If CustomPaint marks the arguments handled, nothing else is drawn. Otherwise
			// CustomPaintBackground runs, and Render draws the background only if that handler did
			// not handle it. base.OnPaint is never called, so the standard Paint event is not
			// raised here.
			using (MetroPaintEventArgs e1 = new MetroPaintEventArgs(e))
			{
				OnCustomPaint(e1);
				if (!(e1.Handled))
				{
					OnCustomPaintBackground(e1);
					Render(e.Graphics, (!(e1.Handled)));
					e1.Handled = true;
				}
			}
		}

		protected sealed override void OnPaintBackground(PaintEventArgs pevent)
		{
			// Same pattern for the background: a handling CustomPaintBackground handler replaces
			// RenderBackground. base.OnPaintBackground is not called.
			using (MetroPaintEventArgs e = new MetroPaintEventArgs(pevent))
			{
				OnCustomPaintBackground(e);
				if (!(e.Handled))
				{
					RenderBackground(pevent.Graphics);
					e.Handled = true;
				}
			}
		}

		protected void Render(Graphics graphics, Boolean renderBackground)
		{
			Renderer.Render(this, graphics, renderBackground);
		}

		protected void RenderBackground(Graphics graphics)
		{
			Renderer.RenderBackground(this, graphics);
		}

		protected virtual void SetControlStates(MetroControlStates value, Boolean add)
		{
			Style.SetControlStates(value, add);
		}

		protected override void WndProc(ref Message m)
		{
			// While a router exists it alone decides what reaches base.WndProc; after Dispose
			// clears it, messages go straight to the base.
			if (_MessageRouter != null)
			{
				_MessageRouter.RouteMessage(ref m);
				return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The exchange takes the router and nulls the field in one step; the using block
				// then disposes the router, and WndProc falls back to base.WndProc from then on.
				// This happens only when disposing is true.
				using (Interlocked.Exchange(ref _MessageRouter, null)) { }
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
