/*
 * Builds tool bar item lists in which placeholder items mark where shared items are spliced in.
 * Common items come from the nearest ICommonToolBarController among the owner's ancestors and
 * self, and extension items come from every IToolBarControllerExtension on the owner. The Include
 * methods fetch those items and merge each one into an existing item that approximately matches
 * it. Items with no match are inserted where the first placeholder of the matching kind stood, and
 * then the remaining placeholders of that kind are stripped. Matching compares hash codes built
 * from text, tool tip, item kind and image, mixed with per-kind tags that are random for each
 * process.
 */
namespace Vellalor.digiTICKET.Controls.Mvc
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using Vellalor.digiTICKET.Controls.Mvc.Controllers;
    using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <summary>   
    /// Provides methods for creating and including <see cref="IVisualToolItem"/> collections used for 
    /// generating tool bars. The idea is to have a central library for standard items, and allow for
    /// extended feature sets.  This is accomplished by placeholder items that are identified by reference.
    /// Placeholders can be inserted into collections without worrying where they will actually be used. 
    /// </summary>
    public static partial class ToolBarControllerHelper
    {
        /// <summary>
        /// Random tags, one per item kind, are XORed into the approximate hash codes so that items
        /// of different kinds with equal text rarely collide; they change every run, so hashes are
        /// only comparable within one process.
        /// </summary>
        private static readonly Int32 _ButtonTypeHashCode = Guid.NewGuid().GetHashCode();

        private static readonly Int32 _CommandingTypeHashCode = Guid.NewGuid().GetHashCode();

        private static readonly Int32 _CommonPlaceholderHashCode = Guid.NewGuid().GetHashCode();

        private static readonly Int32 _ExtensionPlaceholderHashCode = Guid.NewGuid().GetHashCode();

        private static readonly Int32 _LabelTypeHashCode = Guid.NewGuid().GetHashCode();

        private static readonly Int32 _LinkedLabelTypeHashCode = Guid.NewGuid().GetHashCode();

        private static readonly Int32 _SeperatorHashCode = Guid.NewGuid().GetHashCode();

        /// <summary>
        /// Returns a new marker whose position IncludeCommonToolBarItems fills with the common
        /// items that match no existing item.
        /// </summary>
        public static IVisualToolItem CreateCommonPlaceholderVisualToolItem(ViewContext context)
        {
            return new CommonPlaceholderVisualToolItem();
        }

        /// <summary>
        /// Returns a new marker whose position IncludeExtensionToolBarItems fills with the
        /// extension items that match no existing item.
        /// </summary>
        public static IVisualToolItem CreateExtensionPlaceholderVisualToolItem<T>(ViewContext context) where T : IExtensibleObject<T>
        {
            return new ExtensionPlaceholderVisualToolItem();
        }

        /// <summary>
        /// Creates a button with the menu image and empty text, so under approximate matching it
        /// equals another button with null or empty text, the same tool tip and the same image.
        /// </summary>
        public static IVisualToolItem CreateOptionVisualToolItem(ViewContext context)
        {
            return new ButtonVisualToolItem() { Image = Images.Menu, Text = string.Empty };
        }

        /// <summary>
        /// Computes a hash that is equal for items the merge treats as the same. Every separator
        /// shares one value and placeholders hash by kind. Other items combine text and tool tip,
        /// with null counted as empty, and add a tag for each label, link label, commanding or
        /// button interface they implement, plus AutoSize for labels and the image hash for
        /// buttons. Products by 397 can overflow and wrap in an unchecked context.
        /// </summary>
        private static Int32 GetApproximatelyEqualsHashCode([NotNull] IVisualToolItem value)
        {
            if (value == null) { throw new ArgumentNullException("value"); }

            Int32 result;

            if (value is SeparatorVisualToolItem)
            {
                result = _SeperatorHashCode;
            }
            else if (value is IPlaceholderVisualToolItem)
            {
                // Throws ArgumentException for placeholder types other than the two known kinds.
                result = GetPlaceHolderHashCode(value.GetType());
            }
            else
            {
                result = (value.Text ?? string.Empty).GetHashCode() * 397;
                result = (result ^ (value.ToolTipText ?? string.Empty).GetHashCode()) * 397;

                ILabelVisualToolItem iLabel = value as ILabelVisualToolItem;

                if (iLabel != null)
                {
                    result ^= _LabelTypeHashCode * 397;
                    result ^= iLabel.AutoSize.GetHashCode() * 397;
                }

                ILinkLabelVisualToolItem iLinkedLabel = value as ILinkLabelVisualToolItem;

                if (iLinkedLabel != null)
                {
                    result ^= _LinkedLabelTypeHashCode * 397;
                }

                ICommandingVisualToolItem iCommanding = value as ICommandingVisualToolItem;

                if (iCommanding != null)
                {
                    result ^= _CommandingTypeHashCode * 397;
                }

                IButtonVisualToolItem iButton = value as IButtonVisualToolItem;

                if (iButton != null)
                {
                    Object image = iButton.Image;
                    result ^= _ButtonTypeHashCode * 397;
                    // A null image contributes zero, so buttons without images are compared on
                    // their text, tool tip and kind tags alone.
                    result ^= (image == null ? 0 : VectorGraphics.VectorGraphicHelper.GetHashCode(image)) * 397;
                }
            }

            return result;
        }

        /// <summary>
        /// Hashes items in list order so that index i of the array refers to items[i]; the merge
        /// relies on this to map a matched hash back to its item.
        /// </summary>
        private static Int32[] GetApproximatelyEqualsHashCodes([NotNull] IList<IVisualToolItem> items)
        {
            if (items == null) { throw new ArgumentNullException("items"); }

            Int32[] result = new Int32[items.Count];

            for (Int32 index = 0; index < items.Count; index++)
            {
                result[index] = GetApproximatelyEqualsHashCode(items[index]);
            }

            return result;
        }

        /// <summary>
        /// Uses the first ICommonToolBarController found among the owner's ancestors and self, and
        /// throws if there is none. When the controller yields nothing, an empty list is returned
        /// and the caller then only strips placeholders.
        /// </summary>
        private static IList<IVisualToolItem> GetCommonToolBarItems<T>(ViewContext context, T owner) where T : class, INestedController
        {
            ICommonToolBarController commonToolBarController = owner.GetAncestorsAndSelf().OfType<ICommonToolBarController>().FirstOrDefault();

            if (commonToolBarController == null) { throw new InvalidOperationException("Unable to locate common tool bar controller"); }

            IList<IVisualToolItem> result;
            IEnumerable<IVisualToolItem> items;

            if (commonToolBarController.TryGetOrCreateCommonToolBarItems(context, out items))
            {
                result = items.ToList();
            }
            else
            {
                result = new List<IVisualToolItem>();
            }

            return result;
        }

        private static IEnumerable<IToolBarControllerExtension<T>> GetExtensions<T>(T owner) where T : IExtensibleObject<T>
        {
            return owner.Extensions.FindAll<IToolBarControllerExtension<T>>();
        }

        /// <summary>
        /// Concatenates the items of every extension that produces some, in the order FindAll
        /// yields the extensions; an owner without extensions gives an empty list.
        /// </summary>
        private static IList<IVisualToolItem> GetExtensionToolBarItems<T>(ViewContext context, T owner) where T : IExtensibleObject<T>
        {
            IList<IVisualToolItem> result = new List<IVisualToolItem>();

            IEnumerable<IToolBarControllerExtension<T>> extensions = GetExtensions<T>(owner);

            foreach (IToolBarControllerExtension<T> extension in extensions)
            {
                IEnumerable<IVisualToolItem> items;

                if (extension.TryGetOrCreateToolBarItems(context, out items))
                {
                    foreach (IVisualToolItem item in items)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Subclasses of either placeholder class map to that class's tag; any other type throws.
        /// </summary>
        private static Int32 GetPlaceHolderHashCode(Type type)
        {
            Int32 result;

            if (typeof(ExtensionPlaceholderVisualToolItem).IsAssignableFrom(type))
            {
                result = _ExtensionPlaceholderHashCode;
            }
            else if (typeof(CommonPlaceholderVisualToolItem).IsAssignableFrom(type))
            {
                result = _CommonPlaceholderHashCode;
            }
            else
            {
                throw new ArgumentException("value");
            }

            return result;
        }

        public static void IncludeCommonToolBarItems([NotNull] ViewContext context, [NotNull] INestedController owner, [NotNull] IList<IVisualToolItem> items)
        {
            IncludePlaceholderToolBarItems<INestedController, CommonPlaceholderVisualToolItem>(context, owner, items, GetCommonToolBarItems<INestedController>);
        }

        public static void IncludeExtensionToolBarItems<T>([NotNull] ViewContext context, [NotNull] T owner, [NotNull] IList<IVisualToolItem> items) where T : class, IExtensibleObject<T>
        {
            IncludePlaceholderToolBarItems<T, ExtensionPlaceholderVisualToolItem>(context, owner, items, GetExtensionToolBarItems<T>);
        }

        /// <summary>
        /// Shared body of both Include methods. On a non-empty list it fetches the items to
        /// include, merges them when there are any, and then always strips every TPlaceholder, so
        /// placeholders are removed even when nothing was included.
        /// </summary>
        private static void IncludePlaceholderToolBarItems<TOwner, TPlaceholder>([NotNull] ViewContext context, [NotNull] TOwner owner, [NotNull] IList<IVisualToolItem> items, [NotNull] Func<ViewContext, TOwner, IList<IVisualToolItem>> getIncludeItems)
            where TOwner : class
            where TPlaceholder : class, IPlaceholderVisualToolItem
        {
            if (context == null) { throw new ArgumentNullException("context"); }
            if (owner == null) { throw new ArgumentNullException("owner"); }
            if (items == null) { throw new ArgumentNullException("items"); }
            if (getIncludeItems == null) { throw new ArgumentNullException("getIncludeItems"); }

            if (items.Count > 0) // Will have placeholders
            {
                IList<IVisualToolItem> includeItems = getIncludeItems(context, owner);

                if (includeItems.Count > 0)
                {
                    MergePlaceholderToolBarItems<TPlaceholder>(items, includeItems);
                }

                // Runs after the merge as well, because the merge replaces only the first
                // placeholder, so any later ones of the same kind are removed here.
                RemovePlaceholders<TPlaceholder>(items);
            }
        }

        /// <summary>
        /// Returns the index of the first item of type T, or -1; only the top level of the list is
        /// searched.
        /// </summary>
        private static Int32 IndexOfPlaceholder<T>(IList<IVisualToolItem> items) where T : IPlaceholderVisualToolItem
        {
            Int32 result = -1;

            for (Int32 index = 0; index < items.Count; index++)
            {
                if (items[index] is T)
                {
                    result = index;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Example: items [Save, separator, placeholder, Print] and include items [Print2, Export],
        /// where Print2 has Print's text, tool tip, kind and image. Print2 matches index 3 and is
        /// merged into Print, Export matches nothing, and the placeholder at index 2 is replaced,
        /// giving [Save, separator, Export, Print]. If the list holds no placeholder of type T,
        /// unmatched include items are dropped.
        /// </summary>
        private static void MergePlaceholderToolBarItems<T>(IList<IVisualToolItem> items, IList<IVisualToolItem> includeItems) where T : IPlaceholderVisualToolItem
        {
            if (items.Count > 0 && includeItems.Count > 0)
            {
                List<IVisualToolItem> newItems = new List<IVisualToolItem>();
                
                // Remove separators because we need to be able to support the upgrading of placeholders to new items with common 
                // separators implied or defined between placeholders.
                
                Int32[] itemHashCodes = GetApproximatelyEqualsHashCodes(items);
                RemoveHashCodes(itemHashCodes, _SeperatorHashCode);
                // Placeholders of this kind are blanked too, so an include item can never match
                // and merge into the marker itself.
                RemoveHashCodes(itemHashCodes, GetPlaceHolderHashCode(typeof(T)));

                foreach (IVisualToolItem includeItem in includeItems)
                {
                    Int32 includeItemHashCode = GetApproximatelyEqualsHashCode(includeItem);

                    // Takes the first match only; the hash array still lines up with items because
                    // the list is not modified until this loop ends.
                    Int32 itemIndex = Array.IndexOf(itemHashCodes, includeItemHashCode);

                    if (itemIndex > -1)
                    {
                        MergePlaceholderToolBarItems<T>(items[itemIndex], includeItem);
                    }
                    else
                    {
                        newItems.Add(includeItem);
                    }
                }

                // Add the new items 
                Int32 index = IndexOfPlaceholder<T>(items);
                
                if (index > -1)
                {
                    // The placeholder is removed even when there are no new items, and matched
                    // items stay where they already were.
                    items.RemoveAt(index);

                    if (newItems.Count > 0)
                    {
                        foreach (IVisualToolItem newItem in newItems)
                        {
                            // Post-increment inserts each new item after the previous one, keeping
                            // the include order.
                            items.Insert(index++, newItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites every occurrence with zero so Array.IndexOf in the merge no longer finds
        /// those positions, while the array stays aligned with the item list.
        /// </summary>
        private static void RemoveHashCodes(Int32[] values, Int32 hashCode)
        {
            Int32 index;

            while ((index = Array.IndexOf(values, hashCode)) > -1)
            {
                values[index] = default(Int32);
            }
        }

        /// <summary>
        /// Removes every item of type T at this level and passes each other item to the single-item
        /// overload.
        /// </summary>
        private static void RemovePlaceholders<T>(IList<IVisualToolItem> items) where T : IPlaceholderVisualToolItem
        {
            for (Int32 index = 0; index < items.Count; index++)
            {
                IVisualToolItem item = items[index];

                if (item is T)
                {
                    items.RemoveAt(index);
                    // Steps back so the item shifted into the removed slot is examined next
                    // instead of being skipped.
                    index--;
                }
                else
                {
                    RemovePlaceholders<T>(item);
                }
            }
        }
    }
}
