namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers
{
	/// <summary>
	/// Drives a view that shows a link label item.
	/// </summary>
	internal interface ILinkLabelViewController : ILabelViewController
	{
	}
}
