using System;
using System.Collections;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  internal class ListBoxItemsAdapter<TListBox> : ItemsAdapterBase<TListBox>
    where TListBox : ListBox
  {
    #region Methods

    /// <summary>
    /// Returns the items collection for the specified ListBox.
    /// </summary>
    /// <param name="component">The ListBox to retrieve items collection from.</param>
    /// <returns>The items collection.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="component"/> is <c>null</c>.</exception>
    protected override IList GetItems(TListBox component)
    {
      // The base class calls this only while a component is hosted.
      if (component == null) throw new ArgumentNullException("component");
      // Returns the live Items collection, so changes made through the adapter appear in the list
      // box.
      return component.Items;
    }

    #endregion Methods
  }
}
