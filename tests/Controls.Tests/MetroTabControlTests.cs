/*
 * Checks that the header drawn by MetroTabControl tracks its TabPages collection: adding a batch,
 * removing a page, renaming one and changing the selection all show up in the header's items and
 * selected index.
 */
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Xunit;

public class MetroTabControlTests
{
    // Mono's TabControl sends the header no TCM_* messages: its tabs, their titles and the selection follow the pages.
    [Fact]
    public void HeaderFollowsTheTabPages()
    {
        using (var form = new Form())
        {
            var tabs = new MetroTabControl();
            form.Controls.Add(tabs);
            form.Show();
            // The header is reached as the control's only child renderer; Single throws if there
            // is not exactly one.
            var header = (MetroTabHeader)((IMetroRendered)tabs).ChildRenderers.Single();
            var comments = new MetroTabPage { Text = "Comments" };
            tabs.TabPages.AddRange(new[] { new MetroTabPage { Text = "Defendant" }, new MetroTabPage { Text = "Violations" }, comments });
            tabs.TabPages.RemoveAt(1);
            comments.Text = "Comments*";
            tabs.SelectedIndex = 1;
            Assert.Equal(new[] { "Defendant", "Comments*" }, header.Items.Select(x => x.Text));
            Assert.Equal(1, header.SelectedIndex);
        }
    }
}
