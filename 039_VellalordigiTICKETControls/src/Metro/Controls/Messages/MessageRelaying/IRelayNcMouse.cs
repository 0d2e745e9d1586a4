/*
 * Mirrors IRelayMouse for Nc mouse events, with the same split between argument-free notifications
 * and those that carry MouseEventArgs. Unlike IRelayMouse, it declares no wheel method.
 */
#region Using Directives

using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying {
  internal interface IRelayNcMouse : IMetroComponent, IRelayThemeChanged {

    #region Methods

    void OnRelayNcClick();

    void OnRelayNcDoubleClick();

    void OnRelayNcMouseClick(MouseEventArgs e);

    void OnRelayNcMouseDoubleClick(MouseEventArgs e);

    void OnRelayNcMouseDown(MouseEventArgs e);

    void OnRelayNcMouseEnter();

    void OnRelayNcMouseHover();

    void OnRelayNcMouseLeave();

    void OnRelayNcMouseMove(MouseEventArgs e);

    void OnRelayNcMouseUp(MouseEventArgs e);

    #endregion

  }

}
