using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls
{
    /// <summary>
    /// Focus moves in tab order, used by the enter-moves-next and focus-on-show behaviours.
    /// </summary>
    public static class FocusManager
    {
        /// <summary>
        /// The next control after <paramref name="source"/> in the tab order of its top-level
        /// control that can take focus, or null at the end of the order.
        /// </summary>
        public static Control GetNextSelectableControl(Control source, bool forward)
        {
            var root = source.TopLevelControl ?? source;
            var result = source;
            while ((result = root.GetNextControl(result, forward)) != null && !(result.CanSelect && result.TabStop))
            {
            }
            return result;
        }

        public static void SetFocus(Control control)
        {
            if (!control.Focus())
                control.Select();
        }
    }
}
