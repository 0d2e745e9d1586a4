using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Xunit;

public class MetroCheckBoxTests
{
    // The theme sizes the indicator (13x13 mark and a 1 px border); without it the box had no size and drew nothing.
    [Fact]
    public void IndicatorHasABorderedBox()
    {
        using (var box = new MetroCheckBox { Text = "Vehicle Involved" })
        {
            Assert.Equal(new Size(15, 15), box.CheckIndicator.Size);
            Assert.Equal(Color.FromArgb(0xA0, 0xA0, 0xA0).ToArgb(), ((IMetroRendered)box.CheckIndicator).CurrentBorderColor.Left.ToArgb());
        }
    }
}
