/*
 * Enumerations for scale mode, layout direction and rotation, where each Rotation value equals its
 * angle in degrees.
 */
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Printing.SvgCommands;

namespace Vellalor.digiTICKET.Printing
{
    public enum ScaleMode
    {
        UniformFill,
        Fill,
        None,
    }

    public enum LayoutType
    {
        Horizontal,
        Vertical,
    }

    public enum Rotation
    {
        None = 0,
        Right = 90,
        Inverted = 180,
        Left = 270,
    }
}
