namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers
{
	/// <summary>
	/// Drives a view that shows a button item.
	/// </summary>
	internal interface IButtonViewController : ICommandingViewController
	{
	}
}
