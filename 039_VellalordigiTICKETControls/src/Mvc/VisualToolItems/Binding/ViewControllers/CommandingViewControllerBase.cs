namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;

using System;
using Vellalor.digiTICKET.Utilities.Annotations;

/// <summary>
/// Represents a standard base <see cref="ICommandingViewController"/>.
/// </summary>
/// <typeparam name="TView">The type of view to control.</typeparam>
abstract class CommandingViewControllerBase<TView>:ViewControllerBase<TView>, ICommandingViewController
    where TView : class
{
    #region Mehtods {ICommandingViewController}

    /// <summary>
    /// Associates the specified <see cref="EventHandler"/> Delegate with the View.
    /// </summary>
    /// <param name="handler">The <see cref="EventHandler"/> to use as the Click event delegate.</param>
    public abstract void AddClickEventHandler(EventHandler handler);

    /// <summary>
    /// Removes the specified <see cref="EventHandler"/> Delegate from the View.
    /// </summary>
    /// <param name="handler">The <see cref="EventHandler"/> to remove from the Click event.</param>
    public abstract void RemoveClickEventHandler(EventHandler handler);

    #endregion

    #region Constructors

    /// <summary>       
    /// Initializes a new instance of a <see cref="CommandingViewControllerBase{TView}"/> class with the specified parameters.
    /// </summary>
    /// <param name="view">The <typeparamref name="TView"/> to control.</param>
    protected CommandingViewControllerBase([NotNull] TView view):base(view) { }

    #endregion    
}
