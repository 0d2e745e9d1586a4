namespace Vellalor.digiTICKET.Controls.Extensible.Adapters;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Layout;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities.Providers;

/// <summary>
/// Provides extension methods for <see cref="LayoutControl"/> to use <see cref="IItemProviderAdapter{TComponent}"/>.
/// </summary>
public static class LayoutControlItemProviderAdapter
{
    #region IItemProvider<LayoutControl,Controls> Methods

    /// <summary>
    /// Adds a new instance of a <see cref="IItemProviderAdapter{TComponent}"/> to the specified <see cref="LayoutControl"/>, if necessary.
    /// </summary>
    /// <param name="source">The <see cref="LayoutControl"/> to which support for this is being added.</param>
    /// <returns>
    /// The <see cref="IItemProviderAdapter{TComponent}"/> which was added to the specified <see cref="LayoutControl"/>.
    /// </returns>
    public static IItemProviderAdapter<Control> AddItemProviderAdapter(this LayoutControl source)
    {
        // The control type and item type together form the key, so only an adapter added with this
        // exact generic type is found by the other methods here.
        return ExtensibleProxyManager.Add<ItemProviderAdapter<LayoutControl, Control>>(source);
    }

    /// <summary>
    /// Adds a new instance of a <see cref="IItemProviderAdapter{TComponent}"/> to the specified <see cref="LayoutControl"/> and initializes it with the specified values, if necessary.
    /// </summary>
    /// <param name="source">The <see cref="LayoutControl"/> to which support for this is being added.</param>
    /// <param name="itemProvider">An <see cref="IAssociatedItemProvider{T}"/> with which to initialize the default instance of an <see cref="IItemProviderAdapter{TComponent}"/>.</param>
    /// <returns>
    /// The <see cref="IItemProviderAdapter{TComponent}"/> which was added to the specified <see cref="LayoutControl"/>.
    /// </returns>
    public static IItemProviderAdapter<Control> AddItemProviderAdapter(this LayoutControl source, IAssociatedItemProvider<Control> itemProvider)
    {
        // Add returns the existing adapter when one is already attached, so this replaces that
        // adapter's ItemProvider, including with null.
        IItemProviderAdapter<Control> retVal = AddItemProviderAdapter(source);
        retVal.ItemProvider = itemProvider;
        return retVal;
    }

    /// <summary>
    /// Returns a value indicating whether an instance of a <see cref="IItemProviderAdapter{TComponent}"/> exists in the specified <see cref="LayoutControl"/>.
    /// </summary>
    /// <param name="source">The <see cref="LayoutControl"/> to which support for this is being added.</param>
    /// <returns>
    /// True if an instance of a <see cref="IItemProviderAdapter{TComponent}"/> exists in the specified <see cref="LayoutControl" />; False, otherwise.
    /// </returns>
    public static bool ContainsItemProviderAdapter(this LayoutControl source)
    {
        // Looks up the same closed generic type as Add, so adapters added under another type
        // argument are not counted.
        return ExtensibleProxyManager.Contains<ItemProviderAdapter<LayoutControl, Control>>(source);
    }

    /// <summary>
    /// Removes the extensibility which was added to the specified <see cref="LayoutControl"/>, when <see cref="AddItemProviderAdapter(LayoutControl)"/> return true.
    /// If the specified <see cref="LayoutControl"/> does not contain a instance of a <see cref="IItemProviderAdapter{TComponent}"/>, then MyBase.
    /// </summary>
    /// <param name="source">The <see cref="LayoutControl"/> from which support for this is being removed.</param>
    /// <returns>
    /// True if an instance of a <see cref="IItemProviderAdapter{TComponent}"/> is successfully removed from the specified <see cref="LayoutControl"/>; Otherwise, false.
    /// </returns>
    public static bool RemoveItemProviderAdapter(this LayoutControl source)
    {
        // Returns false rather than throwing when the control has no such adapter.
        return ExtensibleProxyManager.Remove<ItemProviderAdapter<LayoutControl, Control>>(source);
    }

    #endregion
}
