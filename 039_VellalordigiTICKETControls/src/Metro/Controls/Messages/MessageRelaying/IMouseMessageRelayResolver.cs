/*
 * Resolves which relay target a mouse message at a given point belongs to, and hands back that
 * target and a point for it through out parameters.
 */
#region Using Directives

using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying {
  internal interface IMouseMessageRelayResolver<TRelay> where TRelay : class {

    #region Methods

    bool TryGetRelay(ref Message m, Point point, out TRelay relay, out Point relayPoint);

    #endregion

  }

}
