/*
 * Checks that an ItemsControl whose ItemsSource is set before its ItemProvider builds a control
 * for the existing item once the provider arrives, and keeps following items added to the
 * observable collection later. CaptionProvider turns each string into a Label with that text.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Layout;
using Vellalor.digiTICKET.Utilities.Providers;
using Xunit;

public class ItemsControlTests
{
    class CaptionProvider : IAssociatedItemProvider<Control>
    {
        public bool TryGetItem(object value, out Control result) { result = new Label { Text = (string)value }; return true; }
        /// <summary>
        /// The non-generic interface member forwards to the typed one and boxes its result.
        /// </summary>
        bool IAssociatedItemProvider.TryGetItem(object value, out object result) { Control control; var found = TryGetItem(value, out control); result = control; return found; }
    }

    [Fact]
    public void SourceSetBeforeTheProviderIsFollowed()
    {
        var courts = new ObservableCollection<string> { "North" };
        using (var items = new ItemsControl { ItemsSource = courts })
        {
            items.ItemProvider = new CaptionProvider();
            courts.Add("South");
            Assert.Equal(new[] { "North", "South" }, items.Controls.Cast<Control>().Select(x => x.Text));
        }
    }
}
