using System;
using System.Native;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms.Layout;

namespace System.Windows.Forms
{
	public class FormCF : Form
	{
		#region event system

		private CancelEventHandler aeg;

		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		public event CancelEventHandler HelpButtonClicked
		{
            add { aeg += value; }
            remove { aeg -= value; }
        }

		private EventHandler aeh;

		public event EventHandler MaximizedBoundsChanged
		{
            add { aeh += value; }
            remove { aeh -= value; }
        }

		private EventHandler aei;

		public event EventHandler MaximumSizeChanged
		{
            add { aei += value; }
            remove { aei -= value; }
        }

		private EventHandler aej;

		public event EventHandler MinimumSizeChanged
		{
            add { aej += value; }
            remove { aej -= value; }
        }

		private FormClosingEventHandler aek;

		public event FormClosingEventHandler FormClosing
		{
			add { aek += value; }
			remove { aek -= value; }
		}

		private FormClosedEventHandler ael;

		public event FormClosedEventHandler FormClosed
		{
			add { ael += value; }
			remove { ael -= value; }
		}

		private EventHandler aem;

		public event EventHandler Shown
		{
			add { aem += value; }
			remove { aem -= value; }
		}

		private EventHandler aen;
		public event EventHandler BackColorChanged
		{
			add { aen += value; }
			remove { aen -= value; }
		}

		private EventHandler aeo;
		public event EventHandler ForeColorChanged
		{
			add { aeo += value; }
			remove { aeo -= value; }
		}

		private EventHandler aep;
		public event EventHandler FontChanged
		{
			add { aep += value; }
			remove { aep -= value; }
		}

		#endregion

		private CloseReason _CloseReason;
		private FormBorderStyle _FormBorderStyle;
		private bool _HelpButton;
		private Rectangle _MaximizedBounds;
		private Size _MaximumSize = Size.Empty;
		private Size _MinimumSize = Size.Empty;
		private Rectangle _RestoreBounds;
		private int _SettingDialogResult;
		private readonly Rectangle _AmbientRestoreBounds = new Rectangle(-1, -1, -1, -1);
		private bool _InScale;

		private FormClosedEventArgs _ClosedEventArgs;

		public FormCF()
		{
			StartPosition = FormStartPosition.WindowsDefaultLocation;
			TransparencyKey = Color.Empty;
			// The base form keeps no border. The border actually drawn comes from this class's
			// FormBorderStyle, which is applied in SetStyles during OnLoad.
			base.FormBorderStyle = FormBorderStyle.None;
		}

		private void SetDialogResultSilent(DialogResult value)
		{
			// Writes the base Form's private result field by reflection, so the value changes
			// without passing through any DialogResult setter. GetField returns null if the field
			// is absent, and the call then throws NullReferenceException.
			typeof(Form).GetField("m_dlgres", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(
				this, value);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			// Enter and Escape act only when no earlier handler took the key and the form has a
			// control box. A set Accept or Cancel control gets a simulated click; otherwise the
			// result is set directly, which closes the form.
			if (!e.Handled && ControlBox)
				switch (e.KeyCode)
				{
					case Keys.Enter:
						if (AcceptButton != null)
							SendClick(this, AcceptButton);
						else
							DialogResult = DialogResult.OK;
						break;

					case Keys.Escape:
						if (CancelButton != null)
							SendClick(this, CancelButton);
						else
							base.DialogResult = DialogResult.Cancel;
						break;
				}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Perform form-specific closing.

			base.OnClosing(e);

			if (!e.Cancel)
			{
                // A close reason of 0 means none was recorded, which is reported as UserClosing.
                // Setting e.Cancel from the new args lets FormClosing handlers veto the close
                // after Closing handlers have run.
                FormClosingEventArgs F = new FormClosingEventArgs(_CloseReason != 0 ? _CloseReason : CloseReason.UserClosing, false);
                OnFormClosing(F);
                e.Cancel = F.Cancel;
			}
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);

			// For modal forms OnFormClosed is raised by ShowDialog once the dialog returns.
			_ClosedEventArgs = new FormClosedEventArgs(_CloseReason != 0 ? _CloseReason : CloseReason.UserClosing);
			// Modal forms keep the args, and ShowDialog raises FormClosed once base.ShowDialog
			// returns. ShowDialog throws if the args are gone, so this field must not be cleared
			// for a modal form.
			if (!Modal)
			{
				OnFormClosed(_ClosedEventArgs);
				_ClosedEventArgs = null;
			}

			// The counter is above zero only while this class's DialogResult setter runs. A close
			// that happens while it is zero, with the result still OK, is turned into Cancel. So
			// only an explicit assignment, including the one the Enter key makes, can end a
			// close with OK.
			if (_SettingDialogResult == 0 && DialogResult == DialogResult.OK)
				SetDialogResultSilent(DialogResult.Cancel);
		}

