/*
 * Renders one child row of an expanded tree onto a magenta-filled bitmap and checks that the
 * indent column left of the parent's bounds, across the child's row, is still plain magenta.
 */
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Xunit;

public class MetroTreeViewTests
{
    // An expanded node's arrow is drawn in its own row: a child's row leaves the parent's indent column blank.
    [Fact]
    public void ChildRowDrawsNoArrowInItsParentsColumn()
    {
        using (var form = new Form())
        {
            var tree = new MetroTreeView { Size = new Size(200, 100), PlusMinusColor = Color.Black };
            form.Controls.Add(tree);
            form.Show();
            var session = new MetroTreeNode("Session");
            var ticket = new MetroTreeNode("BV1001A");
            tree.Nodes.Add(session);
            session.Nodes.Add(ticket);
            session.Expand();
            using (var bitmap = new Bitmap(200, 100))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.Magenta);
                ticket.Render(graphics, false);
                // The strip is one Indent wide, ends where the parent's bounds begin and spans
                // only the child's row; any arrow drawn there would turn some pixel away from
                // magenta.
                var column = new Rectangle(session.Bounds.X - tree.Indent, ticket.Bounds.Y, tree.Indent, ticket.Bounds.Height);
                // Guards against an empty or off-bitmap strip, where the pixel loop would check
                // nothing.
                Assert.True(column.Height > 0 && column.X >= 0);
                for (var x = column.Left; x < column.Right; x++)
                    for (var y = column.Top; y < column.Bottom; y++)
                        Assert.Equal(Color.Magenta.ToArgb(), bitmap.GetPixel(x, y).ToArgb());
            }
        }
    }
}
