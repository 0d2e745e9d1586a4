/*
 * Combines the Nc component and control contracts and exposes the InternalScrollBars object that
 * holds the scroll bars.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroNcScrollableComponent : IMetroNcComponent, IMetroControl
    {
        InternalScrollBars InternalScrollBars { get; }
    }
}
