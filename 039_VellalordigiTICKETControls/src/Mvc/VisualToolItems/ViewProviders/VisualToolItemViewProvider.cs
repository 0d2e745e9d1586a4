/*
 * Base for providers that build a view of type TView from a visual tool item. TryGetValue picks a
 * builder by the item's interface and leaves the concrete view creation to subclasses. It
 * registers each view it builds with the shared binding manager, keeping the item and its view
 * associated.
 */
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding;
using Vellalor.digiTICKET.Utilities.Providers;

using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.ViewProviders
{
	internal abstract class VisualToolItemViewProvider<TView>
		: AssociatedItemProviderBase<IVisualToolItem, TView>
		where TView : class
	{
		protected virtual void AddBinding(IVisualToolItem visualToolItem, TView value)
		{
			VisualToolItemBindingManager.Default.Add(visualToolItem, value);
		}

		protected abstract bool TryGetButton(IButtonVisualToolItem value, out TView result);

		protected abstract bool TryGetImageListItem(IImageListItemVisualToolItem value, out TView result);

		protected abstract bool TryGetLabel(ILabelVisualToolItem value, out TView result);

		protected abstract bool TryGetLinkLabel(ILinkLabelVisualToolItem value, out TView result);

		protected abstract bool TryGetSeparator(ISeparatorVisualToolItem value, out TView result);

		/// <summary>
		/// Hook checked before any type dispatch. A subclass returns true here to take over an item
		/// that would otherwise go to one of the typed builders.
		/// </summary>
		protected virtual bool TryGetSpecialCaseItem(IVisualToolItem value, out TView result)
		{
			result = null;
			return false;
		}

		protected override bool TryGetValue(IVisualToolItem value, out TView result)
		{
			bool success;

			if (value == null)
			{
				result = null;

				return false;
			}
			else if (TryGetSpecialCaseItem(value, out result))
			{
				success = true;
			}
			else if (value is IButtonVisualToolItem buttonValue)
			{
				success = TryGetButton(buttonValue, out result);
			}
			else if (value is IImageListItemVisualToolItem imageListItemValue)
			{
				success = TryGetImageListItem(imageListItemValue, out result);
			}
			else if (value is ISeparatorVisualToolItem separatorValue)
			{
				success = TryGetSeparator(separatorValue, out result);
			}
			else if (value is ILinkLabelVisualToolItem linkLabelValue)
			{
				success = TryGetLinkLabel(linkLabelValue, out result);
			}
			else if (value is ILabelVisualToolItem labelValue)
			{
				success = TryGetLabel(labelValue, out result);
			}
			else
			{
				result = null;

				return false;
			}

			// A special case that succeeds with a null view still returns true, but nothing is
			// bound.
			if (success && result != null)
			{
				AddBinding(value, result);
			}

			return success;
		}
	}
}
