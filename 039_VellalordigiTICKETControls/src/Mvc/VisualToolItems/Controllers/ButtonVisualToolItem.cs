using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding;
using Vellalor.digiTICKET.Controls.VectorGraphics;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
	/// <summary>
	/// A button item; its child items make it a drop-down button.
	/// </summary>
	[VisualToolItemBinding(typeof(ButtonBinding))]
	public class ButtonVisualToolItem : CommandingVisualToolItem, IButtonVisualToolItem
	{
		/// <summary>
		/// The vector image of the button.
		/// </summary>
		public new VectorGraphic Image
		{
			get { return base.Image as VectorGraphic; }
			set { base.Image = value; }
		}
	}
}
