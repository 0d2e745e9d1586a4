/*
 * Exposes a read-only Orientation for a Metro component, whose DefaultValue of Horizontal and
 * Localizable attributes still guide the designer and resource serialization.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal interface IMetroOrientation : IMetroComponent
    {
         [DefaultValue(Orientation.Horizontal)]
         [Localizable(true)]
         Orientation Orientation { get; }
   }
}
