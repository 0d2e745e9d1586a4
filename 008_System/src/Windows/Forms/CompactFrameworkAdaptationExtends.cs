/*
 * Adds desktop-style Windows Forms members to Compact Framework controls as extension methods.
 * Some read non-public members by reflection: a column header's Parent, a menu item's m_mnuParent,
 * a main menu's m_gchOwner handle and a control's SetStyle method. Others work through Win32 edit,
 * combo box and image list helpers or send window messages with SendMessage. Text measuring draws
 * on one small cached bitmap and its Graphics, held in static fields. The tab-order helpers walk
 * parent and child collections, picking siblings by TabIndex and settling ties by their place in
 * the collection.
 */
using System.Drawing;
using System.Native;
using System.Windows.Forms;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Windows.Forms.Layout;

namespace System.Windows.Forms
{
    public static class CompactFrameworkAdaptationExtends
    {
        /// <summary>
        /// Created together with _Image on first use of CachedGraphics; the bitmap is kept
        /// alongside the Graphics drawn from it.
        /// </summary>
        private static Graphics _Graphics;
        private static Image _Image;

        private static Graphics CachedGraphics
        {
            get
            {
                // Built on the first request; after that every caller shares the same Graphics
                // object.
                if (_Graphics == null)
                {
                    _Image = new Bitmap(1, 1);
                    _Graphics = Graphics.FromImage(_Image);
                }

                return _Graphics;
            }
        }

