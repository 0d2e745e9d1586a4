using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Xunit;

public class MetroComponentExtendsTests
{
    // A point on the screen becomes relative to the control's window, wherever its form stands.
    [Fact]
    public void ScreenPointBecomesRelativeToTheWindow()
    {
        using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(200, 150), FormBorderStyle = FormBorderStyle.None })
        {
            var button = new Button { Location = new Point(10, 20) };
            form.Controls.Add(button);
            form.Show();
            Application.DoEvents();
            Assert.Equal(new Point(5, 5), button.ScreenToWindow(button.PointToScreen(new Point(5, 5))));
        }
    }
}
