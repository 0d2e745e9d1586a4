using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.Windows.Forms {
  public class UserControlCF : UserControl {
    /// <summary>
    /// Holds the visibility last set through this class's Visible and starts as true; the getter
    /// reports this flag rather than base.Visible.
    /// </summary>
    private bool _Visible = true;
    public new event EventHandler BackColorChanged;
    public new event EventHandler ForeColorChanged;
    public new event EventHandler FontChanged;
    public new event EventHandler VisibleChanged;
    /// <summary>
    /// Overridden rather than hidden, so a set through any Control reference lands here; the new
    /// BackColorChanged fires only when the colour really changes.
    /// </summary>
    public override Color BackColor {
      get {
        return base.BackColor;
      }
      set {
        if (base.BackColor == value)
          return;
        base.BackColor = value;
        this.OnBackColorChanged(EventArgs.Empty);
      }
    }
    public override Color ForeColor {
      get {
        return base.ForeColor;
      }
      set {
        if (base.ForeColor == value)
          return;
        base.ForeColor = value;
        this.OnForeColorChanged(EventArgs.Empty);
      }
    }
    public override Font Font {
      get {
        return base.Font;
      }
      set {
        if (base.Font == value)
          return;
        base.Font = value;
        this.OnFontChanged(EventArgs.Empty);
      }
    }
    /// <summary>
    /// Hidden with new rather than overridden, so a set through a Control reference reaches only
    /// base.Visible and leaves _Visible and the new VisibleChanged untouched.
    /// </summary>
    public new bool Visible {
      get {
        return this._Visible;
      }
      set {
        // base.Visible is assigned on every set, even when _Visible already matches, so the window
        // follows each call; only the event depends on a change.
        base.Visible = value;
        if (this._Visible == value)
          return;
        this._Visible = value;
        this.OnVisibleChanged(EventArgs.Empty);
      }
    }
    /// <summary>
    /// A new virtual method takes a separate slot from Control.OnBackColorChanged, so the
    /// framework's setter never calls this one, and subscribers get exactly one notification per
    /// change from the setter above.
    /// </summary>
    protected new virtual void OnBackColorChanged(EventArgs e) {
      if (this.BackColorChanged == null)
        return;
      this.BackColorChanged(this, e);
    }
    protected new virtual void OnForeColorChanged(EventArgs e) {
      if (this.ForeColorChanged == null)
        return;
      this.ForeColorChanged(this, e);
    }
    protected new virtual void OnFontChanged(EventArgs e) {
      if (this.FontChanged == null)
        return;
      this.FontChanged(this, e);
    }
    protected new virtual void OnVisibleChanged(EventArgs e) {
      if (this.VisibleChanged == null)
        return;
      this.VisibleChanged(this, e);
    }
  }
  /// <summary>
  /// Identifies an input method by CLSID; the name is either passed in or looked up through
  /// Win32.SipGetIMName the first time Name is read.
  /// </summary>
  public sealed class InputMethod : IEquatable<InputMethod> {
    private string _Name;
    public Guid Clsid { get; private set; }
    public string Name {
      get {
        // A null result leaves _Name null, so the next read asks Win32 again.
        if (this._Name == null)
          this._Name = Win32.SipGetIMName(this.Clsid);
        return this._Name;
      }
    }
    internal InputMethod(Guid clsid)
      : this(null, clsid) {
    }
    internal InputMethod(string name, Guid clsid) {
      this._Name = name;
      this.Clsid = clsid;
    }
    /// <summary>
    /// Two instances are equal only when the CLSIDs match and then the names match; reading Name
    /// may call Win32 for either side.
    /// </summary>
    public bool Equals(InputMethod other) {
      if (other != null && other.Clsid == this.Clsid)
        return other.Name == this.Name;
      return false;
    }
    internal static InputMethod FromClsid(Guid clsid) {
      string name = Win32.SipGetIMName(clsid);
      // A null or empty name yields null instead of an instance, so callers get no InputMethod for
      // an unnamed CLSID.
      if (string.IsNullOrEmpty(name))
        return null;
      return new InputMethod(name, clsid);
    }
  }
  public class ComboBoxCF : ComboBox {
    /// <summary>
    /// Starts as Size.Empty, so assigning Size.Empty before any other value does nothing and fires
    /// nothing.
    /// </summary>
    private Size _MinimumSize;
    private Size _MaximumSize;
    private bool _AutoSize;
    private bool _Visible = true;
    private Padding _Margin;
    private Padding _Padding;
    public new event EventHandler FontChanged;
    public new event EventHandler BackColorChanged;
    public new event EventHandler ForeColorChanged;
    public new event EventHandler VisibleChanged;
    public new event EventHandler AutoSizeChanged;
    public new event EventHandler MarginChanged;
    public new event EventHandler PaddingChanged;
    public new virtual Size MinimumSize {
      get {
        return this._MinimumSize;
      }
      set {
        if (this._MinimumSize == value)
          return;
        this._MinimumSize = value;
        // A changed limit only repaints the control; it is never passed on to base.MinimumSize.
        this.OnMinimumSizeChanged();
      }
    }
    public new virtual Size MaximumSize {
      get {
        return this._MaximumSize;
      }
      set {
        if (this._MaximumSize == value)
          return;
        this._MaximumSize = value;
        this.OnMaximumSizeChanged();
      }
    }
    public new virtual bool AutoSize {
      get {
        return this._AutoSize;
      }
      set {
        if (this.AutoSize == value)
          return;
        this._AutoSize = value;
        // The parent is redrawn before AutoSizeChanged fires, so handlers run after the refresh.
        if (base.Parent != null)
          base.Parent.Refresh();
        this.OnAutoSizeChanged(EventArgs.Empty);
      }
    }
    /// <summary>
    /// Reports true in every case, whatever the state of the native handle.
    /// </summary>
    public new bool IsHandleCreated {
      get {
        return true;
      }
    }
    public new bool Visible {
      get {
        return this._Visible;
      }
      set {
        base.Visible = value;
        if (this._Visible == value)
          return;
        this._Visible = value;
        this.OnVisibleChanged(EventArgs.Empty);
      }
    }
    public override Font Font {
      get {
        return base.Font;
      }
      set {
        if (base.Font == value)
          return;
        base.Font = value;
        this.OnFontChanged(EventArgs.Empty);
      }
    }
    public override Color BackColor {
      get {
        return base.BackColor;
      }
      set {
        if (base.BackColor == value)
          return;
        base.BackColor = value;
        this.OnBackColorChanged(EventArgs.Empty);
      }
    }
    public override Color ForeColor {
      get {
        return base.ForeColor;
      }
      set {
        if (base.ForeColor == value)
          return;
        base.ForeColor = value;
        this.OnForeColorChanged(EventArgs.Empty);
      }
    }
    public new Padding Margin {
      get {
        return this._Margin;
      }
      set {
        // The value is compared and stored only here; this class never assigns base.Margin.
        if (this.Margin == value)
          return;
        this._Margin = value;
        this.OnMarginChanged(EventArgs.Empty);
      }
    }
    public new Padding Padding {
      get {
        return this._Padding;
      }
      set {
        if (this.Padding == value)
          return;
        this._Padding = value;
        this.OnPaddingChanged(EventArgs.Empty);
      }
    }
    private void OnMinimumSizeChanged() {
      this.Invalidate();
    }
    private void OnMaximumSizeChanged() {
      this.Invalidate();
    }
    protected new virtual void OnAutoSizeChanged(EventArgs e) {
      if (this.AutoSizeChanged == null)
        return;
      this.AutoSizeChanged(this, e);
    }
    protected new virtual void OnVisibleChanged(EventArgs e) {
      if (this.VisibleChanged == null)
        return;
      this.VisibleChanged(this, e);
    }
    protected new virtual void OnBackColorChanged(EventArgs e) {
      if (this.BackColorChanged == null)
        return;
      this.BackColorChanged(this, e);
    }
    protected new virtual void OnForeColorChanged(EventArgs e) {
      if (this.ForeColorChanged == null)
        return;
      this.ForeColorChanged(this, e);
    }
    protected new virtual void OnFontChanged(EventArgs e) {
      if (this.FontChanged == null)
        return;
      this.FontChanged(this, e);
    }
    public new void OnMarginChanged(EventArgs e) {
      // The handler is copied to a local first, so a handler removed on another thread between the
      // null check and the call cannot turn the call into a null invoke.
      EventHandler eventHandler = this.MarginChanged;
      if (eventHandler == null)
        return;
      eventHandler(this, e);
    }
    public new void OnPaddingChanged(EventArgs e) {
      EventHandler eventHandler = this.PaddingChanged;
      if (eventHandler == null)
        return;
      eventHandler(this, e);
    }
  }
}
