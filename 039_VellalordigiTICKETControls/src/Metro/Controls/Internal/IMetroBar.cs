/*
 * Contract for a bar-shaped Metro control: a ranged value with orientation, position and a bar
 * color.
 */
using System.Drawing;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroBar : IMetroRangedValue,
                                   IMetroOrientation,
                                   IMetroPosition
    {
        Color BarColor { get; set; }
    }
}
