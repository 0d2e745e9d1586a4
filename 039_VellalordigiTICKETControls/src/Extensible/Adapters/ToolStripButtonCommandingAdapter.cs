namespace Vellalor.digiTICKET.Controls.Extensible.Adapters;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

/// <summary>
/// Provides extension methods for <see cref="ToolStripItem"/> to use <see cref="ICommandingAdapter"/>.
/// </summary>
public static class ToolStripButtonCommandingAdapter
{
    #region Methods

    /// <summary>
    /// Adds a new instance of a <see cref="ICommandingAdapter"/> to the specified <see cref="ToolStripItem"/>, if necessary.
    /// </summary>
    /// <param name="source">The <see cref="ToolStripItem"/> to which support for this is being added.</param>
    /// <returns>
    /// The <see cref="ICommandingAdapter"/> which was added to the specified <see cref="ToolStripItem"/>.
    /// </returns>
    public static ICommandingAdapter AddCommandingAdapter(this ToolStripItem source)
    {
        // The same closed generic type is used by every overload here, so Add, Contains, Remove
        // and TryGetValue all address one adapter slot per item; changing the type argument in one
        // place would make the others miss it.
        return ExtensibleProxyManager.Add<ToolStripItemCommandingAdapter<ToolStripItem>>(source);
    }

    /// <summary>
    /// Adds a new instance of a <see cref="ICommandingAdapter"/> to the specified <see cref="ToolStripItem"/> and initializes it with the specified values, if necessary.
    /// </summary>
    /// <param name="source">The <see cref="ToolStripItem"/> to which support for this is being added.</param>
    /// <param name="command">The <see cref="System.Windows.Input.ICommand"/> to use for the new <see cref="ICommandingAdapter"/>.</param>
    /// <returns>
    /// The <see cref="ICommandingAdapter"/> which was added to the specified <see cref="ToolStripItem"/>.
    /// </returns>
    public static ICommandingAdapter AddCommandingAdapter(this ToolStripItem source, System.Windows.Input.ICommand command)
    {
        // Passing null as the parameter means a command added through this overload receives a
        // null CommandParameter.
        return AddCommandingAdapter(source, command, null);
    }

    /// <summary>
    /// Adds a new instance of a <see cref="ICommandingAdapter"/> to the specified <see cref="ToolStripItem"/> and initializes it with the specified values, if necessary.
    /// </summary>
    /// <param name="source">The <see cref="ToolStripItem"/> to which support for this is being added.</param>
    /// <param name="command">The <see cref="System.Windows.Input.ICommand"/> to use for the new <see cref="ICommandingAdapter"/>.</param>
    /// <param name="commandParameter">The <see cref="Object"/>  to use for the new <see cref="ICommandingAdapter"/>.</param>
    /// <returns>
    /// The <see cref="ICommandingAdapter"/> which was added to the specified <see cref="ToolStripItem"/>.
    /// </returns>
    public static ICommandingAdapter AddCommandingAdapter(this ToolStripItem source, System.Windows.Input.ICommand command, object commandParameter)
    {
        // Add returns an adapter whether it was just created or already present, so these
        // assignments overwrite the command and parameter of an existing adapter.
        ICommandingAdapter retVal = AddCommandingAdapter(source);
        // Command is set before CommandParameter; both are assigned on every call, even when null.
        retVal.Command = command;
        retVal.CommandParameter = commandParameter;
        return retVal;
    }

    /// <summary>
    /// Returns a value indicating whether an instance of a <see cref="ICommandingAdapter"/> exists in the specified <see cref="ToolStripItem"/>.
    /// </summary>
    /// <param name="source">The <see cref="ToolStripItem"/> to which support for this is being added.</param>
    /// <returns>
    /// True if an instance of a <see cref="ICommandingAdapter"/> exists in the specified <see cref="ToolStripItem"/>; False, otherwise.
    /// </returns>
    public static bool ContainsCommandingAdapter(this ToolStripItem source)
    {
        // Uses the same closed generic type as Add, so this reports only adapters added through
        // this class or with that exact type.
        return ExtensibleProxyManager.Contains<ToolStripItemCommandingAdapter<ToolStripItem>>(source);
    }

    /// <summary>
    /// Removes the extensibility which was added to the specified <see cref="ToolStripItem"/>, when <see cref="AddCommandingAdapter(ToolStripItem)"/> return true.
    /// If the specified <see cref="ToolStripItem"/> does not contain a instance of a <see cref="ICommandingAdapter"/>, then MyBase.
    /// </summary>
    /// <param name="source">The <see cref="ToolStripItem"/> from which support for this is being removed.</param>
    /// <returns>
    /// True if an instance of a <see cref="ICommandingAdapter"/> is successfully removed from the specified <see cref="ToolStripItem"/>; Otherwise, false.
    /// </returns>
    public static bool RemoveCommandingAdapter(this ToolStripItem source)
    {
        // Returns false rather than throwing when the item has no adapter of this type.
        return ExtensibleProxyManager.Remove<ToolStripItemCommandingAdapter<ToolStripItem>>(source);
    }

    /// <summary>
    /// Returns a value indicating whether an instance of a <see cref="ICommandingAdapter"/> exists in the specified <see cref="ToolStripItem"/>.
    /// </summary>
    /// <param name="source">The <see cref="ToolStripItem"/> from which the<see cref="ICommandingAdapter"/> is being retrieved.</param>
    /// <param name="result">When this method returns, contains the<see cref="ICommandingAdapter"/> which is associated with the ToolStripItem, if the ToolStripItem contains a <see cref="ICommandingAdapter"/>; Otherwise, returns null.</param>
    /// <returns>
    /// True if an instance of a <see cref="ICommandingAdapter"/> exists in the specified <see cref="ToolStripItem"/>; Otherwise, false.
    /// </returns>
    public static bool TryGetCommandingAdapter(this ToolStripItem source, out ICommandingAdapter result)
    {
        ToolStripItemCommandingAdapter<ToolStripItem> temp;
        // The concrete adapter is handed out as the interface; result is null whenever the lookup
        // fails, so callers may test either the return value or result.
        result = ((ExtensibleProxyManager.TryGetValue<ToolStripItemCommandingAdapter<ToolStripItem>>(source, out temp)) ? temp : null);
        // Success is judged by the retrieved reference, so a lookup that succeeds but yields null
        // still reports false.
        return (result != null);
    }

    #endregion
}
