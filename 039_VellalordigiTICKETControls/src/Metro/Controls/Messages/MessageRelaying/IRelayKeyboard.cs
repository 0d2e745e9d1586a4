/*
 * Lets a component receive keyboard events forwarded from its host, with one method per key event.
 * Like every relay target, it also takes theme changes.
 */
#region Using Directives

using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying {
  internal interface IRelayKeyboard : IMetroComponent, IRelayThemeChanged {

    #region Methods

    void OnRelayKeyDown(KeyEventArgs e);

    void OnRelayKeyPress(KeyPressEventArgs e);

    void OnRelayKeyUp(KeyEventArgs e);

    void OnRelayPreviewKeyDown(PreviewKeyDownEventArgs e);

    #endregion

  }

}
