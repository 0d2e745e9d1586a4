/*
 * Base class for turning visual tool items into a target type T. TryGetValue rejects null, then
 * offers the item to a special-case hook, then dispatches on the item's concrete type to one
 * abstract factory per item kind. Any item produced is passed, with its source visual item, to
 * AddBinding.
 */
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Providers
{
    internal abstract class VisualToolItemProvider<T> : AssociatedItemProviderBase<IVisualToolItem, T> where T : class
    {
        protected abstract bool TryGetButton(ButtonVisualToolItem value, out T result);
        protected abstract bool TryGetImageListItem(ImageListItemVisualToolItem value, out T result);
        protected abstract bool TryGetSeparator(SeparatorVisualToolItem value, out T result);
        protected abstract bool TryGetLabel(LabelVisualToolItem value, out T result);
        protected abstract bool TryGetLinkLabel(LinkLabelVisualToolItem value, out T result);

        /// <summary>
        /// Virtual, so subclasses can change or suppress registration. The default adds the pair to
        /// the binding manager's Default instance.
        /// </summary>
        protected virtual void AddBinding(IVisualToolItem visualToolItem, object value)
        {
            VisualToolItemBindingManager.Default.Add(visualToolItem, value);
        }

        /// <summary>
        /// The default declines every item, so the type switch alone decides.
        /// </summary>
        protected virtual bool TryGetSpecialCaseItem(IVisualToolItem value, out T result)
        {
            result = null;
            return false;
        }

        protected override bool TryGetValue(IVisualToolItem value, out T result)
        {
            bool returnValue;

            if (value == null)
            {
                result = null;
                returnValue = false;
            }
            else
            {
                if (TryGetSpecialCaseItem(value, out result))
                {
                    returnValue = true;
                }
                else
                {
                    switch (value)
                    {
                        case ButtonVisualToolItem buttonItem:
                            returnValue = TryGetButton(buttonItem, out result);
                            break;
                        case ImageListItemVisualToolItem imageItem:
                            returnValue = TryGetImageListItem(imageItem, out result);
                            break;
                        case SeparatorVisualToolItem separatorItem:
                            returnValue = TryGetSeparator(separatorItem, out result);
                            break;
                        // LinkLabelVisualToolItem is tested before LabelVisualToolItem. If a link
                        // label is also a label, reversing the order would send link labels to
                        // TryGetLabel.
                        case LinkLabelVisualToolItem linkLabelItem:
                            returnValue = TryGetLinkLabel(linkLabelItem, out result);
                            break;
                        case LabelVisualToolItem labelItem:
                            returnValue = TryGetLabel(labelItem, out result);
                            break;
                        default:
                            result = null;
                            returnValue = false;
                            break;
                    }
                }

                // Binding applies to special-case results as well as switch results, but only when
                // a non-null item was actually produced.
                if (returnValue && result != null)
                {
                    AddBinding(value, result);
                }
            }

            return returnValue;
        }
    }
}
