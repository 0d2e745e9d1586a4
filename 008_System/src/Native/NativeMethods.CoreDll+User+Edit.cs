using System.Drawing;
using System.Runtime;
using System.Runtime.Versioning;
using System.Security;
using System.Windows.Forms;

namespace System.Native
{
    public static partial class Win32
    {
        #region Macros used to send window messages

        public static bool Edit_CanUndo(IntPtr hwndCtl)
        {
            return SNDMSG(hwndCtl, EM.CANUNDO, null, null) != 0;
        }

        /// <summary>
        /// Clears the undo flag and deletes the buffer.
        /// </summary>
        public static void Edit_EmptyUndoBuffer(IntPtr hwndCtl)
        {
            SNDMSG(hwndCtl, EM.EMPTYUNDOBUFFER, null, null);
        }

        /// <summary>
        /// Enables or disables mouse and keyboard input to the specified child control.
        /// </summary>
        /// <param name="hwndCtl">The control's handle.</param>
        /// <param name="fEnable"><b>true</b> enables control, <b>false</b> disables control.</param>
        public static void Edit_Enable(IntPtr hwndCtl, bool fEnable)
        {
            Win32.EnableWindow(hwndCtl, fEnable);
        }

        public static int Edit_FirstCharIndexOfCurLine(IntPtr hwndCtl)
        {
            // Index -1 asks for the line that holds the caret.
            return Edit_LineIndex(hwndCtl, -1); // Get the first character index of the current line in the control with focus.
        }

        public static bool Edit_FmtLines(IntPtr hwndCtl, bool fAddEOL)
        {
            return SNDMSG(hwndCtl, EM.FMTLINES, fAddEOL ? 1 : 0, null) != 0;
        }

        /// <summary>
        /// Gets <b>true</b> if the edit control accepts digits only, otherwise, <b>false</b>.
        /// </summary>
        public static bool Edit_GetAccptDigitsOnly(IntPtr hwndCtl)
        {
            return (Edit_GetStyle(hwndCtl) & ES.NUMBER) != 0;
        }

        /// <summary>
        /// Gets automatic horizontal scrolling state.
        /// </summary>
        /// <param name="hwndCtl">The control's handle.</param>
        /// <returns><b>true</b> if enabled, <b>false</b> otherwise.</returns>
        public static bool Edit_GetAutoHScroll(IntPtr hwndCtl)
        {
            return ((Edit_GetStyle(hwndCtl) & ES.AUTOHSCROLL) != 0);
        }

        /// <summary>
        /// Gets automatic vertical scrolling state.
        /// </summary>
        /// <param name="hwndCtl">The control's handle.</param>
        /// <returns><b>true</b> if enabled, <b>false</b> otherwise.</returns>
        public static bool Edit_GetAutoVScroll(IntPtr hwndCtl)
        {
            return ((Edit_GetStyle(hwndCtl) & ES.AUTOVSCROLL) != 0);
        }

        /// <summary>
        /// Gets the <see cref="CharacterCasing"/> specified for the text (current value). 
        /// </summary>
        public static CharacterCasing Edit_GetCharacterCasing(IntPtr hwndCtl)
        {
            var result = Edit_GetStyle(hwndCtl);
            // The numbers match CharacterCasing values, Upper = 1 and Lower = 2; uppercase wins if
            // both style bits are set.
            return (CharacterCasing)((result & ES.UPPERCASE) != 0 ? 1 : (result & ES.LOWERCASE) != 0 ? 2 : 0);
        }

        /// <summary>
        /// Gets the character index of the character nearest the specified point in the control's client area.
        /// </summary>
        public static int Edit_GetCharIndex(IntPtr hwndCtl, Point pt)
        {
            // Coordinates are truncated to 16 bits; the low word of the result is the character
            // index.
            int result = SNDMSG(hwndCtl, EM.CHARFROMPOS, null, MAKEDWORD((ushort)pt.X, (ushort)pt.Y));
            int charIndex = LOWORD(result);

            // Clamps to a valid index, so the result is 0 for empty text and never past the last
            // character.
            if (charIndex < 0)
                charIndex = 0;
            else
            {
                var text = Edit_GetText(hwndCtl);
                if (charIndex >= text.Length) charIndex = Math.Max(text.Length - 1, 0);
            }

            return charIndex;
        }

        /// <summary>
        /// Gets the index of the first visible line.
        /// </summary>
        /// <returns>The zero-based line index of the first visible line.</returns>
        public static int Edit_GetFirstVisibleLine(IntPtr hwndCtl)
        {
            return SNDMSG(hwndCtl, EM.GETFIRSTVISIBLELINE, null, null);
        }

        public static HorizontalAlignment Edit_GetHorizontalAlignment(IntPtr hwndCtl)
        {
            ES style = Edit_GetStyle(hwndCtl);
            // Center is tested before Right, so the center bit wins if both are set.
            return (style & ES.CENTER) != 0
                ? HorizontalAlignment.Center
                : (style & ES.RIGHT) != 0
                    ? HorizontalAlignment.Right
                    : HorizontalAlignment.Left;
        }

        /// <summary>
        /// Gets <b>true</b> if the edit control is multi-line.
        /// </summary>
        public static bool Edit_GetIsMultiLine(IntPtr hwndCtl)
        {
            return (Edit_GetStyle(hwndCtl) & ES.MULTILINE) != 0;
        }
        #endregion
    }
}
