using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    /// <summary>
    /// Track bar the component provider hands out for <see cref="TrackBar"/>; it takes the theme's
    /// "TrackBar" style name and keeps the stock drawing.
    /// </summary>
    [MetroStyleName("TrackBar")]
    internal class MetroTrackBar : TrackBar
    {
    }
}
