/*
 * Subclasses MetroLabel, differing only by its MetroStyleName attribute.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [MetroStyleName("Label.Strong")]
    internal class MetroStrongLabel : MetroLabel
    {
        public MetroStrongLabel()
        {
        }
    }
}
