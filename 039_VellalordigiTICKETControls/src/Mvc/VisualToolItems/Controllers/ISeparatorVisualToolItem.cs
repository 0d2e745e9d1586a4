namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
	/// <summary>
	/// A separator between items.
	/// </summary>
	public interface ISeparatorVisualToolItem : IVisualToolItem
	{
	}
}
