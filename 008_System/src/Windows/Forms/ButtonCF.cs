/*
 * Extends Button with its own fields for margin, padding, size limits, auto-size and visibility,
 * and declares its own change events. Setters store a value and raise this class's matching event
 * only when the new value differs from the current one. Font, BackColor and ForeColor keep their
 * storage in the base class but still raise the events declared here. ScaleControl records the
 * latest scale factor per axis, and PreferredSize uses it to size the border and padding allowance
 * around the measured text.
 */
using System;
using Native = System.Native;
using System.Drawing;

namespace System.Windows.Forms {
	public class ButtonCF : Button {
		#region Contructor
		public ButtonCF () {
		}
		#endregion
		
		/// <summary>
		/// Latest factor per axis from ScaleControl, starting at 1×1; PreferredSize reads it.
		/// </summary>
		SizeF _CurrentScale = new SizeF (1, 1);
		/// <summary>
		/// Starts true and is updated only through the Visible setter below.
		/// </summary>
		bool _Visible = true;
		Padding _Margin;
		Padding _Padding;
		Size _MinimumSize;
		Size _MaximumSize;
		bool _AutoSize;
		
		#region Public Properties
		public Size PreferredSize {
			get {
				Size textSize;
				// The text is measured in the control's current font; empty or null text is
				// measured as a single space, so the height still comes from the font.
				using (var dc = Native.Win32.GetDC (this.Handle)) {
					using (Native.Win32.SelectFont (dc, this.Font)) {
						textSize = Native.Win32.GetTextExtentPoint32 (dc, !string.IsNullOrEmpty (this.Text) ? this.Text : " ");
					}
				}

				var border3DSize = SystemInformationCF.Border3DSize;
				var internalPadding = new Padding (3, 2, 3, 2);
				
				// Only the border and padding allowance is scaled, then added to the text extent.
				// Example: text 40×13, Border3DSize 2×2, padding 6 horizontal and 4 vertical,
				// scale 1 → width 40+(4+6)=50, height 13+(4+4)=21.
				var width = (int)(textSize.Width + ((border3DSize.Width * 2) + internalPadding.Horizontal) * _CurrentScale.Width);
				var height = (int)(textSize.Height + ((border3DSize.Height * 2) + internalPadding.Vertical) * _CurrentScale.Height);
				
				// Never smaller than the control's present size: with Width 75 and the 50 above,
				// the result width is 75.
				return new Size (Math.Max (width, this.Width), Math.Max (height, this.Height));
			}
		}
		#endregion

		#region Events
		#region MarginChanged
		public event EventHandler MarginChanged;
		#endregion

		#region PaddingChanged
		public event EventHandler PaddingChanged;
		#endregion

		#region FontChanged
		public new event EventHandler FontChanged;
		#endregion

		#region BackColorChanged
		public new event EventHandler BackColorChanged;
		#endregion
		
		#region ForeColorChanged
		public new event EventHandler ForeColorChanged;
		#endregion
		
		#region VisibleChanged
		public new event EventHandler VisibleChanged;
		#endregion
		
		#region AutoSizeChanged
		public new event EventHandler AutoSizeChanged;
		#endregion
		#endregion

		/// <summary>
		/// Replaces rather than multiplies the stored scale, and only for the axes named in
		/// specified; Width alone with factor (1.5, 2) keeps the old height scale.
		/// </summary>
		protected override void ScaleControl (SizeF factor, BoundsSpecified specified) {
			if ((specified & BoundsSpecified.Width) == BoundsSpecified.Width &&
				(specified & BoundsSpecified.Height) == BoundsSpecified.Height) {
				_CurrentScale = factor;
			}
			else if ((specified & BoundsSpecified.Width) == BoundsSpecified.Width) {
				_CurrentScale = new SizeF (factor.Width, _CurrentScale.Height);
			}
			else if ((specified & BoundsSpecified.Height) == BoundsSpecified.Height) {
				_CurrentScale = new SizeF (_CurrentScale.Width, factor.Height);
			}

			base.ScaleControl (factor, specified);
		}

		#region Public Properties
		#region Margin
		public Padding Margin {
			get { return _Margin; }
			set {
				if (Margin != value) {
					_Margin = value;
					OnMarginChanged (EventArgs.Empty);
				}
			}
		}
		#endregion

		#region Padding
		public Padding Padding {
			get { return _Padding; }
			set {
				if (Padding != value) {
					_Padding = value;
					OnPaddingChanged (EventArgs.Empty);
				}
			}
		}
		#endregion

