/*
 * How a control responds to clicks: normal, toggling selection, repeating, or dragging.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    public enum ClickBehaviorType
    {
        Normal,
        ToggleIsSelected,
        Repeater,
        Drag
    }
}
