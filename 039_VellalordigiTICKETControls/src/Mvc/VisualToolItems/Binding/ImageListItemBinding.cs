/*
 * Keeps the image key and image index of a tool item in step with its view controllers. Handlers
 * for the item's ImageKeyChanged and ImageIndexChanged events are attached when the first view
 * controller is added and removed when the last one goes. Each newly added controller receives the
 * item's current key and index. Each change event pushes the new value to every controller through
 * UpdateViewControllers, using the overridable SetImageKey and SetImageIndex.
 */
using System;

using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding.ViewControllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding
{
	internal class ImageListItemBinding :
		CommandingBinding<IImageListItemVisualToolItem, IImageListItemViewController>
	{
		/// <summary>
		/// These event names are passed as strings to the weak-handler helpers, so they must match
		/// the item's event names exactly.
		/// </summary>
		private const string IMAGE_INDEX_CHANGED = "ImageIndexChanged";
		private const string IMAGE_KEY_CHANGED = "ImageKeyChanged";

		public ImageListItemBinding([Utilities.Annotations.NotNull] IImageListItemVisualToolItem item)
			: base(item) { }

		/// <summary>
		/// The base setup runs first, then the image handlers are attached; teardown below reverses
		/// this order.
		/// </summary>
		protected override void OnFirstViewControllerAdded(IImageListItemVisualToolItem item)
		{
			base.OnFirstViewControllerAdded(item);
			AddWeakEventHandler<EventHandler>(item, IMAGE_KEY_CHANGED, OnImageKeyChanged);
			AddWeakEventHandler<EventHandler>(item, IMAGE_INDEX_CHANGED, OnImageIndexChanged);
		}

		private void OnImageIndexChanged(object sender, EventArgs e)
		{
			IImageListItemVisualToolItem item = (IImageListItemVisualToolItem)sender;
			UpdateViewControllers<int>((view, value) => SetImageIndex(view, value), item.ImageIndex);
		}

		private void OnImageKeyChanged(object sender, EventArgs e)
		{
			IImageListItemVisualToolItem item = (IImageListItemVisualToolItem)sender;
			UpdateViewControllers<string>((view, value) => SetImageKey(view, value), item.ImageKey);
		}

		protected override void OnLastViewControllerRemoved(IImageListItemVisualToolItem item)
		{
			RemoveWeakEventHandler<EventHandler>(item, IMAGE_KEY_CHANGED, OnImageKeyChanged);
			RemoveWeakEventHandler<EventHandler>(item, IMAGE_INDEX_CHANGED, OnImageIndexChanged);
			base.OnLastViewControllerRemoved(item);
		}

		/// <summary>
		/// Arguments are checked before the base adds the controller; the controller then receives
		/// the key first and the index second.
		/// </summary>
		protected override void OnViewControllerAdded(IImageListItemVisualToolItem item, IImageListItemViewController viewController)
		{
			if (item == null) { throw new ArgumentNullException("item"); }
			if (viewController == null) { throw new ArgumentNullException("viewController"); }

			base.OnViewControllerAdded(item, viewController);

			SetImageKey(viewController, item.ImageKey);
			SetImageIndex(viewController, item.ImageIndex);
		}

		protected virtual void SetImageIndex(IImageListItemViewController view, int value)
		{
			view.ImageIndex = value;
		}

		protected virtual void SetImageKey(IImageListItemViewController view, string value)
		{
			view.ImageKey = value;
		}
	}
}
