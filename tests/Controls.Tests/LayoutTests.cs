/*
 * Round-trips layout XML. A TextBox layout is deserialized and its required rule is checked on
 * empty and non-empty input. TextBoxProvider then turns the store's component for it into an
 * ExtensibleTextBox, and serializing the layout must give back exactly the input string. A second
 * test builds a PasswordBox layout through PasswordBoxProvider and checks that the box masks what
 * is typed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.UserInterface;
using Vellalor.digiTICKET.UserInterface.Components;
using Vellalor.digiTICKET.UserInterface.Components.Stores;
using Vellalor.digiTICKET.UserInterface.Layouts.Views;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;
using Xunit;

public class LayoutTests
{
    /// <summary>
    /// Element order and formatting matter, since the serialized output is compared with this
    /// string character by character.
    /// </summary>
    const string Xml = "<TextBox><Name>Age</Name><Visible>true</Visible><Validations><RequiredRule><ValidateEmpty>true</ValidateEmpty></RequiredRule></Validations></TextBox>";

    [Fact]
    public void LayoutReadFromXmlBuildsItsTextBoxValidatesAndWritesBackTheSameXml()
    {
        var layout = Serialization.Deserialize<ILayout>(new StringReader(Xml));

        var required = layout.Validations.Single();
        Assert.False(required.IsValid(""));
        Assert.True(required.IsValid("42"));
        Assert.Equal("The 'Age' field is required", required.FormatErrorMessage("Age"));

        // Picks the store's component whose Layout is this very instance.
        var component = LayoutComponentStore.Default.GetItems(layout).First(x => x.Layout == layout);
        IEnumerable<object> views;
        Assert.True(((IAssociatedItemsProvider<ILayoutComponent, object>)new TextBoxProvider()).TryGetItems(component, out views));
        Assert.Equal("Age", Assert.IsType<ExtensibleTextBox>(views.Single()).Name);

        var written = new StringWriter();
        Serialization.Serialize(layout, written);
        Assert.Equal(Xml, written.ToString());
    }

    [Fact]
    public void PasswordBoxLayoutBuildsATextBoxThatHidesWhatIsTyped()
    {
        var layout = Serialization.Deserialize<ILayout>(new StringReader("<PasswordBox><Name>Pin</Name><Visible>true</Visible></PasswordBox>"));

        var component = LayoutComponentStore.Default.GetItems(layout).First(x => x.Layout == layout);
        IEnumerable<object> views;
        Assert.True(((IAssociatedItemsProvider<ILayoutComponent, object>)new PasswordBoxProvider()).TryGetItems(component, out views));
        var box = Assert.IsType<ExtensibleTextBox>(views.Single());
        box.Text = "1234";
        // A nonzero PasswordChar means typed characters are shown masked.
        Assert.NotEqual('\0', box.PasswordChar);
    }
}
