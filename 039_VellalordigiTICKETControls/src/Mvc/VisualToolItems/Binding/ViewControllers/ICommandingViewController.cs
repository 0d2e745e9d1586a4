/*
 * Adapter over a clickable UI element; binding code attaches and detaches click handlers through
 * explicit methods instead of an event.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers
{
	internal interface ICommandingViewController : IViewController
	{
		void AddClickEventHandler(EventHandler handler);
		void RemoveClickEventHandler(EventHandler handler);
	}
}
