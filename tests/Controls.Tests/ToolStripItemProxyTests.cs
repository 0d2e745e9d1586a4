using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies.ToolStripItems;
using Xunit;

public class ToolStripItemProxyTests
{
    // A subscriber to the proxy's EnabledChanged hears when its tool strip item is disabled.
    [Fact]
    public void EnabledChangedFollowsTheItem()
    {
        using (var item = new ToolStripButton())
        {
            var proxy = new ToolStripItemProxy<ToolStripButton>(item);
            int raised = 0;
            proxy.EnabledChanged += (sender, e) => raised++;
            item.Enabled = false;
            Assert.Equal(1, raised);
            Assert.False(proxy.Enabled);
        }
    }
}
