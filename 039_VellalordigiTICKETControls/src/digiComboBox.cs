/*
 * A ComboBox with several extra behaviours. It can widen its drop-down to fit the longest item
 * text, and in DropDownList style it owner-draws its items. It moves the drop-down list so it
 * stays inside the top-level form, and it holds back TextChanged while a key is down. On Windows 7
 * it also restores the selected index after the list closes. That restore path works in steps. A
 * committed selection, or a change made while the list is closed, records the index.
 * OnDropDownClosed then compares the current index with the recorded one and puts the recorded one
 * back. A CB_RESETCONTENT message re-records it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls
{
    public class digiComboBox : ComboBox
    {
        #region Variables

        /// <summary>
        /// This message arrives before the list part paints, and its LParam is the list box window
        /// handle, which AdjustDropDownBounds receives as hWndDropDown.
        /// </summary>
        const int WM_CTLCOLORLISTBOX = 0x134;
        /// <summary>
        /// This message clears the items. Re-reading the index after the base has handled it keeps
        /// OnDropDownClosed from restoring an index that no longer exists.
        /// </summary>
        const int CB_RESETCONTENT = 0x14B;

        private bool _SuppressTextChanged;
        private string _OrigText;
        /// <summary>
        /// Holds the cached text width, where 0 means not yet measured. Font changes, SetItems and
        /// Refresh set it back to 0.
        /// </summary>
        private int _ActualDropDownWidth;
        #endregion

        #region Windows 7 Fix Group
        /// <summary>
        /// -1 is the ComboBox value for no selection.
        /// </summary>
        int _Windows7CorrectedSelectedIndex = -1;
        bool _Windows7DroppedDown;
        /// <summary>
        /// Version 6.1 is Windows 7 (and Server 2008 R2), so the index patch runs only there.
        /// </summary>
        readonly static bool _IsWindows7 = Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1;
        #endregion

        #region Properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new DrawMode DrawMode
        {
            get
            {
                return base.DrawMode;
            }
            set
            {
                base.DrawMode = value;
            }
        }

        public bool AutoSizeDropDownWidth { get; set; }

        private int ActualDropDownWidth
        {
            get
            {
                if (AutoSizeDropDownWidth)
                {
                    // Measures the widest item text only when the cache is 0 and then reuses it.
                    // The result is never narrower than the control. Example: with Width 120 and a
                    // widest text of 200, the width is 200; with a widest text of 80, it is 120.
                    return Math.Max(Width, _ActualDropDownWidth = _ActualDropDownWidth > 0 ? _ActualDropDownWidth : this.GetMaxTextWidth());
                }
                else
                {
                    return DropDownWidth;
                }
            }
        }
        #endregion

        #region Overrides
        protected override void OnDropDown(EventArgs e)
        {
            _Windows7DroppedDown = true;

            if (AutoSizeDropDownWidth)
            {
                // The width is set before base.OnDropDown, so the list opens at the new width.
                DropDownWidth = ActualDropDownWidth;
            }

            base.OnDropDown(e);
        }
        protected override void OnFontChanged(EventArgs e)
        {
            ResetAutoTextWidth();

            base.OnFontChanged(e);
        }
        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            //Patch for Windows 7
            //annoying selected index corruption when you use the mouse or select with Enter/Return
            if (_IsWindows7)
            {
                // A commit happens while the list is open, so this records the index the user
                // actually chose.
                _Windows7CorrectedSelectedIndex = this.SelectedIndex;
            }

            base.OnSelectionChangeCommitted(e);
        }
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            //Patch for Windows 7
            //annoying selected index corruption when you use the mouse or select with Enter/Return
            if (_IsWindows7 && !_Windows7DroppedDown)
            {
                // Changes raised while the list is open are not recorded. Only changes made while
                // it is closed, such as setting the index in code, move the recorded index.
                _Windows7CorrectedSelectedIndex = this.SelectedIndex;
            }

            base.OnSelectedIndexChanged(e);
        }
        protected override void OnDropDownClosed(EventArgs e)
        {
            //Execute base method first
            base.OnDropDownClosed(e);

            //Patch - only for Windows 7
            if (_IsWindows7)
            {
                //When dropdown opened, the actual selected index might get corrupted
                //We are going to remember the previous selected index, check the new one
                //If the new one spoils the index, then correct it.

                if (this.SelectedIndex != _Windows7CorrectedSelectedIndex)
                {
                    //Fix this.
                    this.SelectedIndex = _Windows7CorrectedSelectedIndex;
                    
                    //Fire the selection changed committed manually
                    base.OnSelectionChangeCommitted(e);
                }
            }

            // The flag is cleared after the check, so selection changes made while the list is
            // closed are recorded again.
            _Windows7DroppedDown = false;
        }
        #endregion

        #region SetItems
        public void SetItems(IList items)
        {
            base.SetItemsCore(items);

            if (this.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                // With a fixed list, typing autocompletes by appending the rest of a matching
                // item's text.
                this.AutoCompleteSource = AutoCompleteSource.ListItems;
                this.AutoCompleteMode = AutoCompleteMode.Append;
            }

            // New items invalidate the cached width, so the next drop-down measures again.
            ResetAutoTextWidth();
        }
        #endregion

        #region Events
        protected override void OnDropDownStyleChanged(EventArgs e)
        {
            if (this.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                // Only DropDownList style is owner-drawn with OnDrawItemFlat. Other styles go back
                // to normal drawing and detach the handler.
                DrawMode = DrawMode.OwnerDrawFixed;
                base.DrawItem += OnDrawItemFlat;
            }
            else
            {
                DrawMode = DrawMode.Normal;
                base.DrawItem -= OnDrawItemFlat;
            }

            base.OnDropDownStyleChanged(e);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Saves the text and suppresses TextChanged until the key comes up. Example: typing
            // "A" into an empty box raises a single TextChanged on key up instead of one per
            // change.
            _SuppressTextChanged = true;
            _OrigText = this.Text;
            base.OnKeyDown(e);
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (this.Text != _OrigText)
            {
                // Calls the base directly because the flag is still set here, so this class's
                // override would drop the event. The typed text is then assigned as SelectedValue.
                base.OnTextChanged(e);
                base.SelectedValue = this.Text;
            }
            base.OnKeyUp(e);
            // The flag is cleared only after the key-up handlers run.
            _SuppressTextChanged = false;
        }
        protected override void OnTextChanged(EventArgs e)
        {
            if (!_SuppressTextChanged)
            {
                base.OnTextChanged(e);
            }
        }
        
        private void OnDrawItemFlatx(object sender, DrawItemEventArgs e)
        {
          Vellalor.digiTICKET.Utilities.DebugX.WriteLine(e.State.ToString());

          TextFormatFlags flags = (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit ?
             TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix :
             TextFormatFlags.NoPrefix;

          Color foreColor = this.ForeColor;

          if ((e.State & DrawItemState.Disabled) == DrawItemState.Disabled)
          {
            foreColor = e.ForeColor.GetDisabledForeColor();

            if (e.BackColor == SystemColors.Window)
            {
              e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
            }
          }
          else
          {
            if ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit ||
                (e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
              e.DrawBackground();
            }
            else
            {
              e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
            }

            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
            {
              e.DrawFocusRectangle();
            }
          }

          TextRenderer.DrawText(e.Graphics, GetItemText(this, e), e.Font, e.Bounds, foreColor, flags);

        }
        private void OnDrawItemFlat(object sender, DrawItemEventArgs e)
        {
            var state = e.State;
            // The edit portion is drawn without padding so its text lines up with the box; list
            // rows use the default flags.
            var flags = (state & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit ?
               TextFormatFlags.NoPadding :
               TextFormatFlags.Default;
            Color foreColor;

            if ((state & DrawItemState.Disabled) == DrawItemState.Disabled)
            {
                // Disabled items take their background and text colors from the helper extensions
                // instead of the event's colors.
                e.Graphics.FillRectangle(e.BackColor.GetDisabledBackBrush(), e.Bounds);
                foreColor = e.ForeColor.GetDisabledForeColor();
            }
            else
            {
                e.DrawBackground();
                foreColor = e.ForeColor;
            }

            if ((state & DrawItemState.Focus) == DrawItemState.Focus)
            {
                e.DrawFocusRectangle();
            }

            // GetItemText returns an empty string for an index outside the item range, such as -1
            // when the edit part has no selection.
            TextRenderer.DrawText(e.Graphics, GetItemText(this, e), e.Font, e.Bounds, foreColor, flags);
        }
        public override void Refresh()
        {
            // Clears the cached width so the next drop-down measures the items again.
            ResetAutoTextWidth();
            base.Refresh();
        }
        private void ResetAutoTextWidth()
        {
            _ActualDropDownWidth = 0;
        }
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_CTLCOLORLISTBOX)
            {
                // The list bounds are adjusted before the base handles the paint message.
                AdjustDropDownBounds(this, m.LParam);
            }

            base.WndProc(ref m);

            if (m.Msg == CB_RESETCONTENT)
            {
                // Runs after base.WndProc, so SelectedIndex already reflects the cleared list.
                _Windows7CorrectedSelectedIndex = this.SelectedIndex;
            }
        }
        #endregion


        //Helper methods

        #region AdjustDropDownBounds
        static void AdjustDropDownBounds(ComboBox comboBox, IntPtr hWndDropDown)
        {
            // Acts only when the combo box has a top-level control and its screen area overlaps
            // that control's client area.
            Control form = comboBox.TopLevelControl;

            if (form != null)
            {
                Rectangle formBounds = form.RectangleToScreen(form.ClientRectangle);
                Rectangle controlBounds = comboBox.RectangleToScreen(comboBox.ClientRectangle);

                if (formBounds.IntersectsWith(controlBounds))
                {
                    Rectangle dropDownBounds = Win32.GetWindowRect(hWndDropDown);

                    if (dropDownBounds.Right > formBounds.Right)
                    {
                        // Narrows the list to the space between its left edge and the form's right
                        // edge, but never below the combo box's width. Example: form right 800,
                        // list left 650, combo width 120 gives a width of 150.
                        comboBox.DropDownWidth = Math.Max(controlBounds.Width, (formBounds.Right - dropDownBounds.Left));
                    }

                    if (dropDownBounds.Bottom > formBounds.Bottom)
                    {
                        // The list is moved above the control: top = control top − border height −
                        // list height, but never above the form's top. Example: control top 500,
                        // border 1, list height 200 gives 299.
                        int newBottom = Math.Max(formBounds.Top, controlBounds.Top - SystemInformation.BorderSize.Height - dropDownBounds.Height);

                        dropDownBounds.Y = newBottom;
                        Win32.SetWindowPos(hWndDropDown, dropDownBounds.Left, dropDownBounds.Top);
                    }
                }
            }
        }
        #endregion

        #region Get Item Text
        static string GetItemText(ComboBox comboBox, DrawItemEventArgs e)
        {
            // e.Index is -1 when the edit area is drawn with nothing selected.
            return (e.Index > -1 && e.Index < comboBox.Items.Count) ? comboBox.GetItemText(comboBox.Items[e.Index]) : string.Empty;
        }
        #endregion

    }
}
