/*
 * Four placements of content along a line: near, centered, far, or spread full.
 */
namespace Vellalor.digiTICKET.Controls.Layout
{
    public enum Justification
    {
        Near,
        Center,
        Far,
        Full
    }
}
