namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
	/// <summary>
	/// A command item shown as a button; child items make it a drop-down.
	/// </summary>
	internal interface IButtonVisualToolItem : ICommandingVisualToolItem
	{
	}
}
