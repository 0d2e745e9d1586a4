/*
 * Checks that MetroMessageBox.Show opens with focus on the requested default button. A timer fires
 * while the modal box pumps messages, finds the one open box, and closes it with its active
 * control's DialogResult, so Show returns that button's result.
 */
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Xunit;

public class MetroMessageBoxTests
{
    // The box opens with the focus (which Enter presses) on the default button the caller asked for.
    [Theory]
    [InlineData(MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button1, DialogResult.OK)]
    [InlineData(MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1, DialogResult.Yes)]
    [InlineData(MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2, DialogResult.No)]
    [InlineData(MessageBoxButtons.YesNoCancel, MessageBoxDefaultButton.Button3, DialogResult.Cancel)]
    public void FocusIsOnTheDefaultButton(MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, DialogResult expected)
    {
        // Show blocks in a modal loop, so this Tick can run only from inside that loop; 200 ms
        // leaves the box time to open.
        using (var timer = new Timer { Interval = 200 })
        {
            timer.Tick += (s, e) =>
            {
                // Stopped first, so a second tick cannot run after the box has closed, when Single
                // would find no box.
                timer.Stop();
                var box = Application.OpenForms.OfType<MetroMessageBox>().Single();
                // Setting DialogResult on a modal form closes it and ends Show.
                box.DialogResult = ((IButtonControl)box.ActiveControl).DialogResult;
            };
            timer.Start();
            Assert.Equal(expected, MetroMessageBox.Show("Delete this ticket?", "Delete", buttons, MessageBoxIcon.None, defaultButton));
        }
    }
}
