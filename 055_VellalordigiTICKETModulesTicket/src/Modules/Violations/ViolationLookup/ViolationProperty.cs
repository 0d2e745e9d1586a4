/*
 * Wraps one input in a transparent panel that shows an impersonated copy of the input element's
 * view and header. The copies keep the originals' relative positions, with a one-pixel margin
 * around them. Value changes on the copy are converted back to the input's value type and raised
 * to the panel's own ValueChanged listeners. Dispose unhooks the copy and disposes it.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;


namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.ViolationLookup {
  internal sealed class ViolationProperty : Panel, IViolationProperty {
    /// <summary>
    /// One-pixel margin placed around the header and input and added to their sizes.
    /// </summary>
    private static readonly Padding _DefaultPadding = new Padding(1);
    private int _InputControlIndex;
    private IInputElement _InputElement;
    private WeakValue<IInputInfo> _WeakInput;
    private EventHandler<ValueChangedFromEventArgs> _ValueChanged;

    private IInputElement BasedOnInputElement { get { return BasedOnInputInfo.Input; } }

    private IInputInfo BasedOnInputInfo { get { return _WeakInput.Value; } }

    public ViolationProperty([NotNull] IInputInfo input) {
      if (input == null)
        throw new ArgumentNullException("input");

      _WeakInput = new WeakValue<IInputInfo>(input);
      InitializeComponent();
    }

    /// <summary>
    /// Lock-free add: read the delegate, build the combined delegate, and swap it in only if no
    /// other thread replaced the field in the meantime. Otherwise the loop retries with the newer
    /// value.
    /// </summary>
    public event EventHandler<ValueChangedFromEventArgs> ValueChanged {
      add {
        EventHandler<ValueChangedFromEventArgs> handler = _ValueChanged;
        EventHandler<ValueChangedFromEventArgs> handler2;

        do {
          handler2 = handler;
          EventHandler<ValueChangedFromEventArgs> handler3 = (EventHandler<ValueChangedFromEventArgs>)Delegate.Combine(handler2, value);
          handler = Interlocked.CompareExchange(ref _ValueChanged, handler3, handler2);
        } while (handler != handler2);
      }

      // Same retry loop as add, but using Delegate.Remove.
      remove {
        EventHandler<ValueChangedFromEventArgs> handler = _ValueChanged;
        EventHandler<ValueChangedFromEventArgs> handler2;

        do {
          handler2 = handler;
          EventHandler<ValueChangedFromEventArgs> handler3 = (EventHandler<ValueChangedFromEventArgs>)Delegate.Remove(handler2, value);
          handler = Interlocked.CompareExchange(ref _ValueChanged, handler3, handler2);
        } while (handler != handler2);
      }
    }

    Control IViolationProperty.Container { get { return this; } }

    public Control Control { get { return Controls[_InputControlIndex]; } }

    public Rectangle InputBounds {
      get { return Control.Bounds; }
      set { Control.Bounds = value; }
    }

    /// <summary>
    /// Throws InvalidOperationException unless the element has an existing view and its
    /// impersonation can create one. With a header present, both rectangles are shifted so their
    /// shared top-left corner lands on the margin. For example, a header at (10,20) sized 50x15 and
    /// a view at (70,18) sized 100x20 give min (10,18), header (1,3,52,17), input (61,1,102,22) and
    /// a panel size of 164x24.
    /// </summary>
    private void InitializeComponent() {
      SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      IInputInfo input = BasedOnInputInfo;
      IInputElement inputElement = BasedOnInputElement;

      Name = input.Name;
      BackColor = Color.Transparent;

      IInputElement impersonationElement = inputElement.Impersonate();
      Control viewControl;

      if (!inputElement.TryGetExistingView(out viewControl))
        throw new InvalidOperationException();

      Rectangle viewBounds = viewControl.Bounds;
      Control headerControl = inputElement.Header;
      Rectangle headerBounds;
      Rectangle inputBounds;
      Rectangle finalViewBounds;
      Point min;

      if (headerControl == null) {
        inputBounds = new Rectangle(
          _DefaultPadding.Left,
          _DefaultPadding.Top,
          _DefaultPadding.Horizontal + viewBounds.Width,
          _DefaultPadding.Vertical + viewBounds.Height
        );
        headerBounds = new Rectangle(_DefaultPadding.Left, _DefaultPadding.Top, 0, 0);
      }
      else {
        headerBounds = headerControl.Bounds;
        min = new Point(Math.Min(headerBounds.X, viewBounds.X), Math.Min(headerBounds.Y, viewBounds.Y));
        headerBounds = new Rectangle(
          _DefaultPadding.Left + headerBounds.X - min.X,
          _DefaultPadding.Top + headerBounds.Y - min.Y,
          _DefaultPadding.Horizontal + headerBounds.Width,
          _DefaultPadding.Vertical + headerBounds.Height
        );

        inputBounds = new Rectangle(
          _DefaultPadding.Left + viewBounds.X - min.X,
          _DefaultPadding.Top + viewBounds.Y - min.Y,
          _DefaultPadding.Horizontal + viewBounds.Width,
          _DefaultPadding.Vertical + viewBounds.Height
        );
      }

      Control inputControl;

      if (!impersonationElement.TryGetOrCreateView(ViewContext.Empty, out inputControl))
        throw new InvalidOperationException();


      inputControl.Bounds = inputBounds;
      Controls.Add(inputControl);

      Control impersonationHeader = impersonationElement.Header;

      if (impersonationHeader != null) {
        impersonationHeader.Bounds = headerBounds;
        Controls.Add(impersonationHeader);
        impersonationHeader.SendToBack();
        _InputControlIndex++;
      }

      impersonationElement.ValueChanged += OnValueChanged;
      _InputElement = impersonationElement;



      Size = new Size(
        Math.Max(headerBounds.Right, inputBounds.Right) + _DefaultPadding.Right,
        Math.Max(headerBounds.Bottom, inputBounds.Bottom) + _DefaultPadding.Bottom
      );
    }

    /// <summary>
    /// Label and CheckBox children take the panel's back color before the base class raises
    /// BackColorChanged.
    /// </summary>
    protected override void OnBackColorChanged(EventArgs e) {
      foreach (Control control in Controls) {
        if (control is Label || control is CheckBox) {
          control.BackColor = BackColor;
        }
      }

      base.OnBackColorChanged(e);
    }

    /// <summary>
    /// The previous value arrives as a string and is converted to the input's ValueType, becoming
    /// null if conversion fails. The new value is read from the input itself rather than from the
    /// event.
    /// </summary>
    private void OnValueChanged(object sender, ValueChangedFromEventArgs<string> e) {
      object exObj;
      object exPre = BasedOnInputInfo.TypeConverter.TryConvertTo(e.PreviousValue, BasedOnInputInfo.ValueType, out exObj) ? exObj : null;
      OnValueChanged(exPre, BasedOnInputInfo.Value);
    }

    private void OnValueChanged(object oldValue, object newValue) {
      // Copied to a local so a concurrent remove cannot null the field between the check and the
      // call.
      EventHandler<ValueChangedFromEventArgs> handler = _ValueChanged;

      if (handler != null) {
        handler(this, new ValueChangedFromEventArgs(newValue, oldValue));
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        // Exchange takes the element only once, so a second Dispose finds null and does nothing.
        // The handler is removed before the using block disposes the element.
        using (IInputElement element = Interlocked.Exchange(ref _InputElement, null)) {
          if (element != null) {
            element.ValueChanged -= OnValueChanged;
          }
        }

        _WeakInput = null;
      }

      base.Dispose(disposing);
    }
  }
}
