/*
 * Subclasses MetroLabel, differing only by its MetroStyleName attribute.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [MetroStyleName("Label.Title")]
    internal class MetroTitleLabel : MetroLabel
    {
        public MetroTitleLabel()
        {
        }
    }
}
