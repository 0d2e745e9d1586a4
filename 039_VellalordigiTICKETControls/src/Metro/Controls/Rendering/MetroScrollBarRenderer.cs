/*
 * Computes a scroll bar's preferred size so that it runs along its parent's background container,
 * less its own margin, while keeping its own thickness across. When the parent also hosts a second
 * scroll bar, the length is shortened by that bar's extent so the two do not overlap in the
 * corner. The sibling is searched for first among the parent's child renderers, then among its
 * non-client child renderers. One shared instance is exposed through Default.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;


namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
  internal class MetroScrollBarRenderer : MetroRendererBase<Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroScrollBar>
  {
    private static IMetroRenderer _Default = new MetroScrollBarRenderer();
    public static IMetroRenderer Default
    {
      get { return _Default; }
    }




    #region Overrides of MetroRendererBase<IMetroScrollBar>

    protected override Size GetPreferredSize(Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroScrollBar owner, Size preferredSize)
    {
      if (owner == null)
      {
        throw new ArgumentNullException("owner");
      }

      // The incoming preferredSize is ignored; the starting size is the parent's background
      // container shrunk by this bar's margin.
      var realSize = owner.MetroParent
                     .GetBounds(Vellalor.digiTICKET.Controls.Metro.Controls.Internal.MetroBoundsPortion.BackgroundContainer)
                     .Deflate(owner.Margin).Size;



      switch (owner.Orientation)
      {
        case Orientation.Horizontal:
          realSize.Height = owner.Height;

          Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroScrollBar vrSb;
          if (TryGetOtherScrollBar(owner, out vrSb))
          {
            // Example: a container 200 wide after deflating, with a vertical bar 17 wide and a
            // horizontal margin of 2, leaves a width of 181.
            realSize.Width -= (vrSb.Width + vrSb.Margin.Horizontal);
          }
          break;
        case Orientation.Vertical:
          realSize.Width = owner.Width;

          Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroScrollBar hrSb;
          if (TryGetOtherScrollBar(owner, out hrSb))
          {
            realSize.Height -= (hrSb.Height + hrSb.Margin.Vertical);
          }
          break;
        default:
          // Any orientation other than horizontal or vertical is rejected.
          throw new InvalidOperationException();
      }

      return realSize;
    }




    /// <summary>
    /// Returns true only when the owner is found in a collection and another scroll bar was seen.
    /// If several others are present, the last one enumerated is returned.
    /// </summary>
    private static bool TryGetOtherScrollBar(Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroScrollBar owner, out Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroScrollBar result)
    {
      result = null;

      var parent = owner.MetroParent;
      Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroScrollBar otherSb = null;
      bool found = false;
      foreach (var sb in parent.ChildRenderers.OfType<Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroScrollBar>())
      {
        if (object.ReferenceEquals(sb, owner))
        {
          found = true;
        }
        else
        {
          otherSb = sb;
        }
      }

      // The non-client renderers are searched only when the owner is not among the ordinary child
      // renderers.
      if (!found)
      {
        var parentNc = parent as Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroNcComponent;
        if (parentNc != null)
        {
          foreach (var sb in parentNc.ChildNcRenderers.OfType<Vellalor.digiTICKET.Controls.Metro.Controls.Internal.IMetroScrollBar>())
          {
            if (object.ReferenceEquals(sb, owner))
            {
              found = true;
            }
            else
            {
              otherSb = sb;
            }
          }
        }
      }

      // A sibling counts only if the owner itself was located. Otherwise result stays null and the
      // method returns false.
      if (found)
      {
        result = otherSb;
      }

      return result != null;
    }

    #endregion
  }
}
