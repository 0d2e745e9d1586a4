using System;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Xunit;

public class DropDownBoundsTests
{
    // The text area ends where the drop-down arrow's left margin begins, so the text never runs under the arrow.
    [Theory]
    [InlineData(typeof(MetroComboBox))]
    [InlineData(typeof(MetroDateTimePicker))]
    public void TextAreaEndsBeforeTheArrowAndItsMargin(Type type)
    {
        using (var control = (Control)Activator.CreateInstance(type))
        {
            var rendered = (IMetroRendered)control;
            rendered.ChildRenderers.Single().Margin = new Padding(3);
            var arrow = rendered.ChildRenderers.Single();
            Assert.Equal(arrow.Bounds.Left - 3, ((IMetroComponent)control).GetBounds(MetroBoundsPortion.Padding).Right);
        }
    }
}
