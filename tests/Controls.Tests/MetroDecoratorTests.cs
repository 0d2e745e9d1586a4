using Vellalor.digiTICKET.Controls.Metro.Themes;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal.Viewer;
using Xunit;

public class MetroDecoratorTests
{
    // A leaf (no children ever built) shown in the Xml view shows its Normal text once the view changes.
    [Fact]
    public void LeafTextFollowsTheView()
    {
        var property = new MetroProperty { KeyRaw = "Color", ValueRaw = "Red" };
        var leaf = new MetroDecorator(DecoratorTypes.MetroObject, null) { Tag = property };
        var normal = new MetroDecorator(DecoratorTypes.MetroObject, null) { Tag = property, View = DecoratorView.Normal };
        Assert.NotEqual(normal.Text, leaf.Text);
        leaf.View = DecoratorView.Normal;
        Assert.Equal(normal.Text, leaf.Text);
    }
}
