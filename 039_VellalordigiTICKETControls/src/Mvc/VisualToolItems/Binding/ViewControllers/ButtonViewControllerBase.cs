namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;

using Vellalor.digiTICKET.Utilities.Annotations;

/// <summary>
/// Represents a standard base <see cref="IButtonViewController"/>.
/// </summary>
/// <typeparam name="TView">The type of view to control.</typeparam>
abstract class ButtonViewControllerBase<TView>:CommandingViewControllerBase<TView>, IButtonViewController 
    where TView:class
{
    #region Constructors

    /// <summary>       
    /// Initializes a new instance of a <see cref="ButtonViewControllerBase{TView}"/> class with the specified parameters.
    /// </summary>
    /// <param name="view">The <typeparamref name="TView"/> to control.</param>
    protected ButtonViewControllerBase([NotNull] TView view) : base(view) { }

    #endregion    
}
