/*
 * Declares two MetroLabel subclasses with no code of their own. Each differs from MetroLabel only
 * by the MetroStyleName attribute it carries.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    [MetroStyleName("Label.Heading1")]
    internal class MetroHeading1Label : MetroLabel
    {
        public MetroHeading1Label()
        {
        }
    }

    [MetroStyleName("Label.Heading1.Strong")]
    internal class MetroHeading1StrongLabel : MetroLabel
    {
        public MetroHeading1StrongLabel()
        {
        }
    }
}
