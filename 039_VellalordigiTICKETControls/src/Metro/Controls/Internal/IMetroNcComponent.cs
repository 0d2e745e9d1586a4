/*
 * Declares a component that handles its own Nc work. NcCalcSize takes a proposed rectangle and
 * returns one, NcHitTest maps a point to an HT value, and RenderNc draws with the Graphics it is
 * given. ChildNcRenderers lists further components.
 */
using System.Collections.Generic;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using HT = System.Native.HT;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroNcComponent : IMetroComponent
    {
        IEnumerable<IMetroComponent> ChildNcRenderers { get; }

        Rectangle NcCalcSize(Rectangle proposed);
        HT NcHitTest(Point point);
        void RenderNc(Graphics graphics);
    }
}
