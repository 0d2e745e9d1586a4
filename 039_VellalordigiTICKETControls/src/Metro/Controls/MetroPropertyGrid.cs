/*
 * Makes the WinForms PropertyGrid paint through the Metro list box renderer and gives it the Metro
 * border, padding, focus and style settings. Border thickness and padding each keep a themed
 * default beside a user value, and a change reaches the lazily created MetroStyle only when the
 * value in effect changes. OnPaint and OnPaintBackground first let the CustomPaint and
 * CustomPaintBackground handlers mark the paint handled, and fall back to the renderer when they
 * don't. Once a MessageRouter exists, every window message goes through it instead of straight to
 * the base WndProc. Theme changes are passed on to whichever of the style and router already
 * exist.
 */
using System;
using System.Collections;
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
    internal class MetroPropertyGrid : PropertyGrid, IMetroPropertyGrid, IMetroContainerControl, IMetroScrollableControl, IMetroControl, IMetroComponent, IComponent, IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged, IWin32Window
    {
        private BorderColors _BorderColor;

        /// <summary>
        /// MetroBorderThickness writes the default half and BorderThickness writes the override
        /// half. OnMetroBorderThicknessChanged checks ValueOverrided to decide whether a new
        /// default changes anything visible.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;

        private bool _DisplayFocus;

        private MessageRouter _MessageRouter;

        /// <summary>
        /// Only its DefaultValue is used here. It backs both DefaultPadding and MetroPadding, and
        /// OnMetroPaddingChanged checks ValueOverrided before raising PaddingChanged.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _Padding;

        private MetroStyle _Style;

        /// <summary>
        /// Backing delegate for the CustomPaint event. It is read directly in OnCustomPaint and
        /// written only by the lock-free accessors below.
        /// </summary>
        private EventHandler<MetroPaintEventArgs> _CustomPaint;

        private EventHandler<MetroPaintEventArgs> _CustomPaintBackground;

        /// <summary>
        /// The border thickness in effect, from the override or the default. GetBounds uses it, and
        /// it is reported to renderers through IMetroRendered.
        /// </summary>
        private Padding CurrentBorderThickness
        {
            get
            {
                return this.BorderThickness;
            }
        }

        /// <summary>
        /// WinForms returns DefaultPadding from Padding until Padding is set explicitly, so
        /// changing MetroPadding also moves the control's padding in that case.
        /// </summary>
        protected sealed override Padding DefaultPadding
        {
            get
            {
                return this._Padding.DefaultValue;
            }
        }

        /// <summary>
        /// Reading this creates the router on first use, and from then on WndProc routes every
        /// message through it. Reading it after disposal throws from EnsureNotDisposed.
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
        /// Painting, background painting and preferred size all come from the shared list box
        /// renderer, not from a grid-specific one.
        /// </summary>
        private IMetroRenderer Renderer
        {
            get
            {
                return MetroListBoxRenderer.Default;
            }
        }

        /// <summary>
        /// Created on first read. OnRelayThemeChanged reads _Style directly so that a theme change
        /// does not create a style.
        /// </summary>
        private MetroStyle Style
        {
            get
            {
                this.EnsureStyle();
                return this._Style;
            }
        }

        public MetroPropertyGrid()
        {
            this.InitializeComponent();
        }

        public BorderColors BorderColor
        {
            get
            {
                return this._BorderColor;
            }
            set
            {
                // Comparing through MetroComparerProvider means assigning an equal value raises no
                // notification.
                if (!MetroComparerProvider<BorderColors>.Default.Equals(this._BorderColor, value))
                {
                    this._BorderColor = value;
                    this.OnBorderColorChanged(value);
                }
            }
        }

        public Padding BorderThickness
        {
            get
            {
                return this._BorderThickness.Value;
            }
            set
            {
                // OverridingValue() runs before the equality check, so it happens even when the
                // assigned value equals the current override.
                this._BorderThickness.OverridingValue();
                // The new value is compared with the stored override, not with the value in
                // effect. A notification follows only when the override itself changes.
                if (this._BorderThickness.OverrideValue != value)
                {
                    this._BorderThickness.OverrideValue = value;
                    this.OnBorderThicknessChanged(value);
                }
            }
        }

        bool Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent.Focused
        {
            get
            {
                return base.Focused;
            }
        }

        /// <summary>
        /// The themed default thickness. Changing it notifies the style only while no override is
        /// in effect, as OnMetroBorderThicknessChanged decides.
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
        /// The themed default padding. Changing it raises the standard PaddingChanged only when the
        /// padding has no override.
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

        IMetroComponent Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent.MetroParent
        {
            get
            {
                return base.Parent as IMetroComponent;
            }
        }

        /// <summary>
        /// EnsureStyle is called here and again by the Style getter. Either call creates the style
        /// if it is missing and throws after disposal.
        /// </summary>
        MetroStyle Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent.Style
        {
            get
            {
                this.EnsureStyle();
                return this.Style;
            }
        }

        Rectangle Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return this.GetBounds(portion);
        }

        /// <summary>
        /// Sealed, so subclasses cannot change sizing. The preferred size comes entirely from the
        /// list box renderer.
        /// </summary>
        public sealed override Size GetPreferredSize(Size proposedSize)
        {
            return MetroListBoxRenderer.Default.GetPreferredSize(this, proposedSize);
        }

        void Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent.Invalidate(Rectangle r)
        {
            this.Invalidate(r);
        }

        void Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent.Invalidate()
        {
            this.Invalidate();
        }

        void Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent.Render(Graphics graphics, bool renderBackground)
        {
            this.Render(graphics, renderBackground);
        }

        void Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroComponent.RenderBackground(Graphics graphics)
        {
            this.RenderBackground(graphics);
        }

        /// <summary>
        /// Both accessors use a compare-and-swap loop. They build a combined delegate from a
        /// snapshot of the field and store it only if the field still holds that snapshot. If
        /// another thread changed the field meanwhile, they retry with the newer value, so no
        /// subscription is lost.
        /// </summary>
        public event EventHandler<MetroPaintEventArgs> CustomPaint
        {
            add
            {
                EventHandler<MetroPaintEventArgs> eventHandler = this._CustomPaint;
                EventHandler<MetroPaintEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<MetroPaintEventArgs> value2 = (EventHandler<MetroPaintEventArgs>)Delegate.Combine(eventHandler2, value);
                    // CompareExchange returns what the field held before the attempt. If that
                    // differs from the snapshot, the swap did not happen and the loop runs again.
                    eventHandler = Interlocked.CompareExchange<EventHandler<MetroPaintEventArgs>>(ref this._CustomPaint, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<MetroPaintEventArgs> eventHandler = this._CustomPaint;
                EventHandler<MetroPaintEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<MetroPaintEventArgs> value2 = (EventHandler<MetroPaintEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<MetroPaintEventArgs>>(ref this._CustomPaint, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Uses the same lock-free pattern as CustomPaint, applied to the background handler field.
        /// </summary>
        public event EventHandler<MetroPaintEventArgs> CustomPaintBackground
        {
            add
            {
                EventHandler<MetroPaintEventArgs> eventHandler = this._CustomPaintBackground;
                EventHandler<MetroPaintEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<MetroPaintEventArgs> value2 = (EventHandler<MetroPaintEventArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<MetroPaintEventArgs>>(ref this._CustomPaintBackground, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<MetroPaintEventArgs> eventHandler = this._CustomPaintBackground;
                EventHandler<MetroPaintEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<MetroPaintEventArgs> value2 = (EventHandler<MetroPaintEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler<MetroPaintEventArgs>>(ref this._CustomPaintBackground, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        MessageRouter Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroControl.MessageRouter
        {
            get
            {
                return this.MessageRouter;
            }
        }

        /// <summary>
        /// The grid reports no Metro child components, so renderers walking ChildRenderers stop at
        /// this control.
        /// </summary>
        IEnumerable<IMetroComponent> Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroRendered.ChildRenderers
        {
            get
            {
                return Enumerable.Empty<IMetroComponent>();
            }
        }

        Color Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroRendered.CurrentBackColor
        {
            get
            {
                return base.BackColor;
            }
        }

        BorderColors Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroRendered.CurrentBorderColor
        {
            get
            {
                return this.BorderColor;
            }
        }

        Padding Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroRendered.CurrentBorderThickness
        {
            get
            {
                return this.CurrentBorderThickness;
            }
        }

        Color Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroRendered.CurrentForeColor
        {
            get
            {
                return base.ForeColor;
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

        /// <summary>
        /// Works only on a style or router that already exists. A theme change therefore creates
        /// neither, and it does not trigger the disposal checks in the Ensure methods.
        /// </summary>
        void Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying.IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (this._Style != null)
            {
                this._Style.InvalidateTheme();
            }
            if (this._MessageRouter != null)
            {
                this._MessageRouter.OnRelayThemeChanged();
            }
        }

        /// <summary>
        /// Throws once the control is disposed. A missing router is created only if the control is
        /// not in the middle of disposing.
        /// </summary>
        private void EnsureMessageRouter()
        {
            ControlExtends.EnsureNotDisposed(this);
            if (this._MessageRouter == null)
            {
                ControlExtends.EnsureNotDisposing(this);
                // The delegate is bound to base.WndProc, which C# calls non-virtually. The router
                // therefore reaches the default handling without re-entering this class's WndProc
                // override, which would otherwise send the message back into the router.
                this._MessageRouter = new MessageRouter(new WndProcDelegate(base.WndProc));
            }
        }

        /// <summary>
        /// Creates the style on first use and throws once the control is disposed.
        /// </summary>
        private void EnsureStyle()
        {
            ControlExtends.EnsureNotDisposed(this);
            if (this._Style == null)
            {
                this._Style = new MetroStyle(this);
            }
        }

        /// <summary>
        /// Returns a rectangle at the origin with the control's size. For None, the rectangle is
        /// returned as is. For Border and later portions, it is shrunk by the border thickness, and
        /// portions after Border are also shrunk by Padding.
        /// </summary>
        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            Rectangle result = new Rectangle(Point.Empty, base.Size);
            if (portion != MetroBoundsPortion.None)
            {
                ShapeHelper.Deflate(ref result, this.CurrentBorderThickness);
                // Together the two conditions reduce to portion > Border. Only portions that come
                // after Border in the enum remove the padding as well.
                if (portion != MetroBoundsPortion.Border && portion > MetroBoundsPortion.Border)
                {
                    ShapeHelper.Deflate(ref result, base.Padding);
                }
            }
            return result;
        }

        private void InitializeComponent()
        {
        }

        protected virtual void OnBorderColorChanged(BorderColors value)
        {
            this.Style.OnBorderColorChanged(value);
        }

        protected virtual void OnBorderThicknessChanged(Padding value)
        {
            this.Style.OnBorderThicknessChanged(value);
        }

        /// <summary>
        /// Handlers run only when the UserPaint control style is set. Without that style,
        /// CustomPaint subscribers are never called.
        /// </summary>
        protected virtual void OnCustomPaint(MetroPaintEventArgs e)
        {
            if (base.GetStyle(ControlStyles.UserPaint) && this._CustomPaint != null)
            {
                this._CustomPaint(this, e);
            }
        }

        /// <summary>
        /// Also gated on the UserPaint style, so background handlers are skipped without it.
        /// </summary>
        protected virtual void OnCustomPaintBackground(MetroPaintEventArgs e)
        {
            if (base.GetStyle(ControlStyles.UserPaint) && this._CustomPaintBackground != null)
            {
                this._CustomPaintBackground(this, e);
            }
        }

        protected virtual void OnDisplayFocusChanged()
        {
            this.Style.OnDisplayFocusChanged();
        }

        /// <summary>
        /// A new default matters only when no override is in effect. Then it is the value in
        /// effect, so the style is notified through the same path as BorderThickness.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            if (!this._BorderThickness.ValueOverrided)
            {
                this.OnBorderThicknessChanged(value);
            }
        }

        /// <summary>
        /// Raises PaddingChanged only when the default is the padding in effect, matching the
        /// border thickness rule.
        /// </summary>
        protected virtual void OnMetroPaddingChanged()
        {
            if (!this._Padding.ValueOverrided)
            {
                base.OnPaddingChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// CustomPaint runs first, and if it marks the args handled nothing more is drawn.
        /// Otherwise the background handlers run, and the renderer draws the background only if
        /// those handlers did not mark it handled. base.OnPaint is never called, so the standard
        /// Paint event is not raised from here.
        /// </summary>
        protected sealed override void OnPaint(PaintEventArgs e)
        {
            using (MetroPaintEventArgs metroPaintEventArgs = new MetroPaintEventArgs(e))
            {
                this.OnCustomPaint(metroPaintEventArgs);
                if (!metroPaintEventArgs.Handled)
                {
                    this.OnCustomPaintBackground(metroPaintEventArgs);
                    this.Render(e.Graphics, !metroPaintEventArgs.Handled);
                    metroPaintEventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// Background handlers may take over the whole background. If none marks the args handled,
        /// the renderer paints it.
        /// </summary>
        protected sealed override void OnPaintBackground(PaintEventArgs pevent)
        {
            using (MetroPaintEventArgs metroPaintEventArgs = new MetroPaintEventArgs(pevent))
            {
                this.OnCustomPaintBackground(metroPaintEventArgs);
                if (!metroPaintEventArgs.Handled)
                {
                    this.RenderBackground(pevent.Graphics);
                    metroPaintEventArgs.Handled = true;
                }
            }
        }

        protected void Render(Graphics graphics, bool renderBackground)
        {
            this.Renderer.Render(this, graphics, renderBackground);
        }

        protected void RenderBackground(Graphics graphics)
        {
            this.Renderer.RenderBackground(this, graphics);
        }

        /// <summary>
        /// The control states live in the style, so this creates the style if it does not exist
        /// yet.
        /// </summary>
        protected virtual void SetControlStates(MetroControlStates value, bool add)
        {
            this.Style.SetControlStates(value, add);
        }

        /// <summary>
        /// Which branch runs depends on whether anything has read MessageRouter yet. Before that,
        /// messages go straight to the base grid.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (this._MessageRouter != null)
            {
                this._MessageRouter.RouteMessage(ref m);
                return;
            }
            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Exchange clears the field before the old router is disposed, so later messages
                // fall back to base.WndProc. A using block over null does nothing when no router
                // was ever created.
                using (Interlocked.Exchange<MessageRouter>(ref this._MessageRouter, null))
                {
                }
            }
            base.Dispose(disposing);
        }
    }
}
