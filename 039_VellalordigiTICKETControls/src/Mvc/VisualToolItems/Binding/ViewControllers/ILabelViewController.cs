/*
 * Extends the clickable element adapter with automatic sizing for label-like elements.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers
{
	internal interface ILabelViewController : ICommandingViewController
	{
		bool AutoSize { get; set; }
	}
}
