/*
 * Lists the two views a theme viewer decorator can show, XML or normal, and the icons that mark a
 * theme object by its kind.
 */
#region Using Directives

using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal.Viewer {
  internal enum DecoratorView {
    Xml,
    Normal,
  }

  internal enum MetroObjectDecoratorIcon {
    None,
    Base,
    Color,
    Copy,
    DisplayState,
    ObjectStatus,
    ObjectTheme,
    Theme,
  }

}
