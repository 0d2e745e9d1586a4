/*
 * Tool item whose automatic sizing can be switched on or off, with a matching change event.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
	internal interface ILabelVisualToolItem : ICommandingVisualToolItem
	{
		event EventHandler AutoSizeChanged;

		bool AutoSize { get; set; }
	}
}
