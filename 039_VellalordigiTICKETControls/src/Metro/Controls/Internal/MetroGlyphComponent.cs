/*
 * Turns mouse input on a lightweight Metro component into one of four click behaviors chosen by
 * ClickBehavior: a plain click, a selection toggle, an auto-repeating press driven by a WinForms
 * timer, or dragging the component inside its parent's bounds. A left mouse down starts a repeat
 * or drag, and a mouse up, a click, disabling or a relayed non-client mouse leave ends it. Mouse
 * leave and enter pause and resume it. _IsCapturing and _RepeatTimer together tell whether a
 * repeat or drag is running, and SetControlStates reads them to decide whether a request to remove
 * the Press state is honored.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Timer = System.Windows.Forms.Timer;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {
  /// <summary>
  /// Represents a standard, lightweight, glyph-based <see cref="IMetroComponent"/>.
  /// </summary>
  /// <remarks>
  /// This component serves as a base for all button-like components and can also be used as an Non-Client component.
  /// </remarks>
  /// <seealso cref="MetroComponentBase"/>
  /// <seealso cref="IMetroComponent"/>
  /// <seealso cref="IMetroGlyphComponent"/>
  internal class MetroGlyphComponent : MetroComponentBase, IMetroGlyphComponent {
    #region Fields

    /// <summary>
    /// Starting delay in milliseconds between repeats; each tick shortens it and ResumeRepeating
    /// restores it.
    /// </summary>
    private const int DEFAULT_REPEAT_TIMER_INTERVAL = 500;

    private ClickBehaviorType _ClickBehavior;
    private GlyphType _Glyph;
    private Size _GlyphSize;
    private bool _IsCapturing;
    private bool _IsSelected;
    /// <summary>
    /// UTC time of the last IsSelected change; it starts at DateTime.MinValue, so the first toggle
    /// click is never held back by the double-click window in ProcessClick.
    /// </summary>
    private DateTime _LastIsSelectedChangedOn;
    /// <summary>
    /// Non-null while a repeat is running, which is what IsRepeating tests; StartRepeat creates it
    /// and StopRepeat disposes and clears it.
    /// </summary>
    private Timer _RepeatTimer;
    /// <summary>
    /// Mouse position at the press that began a drag; each move measures its delta from here.
    /// </summary>
    private Point _StartDragLocation;
    private int _RenderIndex;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the <see cref="ClickBehaviorType"/> that determines the type of normal processing that
    /// should occur when the user clicks the component.
    /// </summary>
    /// <value>A <see cref="ClickBehaviorType"/> value that determines the behavior when the user clicks the component.
    /// The default value is <see cref="ClickBehaviorType.Normal"/>.
    /// </value>
    /// <exception cref="ArgumentOutOfRangeException">An attempt was made
    ///         to set the <see cref="ClickBehavior"/> to an undefined <see cref="ClickBehaviorType"/> value.
    /// </exception>
    public ClickBehaviorType ClickBehavior {
      get { return _ClickBehavior; }
      set {
        if(_ClickBehavior != value) {
          var oldValue = _ClickBehavior;
          _ClickBehavior = value;
          OnClickBehaviorChanged(oldValue, value);
        }
      }
    }

    /// <summary>
    /// A drag counts only while capture is held, so the Drag behavior alone, without a press, is
    /// not dragging.
    /// </summary>
    protected bool IsDragging { get { return _ClickBehavior == ClickBehaviorType.Drag && _IsCapturing; } }
    protected bool IsRepeating { get { return _RepeatTimer != null; } }

    public bool IsSelected {
      get { return _IsSelected; }
      set {
        if(_IsSelected != value) {
          _IsSelected = value;
          OnIsSelectedChanged();
        }
      }
    }

    /// <summary>
    /// Instances of this class draw with the shared default glyph renderer.
    /// </summary>
    internal override IMetroRenderer Renderer { get { return MetroGlyphComponentRenderer.Default; } }

    public int RenderIndex {
      get { return _RenderIndex; }
      set { _RenderIndex = value; }
    }
    #endregion

    #region Constructors

    public MetroGlyphComponent([NotNull] string rawStyleName, [NotNull] IMetroComponent parent)
      : base(parent) {
      // A null style name is rejected here; the parent-only constructor leaves RawStyleName to the
      // base class.
      if(rawStyleName == null) { throw new ArgumentNullException("rawStyleName"); }

      RawStyleName = rawStyleName;
    }

    public MetroGlyphComponent([NotNull] IMetroComponent parent)
      : base(parent) {
    }

    #endregion

    #region Methods

    public virtual GlyphType Glyph {
      get { return _Glyph; }
      set {
        if(_Glyph != value) {
          _Glyph = value;
          OnGlyphChanged();
        }
      }
    }

    public Size GlyphSize {
      get { return _GlyphSize; }
      set {
        if(_GlyphSize != value) {
          _GlyphSize = value;
          OnGlyphSizeChanged();
        }
      }
    }

    private void LogClick() {
      const string MESSAGE_FORMAT = "[{0}] clicked on [{1}]";
      const string MESSAGE_FORMAT_2 = "[{0}] clicked";

      // Read once into a local so the null test and the formatted message use the same parent.
      var parent = MetroParent;
      if(parent != null) {
        Log.AddNormal(string.Format(MESSAGE_FORMAT, Glyph, parent));
      }
      else {
        Log.AddNormal(string.Format(MESSAGE_FORMAT_2, Glyph));
      }
    }

    /// <summary>
    /// Ends any repeat or drag and applies the toggle before logging and raising the base click.
    /// </summary>
    protected override void OnClick() {
      ProcessClick();
      LogClick();
      base.OnClick();
    }

    /// <summary>
    /// Only checks that the new value is one of the four defined kinds and throws
    /// ArgumentOutOfRangeException for anything else; derived classes can react to the change.
    /// </summary>
    protected virtual void OnClickBehaviorChanged(ClickBehaviorType oldValue, ClickBehaviorType newValue) {
      switch(newValue) {
        case ClickBehaviorType.Normal:
        case ClickBehaviorType.ToggleIsSelected:
        case ClickBehaviorType.Repeater:
        case ClickBehaviorType.Drag:
          break;
        default:
          throw new ArgumentOutOfRangeException("newValue", newValue, null);
      }
    }

    protected virtual void OnDrag(ref int deltaX, ref int deltaY) {
      if(IsDragging) {
      }
    }

    private void OnDragImpl(MouseEventArgs e) {
      if(IsDragging) {
        var location = e.Location;
        if(location != _StartDragLocation) {
          var deltaX = location.X - _StartDragLocation.X;
          var deltaY = location.Y - _StartDragLocation.Y;

          // Non-client components move within the parent's background container, others within its
          // content area; both sizes act as limits measured from zero.
          var availableSize = IsNonClient
            ? (MetroParent.GetBounds(MetroBoundsPortion.BackgroundContainer).Size)
            : MetroParent.GetBounds(MetroBoundsPortion.Content).Size;

          var bounds = Bounds;
          // Clamps each delta so the component stays inside 0..availableSize: with X 10, Right 50
          // and width 100, a deltaX of 70 becomes 50 and one of -15 becomes -10, and a component
          // already at or past an edge gets 0 toward it.
          if(deltaX > 0) {
            deltaX = (bounds.Right < availableSize.Width) ? Math.Min(deltaX, availableSize.Width - bounds.Right) : 0;
          }
          else if(deltaX < 0) {
            deltaX = (bounds.X > 0) ? Math.Max(deltaX, -bounds.X) : 0;
          }

          if(deltaY > 0) {
            deltaY = (bounds.Bottom < availableSize.Height)
              ? Math.Min(deltaY, availableSize.Height - bounds.Bottom)
              : 0;
          }
          else if(deltaY < 0) {
            deltaY = (bounds.Y > 0) ? Math.Max(deltaY, -bounds.Y) : 0;
          }

          // OnDrag may shrink or cancel the clamped deltas; the location moves and repaints only
          // if some movement is left.
          if(deltaX != 0 || deltaY != 0) {
            OnDrag(ref deltaX, ref deltaY);
            if(deltaX != 0 || deltaY != 0) {
              Location = new Point(bounds.X + deltaX, bounds.Y + deltaY);
              Invalidate();
            }
          }
        }
      }
    }

    protected override void OnEnabledChanged() {
      // Disabling ends any repeat or drag and clears the selection before the base class handles
      // the change.
      if(!Enabled) {
        if(IsRepeating) {
          StopRepeat();
        }

        if(IsDragging) {
          StopDrag();
        }

        if(IsSelected) {
          IsSelected = false;
        }
      }

      base.OnEnabledChanged();
    }

    protected virtual void OnGlyphChanged() { }

    protected virtual void OnGlyphSizeChanged() { }

    private void OnIsSelectedChanged() {
      // The timestamp feeds the double-click guard in ProcessClick, and Press mirrors the
      // selection so a selected toggle looks pressed.
      _LastIsSelectedChangedOn = DateTime.UtcNow;
      SetControlStates(MetroControlStates.Press, _IsSelected);
    }

    protected override void OnMouseClick(MouseEventArgs e) {
      // Mouse clicks take the same stop-and-toggle path as OnClick, but without logging.
      ProcessClick();
      base.OnMouseClick(e);
    }

    protected override void OnMouseDown(MouseEventArgs e) {
      if(e.Button == MouseButtons.Left) {
        // Only the left button matters; in Repeater and Drag modes a press while already active
        // ends the action instead of starting another.
        switch(_ClickBehavior) {
          case ClickBehaviorType.Normal:
          case ClickBehaviorType.ToggleIsSelected:
            break;
          case ClickBehaviorType.Repeater:
            if(!IsRepeating) {
              StartRepeat();
            }
            else {
              StopRepeat();
            }
            break;
          case ClickBehaviorType.Drag:
            if(!IsDragging) {
              // Stored before StartDrag so the first move already has its reference point.
              _StartDragLocation = e.Location;
              StartDrag();
            }
            else {
              StopDrag();
            }
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }
      base.OnMouseDown(e);
    }

    protected override void OnMouseEnter() {
      // Re-entering resumes a repeat paused by OnMouseLeave, with its delay reset.
      if(IsRepeating) {
        ResumeRepeating();
      }

      if(IsDragging) {
        ResumeDragging();
      }

      base.OnMouseEnter();
    }

    protected override void OnMouseLeave() {
      // Leaving pauses rather than stops, so capture stays and the action can resume on re-entry.
      if(IsRepeating) {
        PauseRepeat();
      }

      if(IsDragging) {
        PauseDragging();
      }

      base.OnMouseLeave();
    }

    protected override void OnMouseMove(MouseEventArgs e) {
      if(IsDragging) {
        OnDragImpl(e);
      }

      base.OnMouseMove(e);
    }

    protected override void OnMouseUp(MouseEventArgs e) {
      // Releasing the left button ends whichever action is running.
      if(e.Button == MouseButtons.Left) {
        if(IsRepeating) {
          StopRepeat();
        }

        if(IsDragging) {
          StopDrag();
        }
      }

      base.OnMouseUp(e);
    }

    protected override void OnRelayNcMouseLeave() {
      // While capture is held, losing the mouse through the non-client area is treated as a
      // release; the built event carries Win32's current buttons and last cursor point, so
      // OnMouseUp ends the action only when it reports the left button.
      if(_IsCapturing) { //Dragging or repeating
        var pt = Win32.LastCursorPoint;
        var args = new MouseEventArgs(Win32.MouseButtons, 0, pt.X, pt.Y, 0);
        OnMouseUp(args);
      }

      base.OnRelayNcMouseLeave();
    }

    protected virtual void OnRepeat() {
      // Calls the base click directly, bypassing this class's OnClick, so a tick neither runs
      // ProcessClick, which would stop the repeat, nor logs.
      base.OnClick();
    }

    private void OnRepeatTimerTick(object source, EventArgs args) {
      // A tick arriving without capture stops the repeat instead of firing.
      if(_IsCapturing) {
        var timer = _RepeatTimer;
        if(timer != null) {
          // The timer is off while OnRepeat runs, then the interval shrinks to 70% with a floor of
          // 1 ms, for example 500, 350, 245, 171, so holding the button speeds up the repeats.
          timer.Enabled = false;
          OnRepeat();
          timer.Interval = Math.Max(1, (int) (timer.Interval * 0.7f));
          timer.Enabled = true;
        }
      }
      else {
        StopRepeat();
      }
    }

    private void PauseDragging() {
      if(IsDragging) {
        // Suspends move handling and drops the pressed look while the pointer is outside; capture
        // and _IsCapturing stay set.
        SetPausedMouseEventTypes(MouseEventTypes.Move, true);
        SetControlStates(MetroControlStates.Press, false);
      }
    }

    private void PauseRepeat() {
      var timer = _RepeatTimer;
      if(timer != null) {
        // Only disables the timer; it keeps its shortened interval until ResumeRepeating resets
        // it.
        timer.Enabled = false;
        SetControlStates(MetroControlStates.Press, false);
      }
    }

    private void ProcessClick() {
      if(IsRepeating) {
        StopRepeat();
      }

      if(IsDragging) {
        StopDrag();
      }

      // A toggle happens only once at least the system double-click time has passed since the last
      // change, so with 500 ms a click 300 ms after a toggle is ignored and the second click of a
      // double click does not undo the first.
      if(_ClickBehavior == ClickBehaviorType.ToggleIsSelected) {
        if(DateTime.UtcNow.Subtract(_LastIsSelectedChangedOn).TotalMilliseconds >= SystemInformation.DoubleClickTime) {
          IsSelected = !_IsSelected;
        }
      }
    }

    private void ResumeDragging() {
      if(IsDragging) {
        SetControlStates(MetroControlStates.Press, true);
        SetPausedMouseEventTypes(MouseEventTypes.Move, false);
      }
    }

    private void ResumeRepeating() {
      var timer = _RepeatTimer;
      if(timer != null) {
        // Resumes only a paused timer, restarting from the default delay so the speed-up begins
        // again.
        if(!timer.Enabled) {
          SetControlStates(MetroControlStates.Press, true);
          timer.Interval = DEFAULT_REPEAT_TIMER_INTERVAL;
          timer.Enabled = true;
        }
      }
    }

    public override void SetControlStates(MetroControlStates value, bool add) {
      // Filters requests to remove Press: a selected toggle keeps it, and in Repeater or Drag mode
      // it is kept while a repeat or drag is active; other flags in value pass through unchanged.
      switch(_ClickBehavior) {
        case ClickBehaviorType.Normal:
          break;
        case ClickBehaviorType.ToggleIsSelected:
          if(!add && (value & MetroControlStates.Press) == MetroControlStates.Press) {
            if(_IsSelected) {
              value = value & ~MetroControlStates.Press;
            }
          }
          break;
        case ClickBehaviorType.Repeater:
        case ClickBehaviorType.Drag:
          if(!add && (IsRepeating || IsDragging) && (value & MetroControlStates.Press) == MetroControlStates.Press) {
            value = value & ~MetroControlStates.Press;
          }
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      base.SetControlStates(value, add);
    }

    protected virtual void StartDrag() {
      // Marks the component pressed and focuses the nearest ancestor that is a WinForms Control
      // before taking capture; with no such ancestor it throws InvalidOperationException.
      SetControlStates(MetroControlStates.Press, true);
      var parent = MetroComponentHelper.GetAncestors(this).OfType<Control>().FirstOrDefault();
      if(parent == null) { throw new InvalidOperationException(); }

      if(!parent.Focused) {
        parent.Focus();
      }

      Capture = true;
      _IsCapturing = true;
    }

    protected virtual void StartRepeat() {
      SetControlStates(MetroControlStates.Press, true);
      var parent = MetroComponentHelper.GetAncestors(this).OfType<Control>().FirstOrDefault();
      if(parent == null) { throw new InvalidOperationException(); }

      if(!parent.Focused) {
        parent.Focus();
      }

      Capture = true;
      _IsCapturing = true;
      // Same setup as StartDrag, plus a new timer at the default delay whose ticks call
      // OnRepeatTimerTick.
      _RepeatTimer = new Timer {Interval = DEFAULT_REPEAT_TIMER_INTERVAL};
      _RepeatTimer.Tick += OnRepeatTimerTick;
      _RepeatTimer.Start();
    }

    protected virtual void StopDrag() {
      SetControlStates(MetroControlStates.Press, false);
      Capture = false;
      _IsCapturing = false;
    }

    protected virtual void StopRepeat() {
      SetControlStates(MetroControlStates.Press, false);

      // The exchange clears the field as it takes the timer, so IsRepeating turns false and a
      // later tick handler reads null; the using block disposes the taken timer.
      using(var timer = Interlocked.Exchange(ref _RepeatTimer, null)) {
        if(timer != null) {
          timer.Tick -= OnRepeatTimerTick;
          timer.Stop();
        }
      }

      Capture = false;
      _IsCapturing = false;
    }
    #endregion
  }
}
