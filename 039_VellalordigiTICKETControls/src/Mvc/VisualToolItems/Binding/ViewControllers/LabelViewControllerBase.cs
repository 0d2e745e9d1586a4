namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;

using Vellalor.digiTICKET.Utilities.Annotations;

/// <summary>
/// Represents a standard base <see cref="ILabelViewController"/>.
/// </summary>
/// <typeparam name="TView">The type of view to control.</typeparam>
abstract class LabelViewControllerBase<TView>:CommandingViewControllerBase<TView>, ILabelViewController 
    where TView:class
{
    #region Accessor Methods

    /// <summary>
    /// When overridden in a derived class, gets the <see cref="ILabelViewController.AutoSize"/> property asynchronously.
    /// </summary>
    /// <param name="view">The <typeparamref name="TView"/> for which to invoke.</param>
    /// <returns>True if <see cref="ILabelViewController.AutoSize"/> will be true is retrieved; Otherwise, false.</returns>
    protected abstract bool GetAutoSizeSynchronized(TView view);

    /// <summary>
    /// When overridden in a derived class, sets the <see cref="ILabelViewController.AutoSize"/> property asynchronously.
    /// </summary>
    /// <param name="view">The <typeparamref name="TView"/> for which to invoke.</param>
    /// <param name="value">True to set the <see cref="ILabelViewController.AutoSize"/> property to true; Otherwise, false.</param>
    protected abstract void SetAutoSizeSynchronized(TView view, bool value);

    #endregion  

    #region Constructors

    /// <summary>       
    /// Initializes a new instance of a <see cref="LabelViewControllerBase{TView}"/> class with the specified parameters.
    /// </summary>
    /// <param name="view">The <typeparamref name="TView"/> to control.</param>
    protected LabelViewControllerBase([NotNull] TView view) : base(view) { }

    #endregion    

    #region Properties {ILabelViewController}

    /// <see cref="ILabelViewController.AutoSize" />.
    public bool AutoSize
    {
        // AutoSize goes through the same thread marshalling and disposed check as the base
        // properties, so reading it after the view is collected throws ObjectDisposedException.
        get { return SynchronizedGet(GetAutoSizeSynchronized); }
        // The value is applied on the view's thread when needed, and throws
        // ObjectDisposedException once the view is gone.
        set { SynchronizedSet(SetAutoSizeSynchronized, value); }
    }

    #endregion
}
