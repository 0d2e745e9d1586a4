/*
 * A command list that is itself a command, with an added scale.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
    public interface ISvgCommandCollection : IList<ISvgCommand>, ISvgCommand
    {
        SizeF Scale { get; set; }
    }
}
