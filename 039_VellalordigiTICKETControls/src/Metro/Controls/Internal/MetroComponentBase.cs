/*
 * Abstract base for windowless Metro components that live inside a parent IMetroComponent and get
 * mouse input by filtering window messages. Filtered messages go to a client or non-client relay
 * handler, chosen by IsNonClient. The handler finds the target through TryGetRelay and returns
 * event data, which InvokeMouseEvent raises and marks as handled. Relayed events are checked
 * against the paused-event masks and Enabled before they raise public events and update control
 * states on Style. Bounds sit in fields, and _BoundsSet records which parts were assigned; any
 * unset part is filled in on first read from DefaultLocation or DefaultSize. Invalidation is
 * converted to parent coordinates and forwarded to the parent or to its non-client area.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {
/// <summary>
/// The class implements both the client and non-client relay interfaces, so one instance can be the
/// relay target whether it sits in a window's client area or in its frame.
/// </summary>
internal abstract class MetroComponentBase : IMessageFilter, IMouseMessageRelayResolver<IRelayMouse>, IMouseMessageRelayResolver<IRelayNcMouse>, IStaticMessageHandler, IMouseMessageRelayer, INcMouseMessageRelayer, IMessageRelayer, IRelayKeyboard, IMetroChildStyle, IMetroRawStyleName, IRelayMouse, IRelayNcMouse, IMetroComponent, IComponent, IDisposable, IMetroPosition, IMetroRendered, IRelayThemeChanged {

	/// <summary>
	/// Supplies painting and sizing: DefaultSize, GetPreferredSize, Render and RenderBackground all
	/// delegate to this renderer.
	/// </summary>
	internal abstract IMetroRenderer Renderer {
		get;
	}

	/// <summary>
	/// The value is computed once by MetroComponentHelper and cached. Reading it after disposal
	/// throws ObjectDisposedException, and reading it for the first time during disposal throws
	/// InvalidOperationException.
	/// </summary>
	protected bool IsNonClient {
		get {
			EnsureIsNonClientKnown();

			return _IsNonClient;
		}
	}

	/// <summary>
	/// Picks the message ids the static handler listens for: the non-client list when the component
	/// is non-client, else the client list. Evaluating it triggers the IsNonClient lookup.
	/// </summary>
	protected virtual IReadOnlyList<int> MessageIds => IsNonClient ? NcMouseMessageRelayHandler.MessageIds : MouseMessageRelayHandler.MessageIds;

	/// <summary>
	/// Union of both id lists, client ids first, for code that must watch every mouse message
	/// regardless of placement.
	/// </summary>
	protected static readonly IReadOnlyList<int> MouseMessageIds = MouseMessageRelayHandler.MessageIds.Concat(NcMouseMessageRelayHandler.MessageIds).AsReadOnlyList();

	/// <summary>
	/// The parent is held through a weak reference, so this component does not keep it alive;
	/// MetroParent turns null once the parent is collected. InitializeComponent creates Style, so
	/// Style is non-null from construction on.
	/// </summary>
	internal MetroComponentBase([NotNull] IMetroComponent parent) {
		if (parent == null) {
			throw new ArgumentNullException(nameof(parent));
		}

		_WeakParent = new(parent);

		InitializeComponent();
	}

	/// <summary>
	/// In design mode the filter returns false without touching the message, so the message passes
	/// on unchanged.
	/// </summary>
	bool IMessageFilter.PreFilterMessage(ref Message m) {
		var result = false;

		if (!MetroComponentExtends.DesignMode) {
			result = PreFilterMessage(ref m);
		}

		return result;
	}

	/// <summary>
	/// Both explicit resolvers forward to virtual overloads, so subclasses can override hit-testing
	/// for client and non-client input separately.
	/// </summary>
	bool IMouseMessageRelayResolver<IRelayMouse>.TryGetRelay(ref Message m, Point point, out IRelayMouse relay, out Point relayPoint) => TryGetRelay(ref m, point, out relay, out relayPoint);
	bool IMouseMessageRelayResolver<IRelayNcMouse>.TryGetRelay(ref Message m, Point point, out IRelayNcMouse relay, out Point relayPoint) => TryGetRelay(ref m, point, out relay, out relayPoint);
	IReadOnlyList<int> IStaticMessageHandler.MessageIds => MessageIds;

	/// <summary>
	/// The relay is invoked first. Afterwards, only event data produced by the message being
	/// filtered (same MessageId) and carrying event args is considered. Down, up, wheel, click and
	/// double-click are marked Handled, so PreFilterMessage reports the message as consumed. Enter,
	/// leave, hover, move and None are left unmarked, so those messages keep flowing. Any other
	/// event type throws InvalidOperationException.
	/// </summary>
	internal virtual void InvokeMouseEvent(ref Message m, RelayedMouseEventData<IRelayMouse> relayedEventData) {
		relayedEventData.InvokeRelay();

		if (relayedEventData.MessageId == m.Msg && relayedEventData.EventArgs != null) {
			switch (relayedEventData.EventType) {
				case RelayedMouseEventType.Down:
				case RelayedMouseEventType.Up:
				case RelayedMouseEventType.Wheel:
				case RelayedMouseEventType.Click:
				case RelayedMouseEventType.DoubleClick: {
					relayedEventData.EventArgs.Handled = true;

					break;
				}
				case RelayedMouseEventType.None:
				case RelayedMouseEventType.Enter:
				case RelayedMouseEventType.Leave:
				case RelayedMouseEventType.Hover:
				case RelayedMouseEventType.Move: {
					break;
				}
				default: {
					throw new InvalidOperationException();
				}
			}
		}
	}

	/// <summary>
	/// Non-client counterpart of the overload above, with the same handled rules per event type.
	/// </summary>
	internal virtual void InvokeMouseEvent(ref Message m, RelayedMouseEventData<IRelayNcMouse> relayedEventData) {
		relayedEventData.InvokeRelay();

		if (relayedEventData.MessageId == m.Msg && relayedEventData.EventArgs != null) {
			switch (relayedEventData.EventType) {
				case RelayedMouseEventType.Down:
				case RelayedMouseEventType.Up:
				case RelayedMouseEventType.Wheel:
				case RelayedMouseEventType.Click:
				case RelayedMouseEventType.DoubleClick: {
					relayedEventData.EventArgs.Handled = true;

					break;
				}
				case RelayedMouseEventType.None:
				case RelayedMouseEventType.Enter:
				case RelayedMouseEventType.Leave:
				case RelayedMouseEventType.Hover:
				case RelayedMouseEventType.Move: {
					break;
				}
				default: {
					throw new InvalidOperationException();
				}
			}
		}
	}

	/// <summary>
	/// The relay handler for the current placement is created lazily on the first filtered message.
	/// The result is true if any produced event args end up Handled. For example, a message
	/// yielding one Down event returns true; a message yielding only a Move returns false.
	/// </summary>
	protected virtual bool PreFilterMessage(ref Message m) {
		var result = false;

		if (IsNonClient) {
			if (_NcMouseMessageRelayHandler == null) {
				_NcMouseMessageRelayHandler = new(this);
			}

			if (_NcMouseMessageRelayHandler.TryHandle(ref m, out var eventDatas)) {
				foreach (var eventData in eventDatas) {
					InvokeMouseEvent(ref m, eventData);

					if (eventData.EventArgs != null) {
						// Once any event marks the message handled, the result stays true for the
						// rest of the loop.
						result = eventData.EventArgs.Handled ? true : result;
					}
				}
			}
		}
		else {
			if (_MouseMessageRelayHandler == null) {
				_MouseMessageRelayHandler = new(this);
			}

			if (_MouseMessageRelayHandler.TryHandle(ref m, out var eventDatas)) {
				foreach (var eventData in eventDatas) {
					InvokeMouseEvent(ref m, eventData);

					if (eventData.EventArgs != null) {
						result = eventData.EventArgs.Handled ? true : result;
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// A hidden component never matches. The point arrives in coordinates of the window m.HWnd and
	/// is converted to parent coordinates before the Bounds test. While capturing, the component
	/// matches even when the point is outside. relayPoint is local to the component: bounds
	/// (10,20,100,30) with point (15,25) gives (5,5).
	/// </summary>
	internal virtual bool TryGetRelay(ref Message m, Point point, out IRelayMouse relay, out Point relayPoint) {
		relay = null;
		relayPoint = Point.Empty;

		if (Visible) {
			var bounds = Bounds;

			MetroComponentHelper.WindowToParent(this, m.HWnd, ref point);

			if (_IsCapturing || bounds.Contains(point)) {
				relay = this;
				relayPoint = new(point.X - bounds.X, point.Y - bounds.Y);
			}
		}

		return relay != null;
	}

	/// <summary>
	/// Non-client twin of the hit test above, with the same visibility, capture and coordinate
	/// rules.
	/// </summary>
	internal virtual bool TryGetRelay(ref Message m, Point point, out IRelayNcMouse relay, out Point relayPoint) {
		relay = null;
		relayPoint = Point.Empty;

		if (Visible) {
			var bounds = Bounds;

			MetroComponentHelper.WindowToParent(this, m.HWnd, ref point);

			if (_IsCapturing || bounds.Contains(point)) {
				relay = this;
				relayPoint = new(point.X - bounds.X, point.Y - bounds.Y);
			}
		}

		return relay != null;
	}

	/// <summary>
	/// Keyboard events are raised only through the IRelayKeyboard members below, which the owning
	/// control calls.
	/// </summary>
	public event KeyEventHandler? KeyDown;

	public event KeyPressEventHandler? KeyPress;

	public event KeyEventHandler? KeyUp;

	public event PreviewKeyDownEventHandler? PreviewKeyDown;

	void IRelayKeyboard.OnRelayKeyDown(KeyEventArgs e) => OnKeyDown(e);
	void IRelayKeyboard.OnRelayKeyPress(KeyPressEventArgs e) => OnKeyPress(e);
	void IRelayKeyboard.OnRelayKeyUp(KeyEventArgs e) => OnKeyUp(e);
	/// <summary>
	/// The relayed preview key-down is ignored, so OnPreviewKeyDown is reached only when a subclass
	/// calls it directly.
	/// </summary>
	void IRelayKeyboard.OnRelayPreviewKeyDown(PreviewKeyDownEventArgs e) { }

	protected virtual void OnKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
	protected virtual void OnKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(this, e);
	protected virtual void OnKeyUp(KeyEventArgs e) => KeyUp?.Invoke(this, e);
	protected virtual void OnPreviewKeyDown(PreviewKeyDownEventArgs e) => PreviewKeyDown?.Invoke(this, e);

	/// <summary>
	/// Empty by default; components that draw children override this so the renderer can walk them.
	/// </summary>
	internal virtual IEnumerable<IMetroComponent> ChildRenderers => Enumerable.Empty<IMetroComponent>();

	/// <summary>
	/// Content portion in component-local coordinates, with the origin at (0,0); see GetBounds for
	/// how the insets are applied.
	/// </summary>
	public Rectangle ClientRectangle => GetBounds(MetroBoundsPortion.Content);

	public Size ClientSize {
		get => ClientRectangle.Size;
		// Keeps the gap between outer size and client size. With Size 100x40 and client 96x30 the
		// gaps are 4 and 10, so setting ClientSize 50x20 sets Size to 54x30.
		set {
			var oldSize = ClientSize;
			var oldBounds = Size;
			var widthDiff = oldBounds.Width - oldSize.Width;
			var heightDiff = oldBounds.Height - oldSize.Height;

			SetBoundsCore(0, 0, value.Width + widthDiff, value.Height + heightDiff, BoundsSpecified.Size);
		}
	}

	/// <summary>
	/// The Current* members are what the renderer reads; subclasses can override them to swap in
	/// state-dependent values instead of the stored properties.
	/// </summary>
	internal virtual Color CurrentBackColor => BackColor;

	internal virtual BorderColors CurrentBorderColor => BorderColor;

	internal virtual Padding CurrentBorderThickness => BorderThickness;

	internal virtual Color CurrentForeColor => ForeColor;

	protected virtual Point DefaultLocation => Point.Empty;

	protected virtual Padding DefaultPadding => _Padding.DefaultValue;

	/// <summary>
	/// Consulted only when Width or Height is read before it was ever assigned. The renderer is
	/// asked with Size.Empty as the proposed size.
	/// </summary>
	protected virtual Size DefaultSize => Renderer.GetPreferredSize(this, Size.Empty);

	/// <summary>
	/// True only while Dispose(bool) is running; it is reset to false before Dispose returns.
	/// </summary>
	public bool Disposing { get; private set; }

	internal virtual IEnumerable<IMetroComponent> MetroChildren => Enumerable.Empty<IMetroComponent>();

	internal virtual IEnumerable<IMetroComponent> MetroNcChildren => Enumerable.Empty<IMetroComponent>();

	/// <summary>
	/// Null when there is no parent reference or the weakly held parent has been collected.
	/// </summary>
	internal IMetroComponent? MetroParent => _WeakParent?.IsAlive == true ? _WeakParent.Value : null;

	/// <summary>
	/// Ensures a style exists before returning it; throws ObjectDisposedException after disposal.
	/// </summary>
	internal virtual MetroStyle Style {
		get {
			EnsureStyle();

			return _Style;
		}
	}

	public object? Tag { get; set; }

	bool IMetroChildStyle.TryGetParentStyleName(out string? result) => TryGetParentStyleName(out result);

	#region BackColor

	/// <summary>
	/// Compared with MetroComparerProvider, so assigning an equal color raises no change and causes
	/// no style update.
	/// </summary>
	public virtual Color BackColor {
		get => _BackColor;
		set {
			if (!MetroComparerProvider<Color>.Default.Equals(_BackColor, value)) {
				_BackColor = value;

				OnBackColorChanged();
			}
		}
	}

	#endregion BackColor

	#region BorderColor

	public virtual BorderColors BorderColor {
		get => _BorderColor;
		set {
			if (!MetroComparerProvider<BorderColors>.Default.Equals(_BorderColor, value)) {
				_BorderColor = value;

				OnBorderColorChanged(value);
			}
		}
	}

	#endregion BorderColor

	#region BorderThickness

	/// <summary>
	/// The getter returns the slot's Value, while MetroBorderThickness reads and writes the slot's
	/// DefaultValue. OverridingValue is called before the comparison, so it runs even when the new
	/// value equals the stored override.
	/// </summary>
	public virtual Padding BorderThickness {
		get => _BorderThickness.Value;
		set {
			_BorderThickness.OverridingValue();

			if (_BorderThickness.OverrideValue != value) {
				_BorderThickness.OverrideValue = value;

				OnBorderThicknessChanged(value);
			}
		}
	}

	#endregion BorderThickness

	#region Enabled

	bool _Enabled = true;

	/// <summary>
	/// Effective state is the parent's Enabled AND the own flag; the setter stores only the own
	/// flag. Reading therefore needs a live MetroParent.
	/// </summary>
	public virtual bool Enabled {
		get => MetroParent!.Enabled && _Enabled;
		set {
			if (_Enabled != value) {
				_Enabled = value;

				OnEnabledChanged();
			}
		}
	}

	#endregion Enabled

	/// <summary>
	/// The base component never reports focus; subclasses decide whether they can hold it.
	/// </summary>
	public virtual bool Focused => false;

	#region ForeColor

	public virtual Color ForeColor {
		get => _ForeColor;
		set {
			if (!MetroComparerProvider<Color>.Default.Equals(_ForeColor, value)) {
				_ForeColor = value;

				OnForeColorChanged();
			}
		}
	}

	#endregion ForeColor

	#region IsDisposed

	public bool IsDisposed { get; private set; }

	#endregion IsDisposed

	#region Margin

	/// <summary>
	/// A changed margin only asks the style to refresh; bounds are not touched.
	/// </summary>
	public virtual Padding Margin {
		get => _Margin;
		set {
			if (_Margin != value) {
				_Margin = value;

				OnMarginChanged();
			}
		}
	}

	#endregion Margin

	#region MetroBorderThickness

	/// <summary>
	/// Default layer of the border thickness. A change reaches OnBorderThicknessChanged only while
	/// no override is active (see OnMetroBorderThicknessChanged).
	/// </summary>
	public virtual Padding MetroBorderThickness {
		get => _BorderThickness.DefaultValue;
		set {
			if (_BorderThickness.DefaultValue != value) {
				_BorderThickness.DefaultValue = value;

				OnMetroBorderThicknessChanged(value);
			}
		}
	}

	#endregion MetroBorderThickness

	#region MetroPadding

	/// <summary>
	/// Default layer of the padding, also returned by DefaultPadding. A change raises
	/// OnPaddingChanged only while Padding has not been overridden.
	/// </summary>
	public virtual Padding MetroPadding {
		get => _Padding.DefaultValue;
		set {
			if (_Padding.DefaultValue != value) {
				_Padding.DefaultValue = value;

				OnMetroPaddingChanged();
			}
		}
	}

	#endregion MetroPadding

	IMetroComponent? IMetroComponent.MetroParent => MetroParent;

	#region Padding

	/// <summary>
	/// Override layer of the padding. The base OnPaddingChanged does nothing; subclasses hook
	/// layout into it.
	/// </summary>
	public virtual Padding Padding {
		get => _Padding.Value;
		set {
			_Padding.OverridingValue();

			if (_Padding.OverrideValue != value) {
				_Padding.OverrideValue = value;

				OnPaddingChanged(EventArgs.Empty);
			}
		}
	}

	#endregion Padding

	#region RightToLeft

	public virtual RightToLeft RightToLeft {
		get => _RightToLeft;
		set {
			if (_RightToLeft != value) {
				_RightToLeft = value;

				OnRightToLeftChanged();
			}
		}
	}

	#endregion RightToLeft

	/// <summary>
	/// Explicit interface access also goes through EnsureStyle, so it throws after disposal like
	/// the class property.
	/// </summary>
	MetroStyle IMetroComponent.Style {
		get {
			EnsureStyle();

			return Style;
		}
	}

	#region Visible

	bool _Visible = true;

	/// <summary>
	/// Visible only when the own flag is set and the parent, if any, is visible; with no parent
	/// only the own flag counts. A change raises VisibleChanged and then invalidates.
	/// </summary>
	public virtual bool Visible {
		get => (MetroParent == null || MetroParent.Visible) && _Visible;
		set {
			if (_Visible != value) {
				_Visible = value;

				OnVisibleChanged();
			}
		}
	}

	public event EventHandler? VisibleChanged;

	#endregion Visible

	Rectangle IMetroComponent.GetBounds(MetroBoundsPortion portion) => GetBounds(portion);

	public virtual Size GetPreferredSize(Size proposedSize) => Renderer.GetPreferredSize(this, proposedSize);

	/// <summary>
	/// Skipped while the style's validation is suspended; the skipped request is not queued here.
	/// </summary>
	public void Invalidate() {
		if (!Style.ValidationSuspended) {
			InvalidateCore();
		}
	}

	/// <summary>
	/// Same suspension rule for a partial region; r is in component-local coordinates.
	/// </summary>
	public void Invalidate(Rectangle r) {
		if (!Style.ValidationSuspended) {
			InvalidateCore(r);
		}
	}

	/// <summary>
	/// The coordinate conversions work on the copied argument in place through MetroComponentHelper
	/// and return it.
	/// </summary>
	public Point PointToClient(Point p) {
		MetroComponentHelper.ScreenToClient(this, ref p);

		return p;
	}

	public Point PointToScreen(Point p) {
		MetroComponentHelper.ClientToScreen(this, ref p);

		return p;
	}

	public Rectangle RectangleToClient(Rectangle r) {
		MetroComponentHelper.ScreenToClient(this, ref r);

		return r;
	}

	public Rectangle RectangleToScreen(Rectangle r) {
		MetroComponentHelper.ClientToScreen(this, ref r);

		return r;
	}

	void IMetroComponent.Render(Graphics graphics, bool renderBackground) => Render(graphics, renderBackground);

	void IMetroComponent.RenderBackground(Graphics graphics) => RenderBackground(graphics);

	/// <summary>
	/// Layout suspension is a no-op in the base; subclasses with children override both methods.
	/// </summary>
	public virtual void ResumeLayout() { }

	public virtual void SuspendLayout() { }

	/// <summary>
	/// Reads only Y and Height, filling either from its default if it was never set.
	/// </summary>
	public int Bottom {
		get {
			GetBoundsCore(out _, out var y, out _, out var height, BoundsSpecified.Y | BoundsSpecified.Height);

			return y + height;
		}
	}

	/// <summary>
	/// Reading all four parts may fill unset ones from DefaultLocation or DefaultSize as a side
	/// effect.
	/// </summary>
	public Rectangle Bounds {
		get {
			GetBoundsCore(out var x, out var y, out var width, out var height, BoundsSpecified.All);

			return new(x, y, width, height);
		}
		set {
			SetBoundsCore(value.X, value.Y, value.Width, value.Height, BoundsSpecified.All);
		}
	}

	/// <summary>
	/// The single-part setters pass zeros for the other parts; SetBoundsCore ignores every argument
	/// whose flag is not in parts.
	/// </summary>
	public int Height {
		get {
			GetBoundsCore(out _, out _, out _, out var height, BoundsSpecified.Height);

			return height;
		}
		set {
			SetBoundsCore(0, 0, 0, value, BoundsSpecified.Height);
		}
	}

	public int Left {
		get {
			GetBoundsCore(out var x, out _, out _, out _, BoundsSpecified.X);

			return x;
		}
		set {
			SetBoundsCore(value, 0, 0, 0, BoundsSpecified.X);
		}
	}

	public Point Location {
		get {
			GetBoundsCore(out var x, out var y, out _, out _, BoundsSpecified.Location);

			return new(x, y);
		}
		set {
			SetBoundsCore(value.X, value.Y, 0, 0, BoundsSpecified.Location);
		}
	}

	/// <summary>
	/// Right is x + width, so a component at x 10 with width 100 has Right 110.
	/// </summary>
	public int Right {
		get {
			GetBoundsCore(out var x, out _, out var width, out _, BoundsSpecified.X | BoundsSpecified.Width);

			return x + width;
		}
	}

	public Size Size {
		get {
			GetBoundsCore(out _, out _, out var width, out var height, BoundsSpecified.Size);

			return new(width, height);
		}
		set {
			SetBoundsCore(0, 0, value.Width, value.Height, BoundsSpecified.Size);
		}
	}

	public int Top {
		get {
			GetBoundsCore(out _, out var y, out _, out _, BoundsSpecified.Y);

			return Bounds.Top;
		}
		set {
			SetBoundsCore(0, value, 0, 0, BoundsSpecified.Y);
		}
	}

	public int Width {
		get {
			GetBoundsCore(out _, out _, out var width, out _, BoundsSpecified.Width);

			return width;
		}
		set {
			SetBoundsCore(0, 0, value, 0, BoundsSpecified.Width);
		}
	}

	/// <summary>
	/// An explicit name wins. Otherwise the name is resolved from the runtime type, so setting null
	/// returns to the type-based name.
	/// </summary>
	public string? RawStyleName {
		get => _RawStyleName ?? MetroStyleNameResolver.GetRawStyleName(GetType());
		set => _RawStyleName = value;
	}

	IEnumerable<IMetroComponent> IMetroRendered.ChildRenderers => ChildRenderers;
	Color IMetroRendered.CurrentBackColor => CurrentBackColor;
	BorderColors IMetroRendered.CurrentBorderColor => CurrentBorderColor;
	Padding IMetroRendered.CurrentBorderThickness => CurrentBorderThickness;
	Color IMetroRendered.CurrentForeColor => CurrentForeColor;

	#region DisplayFocus

	public virtual bool DisplayFocus {
		get => _DisplayFocus;
		set {
			if (_DisplayFocus != value) {
				_DisplayFocus = value;

				OnDisplayFocusChanged();
			}
		}
	}

	#endregion DisplayFocus

	#region Private methods

	/// <summary>
	/// The null-conditional makes this a no-op if no style exists; theme invalidation is left to
	/// the style.
	/// </summary>
	public void OnRelayThemeChanged() => _Style?.InvalidateTheme();

	/// <summary>
	/// The disposed check runs on every call. The disposing check runs only before the first
	/// computation, because after that the cached value is returned.
	/// </summary>
	void EnsureIsNonClientKnown() {
		EnsureNotDisposed();

		if (!_IsNonClientKnown) {
			EnsureNotDisposing();

			_IsNonClient = MetroComponentHelper.IsNonClient(this);
			_IsNonClientKnown = true;
		}
	}

	protected void EnsureNotDisposing() {
		if (Disposing) {
			throw new InvalidOperationException($"Object '{GetType().Name}' is in the process of being disposed");
		}
	}

	/// <summary>
	/// For subclasses that need a parent before acting; it throws when there is none or it was
	/// collected.
	/// </summary>
	protected void EnsureParent() {
		if (MetroParent == null) {
			throw new InvalidOperationException("Parent not set");
		}
	}

	/// <summary>
	/// Creates the style if it is missing; the constructor normally creates it already.
	/// </summary>
	void EnsureStyle() {
		EnsureNotDisposed();

		_Style ??= new(this);
	}

	#endregion Private methods

	#region Internal methods

	/// <summary>
	/// Starts from a rectangle at (0,0) with the current Size. Portions above None are inset by
	/// CurrentBorderThickness, and only portions ordered above Padding also remove Padding. So
	/// Borders and Padding give the same rectangle, and Content gives the smaller one.
	/// </summary>
	internal virtual Rectangle GetBounds(MetroBoundsPortion portion) {
		var result = new Rectangle(Point.Empty, Size);

		if (portion > MetroBoundsPortion.None) {
			ShapeHelper.Deflate(ref result, CurrentBorderThickness);

			if (portion > MetroBoundsPortion.Borders) {
				if (portion > MetroBoundsPortion.Padding) {
					ShapeHelper.Deflate(ref result, Padding);
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Reading is lazy and stateful: a part never assigned gets its default on first read and is
	/// then marked in _BoundsSet, so later reads return the stored field. A default is computed
	/// whenever the requested location or size bits differ from the assigned ones, which covers
	/// every case where a requested part is unset; the Debug.Assert calls state that invariant.
	/// </summary>
	protected virtual void GetBoundsCore(out int x, out int y, out int width, out int height, BoundsSpecified parts) {
		x = y = width = height = 0;

		if (parts != BoundsSpecified.None) {
			Point defaultLocation;
			bool isDefaultLocationKnown;

			if ((parts & BoundsSpecified.Location) != 0 && (parts & BoundsSpecified.Location) != (_BoundsSet & BoundsSpecified.Location)) {
				defaultLocation = DefaultLocation;
				isDefaultLocationKnown = true;
			}
			else {
				defaultLocation = Point.Empty;
				isDefaultLocationKnown = false;
			}

			if ((parts & BoundsSpecified.X) == BoundsSpecified.X) {
				if ((_BoundsSet & BoundsSpecified.X) != BoundsSpecified.X) {
					Debug.Assert(isDefaultLocationKnown);

					_X = defaultLocation.X;
					_BoundsSet |= BoundsSpecified.X;
				}

				x = _X;
			}

			if ((parts & BoundsSpecified.Y) == BoundsSpecified.Y) {
				if ((_BoundsSet & BoundsSpecified.Y) != BoundsSpecified.Y) {
					Debug.Assert(isDefaultLocationKnown);

					_Y = defaultLocation.Y;
					_BoundsSet |= BoundsSpecified.Y;
				}

				y = _Y;
			}

			Size defaultSize;
			bool isDefaultSizeKnown;

			if ((parts & BoundsSpecified.Size) != 0 && (parts & BoundsSpecified.Size) != (_BoundsSet & BoundsSpecified.Size)) {
				defaultSize = DefaultSize;
				isDefaultSizeKnown = true;
			}
			else {
				defaultSize = Size.Empty;
				isDefaultSizeKnown = false;
			}

			if ((parts & BoundsSpecified.Width) == BoundsSpecified.Width) {
				if ((_BoundsSet & BoundsSpecified.Width) != BoundsSpecified.Width) {
					Debug.Assert(isDefaultSizeKnown);

					_Width = defaultSize.Width;
					_BoundsSet |= BoundsSpecified.Width;
				}

				width = _Width;
			}

			if ((parts & BoundsSpecified.Height) == BoundsSpecified.Height) {
				if ((_BoundsSet & BoundsSpecified.Height) != BoundsSpecified.Height) {
					Debug.Assert(isDefaultSizeKnown);

					_Height = defaultSize.Height;
					_BoundsSet |= BoundsSpecified.Height;
				}

				height = _Height;
			}
		}
	}

	#endregion Internal methods

	#region Methods

	/// <summary>
	/// Called from the constructor so Style is usable before any property setter runs.
	/// </summary>
	void InitializeComponent() {
		_Style = new(this);
	}

	/// <summary>
	/// Invalidates the border-deflated rectangle of the component.
	/// </summary>
	protected virtual void InvalidateCore() => InvalidateCore(GetBounds(MetroBoundsPortion.Borders));

	/// <summary>
	/// r is converted from local to parent coordinates first. If the parent is a non-client
	/// component with a window handle and a non-empty content area, the part of r outside the
	/// content goes to the non-client area, and the parent is invalidated only if r overlaps the
	/// content. With content (0,0,100,100), r (90,10,20,10) does both; r (110,10,20,10) only the
	/// non-client call.
	/// </summary>
	protected virtual void InvalidateCore(Rectangle r) {
		MetroComponentHelper.ClientToParent(this, ref r);

		var metroParent = MetroParent;
		var invalidateParent = true;

		if (metroParent is IMetroNcComponent && MetroComponentHelper.TryGetHandle(metroParent, out var hWnd)) {
			var content = metroParent.GetBounds(MetroBoundsPortion.Content);

			if (!content.IsEmpty) {
				var intersection = Rectangle.Intersect(content, r);

				if (intersection != r) {
					MetroComponentHelper.InvalidateNc(hWnd, r);
				}

				invalidateParent = !intersection.IsEmpty;
			}
		}

		if (invalidateParent) {
			// Reached whenever the non-client path does not rule it out, so a live parent is
			// required here.
			MetroParent!.Invalidate(r);
		}
	}

	protected virtual void OnBackColorChanged() => Style.OnPropertyChanged();

	protected virtual void OnBorderColorChanged(BorderColors value) => Style.OnBorderColorChanged(value);

	protected virtual void OnBorderThicknessChanged(Padding value) => Style.OnBorderThicknessChanged(value);

	protected virtual void OnBoundsChanged() => Invalidate();

	protected virtual void OnDisplayFocusChanged() => Style.OnDisplayFocusChanged();

	/// <summary>
	/// Disabling first clears Hover and Press so the component does not keep showing them, then
	/// sets Disabled. The own flag is used, not the effective Enabled that also depends on the
	/// parent.
	/// </summary>
	protected virtual void OnEnabledChanged() {
		if (!_Enabled) {
			SetControlStates(MetroControlStates.Hover | MetroControlStates.Press, false);
		}

		SetControlStates(MetroControlStates.Disabled, !_Enabled);
	}

	protected virtual void OnForeColorChanged() => Style.OnPropertyChanged();

	protected virtual void OnLocationChanged() { }

	protected virtual void OnMarginChanged() => Style.OnPropertyChanged();

	/// <summary>
	/// A new default thickness is announced only when no override hides it.
	/// </summary>
	protected virtual void OnMetroBorderThicknessChanged(Padding value) {
		if (!_BorderThickness.ValueOverrided) {
			OnBorderThicknessChanged(value);
		}
	}

	protected virtual void OnMetroPaddingChanged() {
		if (!_Padding.ValueOverrided) {
			OnPaddingChanged(EventArgs.Empty);
		}
	}

	protected virtual void OnPaddingChanged(EventArgs e) { }

	internal virtual void OnParentChanged(IMetroComponent? oldValue, IMetroComponent? newValue) { }

	protected virtual void OnRelayEnabledChanged() { }

	protected virtual void OnRightToLeftChanged() => Style.OnPropertyChanged();

	protected virtual void OnSizeChanged() { }

	/// <summary>
	/// Raises VisibleChanged before invalidating, so handlers see the new value first.
	/// </summary>
	protected virtual void OnVisibleChanged() {
		VisibleChanged?.Invoke(this, EventArgs.Empty);

		Invalidate();
	}

	protected virtual void Render(Graphics graphics, bool renderBackground) => Renderer.Render(this, graphics, renderBackground);

	protected void RenderBackground(Graphics graphics) => Renderer.RenderBackground(this, graphics);

	/// <summary>
	/// Only parts named in the flags are touched. The first assignment of a part just stores it and
	/// marks it in _BoundsSet, with no change notification. Later differing values raise
	/// OnLocationChanged, then OnSizeChanged, then OnBoundsChanged, which invalidates. Example:
	/// setting Size to 50x20 when it was 40x20 raises only size and bounds.
	/// </summary>
	protected virtual void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified parts) {
		var isLocationChanged = false;
		var isSizeChanged = false;

		if (parts != BoundsSpecified.None) {
			if ((parts & BoundsSpecified.X) == BoundsSpecified.X) {
				if ((_BoundsSet & BoundsSpecified.X) != BoundsSpecified.X) {
					_X = x;
					_BoundsSet |= BoundsSpecified.X;
				}
				else if (_X != x) {
					_X = x;

					isLocationChanged = true;
				}
			}

			if ((parts & BoundsSpecified.Y) == BoundsSpecified.Y) {
				if ((_BoundsSet & BoundsSpecified.Y) != BoundsSpecified.Y) {
					_Y = y;
					_BoundsSet |= BoundsSpecified.Y;
				}
				else if (_Y != y) {
					_Y = y;

					isLocationChanged = true;
				}
			}

			if ((parts & BoundsSpecified.Width) == BoundsSpecified.Width) {
				if ((_BoundsSet & BoundsSpecified.Width) != BoundsSpecified.Width) {
					_Width = width;
					_BoundsSet |= BoundsSpecified.Width;
				}
				else if (_Width != width) {
					_Width = width;

					isSizeChanged = true;
				}
			}

			if ((parts & BoundsSpecified.Height) == BoundsSpecified.Height) {
				if ((_BoundsSet & BoundsSpecified.Height) != BoundsSpecified.Height) {
					_Height = height;
					_BoundsSet |= BoundsSpecified.Height;
				}
				else if (_Height != height) {
					_Height = height;

					isSizeChanged = true;
				}
			}

			if (isLocationChanged) {
				OnLocationChanged();
			}

			if (isSizeChanged) {
				OnSizeChanged();
			}

			if (isLocationChanged || isSizeChanged) {
				OnBoundsChanged();
			}
		}
	}

	/// <summary>
	/// Removing Press is suppressed while _CapturingMouseHandlersAdded is 1; CompareExchange with
	/// equal values is an atomic read. The remaining states go to the style.
	/// </summary>
	public virtual void SetControlStates(MetroControlStates value, bool add) {
		if (!add && (value & MetroControlStates.Press) == MetroControlStates.Press && Interlocked.CompareExchange(ref _CapturingMouseHandlersAdded, 1, 1) == 1) {
			value &= ~MetroControlStates.Press;
		}

		Style.SetControlStates(value, add);
	}

	protected void SynchronizeStyle() => Style.Ensure();

	/// <summary>
	/// The interlocked flag blocks nested or concurrent calls, which throw LockRecursionException.
	/// The first ancestor in GetAncestors order that has a window handle wins. The flag is reset in
	/// finally, so an exception during the walk does not leave it set.
	/// </summary>
	protected bool TryGetOwningHandle(out nint result) {
		if (Interlocked.CompareExchange(ref _TryGetOwningHandleSync, 1, 0) != 0) {
			throw new LockRecursionException();
		}

		var found = false;

		try {
			result = 0;

			foreach (var ancestor in MetroComponentHelper.GetAncestors(this)) {
				if (MetroComponentHelper.TryGetHandle(ancestor, out var hWnd)) {
					found = true;
					result = hWnd;

					break;
				}
			}
		}
		finally {
			Interlocked.Exchange(ref _TryGetOwningHandleSync, 0);
		}

		return found;
	}

	/// <summary>
	/// False when there is no live parent or its style name is null or empty.
	/// </summary>
	protected virtual bool TryGetParentStyleName(out string? result) {
		var metroParent = MetroParent;

		result = metroParent?.Style.Name;

		return !string.IsNullOrEmpty(result);
	}

	#endregion Methods

	#region Component

	public ISite? Site { get; set; }

	public event EventHandler? Disposed;

	/// <summary>
	/// The finalizer passes false, so the Disposed event is not raised from the finalizer thread.
	/// </summary>
	~MetroComponentBase() {
		Dispose(false);
	}

	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Disposing is true only for the duration of this call, and the Disposed event fires only on
	/// an explicit Dispose. IsDisposed set here makes EnsureNotDisposed, Style and IsNonClient
	/// throw from then on.
	/// </summary>
	protected virtual void Dispose(bool disposing) {
		Disposing = true;

		if (disposing) {
			OnDisposed();
		}

		IsDisposed = true;
		Disposing = false;
	}

	protected void EnsureNotDisposed() {
		if (IsDisposed) {
			throw new ObjectDisposedException(GetType().Name);
		}
	}

	protected virtual void OnDisposed() => Disposed?.Invoke(this, EventArgs.Empty);

	#endregion Component

	#region Mouse

	public event EventHandler? Click;
	public event EventHandler? DoubleClick;
	public event MouseEventHandler? MouseClick;
	public event MouseEventHandler? MouseDoubleClick;
	public event MouseEventHandler? MouseDown;
	public event EventHandler? MouseEnter;
	public event EventHandler? MouseHover;
	public event EventHandler? MouseLeave;
	public event MouseEventHandler? MouseMove;
	public event MouseEventHandler? MouseUp;
	public event MouseEventHandler? MouseWheel;

	/// <summary>
	/// The getter reports the capture of the first Control among the ancestors, not the own flag.
	/// The setter changes the own flag and propagates it only when the value changes. Both throw if
	/// no Control ancestor exists.
	/// </summary>
	public bool Capture {
		get {
			var parent = MetroComponentHelper.GetAncestors(this).OfType<Control>().FirstOrDefault();

			if (parent == null) {
				throw new InvalidOperationException("Parent control not set");
			}

			return parent.Capture;
		}
		set {
			if (_IsCapturing != value) {
				_IsCapturing = value;

				OnIsCapturingChanged(value);
			}
		}
	}

	/// <summary>
	/// Each relay entry first checks the paused mask for its event type; the OnRelay* method it
	/// calls then checks Enabled.
	/// </summary>
	void IRelayMouse.OnRelayClick() {
		if ((_PausedMouseEventTypes & MouseEventTypes.Click) == 0) {
			OnRelayClick();
		}
	}

	void IRelayMouse.OnRelayDoubleClick() {
		if ((_PausedMouseEventTypes & MouseEventTypes.DoubleClick) == 0) {
			OnRelayDoubleClick();
		}
	}

	void IRelayMouse.OnRelayMouseClick(MouseEventArgs e) {
		if ((_PausedMouseEventTypes & MouseEventTypes.MouseClick) == 0) {
			OnRelayMouseClick(e);
		}
	}

	void IRelayMouse.OnRelayMouseDoubleClick(MouseEventArgs e) {
		if ((_PausedMouseEventTypes & MouseEventTypes.MouseDoubleClick) == 0) {
			OnRelayMouseDoubleClick(e);
		}
	}

	void IRelayMouse.OnRelayMouseDown(MouseEventArgs e) {
		if ((_PausedMouseEventTypes & MouseEventTypes.Down) == 0) {
			OnRelayMouseDown(e);
		}
	}

	void IRelayMouse.OnRelayMouseEnter() {
		if ((_PausedMouseEventTypes & MouseEventTypes.Enter) == 0) {
			OnRelayMouseEnter();
		}
	}

	void IRelayMouse.OnRelayMouseHover() {
		if ((_PausedMouseEventTypes & MouseEventTypes.Hover) == 0) {
			OnRelayMouseHover();
		}
	}

	void IRelayMouse.OnRelayMouseLeave() {
		if ((_PausedMouseEventTypes & MouseEventTypes.Leave) == 0) {
			OnRelayMouseLeave();
		}
	}

	/// <summary>
	/// Move and up are also dropped while _CapturingMouseHandlersAdded is nonzero, read atomically
	/// with CompareExchange.
	/// </summary>
	void IRelayMouse.OnRelayMouseMove(MouseEventArgs e) {
		if ((_PausedMouseEventTypes & MouseEventTypes.Move) == 0) {
			if (Interlocked.CompareExchange(ref _CapturingMouseHandlersAdded, 0, 0) == 0) {
				OnRelayMouseMove(e);
			}
		}
	}

	void IRelayMouse.OnRelayMouseUp(MouseEventArgs e) {
		if ((_PausedMouseEventTypes & MouseEventTypes.Up) == 0) {
			if (Interlocked.CompareExchange(ref _CapturingMouseHandlersAdded, 0, 0) == 0) {
				OnRelayMouseUp(e);
			}
		}
	}

	void IRelayMouse.OnRelayMouseWheel(MouseEventArgs e) {
		if ((_PausedMouseEventTypes & MouseEventTypes.Wheel) == 0) {
			OnRelayMouseWheel(e);
		}
	}

	/// <summary>
	/// Non-client relays use their own paused mask but end in the same OnClick and OnMouse* methods
	/// as client input.
	/// </summary>
	void IRelayNcMouse.OnRelayNcClick() {
		if ((_PausedNcMouseEventTypes & MouseEventTypes.Click) == 0) {
			OnRelayNcClick();
		}
	}

	void IRelayNcMouse.OnRelayNcDoubleClick() {
		if ((_PausedNcMouseEventTypes & MouseEventTypes.DoubleClick) == 0) {
			OnRelayNcDoubleClick();
		}
	}

	void IRelayNcMouse.OnRelayNcMouseClick(MouseEventArgs e) {
		if ((_PausedNcMouseEventTypes & MouseEventTypes.MouseClick) == 0) {
			OnRelayNcMouseClick(e);
		}
	}

	void IRelayNcMouse.OnRelayNcMouseDoubleClick(MouseEventArgs e) {
		if ((_PausedNcMouseEventTypes & MouseEventTypes.MouseDoubleClick) == 0) {
			OnRelayNcMouseDoubleClick(e);
		}
	}

	void IRelayNcMouse.OnRelayNcMouseDown(MouseEventArgs e) {
		if ((_PausedNcMouseEventTypes & MouseEventTypes.Down) == 0) {
			OnRelayNcMouseDown(e);
		}
	}

	void IRelayNcMouse.OnRelayNcMouseEnter() {
		if ((_PausedNcMouseEventTypes & MouseEventTypes.Enter) == 0) {
			OnRelayNcMouseEnter();
		}
	}

	void IRelayNcMouse.OnRelayNcMouseHover() {
		if ((_PausedNcMouseEventTypes & MouseEventTypes.Hover) == 0) {
			OnRelayNcMouseHover();
		}
	}

	void IRelayNcMouse.OnRelayNcMouseLeave() {
		if ((_PausedNcMouseEventTypes & MouseEventTypes.Leave) == 0) {
			OnRelayNcMouseLeave();
		}
	}

	void IRelayNcMouse.OnRelayNcMouseMove(MouseEventArgs e) {
		if ((_PausedNcMouseEventTypes & MouseEventTypes.Move) == 0) {
			OnRelayNcMouseMove(e);
		}
	}

	void IRelayNcMouse.OnRelayNcMouseUp(MouseEventArgs e) {
		if ((_PausedNcMouseEventTypes & MouseEventTypes.Up) == 0) {
			OnRelayNcMouseUp(e);
		}
	}

	protected virtual void OnClick() => Click?.Invoke(this, EventArgs.Empty);

	protected virtual void OnDoubleClick() => DoubleClick?.Invoke(this, EventArgs.Empty);

	/// <summary>
	/// The first Control ancestor must also be an IMetroControl, since its message router is used
	/// for non-client capture. Relay handlers are switched into capture before parent.Capture
	/// becomes true and switched out only after it becomes false. Only handlers already created by
	/// PreFilterMessage are touched. Releasing capture also clears Press.
	/// </summary>
	void OnIsCapturingChanged(bool value) {
		var parent = MetroComponentHelper.GetAncestors(this).OfType<Control>().FirstOrDefault();

		if (parent == null) {
			throw new InvalidOperationException("Parent control not set");
		}

		if (parent is not IMetroControl mP) {
			throw new InvalidOperationException();
		}

		if (value) {
			if (_MouseMessageRelayHandler != null) {
				_MouseMessageRelayHandler.IsCapturing = true;
			}

			if (_NcMouseMessageRelayHandler != null) {
				CaptureNcMouseMessagesHelper.StartCapturing(this, mP.MessageRouter);
			}
		}

		parent.Capture = value;

		if (!value) {
			if (_MouseMessageRelayHandler != null) {
				_MouseMessageRelayHandler.IsCapturing = false;
			}

			if (_NcMouseMessageRelayHandler != null) {
				CaptureNcMouseMessagesHelper.StopCapturing(this, mP.MessageRouter);
			}
		}

		if (!value) {
			SetControlStates(MetroControlStates.Press, false);
		}
	}

	protected virtual void OnMouseClick(MouseEventArgs e) => MouseClick?.Invoke(this, e);

	protected virtual void OnMouseDoubleClick(MouseEventArgs e) => MouseDoubleClick?.Invoke(this, e);

	/// <summary>
	/// Only the left button sets Press; MouseDown is raised for every button.
	/// </summary>
	protected virtual void OnMouseDown(MouseEventArgs e) {
		if (e.Button == MouseButtons.Left) {
			SetControlStates(MetroControlStates.Press, true);
		}

		MouseDown?.Invoke(this, e);
	}

	protected virtual void OnMouseEnter() {
		SetControlStates(MetroControlStates.Hover, true);

		MouseEnter?.Invoke(this, EventArgs.Empty);
	}

	protected virtual void OnMouseHover() => MouseHover?.Invoke(this, EventArgs.Empty);

	/// <summary>
	/// Leaving clears both Hover and Press, so a press dragged outside no longer shows as pressed.
	/// </summary>
	protected virtual void OnMouseLeave() {
		SetControlStates(MetroControlStates.Hover, false);
		SetControlStates(MetroControlStates.Press, false);

		MouseLeave?.Invoke(this, EventArgs.Empty);
	}

	protected virtual void OnMouseMove(MouseEventArgs e) => MouseMove?.Invoke(this, e);

	/// <summary>
	/// Press is cleared before MouseUp handlers run, so they already see the released state.
	/// </summary>
	protected virtual void OnMouseUp(MouseEventArgs e) {
		SetControlStates(MetroControlStates.Press, false);

		MouseUp?.Invoke(this, e);
	}

	protected virtual void OnMouseWheel(MouseEventArgs e) => MouseWheel?.Invoke(this, e);

	/// <summary>
	/// Each OnRelay* method raises nothing while the effective Enabled is false, including when
	/// only the parent is disabled.
	/// </summary>
	protected virtual void OnRelayClick() {
		if (Enabled) {
			OnClick();
		}
	}

	protected virtual void OnRelayDoubleClick() {
		if (Enabled) {
			OnDoubleClick();
		}
	}

	protected virtual void OnRelayMouseClick(MouseEventArgs e) {
		if (Enabled) {
			OnMouseClick(e);
		}
	}

	protected virtual void OnRelayMouseDoubleClick(MouseEventArgs e) {
		if (Enabled) {
			OnMouseDoubleClick(e);
		}
	}

	protected virtual void OnRelayMouseDown(MouseEventArgs e) {
		if (Enabled) {
			OnMouseDown(e);
		}
	}

	protected virtual void OnRelayMouseEnter() {
		if (Enabled) {
			OnMouseEnter();
		}
	}

	protected virtual void OnRelayMouseHover() {
		if (Enabled) {
			OnMouseHover();
		}
	}

	protected virtual void OnRelayMouseLeave() {
		if (Enabled) {
			OnMouseLeave();
		}
	}

	protected virtual void OnRelayMouseMove(MouseEventArgs e) {
		if (Enabled) {
			OnMouseMove(e);
		}
	}

	protected virtual void OnRelayMouseUp(MouseEventArgs e) {
		if (Enabled) {
			OnMouseUp(e);
		}
	}

	protected virtual void OnRelayMouseWheel(MouseEventArgs e) {
		if (Enabled) {
			OnMouseWheel(e);
		}
	}

	/// <summary>
	/// Non-client relays raise the same public events as client ones, so subscribers cannot tell
	/// the two sources apart.
	/// </summary>
	protected virtual void OnRelayNcClick() {
		if (Enabled) {
			OnClick();
		}
	}

	protected virtual void OnRelayNcDoubleClick() {
		if (Enabled) {
			OnDoubleClick();
		}
	}

	protected virtual void OnRelayNcMouseClick(MouseEventArgs e) {
		if (Enabled) {
			OnMouseClick(e);
		}
	}

	protected virtual void OnRelayNcMouseDoubleClick(MouseEventArgs e) {
		if (Enabled) {
			OnMouseDoubleClick(e);
		}
	}

	protected virtual void OnRelayNcMouseDown(MouseEventArgs e) {
		if (Enabled) {
			OnMouseDown(e);
		}
	}

	protected virtual void OnRelayNcMouseEnter() {
		if (Enabled) {
			OnMouseEnter();
		}
	}

	protected virtual void OnRelayNcMouseHover() {
		if (Enabled) {
			OnMouseHover();
		}
	}

	protected virtual void OnRelayNcMouseLeave() {
		if (Enabled) {
			OnMouseLeave();
		}
	}

	protected virtual void OnRelayNcMouseMove(MouseEventArgs e) {
		if (Enabled) {
			OnMouseMove(e);
		}
	}

	protected virtual void OnRelayNcMouseUp(MouseEventArgs e) {
		if (Enabled) {
			OnMouseUp(e);
		}
	}

	/// <summary>
	/// With add true the given types are paused; with add false they are resumed, and other bits
	/// are kept.
	/// </summary>
	protected void SetPausedClientMouseEventTypes(MouseEventTypes value, bool add) {
		if (add) {
			_PausedMouseEventTypes |= value;
		}
		else {
			_PausedMouseEventTypes &= ~value;
		}
	}

	/// <summary>
	/// Applies the same pause change to the client and the non-client masks.
	/// </summary>
	protected void SetPausedMouseEventTypes(MouseEventTypes value, bool add) {
		SetPausedClientMouseEventTypes(value, add);
		SetPausedNcMouseEventTypes(value, add);
	}

	protected void SetPausedNcMouseEventTypes(MouseEventTypes value, bool add) {
		if (add) {
			_PausedNcMouseEventTypes |= value;
		}
		else {
			_PausedNcMouseEventTypes &= ~value;
		}
	}

	#endregion Mouse

	/// <summary>
	/// RedrawWindow flag sets: the container set erases and includes all children; the
	/// non-container set forces an internal paint without erasing. Both also redraw the frame.
	/// </summary>
	internal const RDW CONTAINER_RESUME_LAYOUT_FLAGS = RDW.INVALIDATE | RDW.ERASE | RDW.ALLCHILDREN | RDW.FRAME;
	internal const RDW NON_CONTAINER_RESUME_LAYOUT_FLAGS = RDW.INVALIDATE | RDW.INTERNALPAINT | RDW.NOERASE | RDW.FRAME;

	/// <summary>
	/// Created lazily in PreFilterMessage, one for the component's placement; null means that
	/// handler was not created yet, which OnIsCapturingChanged checks.
	/// </summary>
	MouseMessageRelayHandler? _MouseMessageRelayHandler;
	NcMouseMessageRelayHandler? _NcMouseMessageRelayHandler;
	Color _BackColor;
	BorderColors _BorderColor;
	/// <summary>
	/// Two-layer values: a default (the Metro* properties) plus an optional override
	/// (BorderThickness, Padding).
	/// </summary>
	MetroValueOrDefaultSlim<Padding> _BorderThickness;
	/// <summary>
	/// One bit per bounds part that has been assigned or filled from a default; unset parts are
	/// filled lazily by GetBoundsCore.
	/// </summary>
	BoundsSpecified _BoundsSet;
	bool _DisplayFocus;
	Color _ForeColor;
	int _Height;

	bool _IsNonClient;
	bool _IsNonClientKnown;
	Padding _Margin;
	MetroValueOrDefaultSlim<Padding> _Padding;
	string? _RawStyleName;
	RightToLeft _RightToLeft;
	MetroStyle _Style = null!;
	/// <summary>
	/// Reentrancy flag for TryGetOwningHandle: 1 while a walk is running, else 0.
	/// </summary>
	int _TryGetOwningHandleSync;
	WeakValue<IMetroComponent>? _WeakParent;
	int _Width;
	int _X;
	int _Y;
	/// <summary>
	/// Read atomically; when 1 it suppresses relayed move and up and keeps Press from being
	/// cleared.
	/// </summary>
	int _CapturingMouseHandlersAdded;
	/// <summary>
	/// While true, TryGetRelay matches points outside Bounds as well.
	/// </summary>
	bool _IsCapturing;

	/// <summary>
	/// Mouse event types whose client relays are dropped.
	/// </summary>
	MouseEventTypes _PausedMouseEventTypes;

	/// <summary>
	/// Mouse event types whose non-client relays are dropped.
	/// </summary>
	MouseEventTypes _PausedNcMouseEventTypes;

}

}
