/*
 * Names the three icon sizes a caller can request, Large, Small and Shell, numbered 0 to 2 in that
 * order.
 */
#region Using Directives

using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Themes;
using Svg;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering {
  public enum IconSize {
    Large,
    Small,
    Shell
  }

}
