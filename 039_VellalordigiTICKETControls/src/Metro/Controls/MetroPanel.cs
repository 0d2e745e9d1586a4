/*
 * A WinForms panel that draws itself through a shared panel renderer instead of the stock Panel
 * painting, while letting subscribers to two paint events take over the foreground or the
 * background first. Border thickness and padding each keep a default, set through the
 * Metro-prefixed properties, and an override; changes to a default only raise the change path
 * while no override is in place. Style state is created on first use, and the message router is
 * built in the constructor, after which every window message goes through it until disposal
 * detaches it. Theme relays reach only the style and router that already exist.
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
using Padding = System.Windows.Forms.Padding;
using Message = System.Windows.Forms.Message;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
	/// <summary>
	/// Painel com renderização no estilo Metro.
	/// </summary>
	[MetroStyleName("Panel")]
	[ToolboxBitmap(typeof(Panel))]
	public class MetroPanel : Panel, IMetroPanel, IRelayThemeChanged
	{
		private const int WS_HSCROLL = 0x00100000;
		private const int WS_VSCROLL = 0x00200000;

		private BorderColors _BorderColor;
		/// <summary>
		/// BorderThickness reads and overrides this value, while MetroBorderThickness reads and
		/// writes its default half.
		/// </summary>
		private MetroValueOrDefaultSlim<Padding> _BorderThickness;
		private bool _DisplayFocus;
		private MessageRouter _MessageRouter;
		private MetroValueOrDefaultSlim<Padding> _Padding;
		private MetroStyle _Style;

		public MetroPanel()
		{
			InitializeComponent();
		}

		[Category("Metro Appearance")]
		public event EventHandler<MetroPaintEventArgs> CustomPaint;

		[Category("Metro Appearance")]
		public event EventHandler<MetroPaintEventArgs> CustomPaintBackground;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(BorderStyle.None)]
		public new BorderStyle BorderStyle
		{
			get { return base.BorderStyle; }
			set { base.BorderStyle = value; }
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// Clearing both scroll-bar style bits means the native window is created without
				// scroll bars even when the base Panel would ask for them.
				createParams.Style &= ~(WS_HSCROLL | WS_VSCROLL);
				return createParams;
			}
		}

		private Padding CurrentBorderThickness
		{
			get { return BorderThickness; }
		}

		protected sealed override Padding DefaultPadding
		{
			// WinForms falls back to DefaultPadding when Padding was never assigned, so this ties
			// that fallback to MetroPadding.
			get { return _Padding.DefaultValue; }
		}

		internal virtual MessageRouter MessageRouter
		{
			get
			{
				EnsureMessageRouter();
				return _MessageRouter;
			}
		}

		private IMetroRenderer Renderer
		{
			get { return MetroPanelRenderer.Default; }
		}

		private MetroStyle Style
		{
			get
			{
				EnsureStyle();
				return _Style;
			}
		}

		[DefaultValue(false)]
		[Category("Metro Behaviour")]
		[Browsable(false)]
		public bool UseSelectable
		{
			get { return GetStyle(ControlStyles.Selectable); }
			set { SetStyle(ControlStyles.Selectable, value); }
		}

		public BorderColors BorderColor
		{
			get { return _BorderColor; }
			set
			{
				// Equality goes through the shared Metro comparer, so the change path runs only
				// when that comparer sees a different value.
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

		bool IMetroComponent.Focused
		{
			get { return Focused; }
		}

		IMetroComponent IMetroComponent.MetroParent
		{
			get { return Parent as IMetroComponent; }
		}

		MetroStyle IMetroComponent.Style
		{
			get
			{
				EnsureStyle();
				return Style;
			}
		}

		MessageRouter IMetroControl.MessageRouter
		{
			get { return MessageRouter; }
		}

		IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
		{
			// The panel reports no child renderers of its own to the rendering code.
			get { return Enumerable.Empty<IMetroComponent>(); }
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

		Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
		{
			return GetBounds(portion);
		}

		public sealed override Size GetPreferredSize(Size proposedSize)
		{
			return MetroPanelRenderer.Default.GetPreferredSize(this, proposedSize);
		}

		void IMetroComponent.Invalidate(Rectangle r)
		{
			Invalidate(r);
		}

		void IMetroComponent.Invalidate()
		{
			Invalidate();
		}

		void IMetroComponent.Render(Graphics graphics, bool renderBackground)
		{
			Render(graphics, renderBackground);
		}

		void IMetroComponent.RenderBackground(Graphics graphics)
		{
			RenderBackground(graphics);
		}

		void IRelayThemeChanged.OnRelayThemeChanged()
		{
			// Only style and router objects that already exist are refreshed; a theme change never
			// creates them.
			if (_Style != null) _Style.InvalidateTheme();
			if (_MessageRouter != null) _MessageRouter.OnRelayThemeChanged();
		}

		private void EnsureMessageRouter()
		{
			// Disposal is checked on every access, but the disposing check runs only when a router
			// must be built, so an existing router is still returned during disposal while no new
			// one is ever made then.
			ControlExtends.EnsureNotDisposed(this);
			if (_MessageRouter == null)
			{
				ControlExtends.EnsureNotDisposing(this);
				// The router wraps base.WndProc, so routed messages end in Panel's handler and not
				// in this class's WndProc, which would route them again.
				_MessageRouter = new MessageRouter(new WndProcDelegate(base.WndProc));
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

		internal Rectangle GetBounds(MetroBoundsPortion portion)
		{
			Rectangle bounds = new Rectangle(Point.Empty, Size);
			if (portion > MetroBoundsPortion.None)
			{
				ShapeHelper.Deflate(ref bounds, CurrentBorderThickness);
				if (portion > MetroBoundsPortion.Background)
				{
					ShapeHelper.Deflate(ref bounds, Padding);
				}
			}
			return bounds;
		}

		/// <summary>
		/// UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer make all drawing go through
		/// OnPaint into a buffer, and ResizeRedraw repaints the whole panel on each resize; the
		/// router is built here so WndProc routes from the first message.
		/// </summary>
		private void InitializeComponent()
		{
			SetStyle(ControlStyles.UserPaint |
				ControlStyles.ResizeRedraw |
				ControlStyles.SupportsTransparentBackColor |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);
			BorderStyle = BorderStyle.None;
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
			var handler = CustomPaint;
			if (handler != null) handler(this, e);
		}

		protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
		{
			var handler = CustomPaintBackground;
			// Background subscribers are skipped once the args are already marked handled.
			if (!e.Handled && handler != null) handler(this, e);
		}

		protected virtual void OnDisplayFocusChanged()
		{
			Style.OnDisplayFocusChanged();
		}

		protected virtual void OnMetroBorderThicknessChanged(Padding value)
		{
			// A new default thickness is propagated only while no BorderThickness override is in
			// place; otherwise the override stays the visible value.
			if (!_BorderThickness.ValueOverrided) OnBorderThicknessChanged(value);
		}

		protected virtual void OnMetroPaddingChanged()
		{
			// Raising PaddingChanged with empty args lets layout pick up the new default padding,
			// but only while Padding has not been overridden.
			if (!_Padding.ValueOverrided) OnPaddingChanged(EventArgs.Empty);
		}

		protected sealed override void OnPaint(PaintEventArgs e)
		{
			using (var args = new MetroPaintEventArgs(e))
			{
				// A CustomPaint handler that sets Handled suppresses everything else, background
				// included.
				OnCustomPaint(args);
				if (!args.Handled)
				{
					OnCustomPaintBackground(args);
					// If a background subscriber handled the args, the renderer draws only the
					// foreground, so it does not paint over their background.
					Render(e.Graphics, !args.Handled);
					args.Handled = true;
				}
			}
		}

		protected sealed override void OnPaintBackground(PaintEventArgs e)
		{
			using (var args = new MetroPaintEventArgs(e))
			{
				OnCustomPaintBackground(args);
				if (!args.Handled)
				{
					// Panel's own background fill is never called; the renderer fully replaces it
					// unless a subscriber handled the background.
					Renderer.RenderBackground(this, e.Graphics);
					args.Handled = true;
				}
			}
		}

		protected void Render(Graphics graphics, bool renderBackground)
		{
			Renderer.Render(this, graphics, renderBackground);
		}

		protected void RenderBackground(Graphics graphics)
		{
			Renderer.RenderBackground(this, graphics);
		}

		protected virtual void SetControlStates(MetroControlStates value, bool add)
		{
			Style.SetControlStates(value, add);
		}

		protected override void WndProc(ref Message m)
		{
			if (_MessageRouter != null)
			{
				// Once the router exists it decides how the message reaches base.WndProc, so any
				// filtering or relaying happens there.
				_MessageRouter.RouteMessage(ref m);
			}
			else
			{
				base.WndProc(ref m);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The router is swapped out atomically before being disposed, so messages arriving
				// during and after base.Dispose fall back to base.WndProc; when it is already
				// null, the using block has nothing to dispose.
				using (Interlocked.Exchange(ref _MessageRouter, null))
				{
				}
			}
			base.Dispose(disposing);
		}
	}
}
