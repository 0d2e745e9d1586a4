/*
 * Tool item that picks its picture from an image list by index or key and raises an event for each
 * change.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
	internal interface IImageListItemVisualToolItem : ICommandingVisualToolItem
	{
		event EventHandler ImageIndexChanged;
		event EventHandler ImageKeyChanged;

		int ImageIndex { get; set; }
		string ImageKey { get; set; }
	}
}
