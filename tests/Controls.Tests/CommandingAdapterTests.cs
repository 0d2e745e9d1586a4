using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Utilities.Commanding;
using Xunit;

public class CommandingAdapterTests
{
    // As the violations view does when it closes: the adapter it disposes leaves the button.
    [Fact]
    public void DisposedAdapterLeavesTheButton()
    {
        using (var button = new Button())
        {
            button.AddCommandingAdapter(new DelegateCommand(x => { })).Dispose();
            Assert.False(button.ContainsCommandingAdapterControl());
        }
    }
}
