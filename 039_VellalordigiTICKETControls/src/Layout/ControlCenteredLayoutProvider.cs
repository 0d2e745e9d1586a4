/*
 * A centered layout over controls, where each item's preferred size is simply its current Size and
 * null items are rejected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Layout
{
  public class ControlCenteredLayoutProvider : CenteredLayoutProviderBase<Control>
  {
    protected override Size GetPreferredSize([NotNull] Control item)
    {
      if (item == null) throw new ArgumentNullException("item");

      return item.Size;
    }
  }
}
