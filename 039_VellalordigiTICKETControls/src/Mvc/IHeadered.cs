/*
 * Declares something carrying a header object plus menu and toolbar item lists, each read-only and
 * paired with an event for its changes.
 */
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Events;
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Controls.Mvc
{
	public interface IHeadered
	{
		/// <summary>
		/// Uses the untyped args because Header is an Object, unlike the typed item-list events.
		/// </summary>
		event EventHandler<ValueChangedEventArgs> HeaderChanged;

		event EventHandler<ValueChangedEventArgs<IEnumerable<IVisualToolItem>>> MenuItemsChanged;

		event EventHandler<ValueChangedEventArgs<IEnumerable<IVisualToolItem>>> ToolBarItemsChanged;

		Object Header
		{ get; }

		IEnumerable<IVisualToolItem> MenuItems
		{ get; }

		IEnumerable<IVisualToolItem> ToolBarItems
		{ get; }
	}
}
