/*
 * Draws a component's glyph centred in its bounds and sizes the component as the glyph plus its
 * padding and current border thickness. One shared instance is exposed through Default, and the
 * base class's RenderContent runs after the glyph is drawn.
 */
using System;

using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;


namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
  internal class MetroGlyphComponentRenderer : MetroRendererBase<Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroGlyphComponent>
  {
    private static IMetroRenderer _Default = new MetroGlyphComponentRenderer();
    public static IMetroRenderer Default
    {
      get { return _Default; }
    }



    #region Overrides of MetroRendererBase<IMetroGlyphComponent>

    protected override bool IsChildComponent
    {
      get
      {
        return true;
      }
    }

    protected override System.Drawing.Size GetPreferredSize([NotNull] Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroGlyphComponent owner, System.Drawing.Size proposedSize)
    {
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }

      // The proposed size is ignored: the result depends only on the glyph size, grown by the sum
      // of the padding and the current border thickness.
      return owner.GlyphSize.Inflate(owner.Padding + owner.CurrentBorderThickness);
    }

    protected override void RenderContent(System.Drawing.Graphics graphics, Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroGlyphComponent owner, System.Drawing.Rectangle bounds)
    {
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }

      // The glyph keeps its own size and is centred in the given bounds rather than stretched to
      // fill them.
      var glyphBounds = bounds.IntersectAlign(owner.GlyphSize, System.Drawing.ContentAlignment.MiddleCenter);
      GlyphRendering.Render(graphics, owner.Style.Theme, owner.CurrentForeColor, glyphBounds, owner.Glyph);

      base.RenderContent(graphics, owner, bounds);
    }

    #endregion
  }
}
