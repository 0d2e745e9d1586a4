namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;

using Vellalor.digiTICKET.Utilities.Annotations;

/// <summary>
/// Represents a standard base <see cref="ILinkLabelViewController"/>.
/// </summary>
/// <typeparam name="TView">The type of view to control.</typeparam>
abstract class LinkLabelViewControllerBase<TView>:LabelViewControllerBase<TView>, ILinkLabelViewController 
    where TView:class
{
     #region Constructors

    /// <summary>       
    /// Initializes a new instance of a <see cref="LinkLabelViewControllerBase{TView}"/> class with the specified parameters.
    /// </summary>
    /// <param name="view">The <typeparamref name="TView"/> to control.</param>
    protected LinkLabelViewControllerBase([NotNull] TView view) : base(view) { }

    #endregion       
}
