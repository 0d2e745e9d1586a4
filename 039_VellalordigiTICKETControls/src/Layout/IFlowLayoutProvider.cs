/*
 * Layout provider that also lets callers set wrapping and flow direction.
 */
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Layout
{
    public interface IFlowLayoutProvider<T> : ILayoutProvider<T>
    {
        bool CanWrap { get; set; }
        FlowDirection FlowDirection { get; set; }
    }
}
