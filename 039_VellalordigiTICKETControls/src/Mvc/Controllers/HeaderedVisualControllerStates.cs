/*
 * Flags for the lifecycle of a headered visual controller: the low bits repeat the plain visual
 * controller stages, while header, menu item and toolbar item create and dispose stages take bits
 * 12 to 23.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	[Flags]
	public enum HeaderedVisualControllerStates
	{
		None = 0,
		ViewCreateBegin = 0x1,
		ViewCreateEnd = 0x2,
		/// <summary>
		/// 0x4 is left unused, as in VisualControllerStates.
		/// </summary>
		ViewDisposeBegin = 0x8,
		ViewDisposeEnd = 0x10,
		ControllerDisposeBegin = 0x20,
		ControllerDisposeEnd = 0x40,

		HeaderCreateBegin = 0x1000,
		HeaderCreateEnd = HeaderCreateBegin << 1,
		HeaderDisposeBegin = HeaderCreateBegin << 2,
		HeaderDisposeEnd = HeaderCreateBegin << 3,

		MenuItemsCreateBegin = HeaderCreateBegin << 4,
		MenuItemsCreateEnd = HeaderCreateBegin << 5,
		MenuItemsDisposeBegin = HeaderCreateBegin << 6,
		MenuItemsDisposeEnd = HeaderCreateBegin << 7,
		
		ToolBarItemsCreateBegin = HeaderCreateBegin << 8,
		ToolBarItemsCreateEnd = HeaderCreateBegin << 9,
		ToolBarItemsDisposeBegin = HeaderCreateBegin << 10,
		ToolBarItemsDisposeEnd = HeaderCreateBegin << 11,

		/// <summary>
		/// Covers only the header, menu and toolbar bits, 0x1000 through 0x800000, that is
		/// 0xFFF000; the low view and controller bits fall outside it.
		/// </summary>
		Mask = HeaderCreateBegin | HeaderCreateEnd | HeaderDisposeBegin | HeaderDisposeEnd
			| MenuItemsCreateBegin | MenuItemsCreateEnd | MenuItemsDisposeBegin | MenuItemsDisposeEnd
			| ToolBarItemsCreateBegin | ToolBarItemsCreateEnd | ToolBarItemsDisposeBegin | ToolBarItemsDisposeEnd
		}
}