		#region MinimumSize
		/// <summary>
		/// Changing the limit only invalidates the control; no event is raised.
		/// </summary>
		public virtual Size MinimumSize {
			get { return _MinimumSize; }
			set {
				if (_MinimumSize != value) {
					_MinimumSize = value;
					OnMinimumSizeChanged ();
				}
			}
		}
		#endregion
		
		#region MaximumSize
		public virtual Size MaximumSize {
			get { return _MaximumSize; }
			set {
				if (_MaximumSize != value) {
					_MaximumSize = value;
					OnMaximumSizeChanged ();
				}
			}
		}
		#endregion
		
		#region AutoSize
		public virtual bool AutoSize {
			get { return _AutoSize; }
			set {
				// The parent is refreshed before AutoSizeChanged fires, so handlers run after the
				// repaint request.
				if (AutoSize != value) {
					_AutoSize = value;
					if (Parent != null) {
						Parent.Refresh ();
					}
					OnAutoSizeChanged (EventArgs.Empty);
				}
			}
		}
		#endregion
		
		#region IsHandleCreated
		/// <summary>
		/// Hides the base property and reports true in every case.
		/// </summary>
		public bool IsHandleCreated {
			get {
				return true;
			}
		}
		#endregion
		
		#region Visible
		public bool Visible {
			get { return _Visible; }
			set {
				// The base receives the value on every set, even when it is unchanged;
				// VisibleChanged fires only when the stored flag changes.
				base.Visible = value;
				if (_Visible != value) {
					_Visible = value;
					OnVisibleChanged (EventArgs.Empty);
				}
			}
		}
		#endregion
		
		#region Font
		public override Font Font {
			get { return base.Font; }
			set {
				// base.Font is stored first, so handlers of this class's FontChanged already see
				// the new font.
				if (base.Font != value) {
					base.Font = value;
					OnFontChanged (EventArgs.Empty);
				}
			}
		}
		#endregion
		
		#region BackColor
		public override Color BackColor {
			get { return base.BackColor; }
			set {
				if (base.BackColor != value) {
					base.BackColor = value;
					OnBackColorChanged (EventArgs.Empty);
				}
			}
		}
		#endregion
		
		#region ForeColor
		public override Color ForeColor {
			get { return base.ForeColor; }
			set {
				if (base.ForeColor != value) {
					base.ForeColor = value;
					OnForeColorChanged (EventArgs.Empty);
				}
			}
		}
		#endregion
		#endregion

		#region Public Methods
		#region OnMarginChanged
		public void OnMarginChanged (EventArgs e) {
			if (MarginChanged != null) {
				MarginChanged (this, e);
			}
		}
		#endregion

		#region OnPaddingChanged
		public void OnPaddingChanged (EventArgs e) {
			if (PaddingChanged != null) {
				PaddingChanged (this, e);
			}
		}
		#endregion

		#region OnMinimumSizeChanged
		private void OnMinimumSizeChanged () {
			Invalidate ();
		}
		#endregion

		#region OnMaximumSizeChanged
		private void OnMaximumSizeChanged () {
			Invalidate ();
		}
		#endregion

		#region OnAutoSizeChanged
		protected virtual void OnAutoSizeChanged (EventArgs e) {
			if (AutoSizeChanged != null) {
				AutoSizeChanged (this, e);
			}
		}
		#endregion

		#region OnVisibleChanged
		protected virtual void OnVisibleChanged (EventArgs e) {
			if (VisibleChanged != null) {
				VisibleChanged (this, e);
			}
		}
		#endregion

		#region OnBackColorChanged
		protected new virtual void OnBackColorChanged (EventArgs e) {
			if (BackColorChanged != null) {
				BackColorChanged (this, e);
			}
		}
		#endregion

		#region OnForeColorChanged
		protected virtual void OnForeColorChanged (EventArgs e) {
			if (ForeColorChanged != null) {
				ForeColorChanged (this, e);
			}
		}
		#endregion

		#region OnFontChanged
		/// <summary>
		/// Raises the FontChanged declared in this class; it hides the base method, so calls made
		/// by the base class do not reach it.
		/// </summary>
		protected new virtual void OnFontChanged (EventArgs e) {
			if (FontChanged != null) {
				FontChanged (this, e);
			}
		}
		#endregion
		#endregion
	}
}
