/*
 * Adapts a ScofflawGridRow and a ListViewItem to the item decorator interfaces; the two untyped
 * explicit implementations cast their arguments and forward to the typed DecorateItem.
 */
using Vellalor.digiTICKET.Utilities.Decorators;
using System;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws
{
    /// <summary>
    /// A decorator to decorate a <see cref="ListViewItem"/> for a <see cref="ScofflawGridRow"/> value.
    /// </summary>
    public class ScofflawItemDecorator:IItemDecorator<ScofflawGridRow,ListViewItem>
    {
        #region IItemDecorator methods
#pragma warning disable 1591 // Missing XML comment for publicly visible type or member

        void IItemDecorator.DecorateItem(object value,object item)
        {
            // A null argument casts to null and reaches the null checks below, while an object of
            // another type throws InvalidCastException here.
            DecorateItem((ScofflawGridRow)value,(ListViewItem)item);
        }

        void IItemDecorator<ListViewItem>.DecorateItem(object value,ListViewItem item)
        {
            DecorateItem((ScofflawGridRow)value,item);
        }

#pragma warning restore 1591
        #endregion
        #region IItemDecorator<ScofflawGridRow,ListViewItem> methods
#pragma warning disable 1591

        /// <summary>
        /// Throws ArgumentNullException when either argument is null; otherwise the item is left
        /// unchanged.
        /// </summary>
        public void DecorateItem(ScofflawGridRow value,ListViewItem item)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
        }
#pragma warning restore 1591
        #endregion
    }
}
