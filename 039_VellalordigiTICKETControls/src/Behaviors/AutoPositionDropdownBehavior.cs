using System;
using System.Drawing;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Behaviors;

namespace Vellalor.digiTICKET.Controls.Behaviors
{
	/// <summary>
	/// Provides declarative functionality of showing the drop down at a different position
	/// then the default position. <see cref="ComboBox"/>
	/// </summary>
	public class AutoPositionDropdownBehavior : ComponentBehavior<ComboBox>
	{
		#region overrides

		/// <summary>
		/// The drop-down is adjusted each time the user opens it.
		/// </summary>
		protected override void OnAttaching(ComboBox associatedObject)
		{
			associatedObject.DropDown += OnEnter;
			base.OnAttaching(associatedObject);
		}

		protected override void OnDetaching(ComboBox associatedObject)
		{
			associatedObject.DropDown -= OnEnter;
			base.OnDetaching(associatedObject);
		}

		#endregion overrides

		#region callback event handlers

		private static void OnEnter(object sender, EventArgs e)
		{
			ComboBox comboBox = (ComboBox)sender;
			// A combo box without a list window makes opening the drop-down throw.
			IntPtr hWndDropDown = GetDropDownHandle(comboBox);
			if (hWndDropDown == IntPtr.Zero)
				throw new InvalidOperationException("Unable to locate drop down");
			// Adjusted after the combo box has positioned and shown its list window.
			comboBox.BeginInvoke((MethodInvoker)delegate { AdjustDropDownBounds(comboBox, hWndDropDown); });
		}

		#endregion callback event handlers

		#region auto-positioning of the drop-down

		/// <summary>
		/// Determines the handle of the drop down opend by the specied <see cref="ComboBox"/>.
		/// </summary>
		/// <param name="comboBox">The <see cref="ComboBox"/>.</param>
		private static IntPtr GetDropDownHandle(ComboBox comboBox)
		{
			return Win32.GetComboBoxInfo(comboBox).ListHandle;
		}

		/// <summary>
		/// Corrects position of the drop down so that it fits into the client region of the top level control.
		/// </summary>
		/// <param name="comboBox">The combo box.</param>
		/// <param name="hWndDropDown">The handle of the combo boxes drop down.</param>
		private static void AdjustDropDownBounds(ComboBox comboBox, IntPtr hWndDropDown)
		{
			// Narrows the drop down if it exceeds the right border of the client area and
			// moves it above the combo box if it exceeds the lower border.
			Control topLevelControl = comboBox.TopLevelControl;
			if (topLevelControl != null)
			{
				Rectangle clientRect = topLevelControl.RectangleToScreen(topLevelControl.ClientRectangle);
				Rectangle comboRect = comboBox.RectangleToScreen(comboBox.ClientRectangle);
				// A combo box lying wholly outside the top level client area is left alone.
				if (clientRect.IntersectsWith(comboRect))
				{
					Rectangle popupRect = Win32.GetWindowRect(hWndDropDown);
					if (popupRect.Right > clientRect.Right)
						comboBox.DropDownWidth = Math.Max(comboRect.Width, clientRect.Right - popupRect.Left);
					if (popupRect.Bottom > clientRect.Bottom)
					{
						// Puts the drop down above the combo box so that if fits within the
						// client area
						popupRect.Y = Math.Max(clientRect.Top, comboRect.Top - SystemInformation.BorderSize.Height - popupRect.Height);
						Win32.SetWindowPos(hWndDropDown, popupRect.Left, popupRect.Top);
					}
				}
			}
		}

		#endregion auto-positioning of the drop-down
	}
}
