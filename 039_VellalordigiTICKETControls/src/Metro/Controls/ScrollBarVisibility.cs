/*
 * Scroll bar display modes: automatic, disabled, hidden, or always visible.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    public enum ScrollBarVisibility
    {
        Auto,
        Disabled,
        Hidden,
        Visible
    }
}