		protected override void OnLoad(EventArgs e)
		{
			// The form is added to the open list before Load handlers run, so they can see it
			// there. OnFormClosed removes it again.
			ApplicationCF.OpenFormsInternalAdd(this); // Manual OpenForms list management.

			base.OnLoad(e);

			SetStyles();

			// Manual and the two Windows-default positions leave the location untouched. Only the
			// centring modes move the form, and any other value throws.
			switch (StartPosition)
			{
				case FormStartPosition.Manual:
					break;

				case FormStartPosition.WindowsDefaultLocation:
					break;

				case FormStartPosition.WindowsDefaultBounds:
					break;

				case FormStartPosition.CenterScreen:
					CenterToScreen();
					break;

				case FormStartPosition.CenterParent:
					CenterToParent();
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void SetStyles()
		{
			WS oldStyle = WindowStyle;
			var newStyle = (WS)0;
			// Only the border style held in this class is mapped to window styles here. The base
			// border was forced to None in the constructor, and an unknown enum value throws.
			switch (FormBorderStyle)
			{
				case FormBorderStyle.None:
					newStyle |= WS.POPUP;
					break;

				case FormBorderStyle.FixedSingle:
					newStyle |= WS.DLGFRAME | WS.BORDER | WS.POPUP;
					break;

				case FormBorderStyle.Fixed3D:
					newStyle |= WS.DLGFRAME | WS.BORDER | WS.POPUP;
					break;

				case FormBorderStyle.FixedDialog:
					newStyle |= WS.DLGFRAME | WS.BORDER | WS.POPUP;
					break;

				case FormBorderStyle.FixedToolWindow:
					newStyle |= WS.DLGFRAME | WS.BORDER | WS.POPUP;
					break;

				case FormBorderStyle.Sizable:
					newStyle |= WS.SIZEBOX | WS.DLGFRAME | WS.BORDER | WS.POPUP;
					break;

				case FormBorderStyle.SizableToolWindow:
					newStyle |= WS.SIZEBOX | WS.DLGFRAME | WS.BORDER | WS.POPUP;
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}
			if (newStyle != oldStyle)
			{
				// Changing the frame style changes the non-client area, so the client size is read
				// before the change and written back afterwards.
				Size oldClientSize = this.ClientSize;
				WindowStyle = newStyle;
				Size newClientSize = this.ClientSize;
				if (oldClientSize != newClientSize)
					this.ClientSize = oldClientSize;
			}
		}

		/// <summary>
		/// Updates the styles for this window while keeping its client size.
		/// </summary>
		private void UpdateFormStyles()
		{
			// The form's ClientSize isn't kept after a style change.
			// Retain the setting and restore it forcefully.
			Size sz = this.ClientSize;

			UpdateStyles();

			if (!this.ClientSize.Equals(sz))
			{
				this.ClientSize = sz;
			}
		}

		protected new void UpdateStyles()
		{
			UpdateStylesCore();
			OnStyleChanged(EventArgs.Empty);
		}

		private void UpdateStylesCore()
		{
			if (IsHandleCreated)
			{
				var oldStyle = this.WindowStyle;
				var style = this.WindowStyle;
				var oldExStyle = this.WindowExStyle;
				var exStyle = this.WindowExStyle;

				if (Visible)
					style |= WS.VISIBLE;

				if (oldStyle != style)
				{
					WindowStyle = style;
				}

				if (oldExStyle != exStyle)
				{
					WindowExStyle = exStyle;
				}
				// SWP.DRAWFRAME with no move, size or z-order change makes the window apply the
				// new style bits and repaint its frame.
				Win32.SetWindowPos(Handle, HWND.TOP, 0, 0, 0, 0, SWP.DRAWFRAME | SWP.NOACTIVATE | SWP.NOMOVE | SWP.NOSIZE | SWP.NOZORDER);

				Invalidate();
			}
		}
		#region Properties

		/// <summary>
		/// Gets the currently active form for this application.
		/// </summary>
		/// <returns>
		/// A form that represents the currently active form, or null if there is no
		/// active form for the application.
		/// </returns>
		public static new Form ActiveForm
		{
			get
			{
				IntPtr hwnd = Win32.GetForegroundWindow();
				// Matches the foreground window handle against the forms this class tracks. The
				// result is null when the foreground window belongs to none of them.
				return ApplicationCF.OpenForms.Cast<Form>().FirstOrDefault(x => x.Handle == hwnd);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the form
		/// is displayed in the taskbar at run time.
		/// </summary>
		/// <returns>true if the form is displayed in the taskbar at
		/// run time; otherwise, false. The default is false.
		/// </returns>
		public bool ShowInTaskbar
		{
			get { return aer; }
			set { aer = value; }
		}

		private WS_EX WindowExStyle
		{
			get { return Win32.GetWindowStyleEx(Handle); }
			set { Win32.SetWindowStyleEx(Handle, value); }
		}

		private WS WindowStyle
		{
			get { return Win32.GetWindowStyle(Handle); }
			set { Win32.SetWindowStyle(Handle, value); }
		}

		private bool aer;

		/// <summary>
		/// Gets or sets a value indicating whether the form is a modeless
		/// form or a modal form.
		/// </summary>
		/// <returns>true if the form is modal; otherwise, false.</returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Modal => (bool) typeof(Form).GetField("m_fModal", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);

		/// <summary>
		/// Gets
		/// the bounds of the form before it was minimized or maximized.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Drawing.Rectangle" /> that specifies the size and 
		/// location of the form before it was minimized or maximized.
		/// </returns>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle RestoreBounds
		{
			get
			{
				// The all -1 rectangle marks "never recorded", and Bounds is returned in that
				// case. OnResize records bounds only while the state is Normal, so a maximized
				// form reports its last normal bounds.
				if (_RestoreBounds.Equals(_AmbientRestoreBounds))
					return Bounds;
				return _RestoreBounds;
			}
		}

		/// <summary>
		/// When overridden in a derived class, gets a value indicating whether the form is displayed but 
		/// does not gain the focus.
		/// </summary>
		/// <returns>true if the form does not gain the focus; otherwise, false.</returns>
		[Browsable(false)]
		protected virtual bool ShowWithoutActivation => false;

		/// <summary>
		/// Gets or sets the location at which to show the form on startup.
		/// </summary>
		/// <returns>
		/// One of the <see cref="T:System.Windows.Forms.FormStartPosition" /> values.
		/// The default is WindowsDefaultLocation.
		/// </returns>
		[DefaultValue(FormStartPosition.WindowsDefaultLocation)]
		[Localizable(true)]
		public FormStartPosition StartPosition
		{
			get => aeu;
            set => aeu = value;
        }

		private FormStartPosition aeu;

		/// <summary>
		/// Gets or sets the color that will represent transparent areas of the form.
		/// </summary>
		/// <returns>The <see cref="T:System.Drawing.Color" /> that represents the transparent area of the form.
		/// An empty <see cref="T:System.Drawing.Color" /> if not is set.</returns>
		public Color TransparencyKey
		{
			get => aev;
            set => aev = value;
        }
		private Color aev;

		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				if (base.BackColor != value)
				{
					base.BackColor = value;
					OnBackColorChanged(EventArgs.Empty);
				}
			}
		}

		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set
			{
				if (base.ForeColor != value)
				{
					base.ForeColor = value;
					OnForeColorChanged(EventArgs.Empty);
				}
			}
		}

		public override Font Font
		{
			get { return base.Font; }
			set
			{
				if (base.Font != value)
				{
					base.Font = value;
					OnFontChanged(EventArgs.Empty);
				}
			}
		}

		public new DialogResult DialogResult
		{
			get { return base.DialogResult; }
			set
			{
				try
				{
					// The counter must be raised before base.DialogResult is assigned, because
					// that assignment can close the form and run OnClosed inside the call. The
					// finally block lowers it again even if a closing handler throws.
					_SettingDialogResult++;
					base.DialogResult = value;
				}
				finally
				{
					_SettingDialogResult--;
				}
			}
		}

		#endregion

		#region Implementations of CF 3.5

		private Control aes;
		public Control AcceptButton
		{
			get => aes;
            set => aes = value;
        }

		private Control aet;
		[DefaultValue(null)]
		public Control CancelButton
		{
			get => aet;
            set => aet = value;
        }

		public bool ContainsFocus
		{
			get
			{
				var f = Win32.GetFocus();
				// True when the focused window is this form or any descendant. A null focus handle
				// always gives false.
				return f != IntPtr.Zero && (f == this.Handle || Win32.IsChild(this.Handle, f));
			}
		}

		#endregion

		protected virtual Size DefaultSize => new Size(300, 300);

		public FormBorderStyle FormBorderStyle
		{
			get { return _FormBorderStyle; }

			set
			{
				_FormBorderStyle = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new Rectangle DesktopBounds
		{
			get
            {
				Rectangle w = SystemInformationCF.WorkingArea;
				Rectangle r = base.Bounds;

				r.X -= w.X;
				r.Y -= w.Y;

				return r;
			}

			set { SetDesktopBounds(value.X, value.Y, value.Width, value.Height); }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public new Point DesktopLocation
		{
			get
			{
				Rectangle w = SystemInformationCF.WorkingArea;
				Point p = this.Location;

				p.X -= w.X;
				p.Y -= w.Y;

				return p;
			}

			set
			{
				this.SetDesktopLocation(value.X, value.Y);
			}
		}

		[DefaultValue (false)]
		public bool HelpButton
		{
			get { return _HelpButton; }

			set
			{
				if (_HelpButton != value)
				{
					_HelpButton = value;
					UpdateFormStyles();
				}
			}
		}
		protected bool IsHandleCreated => true;

		protected Rectangle MaximizedBounds
		{
			get { return _MaximizedBounds; }

			set
			{
				if (!value.Equals(_MaximizedBounds))
				{
					_MaximizedBounds = value;
					OnMaximizedBoundsChanged(EventArgs.Empty);
				}
			}
		}

		[Localizable(true)]
		public virtual Size MaximumSize
		{
			get { return _MaximumSize; }

			set
			{
				if (!value.Equals(this.MaximumSize))
				{
					if (value.Width < 0 || value.Height < 0)
						throw new ArgumentOutOfRangeException("value");
					_MaximumSize = value;
					// Keeps MinimumSize no larger than MaximumSize. For example, a minimum of
					// 200x200 with a new maximum of 150x300 becomes 150x200. The MinimumSize
					// setter then sets MaximumSize to the same value, and the equality check ends
					// the mutual recursion.
					if (!_MinimumSize.IsEmpty && !value.IsEmpty)
						MinimumSize = new Size(Math.Min(_MinimumSize.Width, value.Width),
							Math.Min(_MinimumSize.Height, value.Height));

					Size size = this.Size;
					// An empty maximum means no limit. Otherwise the current size is clipped on
					// each axis: 320x240 with a maximum of 300x300 becomes 300x240.
					if (!value.IsEmpty && (size.Width > value.Width || size.Height > value.Height))
						this.Size = new Size(Math.Min(size.Width, value.Width),
											 Math.Min(size.Height, value.Height));

					OnMaximumSizeChanged(EventArgs.Empty);
				}
			}
		}

		[Localizable(true)]
		public virtual Size MinimumSize
		{
			get { return _MinimumSize; }

			set
			{
				if (!value.Equals(_MinimumSize))
				{
					if (value.Width < 0 || value.Height < 0)
						throw new ArgumentOutOfRangeException("value");
					// The minimum is clipped to the part of the working area the form would cover
					// from its current location. A form at the working area's origin with a
					// 240x294 area and a requested 300x400 gets 240x294. A form placed further in
					// gets less.
					Rectangle rectangle = Bounds;
					rectangle.Size = value;
					rectangle.Intersect (SystemInformationCF.WorkingArea);
					value = rectangle.Size;
					_MinimumSize = value;
					// Mirrors the MaximumSize setter by raising the maximum to at least the new
					// minimum. The second round stops at the equality check.
					if (!_MaximumSize.IsEmpty && !value.IsEmpty)
						MaximumSize = new Size(Math.Max(_MaximumSize.Width, value.Width),
							Math.Max(_MaximumSize.Height, value.Height));
					Size size = this.Size;
					// Grows the form to meet the new minimum, with each axis handled
					// independently.
					if (size.Width < value.Width || size.Height < value.Height)
						this.Size = new Size(Math.Max(size.Width, value.Width), Math.Max(size.Height, value.Height));

					if (IsHandleCreated)
						Win32.SetWindowPos(Handle, HWND.TOP, Location.X, Location.Y, Size.Width, Size.Height,
							SWP.NOZORDER);

					OnMinimumSizeChanged(EventArgs.Empty);
				}
			}
		}

		#region Pulic methods

		/// <summary>
		/// Sets the bounds of the control to the specified location and size.
		/// </summary>
		/// <param name="x">The new Left property value of the control. </param>
		/// <param name="y">The new Top property value of the control. </param>
		/// <param name="width">The new Width property value of the control. </param>
		/// <param name="height">The new Height property value of the control. </param>
		public void SetDesktopBounds(int x, int y, int width, int height)
		{
			Rectangle w = SystemInformationCF.WorkingArea;
			// This is the inverse of DesktopBounds: working-area coordinates are shifted by the
			// working area origin before Bounds is set.
			this.Bounds = new Rectangle(x + w.X, y + w.Y, width, height);
		}

		public void SetDesktopLocation(int x, int y)
		{
			Rectangle w = SystemInformationCF.WorkingArea;
			this.Location = new Point(w.X + x, w.Y + y);
		}

		public void Show(IWin32Window owner)
		{
			Control ownerControl = owner as Control;
			if (owner == this)
				throw new InvalidOperationException("Show");

			if (Visible)
				throw new InvalidOperationException("Show");

			if (!Enabled)
				throw new InvalidOperationException("Show");

			// A non-topmost owner is replaced by its top-level control, so the ownership check and
			// the owner window both refer to a top-level window.
			if (ownerControl != null && (Win32.GetWindowStyleEx(owner.Handle) & WS_EX.TOPMOST) == 0)
				ownerControl = ownerControl.TopLevelControl;

			// Save the current active window.
			IntPtr activeWindow = Win32.GetActiveWindow();

			// Ensure this new form is placed in the owner's window context.
			IntPtr owningWindow = owner == null ? activeWindow : owner.Handle;

			// Save and restore the current form owner if necessary.
			Form oldOwner = Owner;
			if (owner is Form && owner != oldOwner)
				Owner = (Form) owner;

			// The owner is stored in the native parent slot. This is rejected when the owner is
			// already owned by this form, because that would make ownership circular.
			if (owningWindow != IntPtr.Zero && owningWindow != Handle)
			{
				// Setting the owner would create a circular ownership if the
				// owner window is itself owned by this window, so reject it.

				if (Win32.GetWindowLongPtr(ownerControl != null ? ownerControl.Handle : owningWindow, GWL.HWNDPARENT) ==
				    Handle)
					throw new ArgumentException("owner");

				Win32.SetWindowLongPtr(Handle, GWL.HWNDPARENT, owningWindow);
			}

			Show();
		}

		public new DialogResult ShowDialog()
		{
			DialogResult result = base.ShowDialog();
			if (_ClosedEventArgs == null)
			{
				throw new InvalidOperationException();
			}

			OnFormClosed(_ClosedEventArgs);
			_ClosedEventArgs = null;
			return result;
		}

		/// <summary>
		/// Shows the form as a modal dialog box with the specified owner.
		/// </summary>
		/// <returns>
		/// One of the <see cref="T:System.Windows.Forms.DialogResult" /> values.
		/// </returns>
		/// <param name="owner">
		/// Any object that implements <see cref="T:System.Windows.Forms.IWin32Window" /> that represents 
		/// the top-level window that will own this form.
		/// 
		/// </param>
		/// <exception cref="T:System.ArgumentException">
		/// The same handle has been passed in both the owner and this parameters. 
		/// 
		/// </exception><filterpriority>1</filterpriority>
		public DialogResult ShowDialog(IWin32Window ownr)
		{
			Control ownerControl = ownr as Control;
			if (ownerControl == this)
				throw new ArgumentException("owner");

			if (Visible)
				throw new InvalidOperationException("showDialog");

			if (!Enabled)
				throw new InvalidOperationException("showDialog");

			if (Modal)
				throw new InvalidOperationException("showDialog");

			// As in Show, a non-topmost owner is replaced by its top-level control. Owner is only
			// set when that control is a Form.
			if (ownerControl is Control)
				if ((Win32.GetWindowStyleEx(ownerControl.Handle) & WS_EX.TOPMOST) == 0)
					ownerControl = ownerControl.TopLevelControl;

			if (ownerControl != null)
				Owner = ownerControl as Form;

			DialogResult result = base.ShowDialog();
			if (_ClosedEventArgs == null)
			{
				throw new InvalidOperationException();
			}

			OnFormClosed(_ClosedEventArgs);
			_ClosedEventArgs = null;
			Parent = null;
			return result;
		}

		/// <summary>
		/// </summary>
		/// <returns>
		/// true if all of the controls contained within this form were
		/// successfully validated; otherwise, false.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		public virtual bool ValidateChildren() => ValidateChildren(ValidationConstraints.Selectable);

		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		public virtual bool ValidateChildren(ValidationConstraints validationConstraints) => (validationConstraints < ValidationConstraints.None || validationConstraints > (ValidationConstraints.ImmediateChildren | ValidationConstraints.Selectable | ValidationConstraints.Enabled
            | ValidationConstraints.Visible | ValidationConstraints.TabStop)) ? throw new ArgumentException("validationConstraints") : !PerformContainerValidation(validationConstraints);

        private bool PerformContainerValidation(ValidationConstraints validationConstraints)
        {
            return FormCF.PerformContainerValidation(this, validationConstraints);
        }

        #endregion

        #region MESSAGE HANDLING

	    [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnFormClosing(FormClosingEventArgs e) => aek?.Invoke(this, e);

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnFormClosed(FormClosedEventArgs e)
        {
            ApplicationCF.OpenFormsInternalRemove(this);
            ael?.Invoke(this, e);
        }

        protected virtual void OnSystemColorsChanged(EventArgs e) { }

        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if (aen != null)
                aen(this, e);
        }

        protected virtual void OnForeColorChanged(EventArgs e)
        {
            if (aeo != null)
                aeo(this, e);
        }

        protected virtual void OnFontChanged(EventArgs e)
        {
            if (aep != null)
                aep(this, e);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnHelpButtonClicked(CancelEventArgs e) => aeg?.Invoke(this, e);

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnMaximizedBoundsChanged(EventArgs e) => aeh?.Invoke(this, e);

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnMaximumSizeChanged(EventArgs e) => aei?.Invoke(this, e);

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnMinimumSizeChanged(EventArgs e) => aej?.Invoke(this, e);

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (WindowState == FormWindowState.Normal)
                _RestoreBounds = Bounds;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnShown(EventArgs e) => aem?.Invoke(this, e);

        protected void Select(bool directed, bool forward) => SelectInternal(directed, forward);

        private void SelectInternal(bool directed, bool forward)
        {
            if (directed)
                SelectNextControl(null, forward, true, true, false);

            // The form is activated even when no directed move is requested.
            Win32.SetActiveWindow(Handle);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override Rectangle GetScaledBounds(Rectangle bounds, SizeF factor, BoundsSpecified specified)
        {
            // When the window is maximized or minimized, scale
            // its restore bounds with the given factors.

            if (WindowState != FormWindowState.Normal)
                bounds = RestoreBounds;

            return base.GetScaledBounds(bounds, factor, specified);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // The finally block clears the flag even if scaling throws.
            _InScale = true;
            try
            {
                base.ScaleControl(factor, specified);
            }
            finally
            {
                _InScale = false;
            }
        }
		 #endregion

		#region Unmanaged methods

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnStyleChanged(EventArgs e)
		{
			if (aeq != null)
				aeq(this, e);
		}

		private EventHandler aeq;

		public event EventHandler StyleChanged
		{
            add { aeq += value; }
            remove { aeq -= value; }
        }
        #endregion

        #region HELPER METHODS 

        protected bool GetTopLevel() => base.TopMost;

	    protected override void Dispose(bool disposing)
	    {
	        if (disposing) {
	            // Recording the reason before base.Dispose means any close raised from here on
	            // reports FormOwnerClosing instead of the UserClosing default.
	            _CloseReason = CloseReason.FormOwnerClosing;

	            AcceptButton = null;
	            CancelButton = null;
	        }

	        base.Dispose(disposing);
	    }

		protected void CenterToParent()
		{
			Point point = new Point();
			Size size = this.Size;
			if (Owner != null)
			{
				Rectangle rect = Win32.GetWindowRect(((Control)Owner).Handle);
				rect.Intersect(Screen.PrimaryScreen.WorkingArea);
				// Centres on the owner rectangle after clipping it to the primary working area. An
				// owner spanning 0..240 with a form 200 wide gives X=20.
				point.X = (rect.Left + rect.Right - size.Width) / 2;
				point.Y = (rect.Top + rect.Bottom - size.Height) / 2;
				Location = point;
			}
			else
			{
				CenterToScreen();
			}
		}

		protected void CenterToScreen()
		{
			Point point = new Point();
			Screen primaryScreen = Screen.PrimaryScreen;
			Rectangle bounds = primaryScreen.Bounds;
			// Math.Max keeps the top-left corner on screen when the form is larger than the
			// screen, instead of going negative.
			point.X = Math.Max(bounds.X, bounds.X + (bounds.Width - Width) / 2);
			point.Y = Math.Max(bounds.Y, bounds.Y + (bounds.Height - Height) / 2);
			Location = point;
		}

        private static void SendClick(FormCF form, Control control)
        {
            // Sends a button-down then button-up pair at the centre of the control's client area,
            // packed as 16-bit x and y in the control's own client coordinates. The order is
            // needed for the control to see a complete click.
            Point p = new Point(control.ClientSize.Width / 2, control.ClientSize.Height / 2);
            uint msgInput = Win32.MAKEDWORD((ushort)p.X, (ushort)p.Y);
            Win32.SendMessage(control.Handle, WM.LBUTTONDOWN, null, msgInput);
            Win32.SendMessage(control.Handle, WM.LBUTTONUP, null, msgInput);
        }

        private static bool ShouldPerformContainerValidation(Control c)
        {
            return IsContainerControl(c);
        }
        private static bool IsContainerControl(Control c)
        {
            return c is ScrollableControl;
        }

        private static bool CanSelectCore(Control c)
        {
            // A control counts as selectable only if it and every ancestor are both enabled and
            // visible.
            for (Control control = c; control != null; control = control.Parent)
            {
                if ((!control.Enabled) || (!control.Visible))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool PerformContainerValidation(Control host, ValidationConstraints validationConstraints)
        {
            bool fail = false;
            foreach (Control c in host.Controls)
            {
                //
                //Only do this for non-toplevel containers - the recursion imitates DoValidation on
                //non-toplevel containers.
                if ((validationConstraints & ValidationConstraints.ImmediateChildren) != ValidationConstraints.ImmediateChildren && ShouldPerformContainerValidation(c))
                {
                    if (PerformContainerValidation(c, validationConstraints))
                    {
                        fail = true;
                    }
                }
                bool performValidation = true;
                if (((
                    ((validationConstraints & ValidationConstraints.Selectable) == ValidationConstraints.Selectable) && (!CanSelectCore(c))) ||
                    (((validationConstraints & ValidationConstraints.Enabled) == ValidationConstraints.Enabled) && (!c.Enabled))) ||
                    (((validationConstraints & ValidationConstraints.Visible) == ValidationConstraints.Visible) && (!c.Visible)))
                {
                    performValidation = false;
                }
                // When the TabStop constraint is given, controls without a tab stop are skipped.
                performValidation = performValidation && ((((validationConstraints & ValidationConstraints.TabStop) == ValidationConstraints.TabStop) && (!c.TabStop)) == false);
                if (!performValidation)
                {
                    continue;
                }
                // Every child is validated even after one fails, so each invalid control gets its
                // validation events.
                if (c.PerformControlValidation(true))
                {
                    fail = true;
                }
            }
            return fail;
        }
        #endregion
    }
}
