/*
 * Extends the clickable element adapter so it can pick an image-list picture by index or by key.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers
{
	internal interface IImageListItemViewController : ICommandingViewController
	{
		int ImageIndex { get; set; }
		string ImageKey { get; set; }
	}
}
