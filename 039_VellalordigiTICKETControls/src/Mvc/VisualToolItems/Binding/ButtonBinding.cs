/*
 * Binds a button tool item to its button view controllers, taking its click and command handling
 * from CommandingBinding without adding behaviour.
 */
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding
{
	internal class ButtonBinding
		: CommandingBinding<IButtonVisualToolItem, IButtonViewController>
	{
		#region Constructor

		public ButtonBinding([NotNull] IButtonVisualToolItem item)
			: base(item)
		{
		}
		
		#endregion
	}
}
