/*
 * Small option enums for Metro controls: form shadow kinds, the corner for a background image,
 * label selectability and the direction a range flows.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    public enum MetroFormShadowType
    {
        None = 0,
        Flat = 1,
        DropShadow = 2,
        SystemShadow = 3,
        AeroShadow = 4
    }

    public enum MetroImageBackLocation
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum MetroLabelMode
    {
        Default = 0,
        Selectable = 1
    }

    public enum MetroRangeFlowDirection
    {
        Forward,
        Backward
    }
}
