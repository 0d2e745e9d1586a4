namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
	/// <summary>
	/// Marks where merged items are inserted; never shown.
	/// </summary>
	public interface IPlaceholderVisualToolItem : IVisualToolItem
	{
	}
}
