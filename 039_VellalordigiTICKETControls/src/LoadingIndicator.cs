/*
 * Draws a rotating arc that grows and shrinks over a parent control, with one shared indicator per
 * parent. Show and Hide find the parent's indicator in a static concurrent dictionary and call
 * Start or Stop, which count calls on the parent's UI thread: the first Start adds the control to
 * the parent and starts a 100 ms timer, and the last Stop disables the timer and detaches the
 * control. Each tick advances the frame, brings the control to the front and invalidates it.
 * OnPaint copies the parent's pixels under the indicator into a buffer and draws the arc whose
 * angles GetStartAndEnd computes.
 */
#region Using Directives

using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Native;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Drawing.Interpolation;

using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

#endregion

namespace Vellalor.digiTICKET.Controls
{
#region LoadingIndicator Class

  /// <summary>
  /// Simple loading indicator.
  /// </summary>
  public sealed class LoadingIndicator : 
    Control {
#region Instance Fields

    /// <summary>
    /// The arc length moves between MIN_ANGLE and MAX_ANGLE degrees within a cycle, and
    /// ROTATE_COUNT full turns of travel are spread over the cycle's frames; with the default 30
    /// frames each step moves 360*2.5/30 = 30 degrees.
    /// </summary>
    private const int MAX_ANGLE = 300;
    private const int MIN_ANGLE = 30;
    private const int MIN_INDICATOR_SIZE = 16;
    private const float ROTATE_COUNT = 2.5F;
    private System.Windows.Forms.Timer _AnimationTimer;
    /// <summary>
    /// Number of outstanding Show calls for this indicator's parent; only the change from zero to
    /// one and back to zero adds or removes the control.
    /// </summary>
    private int _Count;
    private int _CurrentFrame;
    private Pen _DrawingPen;
    private EasingFunc _EasingFunc;
    private int _FrameCount;
    private int _IndicatorSize = 48;
    /// <summary>
    /// Angle where the current cycle begins; the last frame writes its arc end here so consecutive
    /// cycles join up.
    /// </summary>
    private float _Offset;
    /// <summary>
    /// Cached parent, swapped with Interlocked in OnParentChanged so the SizeChanged handler can be
    /// moved from the old parent to the new one.
    /// </summary>
    private Control _Parent;
    private int _State;  // 0 = none, 1 = painting
    private float _Thickness = 5.0F;

#endregion

#region Public Properties

public TimeSpan AnimationInterval {
get { return Interval; }
set { Interval = value; }
}

public override Color BackColor {
get {
return base.BackColor;
}
// The assigned value is ignored and the colour stays transparent, so OnPaint's alpha test chooses
// the indicator square as its drawing area.
set {
base.BackColor = Color.Transparent;
}
}

protected override CreateParams CreateParams {
get {
var cp = base.CreateParams;
// Together with the Opaque style set in the constructor, WinForms paints no background for this
// control; OnPaint supplies the parent's pixels itself.
cp.ExStyle |= (int)WS_EX.TRANSPARENT;
return cp;
}
}

public int FrameCount {
get { return _FrameCount;  }
set {
// FrameCount must stay above zero, because OnTick takes the frame modulo this value and would
// throw on zero.
if (_FrameCount != value) {
_FrameCount = value;
OnFrameCountChanged();
}
}
}

private Rectangle IndicatorBounds {
get {
Size size = Size;
// Centres a square one pixel wider and taller than IndicatorSize; e.g. a 200x100 control with size
// 48 gives (76, 26, 49, 49).
return new Rectangle(
(int)((size.Width - _IndicatorSize)/2f),
(int)((size.Height - _IndicatorSize)/2f),
_IndicatorSize + 1,
_IndicatorSize + 1);
}
}

public int IndicatorSize {
get { return _IndicatorSize; }
set {
// Values below 16 are ignored without error, as is setting the current value.
if ((value >= MIN_INDICATOR_SIZE) && (_IndicatorSize != value)) {
_IndicatorSize = value;
OnIndicatorSizeChanged();
}
}
}

internal TimeSpan Interval {
get { return TimeSpan.FromMilliseconds(_AnimationTimer.Interval); }
// Truncates to whole milliseconds, e.g. 33.7 ms becomes 33; the timer exists only after the first
// Start.
set { _AnimationTimer.Interval = (int)value.TotalMilliseconds; }
}

public float Thickness {
get { return _Thickness; }
set {
_Thickness = value;
OnThicknessChanged();
}
}

#endregion

#region Constructors

  private LoadingIndicator() {

SetStyle(
ControlStyles.SupportsTransparentBackColor | ControlStyles.Opaque,
true);

base.BackColor = Color.Transparent;
// Setting ForeColor runs OnForeColorChanged, which creates the pen that OnPaint draws with.
ForeColor = Color.FromArgb(180, Color.Blue);
// A cycle starts at 30 frames, reusing MIN_ANGLE's value.
_FrameCount = MIN_ANGLE;
_EasingFunc = Interpolate.GetEasingFunc(EaseType.EaseInOutQuad);
}

#endregion

#region Instance Methods

    private void EnsureTopmost() 
    {
      Control parent;

      if (TryGetParent(out parent)) {
        // Child index 0 is the front of the parent's z-order, so each tick lifts the indicator
        // above siblings added after it.
        if (0 != parent.Controls.GetChildIndex(this)) {
          parent.Controls.SetChildIndex(this, 0);
        }
      }
    }

protected override void OnForeColorChanged(EventArgs e) {
RecreateDrawingPen();
base.OnForeColorChanged(e);
}

private void OnFrameCountChanged() {
// Keeps the frame in range after a shrink; e.g. frame 25 with FrameCount set to 20 restarts at 0,
// while an equal value is left for OnTick's modulo to wrap.
if (_CurrentFrame > _FrameCount) {
_CurrentFrame = 0;
}
}

protected override void OnHandleCreated(EventArgs e) {
base.OnHandleCreated(e);
}

private void OnIndicatorSizeChanged() {
}

protected override void OnPaint(PaintEventArgs e) {

  // A paint that starts while another is still running skips drawing and only calls base.OnPaint;
  // _State goes back to 0 once drawing ends.
  if (0 == Interlocked.CompareExchange(ref _State, 1, 0)) {

    Rectangle controlBounds = IndicatorBounds;
    Rectangle bounds = (0 != BackColor.A) ? ClientRectangle : controlBounds;

      using(var g = 
        BufferedGraphicsManager.Current.Allocate(
          e.Graphics, 
          bounds)) {
        Graphics graphics = g.Graphics;
        Control parent;

        if(TryGetParent(out parent)) {
          Rectangle parentBounds = 
            TranslateToParentCoordinates(parent.Handle, bounds);

          // The parent is drawn into a bitmap large enough to reach the translated rectangle, and
          // only that region is copied behind the indicator; the BackColor fill then tints it,
          // which has no effect while the colour is transparent.
          using(var bmp = 
            new Bitmap(parentBounds.Right, parentBounds.Bottom)) {
            parent.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
            graphics.DrawImage(bmp, bounds, parentBounds, GraphicsUnit.Pixel);

            using(var brush = new SolidBrush(BackColor)) {
              graphics.FillRectangle(brush, bounds);
            }
          }
        }

        float start, end;
        GetStartAndEnd(_Offset, _CurrentFrame, _FrameCount, _EasingFunc, out start, out end);

        // Frame 0 starts its arc at _Offset, so storing the last frame's end makes the next cycle
        // continue from it.
        if(_CurrentFrame == _FrameCount - 1) {
          _Offset = end;
        }

        Size size = Size;
        // The radius is reduced by half the pen width, rounded up, so the stroke stays inside the
        // square; e.g. size 48 and thickness 5 give 24 - 3 = 21, a 42x42 rectangle centred in the
        // control.
        float halfInner = _IndicatorSize/2f - (float)Math.Ceiling(_DrawingPen.Width/2f);
        var rect = new Rectangle(
          (int)(size.Width/2f - halfInner), 
          (int)(size.Height/2f - halfInner), 
          (int)(halfInner * 2), 
          (int)(halfInner * 2));
        graphics.SmoothingMode = SmoothingMode.AntiAlias;

        graphics.DrawArc(
          _DrawingPen, 
          rect, 
          start, 
          end - start);

        g.Render();
      }

    Interlocked.Exchange(ref _State, 0);
  }

    base.OnPaint(e);
}

protected override void OnParentChanged(EventArgs e) {
Control oldValue = Interlocked.Exchange(ref _Parent, Parent);
OnParentChanged(oldValue, _Parent);
base.OnParentChanged(e);
}

private void OnParentChanged(Control oldValue, Control newValue) {
if (null != oldValue) {
oldValue.SizeChanged -= OnParentSizeChanged;
}
if (null != newValue) {
// The indicator covers the parent's whole client area, so its client coordinates equal the
// parent's, which OnPaint assumes when it translates its bounds.
Bounds = newValue.ClientRectangle;
newValue.SizeChanged += OnParentSizeChanged;
}
}

private void OnParentSizeChanged(object sender, EventArgs e) {
Control parent = (Control)sender;
Bounds = parent.ClientRectangle;
}

private void OnThicknessChanged() {
RecreateDrawingPen();
}

private void OnTick(object sender, EventArgs e) {
// Ticks that arrive before the handle exists, after removal from the parent, or during disposal do
// nothing.
if(IsHandleCreated && (null != Parent) && !Disposing && !IsDisposed) {
_CurrentFrame = (_CurrentFrame + 1) % _FrameCount;
EnsureTopmost();
Invalidate();
}
}

private void RecreateDrawingPen() {
// The swap returns the old pen, which the empty using block disposes; a null old pen is allowed.
using(Interlocked.Exchange(
ref _DrawingPen, 
new Pen(ForeColor, _Thickness))) {
}
_DrawingPen.StartCap = LineCap.Round;
_DrawingPen.EndCap = LineCap.Round;
}

private void Start([NotNull] Control parent) {
if (null == parent) {
throw new ArgumentNullException("parent");
}
this.EnsureNotDisposed();

// Re-enters on the parent's UI thread, so the count and the parent's control collection change
// only there.
if (parent.InvokeRequired) {
parent.Invoke(new Action<Control>(Start), parent);
return;
}

// Only the first of nested Show calls attaches the control and creates and starts a 100 ms timer;
// later calls only count.
if (1 != Interlocked.Increment(ref _Count)) {
return;
}

parent.Controls.Add(this);
_AnimationTimer = new System.Windows.Forms.Timer {Interval = 100};
_AnimationTimer.Tick += OnTick;
_AnimationTimer.Start();
}

private void Stop([NotNull] Control parent) {
if (null == parent) {
throw new ArgumentNullException("parent");
}
this.EnsureNotDisposed();
if (parent.InvokeRequired) {
parent.Invoke(new Action<Control>(Stop), parent);
return;
}
int count = Interlocked.Decrement(ref _Count);
// More Stop calls than Start calls throw here.
if (count < 0) {
throw new InvalidOperationException();
}
if (0 != count) {
return;
}
// The last Hide stops ticking and detaches the control, but the indicator stays in the dictionary
// for the next Show to reuse.
_AnimationTimer.Enabled = false;
Parent.Controls.Remove(this);
}

private bool TryGetParent(out Control result) {
result = _Parent;
return (null != result);
}

#endregion

#region Overriden Methods

protected override void Dispose(bool disposing) {
if (disposing) {
// Timer and pen are swapped to null before release, so a second Dispose finds nothing left to
// free.
using (var timer = Interlocked.Exchange(ref _AnimationTimer, null)) {
if (null != timer) {
timer.Stop();
}
}
using (Interlocked.Exchange(ref _DrawingPen, null)) {
}
}
base.Dispose(disposing);
}

#endregion

#region Static Methods

    private static void GetStartAndEnd(
      float offset,
      int step,
      int stepCount,
      EasingFunc easingFunc,
      out float start,
      out float end) {

      // percent runs from 0 to 1 over the cycle, and val rises to 1 at the midpoint and falls
      // back, before easing; e.g. step 6 of 30 gives percent 0.2 and val 0.4, and step 24 gives
      // 0.8 and 0.4.
      float percent = step/(float)stepCount;
      bool firstHalf = (percent <= 0.5F);
      float val = firstHalf ? 
        percent * 2.0F : 
        2.0F - (percent * 2.0F);
      if(null != easingFunc) {
        val = easingFunc(0.0F, 1.0F, val, 1.0F);
      }

      // For val from 0 to 1 the arc length spans 30 to 300 degrees.
      float angle = MIN_ANGLE + (val * (MAX_ANGLE - MIN_ANGLE));
      float angle2 = angle;
      float difference = 360.0F*ROTATE_COUNT / stepCount;

      // In the first half the tail moves forward by difference each step while the arc grows; e.g.
      // step 6 of 30 starts at offset + 180.
      if (firstHalf) {
        start = offset + (step * difference);
      }
      else  {
        float calcStart, calcEnd;
        // In the second half start is chosen so that end equals the previous step's end plus
        // difference, modulo 360, so the head keeps advancing while the arc shrinks; the recursion
        // steps back one frame at a time into the first half, so its depth grows with stepCount.
        GetStartAndEnd(offset, step - 1, stepCount, easingFunc, out calcStart, out calcEnd);
        start = calcEnd + difference - angle2;
      }
      // Only start is wrapped; end may pass 360, and end - start stays the arc length passed to
      // DrawArc.
      start = start%360.0f;
      end = start + angle2;
    }

  /// <summary>
  /// Hide the loading indicator on the parent control.
  /// </summary>
  /// <param name="parent">The parent control.</param>
  public static void Hide([NotNull] Control parent) {
    if(null == parent) {
      throw new ArgumentNullException("parent");
    }
    LoadingIndicator loadingIndicator;

    // Hide on a parent that never had Show does nothing.
    if (_LoadingIndicators.TryGetValue(parent, out loadingIndicator)) {
      loadingIndicator.Stop(parent);
    }
  }

  private static void SetFormToOpaque(IntPtr hWnd) {
    // Clears the layered and transparent extended styles and sets the layered alpha to 255;
    // SetFormToTransparent sets both styles and alpha 0.
    Win32.SetWindowStyleEx(
      hWnd,
      WS_EX.LAYERED | WS_EX.TRANSPARENT,
      false);

    Win32.SetLayeredWindowAttributes(
      hWnd,
      0,
      255,
      LWA.ALPHA); // use bAlpha
  }

  private static void SetFormToTransparent(IntPtr hWnd) {
    Win32.SetWindowStyleEx(
      hWnd,
      WS_EX.LAYERED | WS_EX.TRANSPARENT,
      true);

    Win32.SetLayeredWindowAttributes(
      hWnd,
      0,
      0,
      LWA.ALPHA); // use bAlpha
  }

  /// <summary>
  /// Show a loading indicator on the parent control.
  /// </summary>
  /// <param name="parent">The parent control.</param>
  /// <exception cref="ArgumentNullException">Thrown when <paramref name="parent"/> is <c>null</c>.</exception>
  public static void Show([NotNull] Control parent) {
    if(null == parent) {
      throw new ArgumentNullException("parent");
    }
    
    // GetOrAdd creates one indicator per parent and hooks the parent's Disposed event, so the pair
    // is removed and the indicator disposed along with the parent; Start runs on every Show.
    _LoadingIndicators.GetOrAdd(
      parent,
      x => {
        x.Disposed += OnIndicatorParentDisposed;
        return new LoadingIndicator();
      }).Start(parent);
  }

  private static void OnIndicatorParentDisposed(object sender, EventArgs e) {
    var parent = (Control)sender;
    parent.Disposed -= OnIndicatorParentDisposed;
    LoadingIndicator loadingIndicator;
    if (_LoadingIndicators.TryRemove(parent, out loadingIndicator)) {
      loadingIndicator.Dispose();
    }
  }

  #endregion

#region Private Methods

    private static Rectangle TranslateToParentCoordinates(
      IntPtr parenthWnd,
      Rectangle value) {
    
      // The parent's window origin, mapped into its client coordinates, gives the non-client
      // offset; e.g. an origin that lands at client (-8,-31) moves the rectangle by (+8,+31) so it
      // lines up with the bitmap of the parent.
      Point point = Win32.GetWindowRect(parenthWnd).Location;
      Point point2 = Win32.MapWindowPoints(IntPtr.Zero, parenthWnd, point);
      value.Offset(-point2.X, -point2.Y);
      return value;
    }
#endregion
#region Static Fields

private static System.Collections.Concurrent.ConcurrentDictionary<Control, LoadingIndicator> 
_LoadingIndicators = new ConcurrentDictionary<Control, LoadingIndicator>();
#endregion
}
#endregion
}
