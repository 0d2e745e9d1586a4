using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// Vertical counterpart of <see cref="MetroHScrollBar"/>; the internal scroll bar names it as
    /// its style alias, so a vertical bar takes the theme's "VScrollBar" style.
    /// </summary>
    [MetroStyleName("VScrollBar")]
    internal class MetroVScrollBar : VScrollBar
    {
    }
}
