using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Xunit;

public class MetroComboBoxTests
{
    // An owner-drawn entry draws with its "ComboBox.ListItem" style, which the theme must hold (with a font).
    [Fact]
    public void EntryDrawsWithItsListItemStyle()
    {
        using (var combo = new MetroComboBox())
        using (var bitmap = new Bitmap(200, 20))
        using (var graphics = Graphics.FromImage(bitmap))
        {
            combo.Items.Add("Failed to stop at a stop sign");
            using (var item = new MetroListItem(combo, 0, new Rectangle(0, 0, 200, 20)))
                RenderingHelper.RenderComponent(graphics, item, new Rectangle(0, 0, 200, 20), true);
        }
    }
}
