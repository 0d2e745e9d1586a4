namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
	/// <summary>
	/// A label item shown as a link.
	/// </summary>
	internal interface ILinkLabelVisualToolItem : ILabelVisualToolItem
	{
	}
}