        #region ColumnHeader
        public static ListView GetListView(this ColumnHeader source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Reads the header's non-public instance property Parent by reflection and casts the
            // result to ListView.
            return (ListView)typeof(ColumnHeader).GetProperty("Parent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(source, null);
        }
        #endregion

        #region Control
        public static void PerformLayout(this Control source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Only repaints the control through Refresh; no layout is calculated here.
            source.Refresh();
        }
        #endregion

        #region MenuItem
        public static MainMenu GetMainMenu(this Menu source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            FieldInfo m_mnuParent = typeof(MenuItem).GetField("m_mnuParent", BindingFlags.NonPublic | BindingFlags.Instance);
            Menu menu = source;
            MainMenu result;

            // Climbs from item to parent through the private m_mnuParent field until a MainMenu is
            // found. It returns null when the chain reaches a Menu that is neither a MainMenu nor
            // a MenuItem, or a null parent, since both casts then fail and the loop breaks.
            while ((result = menu as MainMenu) == null)
            {
                MenuItem menuItem = menu as MenuItem;

                if (menuItem == null)
                {
                    break;
                }

                menu = (Menu)m_mnuParent.GetValue(menuItem);
            }
            
            return result;
        }
        #endregion

        #region MainMenu
         public static Form GetForm(this MainMenu source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            FieldInfo m_gchOwner = typeof(MainMenu).GetField("m_gchOwner", BindingFlags.NonPublic | BindingFlags.Instance);
            // The private m_gchOwner field holds a GCHandle whose Target is cast to Form to give
            // the owning form.
            GCHandle gchOwner = (GCHandle)m_gchOwner.GetValue(source);
            return (Form)gchOwner.Target;
        }
        #endregion

        #region CF 3.5
        public static void SetStyle(this Control source, ControlStyles styles, bool value)
        {
            // Looks up a non-public instance SetStyle on the control's runtime type; if none is
            // found, the call quietly does nothing.
            MethodInfo SetStyle = source.GetType().GetMethod("SetStyle", BindingFlags.NonPublic | BindingFlags.Instance);

            if (SetStyle != null)
            {
                SetStyle.Invoke(source, new object[] { styles, value });
            }
        }
        #endregion

        #region TextBoxBase
        public static char GetCharFromPosition(this TextBoxBase source, Point pt)
        {
            string searchText = source.Text;
            int charIndex = source.GetCharIndexFromPosition(pt);
            // Any index outside the current text, including a negative one, gives the character 0
            // instead of throwing.
            return charIndex >= 0 && charIndex < searchText.Length ? searchText[charIndex] : (char)0;
        }
        public static int GetCharIndexFromPosition(this TextBoxBase source, Point pt)
        {
            return Win32.Edit_GetCharIndex(source.Handle, pt);
        }
        public static int GetLineFromCharIndex(this TextBoxBase source, int index)
        {
            return Win32.Edit_LineFromChar(source.Handle, index);
        }
        public static Point GetPositionFromCharIndex(this TextBoxBase source, int index)
        {
            // An index outside the text returns Point.Empty without asking the edit control.
            if (index < 0 || index >= source.Text.Length)
            {
                return Point.Empty;
            }

            return Win32.Edit_GetPosFromCharIndex(source.Handle, index);
        }
        public static int GetFirstCharIndexFromLine(this TextBoxBase source, int lineNumber)
        {
            // Only negative line numbers are rejected here; larger values go straight to
            // Edit_LineIndex.
            if (lineNumber < 0)
            {
                throw new ArgumentOutOfRangeException("lineNumber");
            }

            return Win32.Edit_LineIndex(source.Handle, lineNumber);
        }
        public static int GetFirstCharIndexOfCurrentLine(this TextBoxBase source)
        {
            return Win32.Edit_FirstCharIndexOfCurLine(source.Handle);
        }
        public static void DeselectAll(this TextBoxBase source)
        {
            // Shrinks the selection to zero length at its current start.
            source.SelectionLength = 0;
        }
        public static void AppendText(this TextBoxBase source, string text)
        {
            // Empty text does nothing; null text throws NullReferenceException when Length is
            // read.
            if (text.Length > 0)
            {
                int savedSelectionStart = source.SelectionStart;
                int savedSelectionLength = source.SelectionLength;

                try
                {
                    // Example: with 5 characters, textLength is 6, so AdjustSelectionStartAndEnd
                    // keeps start at 6 and clamps end from 6+6=12 down to 6. That gives an empty
                    // selection at 6, one past the last character, and setting SelectedText
                    // inserts the text there.
                    int textLength = source.TextLength + 1;
                    int start, end;
                    AdjustSelectionStartAndEnd(source, textLength, textLength, out start, out end, textLength);
                    source.SelectionStart = start;
                    source.SelectionLength = end - start;
                    source.SelectedText = text;
                }
                finally
                {
                    // The saved selection comes back only when the control has zero width or zero
                    // height; otherwise the selection is left where the insert put it.
                    if (source.Width == 0 || source.Height == 0)
                    {
                        source.Select(savedSelectionStart, savedSelectionLength);
                    }
                }
            }
        }

        /// <summary>
        /// Clamps a requested selection to the text. A negative start becomes -1 with end 0 and
        /// returns early, and a start past the text moves to its end. A negative textLen means the
        /// control's own TextLength is used.
        /// </summary>
        private static void AdjustSelectionStartAndEnd(TextBoxBase source, int selStart, int selLength, out int start, out int end, int textLen)
        {
            start = selStart;
            end = 0;

            if (start <= -1)
            {
                start = -1;
                return;
            }
            
            int textLength;

            if (textLen >= 0)
            {
                textLength = textLen;
            }
            else
            {
                textLength = source.TextLength;
            }

            if (start > textLength)
            {
                start = textLength;
            }

            try
            {
                // start + selLength is added with overflow checks. On overflow, end saturates to
                // int.MinValue when start is 0 or less, or to int.MaxValue otherwise; the clamp
                // below then brings it into 0..textLength. Example: start 3 with selLength
                // int.MaxValue overflows to int.MaxValue, which is then clamped to textLength.
                end = checked(start + selLength);
            }
            catch (OverflowException)
            {
                end = ((start <= 0) ? int.MinValue : int.MaxValue);
            }

            if (end < 0)
            {
                end = 0;
            }
            else if (end > textLength)
            {
                end = textLength;
            }
        }

        public static void Clear(this TextBoxBase source)
        {
            // Selects all the text first, because WM.CLEAR removes only the current selection.
            source.SelectAll();
            source.SendMessage(WM.CLEAR, null, null);
        }
        public static void ClearUndo(this TextBoxBase source)
        {
            Win32.Edit_EmptyUndoBuffer(source.Handle);
        }
        /// <summary>
        /// Copy, Cut and Paste each send their matching WM message with null arguments and leave
        /// the clipboard work to the edit control.
        /// </summary>
        public static void Copy(this TextBoxBase source)
        {
            source.SendMessage(WM.COPY, null, null);
        }
        public static void Cut(this TextBoxBase source)
        {
            source.SendMessage(WM.CUT, null, null);
        }
        public static void Paste(this TextBoxBase source)
        {
            source.SendMessage(WM.PASTE, null, null);
        }
        #endregion

        private static bool CanSelect(Control control)
        {
            bool visible = true;

            // A control can be selected only if it and every ancestor up the Parent chain are both
            // Enabled and Visible; the first one that fails ends the walk.
            for (Control control2 = control; control2 != null; control2 = control2.Parent)
            {
                if (!control2.Enabled || !control2.Visible)
                {
                    visible = false;
                    break;
                }
            }

            return visible;
        }

        #region Button
        public static void PerformClick(this Button button)
        {
            // Does nothing for a control that is itself, or sits under, a disabled or hidden
            // control.
            if (CanSelect(button))
            {
                bool cancelled, fail;
                bool validated = ControlValidationExtends.ValidateActiveControl(button, out cancelled, out fail);

                // The click is sent only when ValidateActiveControl reports no failure and reports
                // the control either validated or cancelled.
                if (!fail && (validated || cancelled))
                {
                    ResetFlagsandPaint(button);

                    // A button-down and then a button-up at the top-left corner of the client
                    // rectangle, in that order.
                    button.SendMessage(WM.LBUTTONDOWN, button.ClientRectangle.Left, button.ClientRectangle.Top);
                    button.SendMessage(WM.LBUTTONUP, button.ClientRectangle.Left, button.ClientRectangle.Top);
                }
            }
        }
        private static void ResetFlagsandPaint(Button button)
        {
            button.Refresh();
        }
        #endregion

        #region Control.ControlCollection
        /// <summary>
        /// Searches depth first: each enabled control is compared, then its children are searched
        /// before the next sibling. Disabled controls are skipped together with their whole
        /// subtree, and result is null whenever nothing matches.
        /// </summary>
        internal static bool TryGetControlByHandle(this Control.ControlCollection controls, IntPtr findHandle, out Control result)
        {
            result = null;

            for (int i = 0; i < controls.Count; i++)
            {
                Control control = controls[i];

                if (control.Enabled)
                {
                    if (control.Handle == findHandle)
                    {
                        result = control;
                        break;
                    }
                    else if (!TryGetControlByHandle(control.Controls, findHandle, out result))
                    {
                        result = null;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            return result != null;
        }
        #endregion

        #region Control
        internal static bool IsDescendant(this Control source, Control descendant)
        {
            // The walk starts at descendant itself, so a control counts as its own descendant.
            for (Control control = descendant; control != null; control = control.Parent)
            {
                if (control == source)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        public static Size GetPreferredSize(this Control control, Size size)
        {
            Graphics graphics = CachedGraphics;
            // Measures only the control's text in its font, with the given size as the layout
            // area; ToSize drops the fractional parts, and no borders or padding are added.
            return graphics.MeasureString(control.Text, control.Font, new SizeF(size.Width, size.Height)).ToSize();
        }

        public static void CreateControl(this Control control)
        {
            // Returns at once; nothing is created here.
            return;
        }

        #region NumericUpDown
        public static void Select(this NumericUpDown numericUpDown, int start, int length)
        {
            // Passes start and length unchanged to Edit_SetSel on the up-down's window handle.
            SelectInternal(numericUpDown, start, length);
        }
        public static string GetSelectedText(this NumericUpDown numericUpDown)
        {
            if (numericUpDown == null)
            {
                throw new ArgumentNullException("numericUpDown");
            }

            return GetSelectedTextInternal(numericUpDown);            
        }
        #endregion

        #region Edit
        private static string GetSelectedTextInternal(Control control)
        {
           return Win32.Edit_GetSelText(control.Handle);
        }
        private static void SelectInternal(Control control, int start, int length)
        {
            Win32.Edit_SetSel(control.Handle, start, length);
        }
        #endregion

        #region ListView
        public static void AutoResizeColumn(this ListView listView, int index, ColumnHeaderAutoResizeStyle headerAutoResize)
        {
            if (listView == null)
            {
                throw new ArgumentNullException("listView");
            }

            // AutoResizeColumn sends a raw list-view message number with the column index and
            // the width code for the style as its two arguments.
            listView.SendMessage(4126, index, headerAutoResize == ColumnHeaderAutoResizeStyle.HeaderSize ? -2 : headerAutoResize == ColumnHeaderAutoResizeStyle.ColumnContent ? -1 : (int)headerAutoResize);
        }
        #endregion

        #region ContainerControl
        /// <summary>
        /// Starts from ctl's parent, so unlike IsDescendant a control does not contain itself; a
        /// null ctl gives false.
        /// </summary>
        public static bool Contains(this Control source, Control ctl)
        {
            bool contained = false;

            if (ctl != null)
            {
                while ((ctl = ctl.Parent) != null)
                {
                    if (ctl == source)
                    {
                        contained = true;
                        break;
                    }
                }
            }

            return contained;
        }
        
        private static bool IsFocusManagingContainerControl(Control ctl)
        {
            // True only for a ContainerControl whose window has the CONTROLPARENT extended style;
            // the next and previous walks do not go down into such a control unless it is source
            // itself.
            return ((Win32.GetWindowStyleEx(ctl.Handle) & WS_EX.CONTROLPARENT) != (WS_EX)0 && ctl is ContainerControl);
        }

        private static Control GetFirstChildControlInTabOrder(this Control source, bool forward)
        {
            Control.ControlCollection controls = source.Controls;
            Control control = null;

            if (controls != null)
            {
                // OrderBy and OrderByDescending are both stable, so among children with equal
                // TabIndex the one earliest in the collection is picked in either direction.
                control = forward ? controls.Cast<Control>().OrderBy(x => x.TabIndex).FirstOrDefault() :
                                    controls.Cast<Control>().OrderByDescending(x => x.TabIndex).FirstOrDefault();
            }

            return control;
        }

        public static Control GetNextControl(this Control source, Control ctl, bool forward)
        {
            return forward ? GetNextControl(source, ctl) : GetPreviousControl(source, ctl);
        }

        private static Control GetNextControl(Control source, Control ctl)
        {
            Control containerControl = ctl;

            // A ctl outside source, or null, restarts the walk at source, which then returns
            // source's first child in tab order.
            if (!Contains(source, containerControl))
            {
                containerControl = source;
            }
            // Look at children of containerControl first
            Control nextSibling = null;
            Control.ControlCollection controls = containerControl.Controls;
            // Steps down one level into the current control's first child in tab order, unless the
            // control is a focus-managing container other than source.
            if (controls != null && controls.Count > 0
                && (containerControl == source || !IsFocusManagingContainerControl(containerControl)) &&
                (nextSibling = containerControl.GetFirstChildControlInTabOrder(true)) != null)
            {
                // there was a first child, select it
                containerControl = nextSibling;
            }
            else {

                // Look at siblings
                while (containerControl != source)
                {
                    // Next sibling
                    int selTabIndex = containerControl.TabIndex;
                    bool nextMatches = false;

                    Control.ControlCollection controls2 = containerControl.Parent.Controls;

                    if (controls2 != null)
                    {
                        int count = controls2.Count;
                        for (int i = 0; i < count; i++)
                        {
                            Control ctl2 = controls2[i];

                            if (ctl2 != containerControl)
                            {
                                if (ctl2.TabIndex >= selTabIndex)
                                {
                                    // Keeps the sibling with the smallest TabIndex at or above the
                                    // current one. A sibling with an equal TabIndex counts only if
                                    // it comes after the current control in the collection.
                                    // Example: siblings [A:2, current:2, B:2, C:3] give B; A is
                                    // skipped because it comes before, and C has a higher TabIndex
                                    // than B.
                                    if (nextSibling == null || nextSibling.TabIndex > ctl2.TabIndex)
                                    {
                                        if (ctl2.TabIndex != selTabIndex || nextMatches)
                                        {
                                            nextSibling = ctl2;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                nextMatches = true;
                            }
                        }

                        if (nextSibling != null)
                        {
                            // Found a next sibling
                            containerControl = nextSibling;
                            break;
                        }
                    }

                    // No sibling found.  Walk up containment
                    // hierarchy looking for a sibling until we hit
                    // the starting control

                    containerControl = containerControl.Parent;
                    // we have selected all the controls
                    if (containerControl == source)
                    {
                        break;
                    }
                }
            }

            // Coming back up to source means no later control was found, so null is returned; the
            // walk does not wrap around.
            return (containerControl == source ? null : containerControl);
        }

        private static Control GetPreviousControl(Control source, Control ctl)
        {
            Control containerControl = ctl;
            if (!Contains(source, containerControl))
            {
                containerControl = source;
            }
            Control previousSibling = null;
            if (containerControl != source)
            {
                int tabIndex = containerControl.TabIndex;
                bool match = false;

                Control parent = containerControl.Parent;
                Control.ControlCollection controlCol = parent.Controls;

                if (controlCol != null)
                {
                    int length = controlCol.Count;
                    // Scans the siblings backwards for the largest TabIndex at or below the
                    // current one. Equal values count only for siblings reached after match is
                    // set, that is, those before the current control in the collection. Among
                    // equal candidates the first one the reverse scan meets wins, because the
                    // comparison is strict.
                    for (int i = length - 1; i >= 0; i--)
                    {
                        Control ctl3 = controlCol[i];

                        if (ctl3 != containerControl)
                        {
                            if (ctl3.TabIndex <= tabIndex)
                            {
                                if (((previousSibling == null) ||
                                     (previousSibling.TabIndex < ctl3.TabIndex)) &&
                                    ((ctl3.TabIndex != tabIndex) || match))
                                {
                                    previousSibling = ctl3;
                                }
                            }
                        }
                        else
                        {
                            match = true;
                        }
                    }
                }

                if (previousSibling == null)
                {
                    // With no earlier sibling, the parent itself is the previous control, or null
                    // when the parent is source.
                    containerControl = ((parent == source) ? null : parent);
                }
            }

            if (previousSibling != null || containerControl == source)
            {
                containerControl = previousSibling ?? containerControl;

                Control.ControlCollection controlCol2 = containerControl.Controls;
                // From the chosen sibling, or from source when ctl lay outside it, keeps stepping
                // down to the child with the highest TabIndex. It stops at focus-managing
                // containers other than source, so the deepest last control is returned.
                while ((controlCol2 != null) && (controlCol2.Count > 0) &&
                       ((containerControl == source) ||
                        !(IsFocusManagingContainerControl(containerControl))) &&
                       ((previousSibling = containerControl.GetFirstChildControlInTabOrder(false)) != null))
                {
                    containerControl = previousSibling;
                    controlCol2 = containerControl.Controls;
                }
            }

            return (containerControl == source ? null : containerControl);
        }
        #endregion

        #region ColumnHeader
        private static void AutoResize(this ColumnHeader column, ColumnHeaderAutoResizeStyle headerAutoResize)
        {
            if (column == null)
            {
                throw new ArgumentNullException("column");
            }

            long width = 0;

            // ColumnContent sets width -1 and HeaderSize sets -2; when both flags are present the
            // later check wins with -2, and a style with neither flag leaves Width as it is.
            if ((headerAutoResize & ColumnHeaderAutoResizeStyle.ColumnContent) == ColumnHeaderAutoResizeStyle.ColumnContent)
            {
                width = -1;
            }

            if ((headerAutoResize & ColumnHeaderAutoResizeStyle.HeaderSize) == ColumnHeaderAutoResizeStyle.HeaderSize)
            {
                width = -2;
            }

            if (width != 0)
            {
                column.Width = (int)width;
            }
        }
        #endregion

        public static int GetItemHeight(this ComboBox source, int index)
        {
            return Win32.ComboBox_GetItemHeight(source.Handle, index);
        }

        #region ImageList
        public static void Draw(this ImageList source, Graphics g, Point pt, int index)
        {
            Draw(source, g, pt.X, pt.Y, index);
        }
        public static void Draw(this ImageList source, Graphics g, int x, int y, int index)
        {
            // With no size given, the image is drawn at the list's own ImageSize.
            Draw(source, g, x, y, source.ImageSize.Width, source.ImageSize.Height, index);
        }
        public static void Draw(this ImageList source, Graphics g, int x, int y, int width, int height, int index)
        {
            // The index is checked against Images.Count before any device context is taken.
            if (index < 0 || index >= source.Images.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            // The device context from Win32.GetDC(g) is disposed by the using block once
            // ImageList_DrawEx returns, even if the draw throws.
            using (var dc = Win32.GetDC(g))
            {
                Win32.ImageList_DrawEx(source.Handle, index, dc, x, y, width, height, Color.Empty, Color.Empty, ILD.TRANSPARENT);
            }
        }
        #endregion
    }
}
