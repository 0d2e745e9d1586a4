/*
 * Sizes and draws a text box's text. The preferred size adds padding, border and the thickness of
 * any internal scroll bars as chrome around the measured text. The format flags chosen here
 * control single-line versus word-wrapped layout for both measuring and drawing.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
  internal class MetroTextBoxRenderer : MetroMultiTextRendererBase<IMetroTextBox>
  {
    private static IMetroMultiRenderer _Default = new MetroTextBoxRenderer();

    protected override string MeasureEmptyTextValue
    {
      get { return "MeasureText"; }
    }

    protected override Size GetPreferredSize(IMetroTextBox owner, Size proposedSize)
    {
      if (owner == null)
        throw new ArgumentNullException("owner");
      // The chrome starts as padding plus border. Each scroll bar then widens the side where it
      // sits.
      var chrome = owner.Padding + owner.CurrentBorderThickness;
      foreach (var ncRenderer in owner.ChildNcRenderers.OfType<InternalScrollBar>())
      {
        switch (ncRenderer.Orientation)
        {
          case Orientation.Horizontal:
            // A horizontal scroll bar takes room at the bottom, and a vertical one at the right.
            // Any other orientation value throws.
            chrome.Bottom += ncRenderer.GetThickness();
            break;
          case Orientation.Vertical:
            chrome.Right += ncRenderer.GetThickness();
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }
      // Text is measured in the room left after the chrome. Example: padding 2 and border 1 on
      // every side plus a 10-pixel vertical scroll bar give a horizontal chrome of 3 + 13 = 16, so
      // a 200-pixel proposal is reduced by 16 before measuring.
      var measurableSize = ProposedSizeHelper.Reduce(proposedSize, chrome.Horizontal, chrome.Vertical);
      var contentSize = MeasureText(owner, measurableSize);
      // The chrome size is added back so the result covers the whole control.
      return contentSize + chrome.Size;
    }

    protected override TextFormatFlags GetTextFormatFlags([NotNull] IMetroTextBox owner)
    {
      if (owner == null)
        throw new ArgumentNullException("owner");
      // NoPrefix makes an ampersand show as a literal character instead of marking a mnemonic.
      var result = TextFormatFlags.NoPrefix;
      // Single-line text never wraps. Word breaks are used only when Multiline and WordWrap are
      // both set, and multiline text without WordWrap gets neither flag.
      if (!owner.Multiline)
        result |= TextFormatFlags.SingleLine;
      else
        if (owner.WordWrap)
          result |= TextFormatFlags.WordBreak;
      return result;
    }

    protected override void RenderContent(Graphics graphics, IMetroTextBox owner, Rectangle bounds)
    {
      RenderForegroundText(owner, graphics, bounds);
      base.RenderContent(graphics, owner, bounds);
    }

    public static IMetroMultiRenderer Default
    {
      get { return _Default; }
    }
  }
}
