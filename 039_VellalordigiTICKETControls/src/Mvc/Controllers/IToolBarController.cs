/*
 * Contract for a controller that supplies toolbar items: callers get or lazily build them for a
 * view context, tear them down again, and learn of a replaced item set through the change event.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	public interface IToolBarController : IController
	{
		event EventHandler<ValueChangedEventArgs<IEnumerable<IVisualToolItem>>> ToolBarItemsChanged;

		bool TryDestroyToolBarItems();
		bool TryGetOrCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result);
	}
}
