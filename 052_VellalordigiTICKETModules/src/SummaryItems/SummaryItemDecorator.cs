/*
 * Sets a list row's image from the summary's Image: the row gets the index that the image index
 * provider associates with that image, or -1 when the provider has none. Both untyped decorator
 * interfaces cast their arguments and forward them to the typed DecorateItem.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Decorators;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.SummaryItems
{
    /// <summary>
    /// Shows each summary's image in its list row, through the list's image index provider.
    /// </summary>
    public class SummaryItemDecorator : IItemDecorator<ISummaryItem, ListViewItem>
    {
        private readonly IAssociatedItemProvider<int> _ImageIndexProvider;

        public SummaryItemDecorator([NotNull] IAssociatedItemProvider<int> imageIndexProvider)
        {
            if (imageIndexProvider == null)
                throw new ArgumentNullException("imageIndexProvider");
            _ImageIndexProvider = imageIndexProvider;
        }

        void IItemDecorator.DecorateItem(object value, object item)
        {
            // A value or item of another type throws InvalidCastException in the cast.
            DecorateItem((ISummaryItem)value, (ListViewItem)item);
        }

        void IItemDecorator<ListViewItem>.DecorateItem(object value, ListViewItem item)
        {
            DecorateItem((ISummaryItem)value, item);
        }

        public void DecorateItem(ISummaryItem value, ListViewItem item)
        {
            // Both arguments are required; a null throws before the row is touched.
            if (value == null)
                throw new ArgumentNullException("value");
            if (item == null)
                throw new ArgumentNullException("item");
            int index;
            // The provider lookup fails for images it does not know; the index then becomes -1,
            // which leaves the row without an image.
            item.ImageIndex = _ImageIndexProvider.TryGetItem(value.Image, out index) ? index : -1;
        }
    }
}
