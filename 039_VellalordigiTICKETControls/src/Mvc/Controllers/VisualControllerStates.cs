/*
 * Flags for view creation, view disposal and controller disposal stages of a visual controller;
 * Mask 0xFFF covers all of them.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	[Flags]
    public enum VisualControllerStates
	{
		None = 0,
		
		ViewCreateBegin = 0x1,
		ViewCreateEnd = 0x2,
		ViewDisposeBegin = 0x8,
		ViewDisposeEnd = 0x10,

		ControllerDisposeBegin = 0x20,
		ControllerDisposeEnd = 0x40,

		Mask = 0xFFF
	}
}
