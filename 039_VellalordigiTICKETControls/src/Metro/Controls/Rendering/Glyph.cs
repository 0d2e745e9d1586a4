/*
 * Lists the glyphs that can be drawn, each with a fixed numeric value, and declares the renderer
 * contract. A renderer measures a component's preferred size and paints it, optionally including
 * the background, or paints the background on its own.
 */
#region Using Directives

using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering {
  internal enum GlyphType {
    None = 0,
    Close = 1,
    Maximize = 2,
    Minimize = 3,
    Restore = 4,
    DownArrow = 5,
    UpArrow = 6,
    LeftArrow = 7,
    RightArrow = 8,
    Calendar = 9,
    Clock = 10
  }

  internal interface IMetroRenderer {

    #region Methods

    /// <summary>
    /// The NotNull annotations mark owner and graphics as required. The attribute itself performs
    /// no check at run time.
    /// </summary>
    Size GetPreferredSize([NotNull] IMetroComponent owner, Size proposedSize);

    void Render([NotNull] IMetroComponent owner, [NotNull] Graphics graphics, bool renderBackground);

    void RenderBackground([NotNull] IMetroComponent owner, [NotNull] Graphics graphics);

    #endregion

  }

}
