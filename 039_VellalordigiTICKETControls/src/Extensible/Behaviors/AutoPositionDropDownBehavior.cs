using System;
using System.Drawing;
using System.Native;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Behaviors;
using ComboBox = System.Windows.Forms.ComboBox;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
    /// <summary>
    /// Keeps a combo box's drop-down list inside the client area of its top-level window. Attaching
    /// hooks Enter and DropDown. Enter adjusts the list at once, while DropDown posts the same
    /// handler through BeginInvoke. The adjustment narrows DropDownWidth so the list reaches no
    /// further than the window's right edge, but never below the combo box's width. If the list
    /// runs past the bottom edge, it is moved above the combo box, no higher than the window's top.
    /// </summary>
    internal class AutoPositionDropdownBehavior<TComboBox> : Behavior<TComboBox>
        where TComboBox : ComboBox, IExtensibleObject<TComboBox>
    {
        #region Framework Methods

        protected override void OnAssociatedObjectChanged(TComboBox oldValue, TComboBox newValue)
        {
            if (oldValue != null)
            {
                oldValue.Enter -= OnEnter;
                oldValue.DropDown -= OnDropDown;
            }
            if (newValue != null)
            {
                newValue.Enter += OnEnter;
                newValue.DropDown += OnDropDown;
            }

            // Base Class
            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        #endregion
        #region Private Methods

        private static void AdjustDropDownBounds(TComboBox comboBox, IntPtr hWndDropDown)
        {
            Control topLevelControl = comboBox.TopLevelControl;
            // A combo box that is not placed on a top-level control is left alone.
            if (topLevelControl != null)
            {
                Rectangle topLevelControlBounds = topLevelControl.RectangleToScreen(topLevelControl.ClientRectangle),
                          comboBoxBounds = comboBox.RectangleToScreen(comboBox.ClientRectangle);

                // Anything to do?
                if (topLevelControlBounds.IntersectsWith(comboBoxBounds))
                {
                    Rectangle dropDownBounds = Win32.GetWindowRect(hWndDropDown);

                    // Make sure the drop list doesn't exceed the right edge of the window
                    if (dropDownBounds.Right > topLevelControlBounds.Right)
                    {
                        // Example: window right edge 800, list left 650 and right 900, combo box
                        // width 120 give a width of max(120, 150) = 150.
                        comboBox.DropDownWidth = Math.Max(comboBoxBounds.Width, (topLevelControlBounds.Right - dropDownBounds.Left));
                    }

                    // Make sure the drop list doesn't exceed the bottom edge of the window
                    if (dropDownBounds.Bottom > topLevelControlBounds.Bottom)
                    {
                        // Example: combo box top 500, border height 1 and list height 200 give Y =
                        // 299, raised to the window top if that is lower.
                        dropDownBounds.Y = Math.Max(topLevelControlBounds.Top, (comboBoxBounds.Top - SystemInformation.BorderSize.Height - dropDownBounds.Height));
                        // Only the position changes here; the list keeps its size.
                        Win32.SetWindowPos(hWndDropDown, dropDownBounds.Left, dropDownBounds.Top);
                    }
                }
            }
        }

        private static IntPtr GetDropDownHandle(TComboBox comboBox)
        {
            COMBOBOXINFO info = Win32.ComboBox_GetInfo(comboBox.Handle);
            // The list window handle comes from the native combo box info structure for the
            // control's handle.
            return info.ListHandle;
        }

        private static void OnEnter(object sender, EventArgs e)
        {
            TComboBox comboBox = (TComboBox) sender;

            IntPtr hWndDropDown = GetDropDownHandle(comboBox);
            // Throws when no list handle can be found instead of adjusting nothing.
            if (hWndDropDown == IntPtr.Zero) { throw new InvalidOperationException("Unable to locate drop down"); }

            // Adjustment happens on focus entry and again each time the list opens.
            AdjustDropDownBounds(comboBox, hWndDropDown);
        }

        private static void OnDropDown(object sender, EventArgs e)
        {
            TComboBox comboBox = (TComboBox) sender;

            // Deferred so it runs after the list has been positioned natively.
            comboBox.BeginInvoke(new EventHandler(OnEnter), sender, e);
        }

        #endregion
    }
}
