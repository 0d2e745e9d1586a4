/*
 * A Metro-styled button split into a main face and a down-arrow glyph on its right edge, which
 * shows the attached ContextMenu, or else the ContextMenuStrip, just below the button. The
 * drop-down part is driven by a PushButtonState. Its setter opens the popup when the state enters
 * Pressed and closes it when the state leaves Pressed. Keyboard input, enable changes, menu
 * assignment and popup closing all move that state. The glyph's IsSelected flag tracks whether the
 * popup is shown.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls {
  using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
  using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
  using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
  using System;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Drawing;
  using System.Native;
  using System.Threading;
  using System.Windows.Forms;
  using System.Windows.Forms.VisualStyles;

  /// <summary>
  ///   Represents a button on which a popup menu can be shown, organized in two parts for clicking or popping up and can be
  ///   customized.
  /// </summary>
  [ToolboxBitmap(typeof(Button))]
  [MetroStyleName("SplitButton")]
  [DefaultEvent("Click")]
  internal class MetroSplitButton : MetroButton, IMetroSplitButton, IRelayThemeChanged {
    /// <summary>
    /// Created on first access of DropDownButton and set back to null during disposal. Code that
    /// reads the field directly checks it for null first.
    /// </summary>
    private MetroGlyphComponent _DropDownButton;
    /// <summary>
    /// Always write this through DropDownButtonState, so that the open and close side effects run.
    /// Reads that must not trigger anything use the field.
    /// </summary>
    [Browsable(false)] private PushButtonState _DropDownButtonState;
    /// <summary>
    /// While this is nonzero, SetControlStates drops every call.
    /// </summary>
    private int _IgnoreControlStateChanges;

    private MetroGlyphComponent DropDownButton {
      get {
        EnsureDropDownButton();
        return _DropDownButton;
      }
    }

    /// <summary>
    /// The change handler runs only when the value really differs, so assigning the current state
    /// does not open or close the popup again.
    /// </summary>
    private PushButtonState DropDownButtonState {
      get { return _DropDownButtonState; }
      set {
        if (!(_DropDownButtonState == value)) {
          var oldState = _DropDownButtonState;
          _DropDownButtonState = value;
          OnDropDownButtonStateChanged(oldState, value);
        }
      }
    }

    /// <summary>
    /// The setter calls OpenDropDown or CloseDropDown only when the requested value differs from
    /// the glyph's IsSelected flag.
    /// </summary>
    private bool DroppedDown {
      get { return _DropDownButton.IsSelected; }
      set {
        if (!(_DropDownButton.IsSelected == value)) {
          if (value) OpenDropDown();
          else CloseDropDown();
        }
      }
    }

    /// <summary>
    /// Converts the cursor's screen position to client coordinates and tests it against the glyph's
    /// bounds. This decides between Hot and Normal whenever the popup state is reset.
    /// </summary>
    private bool IsMouseOverDropDown { get { return DropDownButton.Bounds.Contains(PointToClient(Cursor.Position)); } }

    internal override IMetroRenderer Renderer { get { return MetroSplitButtonRenderer.Default; } }

    /// <summary>
    ///   Initializes a new instance of the MetroSplitButton class.
    /// </summary>
    public MetroSplitButton() { InitializeComponent(); }

    /// <summary>
    ///   Gets or sets the shortcut menu associated with the MetroSplitButton.
    /// </summary>
    [DefaultValue(false)]
    public override ContextMenu ContextMenu {
      get { return base.ContextMenu; }
      // The old value is kept so the change handler can unhook its Collapse event and recompute
      // the drop-down state.
      set {
        var oldValue = base.ContextMenu;
        if (!(oldValue == value)) {
          base.ContextMenu = value;
          OnContextMenuChanged(oldValue, value);
        }
      }
    }

    /// <summary>
    ///   Gets or sets the shortcut menu associated with the MetroSplitButton.
    /// </summary>
    public override ContextMenuStrip ContextMenuStrip {
      get { return base.ContextMenuStrip; }
      // Same pattern as ContextMenu, but for the strip's Closing event.
      set {
        var oldValue = base.ContextMenuStrip;
        if (!(oldValue == value)) {
          base.ContextMenuStrip = value;
          OnContextMenuStripChanged(oldValue, value);
        }
      }
    }

    void IRelayThemeChanged.OnRelayThemeChanged() {}

    /// <summary>
    /// A ContextMenu is dismissed by sending WM_CANCELMODE to its window handle, while a strip is
    /// simply hidden. If both are set, only the ContextMenu is acted on.
    /// </summary>
    private void CloseDropDown() {
      if (ContextMenu != null) Win32.SendMessage(ContextMenu.Handle, WM.CANCELMODE, IntPtr.Zero, IntPtr.Zero);
      else if (ContextMenuStrip != null) ContextMenuStrip.Hide();

      if (_DropDownButton != null) _DropDownButton.IsSelected = false;
    }

    /// <summary>
    /// Builds the glyph lazily. Its ToggleIsSelected click behaviour, together with
    /// OnDropDownButtonClick, lets a click on the arrow flip the popup.
    /// </summary>
    private void EnsureDropDownButton() {
      this.EnsureNotDisposed();
      if (_DropDownButton == null) {
        this.EnsureNotDisposing();
        var newValue = new MetroGlyphComponent("*.DropDownButton", this) {
                                                                            Glyph = Rendering.GlyphType.DownArrow,
                                                                            ClickBehavior =
                                                                              ClickBehaviorType.ToggleIsSelected
                                                                          };
        // Copies the button's style statuses and its disabled flag so the new glyph renders
        // consistently with the button.
        newValue.Style.Statuses = Style.Statuses;
        newValue.SetControlStates(MetroControlStates.Disabled, !Enabled);
        _DropDownButton = newValue;
        newValue.Click += OnDropDownButtonClick;
      }
    }

    internal override Rectangle GetBounds(MetroBoundsPortion portion) {
      // With a handle, the window rectangle's size is used, which can differ from Size. For
      // MetroBoundsPortion.None the full rectangle is returned without any deflation.
      var result = new Rectangle(Point.Empty, IsHandleCreated ? Win32.GetWindowRect(Handle).Size : Size);
      if (portion > MetroBoundsPortion.None) {
        ShapeHelper.Deflate(ref result, CurrentBorderThickness);
        if (portion > MetroBoundsPortion.None) {
          // Arrow
          var dropDownButton = DropDownButton;
          if (dropDownButton != null) {
            // The arrow's preferred width plus its horizontal margin. For example, a width of 20
            // with a margin of 4 removes 24 pixels.
            var buttonWidth = dropDownButton.GetPreferredSize(Size.Empty).Width
                              + dropDownButton.Margin.Horizontal;
            ShapeHelper.Deflate(ref result, 0, 0, buttonWidth, 0);
          }

          // Padding is removed only for portions beyond Padding. The Padding portion itself
          // therefore still includes the padding but excludes the border and the arrow.
          if (portion > MetroBoundsPortion.Padding) ShapeHelper.Deflate(ref result, Padding);
        }
      }

      return result;
    }

    /// <summary>
    /// Reading DropDownButton creates the glyph here, before it is handed to MessageRouter.
    /// </summary>
    private void InitializeComponent() { MessageRouter.Add(DropDownButton); }

    /// <summary>
    /// While the drop-down part is Normal or Hot, every key counts as an input key, so Down, Space
    /// and Apps reach the key handlers. Any state outside the five listed ones throws.
    /// </summary>
    protected override bool IsInputKey(Keys keyData) {
      switch (_DropDownButtonState) {
        case PushButtonState.Normal:
        case PushButtonState.Hot:
          return true;

        case PushButtonState.Pressed:
        case PushButtonState.Disabled:
        case PushButtonState.Default:
          return base.IsInputKey(keyData);

        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Removing the menu drops the state to Default only if no ContextMenuStrip remains. Attaching
    /// a menu resets the state to Hot or Normal depending on the cursor.
    /// </summary>
    private void OnContextMenuChanged(ContextMenu oldValue, ContextMenu newValue) {
      var state = _DropDownButtonState;
      if (oldValue != null) {
        oldValue.Collapse -= OnPopupClose;
        if (ContextMenuStrip == null) state = PushButtonState.Default;
      }

      if (newValue != null) {
        newValue.Collapse += OnPopupClose;
        state = IsMouseOverDropDown ? PushButtonState.Hot : PushButtonState.Normal;
      }

      DropDownButtonState = state;
    }

    private void OnContextMenuStripChanged(ContextMenuStrip oldValue, ContextMenuStrip newValue) {
      var state = _DropDownButtonState;
      if (oldValue != null) {
        oldValue.Closing -= OnPopupClose;
        if (ContextMenu == null) state = PushButtonState.Default;
      }

      if (newValue != null) {
        newValue.Closing += OnPopupClose;
        state = IsMouseOverDropDown ? PushButtonState.Hot : PushButtonState.Normal;
      }

      DropDownButtonState = state;
    }

    /// <summary>
    /// Flips the popup through DroppedDown, which reads the glyph's current IsSelected.
    /// </summary>
    private void OnDropDownButtonClick(object sender, EventArgs e) {
      Debug.WriteLine("Click");
      DroppedDown = !DroppedDown;
    }

    /// <summary>
    /// Because the setter filters out equal values, a Pressed-to-Pressed change never reaches here.
    /// That means the popup is never reopened while already open.
    /// </summary>
    private void OnDropDownButtonStateChanged(PushButtonState oldValue, PushButtonState newValue) {
      if (oldValue == PushButtonState.Pressed) CloseDropDown();
      if (newValue == PushButtonState.Pressed) OpenDropDown();

      Invalidate();
    }

    protected override void OnEnabledChanged(EventArgs e) {
      // Disabled takes priority. Otherwise Hot or Normal is chosen from the cursor position, and
      // this is set before the base handler runs.
      DropDownButtonState = Enabled ? IsMouseOverDropDown ? PushButtonState.Hot : PushButtonState.Normal : PushButtonState.Disabled;

      base.OnEnabledChanged(e);
    }

    protected override void OnKeyDown(KeyEventArgs kevent) {
      // Keys are ignored while any mouse button is held. In Normal only Down opens the popup, in
      // Hot Down or Space opens it, and in Pressed Space closes it.
      if (MouseButtons == MouseButtons.None)
        switch (_DropDownButtonState) {
          case PushButtonState.Normal:
            if (kevent.KeyCode.Equals(Keys.Down)) {
              DropDownButtonState = PushButtonState.Pressed;
              kevent.Handled = true;
            }

            break;

          case PushButtonState.Hot:
            if (kevent.KeyCode.Equals(Keys.Down) || kevent.KeyCode.Equals(Keys.Space)) {
              DropDownButtonState = PushButtonState.Pressed;
              kevent.Handled = true;
            }

            break;

          case PushButtonState.Pressed:
            if (kevent.KeyCode.Equals(Keys.Space)) {
              DropDownButtonState = IsMouseOverDropDown ? PushButtonState.Hot : PushButtonState.Normal;
              kevent.Handled = true;
            }

            break;

          case PushButtonState.Disabled:
          case PushButtonState.Default:
            break;

          default:
            throw new ArgumentOutOfRangeException();
        }

      base.OnKeyDown(kevent);
    }

    protected override void OnKeyUp(KeyEventArgs kevent) {
      // The Apps key toggles the popup on key release: Normal or Hot becomes Pressed, and Pressed
      // returns to Hot or Normal.
      if (MouseButtons == MouseButtons.None)
        switch (_DropDownButtonState) {
          case PushButtonState.Normal:
          case PushButtonState.Hot:
            if (kevent.KeyCode.Equals(Keys.Apps)) {
              DropDownButtonState = PushButtonState.Pressed;
              kevent.Handled = true;
            }

            break;

          case PushButtonState.Pressed:
            if (kevent.KeyCode.Equals(Keys.Apps)) {
              DropDownButtonState = IsMouseOverDropDown ? PushButtonState.Hot : PushButtonState.Normal;
              kevent.Handled = true;
            }

            break;

          case PushButtonState.Disabled:
          case PushButtonState.Default:
            break;

          default:
            throw new ArgumentOutOfRangeException();
        }

      base.OnKeyUp(kevent);
    }

    /// <summary>
    /// Subscribed to both Collapse and Closing. Leaving Pressed also calls CloseDropDown through
    /// the state change. Clearing Press stops the main face from staying drawn as pressed.
    /// </summary>
    private void OnPopupClose(object sender, EventArgs e) {
      if (_DropDownButtonState == PushButtonState.Pressed)
        DropDownButtonState = IsMouseOverDropDown ? PushButtonState.Hot : PushButtonState.Normal;

      if (_DropDownButton != null) _DropDownButton.IsSelected = false;

      SetControlStates(MetroControlStates.Press, false);
    }

    private void OpenDropDown() {
      // (0, Height) is the button's bottom-left corner in client coordinates, so the popup opens
      // directly beneath the button.
      var point = new Point(0, Height);
      if (ContextMenu != null) ContextMenu.Show(this, point);
      else if (ContextMenuStrip != null) ContextMenuStrip.Show(this, point, ToolStripDropDownDirection.BelowRight);

      if (_DropDownButton != null) _DropDownButton.IsSelected = true;
    }

    protected override void SetControlStates(MetroControlStates value, bool add) {
      // CompareExchange with equal arguments acts as an atomic read of the flag.
      if (Interlocked.CompareExchange(ref _IgnoreControlStateChanges, 0, 0) == 0) base.SetControlStates(value, add);
    }

    protected override void Dispose(bool disposing) {
      // The field is swapped to null atomically, so later null checks skip the glyph. The Click
      // handler is then unhooked and the glyph is disposed by using, which tolerates null.
      base.Dispose(disposing);
      if (disposing)
        using (var dropDownButton = Interlocked.Exchange(ref _DropDownButton, null)) {
          if (dropDownButton != null) dropDownButton.Click -= OnDropDownButtonClick;
        }
    }
  }
}
