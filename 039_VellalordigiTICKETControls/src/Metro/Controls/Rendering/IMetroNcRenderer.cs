/*
 * Declares the renderer that paints a component's Nc area, given the component and a graphics
 * surface, both marked as required.
 */
#region Using Directives

using System.Drawing;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering {
  internal interface IMetroNcRenderer {

    #region Methods

    void RenderNc([NotNull] Internal.IMetroComponent owner, [NotNull] Graphics graphics);

    #endregion

  }

}
