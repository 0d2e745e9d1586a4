/*
 * Contract for a controller that adds extra toolbar items for a view context; the boolean says
 * whether result holds usable items.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	public interface IToolBarExtension : IController
	{
		bool TryGetOrCreateToolBarExtensionItems(ViewContext context, out IEnumerable<IVisualToolItem> result);
	}
}
