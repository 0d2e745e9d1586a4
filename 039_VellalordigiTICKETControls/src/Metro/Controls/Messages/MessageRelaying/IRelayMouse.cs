/*
 * Receives mouse events that a host control forwards to a component inside it, with one method per
 * event. The enter, leave, hover, click and double-click methods take no arguments. The others get
 * MouseEventArgs carrying position and button data.
 */
#region Using Directives

using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying {
  internal interface IRelayMouse : IMetroComponent, IRelayThemeChanged {

    #region Methods

    void OnRelayClick();

    void OnRelayDoubleClick();

    void OnRelayMouseClick(MouseEventArgs e);

    void OnRelayMouseDoubleClick(MouseEventArgs e);

    void OnRelayMouseDown(MouseEventArgs e);

    void OnRelayMouseEnter();

    void OnRelayMouseHover();

    void OnRelayMouseLeave();

    void OnRelayMouseMove(MouseEventArgs e);

    void OnRelayMouseUp(MouseEventArgs e);

    void OnRelayMouseWheel(MouseEventArgs e);

    #endregion

  }

}
