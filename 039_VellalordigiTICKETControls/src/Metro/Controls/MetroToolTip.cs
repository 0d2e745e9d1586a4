/*
 * Draws a WinForms tooltip through the Metro renderer instead of the native painter, and lets it
 * take part in Metro styling and theming. The constructor turns owner drawing on and hooks Popup
 * and Draw. Popup asks the renderer for the tooltip's size, and Draw stores the bounds the native
 * window gives and then has the renderer paint into them. Border and padding each keep a themed
 * default and an optional per-instance override; changes are passed to a lazily created
 * MetroStyle, which cannot be reached once the component is disposed. The Text getter asks the
 * native tooltip window which tool is showing, then looks up that control's caption.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// Owner-drawn ToolTip that also serves as a Metro component. Members that would move, resize,
    /// hide or disable it are fixed values or throw NotSupportedException, because the native
    /// tooltip window decides its own placement.
    /// </summary>
    [ToolboxBitmap(typeof(ToolTip))]
    [MetroStyleName("ToolTip")]
    internal class MetroToolTip : ToolTip, IMetroToolTip, IMetroText, IMetroComponent, IMetroPosition, IMetroRendered, IRelayThemeChanged, IMetroRenderedText
    {
        #region Static Fields

        /// <summary>
        /// Message code sent to the native tooltip window to ask which tool it is showing;
        /// TryGetToolInfo uses it.
        /// </summary>
        private const uint TTM_GETCURRENTTOOLW = 0x043B;

        /// <summary>
        /// Looked up once with NonPublic flags, so it can find only a non-public ToolTip method;
        /// IsHandleCreated calls it on each read.
        /// </summary>
        private readonly static MethodInfo _GetHandleCreatedMethod = typeof(ToolTip).GetMethod("GetHandleCreated", BindingFlags.NonPublic | BindingFlags.Instance);
        /// <summary>
        /// Non-public ToolTip Handle property, read through reflection by the public Handle
        /// property below.
        /// </summary>
        private readonly static PropertyInfo _HandleProperty = typeof(ToolTip).GetProperty("Handle", BindingFlags.Instance | BindingFlags.NonPublic);

        #endregion

        #region Fields

        /// <summary>
        /// Delegate fields behind the custom event accessors. Each is read into a local before it
        /// is raised, so a handler removed at the same moment cannot leave a null to invoke.
        /// </summary>
        private EventHandler _backColorChanged;
        private EventHandler _fontChanged;
        private EventHandler _foreColorChanged;
        private EventHandler _textAlignChanged;
        private EventHandler _textChanged;
        /// <summary>
        /// Border colours kept here and handed to the renderer through
        /// IMetroRendered.CurrentBorderColor.
        /// </summary>
        private BorderColors _BorderColor;
        /// <summary>
        /// Holds a themed default and an optional override. The BorderThickness setter writes the
        /// override and MetroBorderThickness writes the default.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _BorderThickness;
        private bool _DisplayFocus;
        /// <summary>
        /// No initializer, so this stays null until Font is assigned; the renderer reads it through
        /// IMetroRenderedText.CurrentFont.
        /// </summary>
        private Font _Font;
        /// <summary>
        /// Works the same way as _BorderThickness: Padding writes the override and MetroPadding
        /// writes the default.
        /// </summary>
        private MetroValueOrDefaultSlim<Padding> _Padding;
        private RightToLeft _RightToLeft;
        /// <summary>
        /// Created on first use by EnsureStyle. The theme relay only invalidates it once it exists.
        /// </summary>
        private MetroStyle _Style;
        private ContentAlignment _TextAlign;
        private EventHandler _visibleChanged;
        #endregion

        #region Events

        /// <summary>
        /// Lock-free subscription: copy the current delegate, build the new chain, and publish it
        /// with CompareExchange. If another thread changed the field in the meantime,
        /// CompareExchange returns that newer value and the loop tries again from it. The same
        /// pattern is repeated for every event in this class.
        /// </summary>
        public event EventHandler BackColorChanged
        {
            add
            {
                EventHandler handler = this._backColorChanged;
                EventHandler eventHandler;

                do
                {
                    eventHandler = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Combine(eventHandler, value);

                    // Writes updated only if the field still holds eventHandler. The return value
                    // is whatever the field held before, which ends the loop only when nothing
                    // else changed it.
                    handler = System.Threading.Interlocked.CompareExchange(ref this._backColorChanged, updated, eventHandler);

                } while (handler != eventHandler);
            }
            remove
            {
                EventHandler handler = this._backColorChanged;
                EventHandler eventHandler;

                do
                {
                    eventHandler = handler;
                    // Delegate.Remove removes the last matching occurrence. Removing a handler
                    // that was never added leaves the chain as it was.
                    EventHandler updated = (EventHandler)System.Delegate.Remove(eventHandler, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref this._backColorChanged, updated, eventHandler);

                } while (handler != eventHandler);
            }
        }

        public event EventHandler FontChanged
        {
            add
            {
                EventHandler handler = this._fontChanged;
                EventHandler eventHandler;

                do
                {
                    eventHandler = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Combine(eventHandler, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref this._fontChanged, updated, eventHandler);

                } while (handler != eventHandler);
            }
            remove
            {
                EventHandler handler = this._fontChanged;
                EventHandler eventHandler;

                do
                {
                    eventHandler = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Remove(eventHandler, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref this._fontChanged, updated, eventHandler);

                } while (handler != eventHandler);
            }
        }

        public event EventHandler ForeColorChanged
        {
            add
            {
                EventHandler handler = this._foreColorChanged;
                EventHandler eventHandler;

                do
                {
                    eventHandler = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Combine(eventHandler, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref this._foreColorChanged, updated, eventHandler);

                } while (handler != eventHandler);
            }
            remove
            {
                EventHandler handler = this._foreColorChanged;
                EventHandler eventHandler;

                do
                {
                    eventHandler = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Remove(eventHandler, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref this._foreColorChanged, updated, eventHandler);

                } while (handler != eventHandler);
            }
        }

        public event EventHandler TextAlignChanged
        {
            add
            {
                EventHandler handler = this._textAlignChanged;
                EventHandler eventHandler;

                do
                {
                    eventHandler = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Combine(eventHandler, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref this._textAlignChanged, updated, eventHandler);

                } while (handler != eventHandler);
            }
            remove
            {
                EventHandler handler = this._textAlignChanged;
                EventHandler eventHandler;

                do
                {
                    eventHandler = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Remove(eventHandler, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref this._textAlignChanged, updated, eventHandler);

                } while (handler != eventHandler);
            }
        }

        public event EventHandler TextChanged
        {
            add
            {
                EventHandler handler = this._textChanged;
                EventHandler eventHandler;

                do
                {
                    eventHandler = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Combine(eventHandler, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref this._textChanged, updated, eventHandler);

                } while (handler != eventHandler);
            }
            remove
            {
                EventHandler handler = this._textChanged;
                EventHandler eventHandler;

                do
                {
                    eventHandler = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Remove(eventHandler, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref this._textChanged, updated, eventHandler);

                } while (handler != eventHandler);
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Set only in OnDraw from the native draw rectangle. Before the first draw it is
        /// Rectangle.Empty, so Size, Width and the other position getters all return zero.
        /// </summary>
        public Rectangle Bounds { get; private set; }

        /// <summary>
        /// Same value as BorderThickness, so it is the override when one has been set through
        /// BorderThickness. The renderer and GetBounds read the border width here.
        /// </summary>
        private Padding CurrentBorderThickness
        {
            get
            {
                return this.BorderThickness;
            }
        }

        /// <summary>
        /// Returns the themed padding default, the same value MetroPadding returns, whatever
        /// override is in place.
        /// </summary>
        protected virtual Padding DefaultPadding
        {
            get
            {
                return this._Padding.DefaultValue;
            }
        }

        public IntPtr Handle
        {
            get
            {
                // Reflection call into the base class on each read; nothing is cached.
                return (IntPtr)_HandleProperty.GetValue(this, null);
            }
        }

        public bool IsHandleCreated
        {
            get
            {
                return (bool)_GetHandleCreatedMethod.Invoke(this, null);
            }
        }

        /// <summary>
        /// Always true after construction. The setter throws, because drawing must keep going
        /// through OnDraw and the Metro renderer.
        /// </summary>
        [DefaultValue(true)]
        [Browsable(false)]
        public new bool OwnerDraw
        {
            get
            {
                return base.OwnerDraw;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// One shared renderer instance for all MetroToolTip objects; it takes the tooltip as an
        /// argument on each call.
        /// </summary>
        private IMetroRenderer Renderer
        {
            get
            {
                return MetroToolTipRenderer.Default;
            }
        }

        /// <summary>
        /// Reading this creates the style on first use, and throws ObjectDisposedException after
        /// Dispose. Every On…Changed method that forwards to the style inherits that behaviour.
        /// </summary>
        private MetroStyle Style
        {
            get
            {
                this.EnsureStyle();

                return this._Style;
            }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// InitializeComponent fixes OwnerDraw and ShowAlways to true and hooks Draw and Popup.
        /// Without it the renderer would never be called.
        /// </summary>
        public MetroToolTip()
        {
            this.InitializeComponent();
        }

        #endregion
        #region Events

        public event EventHandler VisibleChanged
        {
            add
            {
                EventHandler handler = this._visibleChanged;
                EventHandler eventHandler;

                do
                {
                    eventHandler = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Combine(eventHandler, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref this._visibleChanged, updated, eventHandler);

                } while (handler != eventHandler);
            }
            remove
            {
                EventHandler handler = this._visibleChanged;
                EventHandler eventHandler;

                do
                {
                    eventHandler = handler;
                    EventHandler updated = (EventHandler)System.Delegate.Remove(eventHandler, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref this._visibleChanged, updated, eventHandler);

                } while (handler != eventHandler);
            }
        }

        #endregion
        #region IMetroComponent Members

        public BorderColors BorderColor
        {
            get
            {
                return this._BorderColor;
            }
            set
            {
                // Compares with the shared Metro comparer, so assigning an equal value neither
                // notifies the style nor triggers a repaint.
                if ((!MetroComparerProvider<BorderColors>.Default.Equals(this._BorderColor, value)))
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
                // Marks the override as in use before comparing. From then on,
                // MetroBorderThickness changes stop raising border-thickness notifications,
                // because ValueOverrided is checked there.
                this._BorderThickness.OverridingValue();

                if (this._BorderThickness.OverrideValue != value)
                {
                    this._BorderThickness.OverrideValue = value;

                    this.OnBorderThicknessChanged(value);
                }
            }
        }

        /// <summary>
        /// A tooltip is shown as enabled and never focused. Setting Enabled throws because there is
        /// nothing to disable.
        /// </summary>
        bool IMetroComponent.Enabled
        {
            get
            {
                return true;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        bool IMetroComponent.Focused
        {
            get
            {
                return false;
            }
        }

        public bool IsDisposed { get; private set; }
        #endregion

        /// <summary>
        /// A tooltip has no layout margin, so the getter returns Padding.Empty and the setter
        /// throws.
        /// </summary>
        Padding IMetroComponent.Margin
        {
            get
            {
                return Padding.Empty;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public Padding MetroBorderThickness
        {
            get
            {
                return this._BorderThickness.DefaultValue;
            }
            // Changes only the default. OnMetroBorderThicknessChanged passes it on only while no
            // override has been set through BorderThickness.
            set
            {
                if (this._BorderThickness.DefaultValue != value)
                {
                    this._BorderThickness.DefaultValue = value;

                    this.OnMetroBorderThicknessChanged(value);
                }
            }
        }

        public Padding MetroPadding
        {
            get
            {
                return this._Padding.DefaultValue;
            }
            // Changes the default padding. OnMetroPaddingChanged raises OnPaddingChanged only when
            // ValueOverrided is false.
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
        /// Tooltips are not nested inside a Metro parent, so style lookup has nothing above this
        /// component.
        /// </summary>
        IMetroComponent IMetroComponent.MetroParent
        {
            get
            {
                return null;
            }
        }

        public Padding Padding
        {
            get
            {
                return this._Padding.Value;
            }
            set
            {
                // As with BorderThickness, the first assignment switches the padding to override
                // mode even if the value equals the current default.
                this._Padding.OverridingValue();

                if (this._Padding.OverrideValue != value)
                {
                    this._Padding.OverrideValue = value;

                    this.OnPaddingChanged(EventArgs.Empty);
                }
            }
        }

        public RightToLeft RightToLeft
        {
            get
            {
                return this._RightToLeft;
            }
            set
            {
                // Does not change how the native window lays out. It only tells the style that a
                // property changed.
                if ((this._RightToLeft != value))
                {
                    this._RightToLeft = value;

                    this.OnRightToLeftChanged();
                }
            }
        }

        /// <summary>
        /// Forces style creation, so reading it after disposal throws ObjectDisposedException.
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
        /// Visibility belongs to the native tooltip window, so it reads as always true and the
        /// setter throws.
        /// </summary>
        public bool Visible
        {
            get
            {
                return true;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion)
        {
            return this.GetBounds(portion);
        }

        /// <summary>
        /// Uses the same renderer call as OnPopup, so the size callers measure matches the size the
        /// popup window is given.
        /// </summary>
        public Size GetPreferredSize(Size proposedSize)
        {
            return Renderer.GetPreferredSize(this, proposedSize);
        }

        /// <summary>
        /// Both Invalidate overloads do nothing, because painting happens only when the native
        /// window raises Draw.
        /// </summary>
        void IMetroComponent.Invalidate(Rectangle r)
        {
        }

        void IMetroComponent.Invalidate()
        {
        }

        /// <summary>
        /// The tooltip window's screen position is not tracked here, so no coordinate conversions
        /// are offered.
        /// </summary>
        Point IMetroComponent.PointToClient(Point p)
        {
            throw new NotSupportedException();
        }

        Point IMetroComponent.PointToScreen(Point p)
        {
            throw new NotSupportedException();
        }

        Rectangle IMetroComponent.RectangleToClient(Rectangle r)
        {
            throw new NotSupportedException();
        }

        Rectangle IMetroComponent.RectangleToScreen(Rectangle r)
        {
            throw new NotSupportedException();
        }

        void IMetroComponent.Render(Graphics graphics, bool renderBackground)
        {
            this.Render(graphics, renderBackground);
        }

        void IMetroComponent.RenderBackground(Graphics graphics)
        {
            this.RenderBackground(graphics);
        }

        void IMetroComponent.ResumeLayout()
        {
        }

        /// <summary>
        /// SuspendLayout and ResumeLayout do nothing because the tooltip has no child layout to
        /// pause.
        /// </summary>
        void IMetroComponent.SuspendLayout()
        {
        }

        #region IMetroPosition Members

        /// <summary>
        /// Every IMetroPosition value is worked out from Bounds as set by the latest draw. The
        /// setters throw because the native window chooses where the tooltip appears.
        /// </summary>
        public new int Bottom
        {
            get
            {
                return this.Bounds.Bottom;
            }
        }

        Rectangle IMetroPosition.Bounds
        {
            get
            {
                return this.Bounds;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public new int Height
        {
            get
            {
                return this.Bounds.Height;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public new int Left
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

        public new Point Location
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

        public new int Right
        {
            get
            {
                return this.Bounds.Right;
            }
        }

        public new Size Size
        {
            get
            {
                return this.Bounds.Size;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public new int Top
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

        public new int Width
        {
            get
            {
                return this.Bounds.Width;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion

        #region IMetroRendered Members

        /// <summary>
        /// The tooltip has no child components, so the renderer draws nothing beyond the tooltip
        /// itself.
        /// </summary>
        IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers
        {
            get
            {
                return Enumerable.Empty<IMetroComponent>();
            }
        }

        /// <summary>
        /// Background and text colours come directly from the base ToolTip properties.
        /// </summary>
        Color IMetroRendered.CurrentBackColor
        {
            get
            {
                return base.BackColor;
            }
        }

        BorderColors IMetroRendered.CurrentBorderColor
        {
            get
            {
                return this.BorderColor;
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
                return base.ForeColor;
            }
        }
        #endregion

        public bool DisplayFocus
        {
            get
            {
                return this._DisplayFocus;
            }
            set
            {
                if ((this._DisplayFocus != value))
                {
                    this._DisplayFocus = value;

                    // Only the style is told; no DisplayFocusChanged event is raised.
                    this.OnDisplayFocusChanged();
                }
            }
        }

        #region IMetroRenderedText Members

        Font IMetroRenderedText.CurrentFont
        {
            get
            {
                return this.Font;
            }
        }

        public new Font Font
        {
            get
            {
                return this._Font;
            }
            set
            {
                if ((!MetroComparerProvider<Font>.Default.Equals(this._Font, value)))
                {
                    this._Font = value;

                    this.OnFontChanged();
                }
            }
        }

        /// <summary>
        /// Returns the caption of the tool currently showing. It asks the native window for the
        /// current tool, maps that window handle to a Control, and reads the caption the base class
        /// stored for it. If no handle exists yet or no tool is active, it returns an empty string.
        /// </summary>
        public new string Text
        {
            get
            {
                string text = string.Empty;
                TOOLINFO_TOOLTIP info;

                if (this.IsHandleCreated && TryGetToolInfo(this.Handle, out info))
                {
                    Control control = Control.FromHandle(info.hwnd);
                    text = base.GetToolTip(control);
                }

                return text;
            }
            set
            {
                // Captions are set per control through SetToolTip, so a single Text value cannot
                // be assigned.
                throw new NotSupportedException();
            }
        }

        public ContentAlignment TextAlign
        {
            get
            {
                return this._TextAlign;
            }
            set
            {
                if ((this._TextAlign != value))
                {
                    this._TextAlign = value;

                    this.OnTextAlignChanged();
                }
            }
        }
        #endregion

        #region IToolTip Members

        /// <summary>
        /// The explicit IMetroToolTip members from here down to UseFading pass straight through to
        /// the base ToolTip properties, timing delays included.
        /// </summary>
        bool IMetroToolTip.Active
        {
            get
            {
                return base.Active;
            }
            set
            {
                base.Active = value;
            }
        }

        int IMetroToolTip.AutomaticDelay
        {
            get
            {
                return base.AutomaticDelay;
            }
            set
            {
                base.AutomaticDelay = value;
            }
        }

        int IMetroToolTip.AutoPopDelay
        {
            get
            {
                return base.AutoPopDelay;
            }
            set
            {
                base.AutoPopDelay = value;
            }
        }

        /// <summary>
        /// Balloon style is not supported, because drawing always goes through the Metro renderer.
        /// </summary>
        [Browsable(false)]
        public new bool IsBalloon
        {
            get
            {
                return base.IsBalloon;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        int IMetroToolTip.InitialDelay
        {
            get
            {
                return base.InitialDelay;
            }
            set
            {
                base.InitialDelay = value;
            }
        }

        /// <summary>
        /// Fixed to true in InitializeComponent; the setter throws so that cannot change.
        /// </summary>
        [DefaultValue(true)]
        [Browsable(false)]
        public new bool ShowAlways
        {
            get
            {
                return base.ShowAlways;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        int IMetroToolTip.ReshowDelay
        {
            get
            {
                return base.ReshowDelay;
            }
            set
            {
                base.ReshowDelay = value;
            }
        }

        bool IMetroToolTip.StripAmpersands
        {
            get
            {
                return base.StripAmpersands;
            }
            set
            {
                base.StripAmpersands = value;
            }
        }

        object IMetroToolTip.Tag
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
        /// The icon can be read but not changed. ToolTipTitle, by contrast, can still be set.
        /// </summary>
        [Browsable(false)]
        public new ToolTipIcon ToolTipIcon
        {
            get
            {
                return base.ToolTipIcon;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        [Browsable(false)]
        public new string ToolTipTitle
        {
            get
            {
                return base.ToolTipTitle;
            }
            set
            {
                base.ToolTipTitle = value;
            }
        }

        bool IMetroToolTip.UseAnimation
        {
            get
            {
                return base.UseAnimation;
            }
            set
            {
                base.UseAnimation = value;
            }
        }

        bool IMetroToolTip.UseFading
        {
            get
            {
                return base.UseFading;
            }
            set
            {
                base.UseFading = value;
            }
        }
        /// <summary>
        /// Colour writes go directly to the base ToolTip and raise none of the Metro colour events
        /// declared above.
        /// </summary>
        Color IMetroComponent.BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        Color IMetroComponent.ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }
        #endregion

        #region IRelayThemeChanged Members

        /// <summary>
        /// Invalidates only a style that already exists. If the style has not been created yet, it
        /// will be built from the current theme on first access.
        /// </summary>
        void IRelayThemeChanged.OnRelayThemeChanged()
        {
            if (this._Style != null)
            {
                this._Style.InvalidateTheme();
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Checks for disposal first, so a disposed tooltip never builds a new style.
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
        /// Starts from a rectangle at the origin with the size of the last drawn bounds, then
        /// shrinks it step by step. Any portion above None removes the border, and any portion
        /// above Padding also removes the padding. Example: size 100×40, border 1, padding 4:
        /// Background gives (1,1,98,38), and a portion past Padding gives (5,5,90,30).
        /// </summary>
        internal Rectangle GetBounds(MetroBoundsPortion portion)
        {
            Rectangle rectangle = new Rectangle(Point.Empty, this.Size);

            if (portion > MetroBoundsPortion.None)
            {
                ShapeHelper.Deflate(ref rectangle, this.CurrentBorderThickness);

                // A portion above Background but not above Padding stops here with only the border
                // removed.
                if (portion > MetroBoundsPortion.Background)
                {
                    if (portion > MetroBoundsPortion.Padding)
                    {
                        ShapeHelper.Deflate(ref rectangle, this.Padding);
                    }
                }
            }

            return rectangle;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            base.OwnerDraw = true;
            base.ShowAlways = true;
            this.Draw += new DrawToolTipEventHandler(this.OnDraw);
            this.Popup += new PopupEventHandler(this.OnPopup);
        }
        #endregion

        private void Invalidate()
        {
        }

        protected virtual void OnBackColorChanged()
        {
            EventHandler handler = this._backColorChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The style's change handlers are reached through Style, which throws if the tooltip has
        /// been disposed.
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
        /// Bounds must be stored before rendering, because the renderer reads Size and GetBounds
        /// from this instance during the same call.
        /// </summary>
        protected virtual void OnDraw(object sender, DrawToolTipEventArgs e)
        {
            this.Bounds = e.Bounds;

            Renderer.Render(this, e.Graphics, true);
        }

        protected virtual void OnFontChanged()
        {
            EventHandler handler = this._fontChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnForeColorChanged()
        {
            EventHandler handler = this._foreColorChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A new themed default is hidden while an override is set, so in that case it raises no
        /// change.
        /// </summary>
        protected virtual void OnMetroBorderThicknessChanged(Padding value)
        {
            if (!this._BorderThickness.ValueOverrided)
            {
                this.OnBorderThicknessChanged(value);
            }
        }

        protected virtual void OnMetroPaddingChanged()
        {
            if (!this._Padding.ValueOverrided)
            {
                this.OnPaddingChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only the padding setters and OnMetroPaddingChanged call this; the base does nothing, so
        /// the work is left to subclasses.
        /// </summary>
        protected virtual void OnPaddingChanged(EventArgs e)
        {
        }

        /// <summary>
        /// Runs before the window is shown. Setting ToolTipSize makes the native window match what
        /// the renderer will draw, and nothing is measured when another handler has already
        /// cancelled the popup.
        /// </summary>
        protected virtual void OnPopup(object sender, PopupEventArgs e)
        {
            if (!e.Cancel)
            {
                // Size.Empty is passed as the proposed size, so the renderer picks the size
                // without a width limit from the caller.
                e.ToolTipSize = Renderer.GetPreferredSize(this, Size.Empty);
            }
        }

        protected virtual void OnRightToLeftChanged()
        {
            this.Style.OnPropertyChanged();
        }

        protected virtual void OnTextAlignChanged()
        {
            // Invalidate does nothing, so a new alignment shows up at the next Draw.
            this.Invalidate();

            EventHandler handler = this._textAlignChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnTextChanged()
        {
            EventHandler handler = this._textChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnVisibleChanged()
        {
            EventHandler handler = this._visibleChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Render and RenderBackground pass straight to the shared renderer; IMetroComponent
        /// reaches them through its explicit members.
        /// </summary>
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
            this.Style.SetControlStates(value, add);
        }

        /// <summary>
        /// Sets the caption on the control itself. If that control is an IMetroControl, the same
        /// caption also goes to each direct child, so hovering an inner part shows it too. The
        /// recursion continues into a child's children only when that child is itself an
        /// IMetroControl.
        /// </summary>
        public new void SetToolTip(Control control, string caption)
        {
            base.SetToolTip(control, caption);

            if (control is IMetroControl)
            {
                foreach (Control childControl in control.Controls)
                {
                    this.SetToolTip(childControl, caption);
                }
            }
        }
        /// <summary>
        /// IsDisposed is set after the base cleanup. From then on, EnsureNotDisposed blocks style
        /// creation and every path that goes through Style.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            this.IsDisposed = true;
        }

        protected void EnsureNotDisposed()
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }

        /// <summary>
        /// Fills result with the native tool description of the tool the tooltip window is
        /// currently showing. cbSize must be filled in before sending so the window knows the
        /// structure size. The structure is copied into an unmanaged buffer, the window writes into
        /// that buffer, and the result is copied back only when the call reports success.
        /// </summary>
        private static bool TryGetToolInfo(IntPtr handle, out TOOLINFO_TOOLTIP result)
        {
            result = new TOOLINFO_TOOLTIP()
            {
                cbSize = Marshal.SizeOf(typeof(TOOLINFO_TOOLTIP)),
            };


            // Unmanaged memory sized to the structure. The finally block frees it even when
            // marshalling or SendMessage throws.
            IntPtr ptCaller = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TOOLINFO_TOOLTIP)));

            IntPtr res;

            try
            {
                Marshal.StructureToPtr(result, ptCaller, false);

                res = Win32.SendMessage(handle, TTM_GETCURRENTTOOLW, IntPtr.Zero, ptCaller);

                // Zero means there is no current tool. In that case result keeps only cbSize and
                // the method returns false.
                if (res != IntPtr.Zero)
                {
                    result = (TOOLINFO_TOOLTIP)Marshal.PtrToStructure(ptCaller, typeof(TOOLINFO_TOOLTIP));
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ptCaller);
            }

            return res != IntPtr.Zero;
        }
        #endregion
    }
}
