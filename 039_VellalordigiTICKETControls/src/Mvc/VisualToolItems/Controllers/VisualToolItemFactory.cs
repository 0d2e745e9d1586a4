/*
 * Builds the visual tool items used on tool bars (buttons, image-list items, labels, link labels,
 * separators and two kinds of placeholder), and works out each item's text and tool tip from
 * whether it has an image and whether it sits in the hamburger menu. TryCreateMainVisualToolItems
 * drives the main path. It calls a caller-supplied delegate twice with one shared ViewContext:
 * once with the in-hamburger flag set, to fill the hamburger's children, and once without it, to
 * get the band items. ApplyPlaceholders then swaps common placeholders for items from an owning
 * common tool bar controller, and extension placeholders for items from tool bar extensions. Items
 * from several providers are matched by a code built from text, tool tip, kind and button image; a
 * matching item merges its children into the existing one instead of being added again, and since
 * each item is itself the list of its children, merging and placeholder removal recurse down the
 * tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.ServiceModel;
using System.Windows.Input;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.VectorGraphics;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using ExtensionManager = Vellalor.digiTICKET.Utilities.Extensibility.ExtensionManager;
using NotNullAttribute = Vellalor.digiTICKET.Utilities.Annotations.NotNullAttribute;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers {
    public static class VisualToolItemFactory {
        /// <summary>
        /// Zero value of ContentAlignment, passed by every overload that takes no alignment and
        /// stored in Alignment unchanged.
        /// </summary>
        private const ContentAlignment ALIGNMET_NOT_SPECIFIED = default(ContentAlignment);
        /// <summary>
        /// Match code given to separators. It is kept out of every match lookup, so separators are
        /// never merged with another item. It also serves as the not-found value of a placeholder
        /// index.
        /// </summary>
        private const int DONT_MATCH = -1;
        private const string HAMBURGER_TOOL_TIP = "Options";
        /// <summary>
        /// Context key that TryCreateMainVisualToolItems sets to true while the hamburger children
        /// are created; GetInHamburger unboxes the stored value as a bool.
        /// </summary>
        private const string IN_HAMBURGER_KEY = "InHamburger";
        /// <summary>
        /// Per-kind codes mixed into GetMatchHashCode. They come from a new Guid each time the
        /// process starts, so match codes differ between runs and must only be compared within one
        /// run.
        /// </summary>
        private static readonly int _ButtonTypeHashCode = Guid.NewGuid().GetHashCode();
        private static readonly int _CommandingTypeHashCode = Guid.NewGuid().GetHashCode();
        private static readonly int _CommonPlaceholderHashCode = Guid.NewGuid().GetHashCode();
        private static readonly int _ExtensionPlaceholderHashCode = Guid.NewGuid().GetHashCode();
        private static readonly int _LabelTypeHashCode = Guid.NewGuid().GetHashCode();
        private static readonly int _LinkedLabelTypeHashCode = Guid.NewGuid().GetHashCode();

        /// <summary>
        /// Common placeholders are filled before extension placeholders, so extension items can
        /// merge into items the common controller has just inserted. Both calls remove their
        /// placeholders from the whole tree even when no provider returns items, and their results
        /// are ignored.
        /// </summary>
        static void ApplyPlaceholders([NotNull] object owner, [NotNull] ViewContext context, [NotNull] IList<IVisualToolItem> items) {
            if (context == null)
                throw new ArgumentNullException("context");
            if (owner == null)
                throw new ArgumentNullException("owner");
            if (items == null)
                throw new ArgumentNullException("items");
            TryApplyPlaceholder<CommonPlaceholderVisualToolItem>(owner, context, items);
            TryApplyPlaceholder<ExtensionPlaceholderVisualToolItem>(owner, context, items);
        }

        /// <summary>
        /// Overloads without toolTipText pass text as the tool tip, and those without alignment
        /// pass ALIGNMET_NOT_SPECIFIED; each ends in the full overload. The image-list, label and
        /// link-label groups below follow the same pattern.
        /// </summary>
        public static IVisualToolItem CreateButton(ViewContext context, VectorGraphic image, string text, ICommand command, bool visible) {
            return CreateButton(context, image, text, text, command, ALIGNMET_NOT_SPECIFIED, visible);
        }

        public static IVisualToolItem CreateButton(ViewContext context, VectorGraphic image, string text, ICommand command, ContentAlignment alignment, bool visible) {
            return CreateButton(context, image, text, text, command, alignment, visible);
        }

        public static IVisualToolItem CreateButton([NotNull] ViewContext context, [CanBeNull] VectorGraphic image, [CanBeNull] string text, [CanBeNull] string toolTipText, [CanBeNull] ICommand command, bool visible) {
            return CreateButton(context, image, text, toolTipText, command, ALIGNMET_NOT_SPECIFIED, visible);
        }

        /// <summary>
        /// Only context must be non-null. Example: image set, text "Save", no separate tool tip,
        /// outside the hamburger gives Text "" and ToolTipText "Save"; inside the hamburger it
        /// gives Text "Save" and, since the tool tip would repeat it, ToolTipText "".
        /// </summary>
        public static IVisualToolItem CreateButton([NotNull] ViewContext context, [CanBeNull] VectorGraphic image, [CanBeNull] string text, [CanBeNull] string toolTipText, [CanBeNull] ICommand command, ContentAlignment alignment, bool visible) {
            if (context == null)
                throw new ArgumentNullException("context");
            return new ButtonVisualToolItem {
                Alignment = alignment,
                Image = image,
                Text = GetActualText(context, image, text),
                ToolTipText = GetActualToolTipText(context, image, text, toolTipText),
                Command = command,
                Visible = visible
            };
        }

        /// <summary>
        /// The context is not used; both placeholder kinds are empty markers that
        /// TryMergePlaceholderItems later replaces with provider items.
        /// </summary>
        public static IVisualToolItem CreateCommonPlaceholder(ViewContext context) {
            return new CommonPlaceholderVisualToolItem();
        }

        /// <summary>
        /// TOwner only restricts the call to an extensible owner type; it plays no part in the item
        /// created.
        /// </summary>
        public static IVisualToolItem CreateExtensionPlaceholder<TOwner>(ViewContext context) where TOwner : IExtensibleObject<TOwner> {
            return CreateExtensionPlaceholder(context);
        }

        internal static IVisualToolItem CreateExtensionPlaceholder(ViewContext context) {
            return new ExtensionPlaceholderVisualToolItem();
        }

        /// <summary>
        /// A button with the menu image, no text, no command and the Options tool tip; because its
        /// text is empty, the tool tip never equals it and is kept.
        /// </summary>
        internal static IVisualToolItem CreateHamburger(ViewContext context) {
            return CreateButton(context, Images.Menu, string.Empty, HAMBURGER_TOOL_TIP, null, true);
        }

        /// <summary>
        /// The children are added to the button itself, which acts as the collection of its child
        /// items.
        /// </summary>
        internal static IVisualToolItem CreateHamburger(ViewContext context, IEnumerable<IVisualToolItem> childItems) {
            IVisualToolItem item = CreateButton(context, Images.Menu, string.Empty, HAMBURGER_TOOL_TIP, null, true);
            ((ICollection<IVisualToolItem>)item).AddRange(childItems);
            return item;
        }

        public static IVisualToolItem CreateImageListItem(ViewContext context, VectorGraphic image, string text, ICommand command, bool visible) {
            return CreateImageListItem(context, image, text, text, command, ALIGNMET_NOT_SPECIFIED, visible);
        }

        public static IVisualToolItem CreateImageListItem(ViewContext context, VectorGraphic image, string text, ICommand command, ContentAlignment alignment, bool visible) {
            return CreateImageListItem(context, image, text, text, command, alignment, visible);
        }

        public static IVisualToolItem CreateImageListItem([NotNull] ViewContext context, [CanBeNull] VectorGraphic image, [CanBeNull] string text, [CanBeNull] string toolTipText, [CanBeNull] ICommand command, bool visible) {
            return CreateImageListItem(context, image, text, toolTipText, command, ALIGNMET_NOT_SPECIFIED, visible);
        }

        /// <summary>
        /// Same text and tool tip rules as CreateButton; only the item type differs.
        /// </summary>
        public static IVisualToolItem CreateImageListItem([NotNull] ViewContext context, [CanBeNull] VectorGraphic image, [CanBeNull] string text, [CanBeNull] string toolTipText, [CanBeNull] ICommand command, ContentAlignment alignment, bool visible) {
            if (context == null)
                throw new ArgumentNullException("context");
            return new ImageListItemVisualToolItem {
                Alignment = alignment,
                Image = image,
                Text = GetActualText(context, image, text),
                ToolTipText = GetActualToolTipText(context, image, text, toolTipText),
                Command = command,
                Visible = visible
            };
        }

        public static IVisualToolItem CreateLabel(ViewContext context, VectorGraphic image, string text, bool autoSize, bool visible) {
            return CreateLabel(context, image, text, text, ALIGNMET_NOT_SPECIFIED, autoSize, visible);
        }

        public static IVisualToolItem CreateLabel(ViewContext context, VectorGraphic image, string text, ContentAlignment alignment, bool autoSize, bool visible) {
            return CreateLabel(context, image, text, text, alignment, autoSize, visible);
        }

        public static IVisualToolItem CreateLabel([NotNull] ViewContext context, [CanBeNull] VectorGraphic image, [CanBeNull] string text, [CanBeNull] string toolTipText, bool autoSize, bool visible) {
            return CreateLabel(context, image, text, toolTipText, ALIGNMET_NOT_SPECIFIED, autoSize, visible);
        }

        /// <summary>
        /// Labels take no command. AutoSize is stored and also enters the match code, so labels
        /// that differ only in AutoSize do not merge.
        /// </summary>
        public static IVisualToolItem CreateLabel([NotNull] ViewContext context, [CanBeNull] VectorGraphic image, [CanBeNull] string text, [CanBeNull] string toolTipText, ContentAlignment alignment, bool autoSize, bool visible) {
            if (context == null)
                throw new ArgumentNullException("context");
            return new LabelVisualToolItem {
                Alignment = alignment,
                AutoSize = autoSize,
                Image = image,
                Text = GetActualText(context, image, text),
                ToolTipText = GetActualToolTipText(context, image, text, toolTipText),
                Visible = visible
            };
        }

        public static IVisualToolItem CreateLinkLabel(ViewContext context, VectorGraphic image, string text, ICommand command, bool visible) {
            return CreateLinkLabel(context, image, text, text, command, ALIGNMET_NOT_SPECIFIED, visible);
        }

        public static IVisualToolItem CreateLinkLabel(ViewContext context, VectorGraphic image, string text, ICommand command, ContentAlignment alignment, bool visible) {
            return CreateLinkLabel(context, image, text, text, command, alignment, visible);
        }

        public static IVisualToolItem CreateLinkLabel([NotNull] ViewContext context, [CanBeNull] VectorGraphic image, [CanBeNull] string text, [CanBeNull] string toolTipText, [CanBeNull] ICommand command, bool visible) {
            return CreateLinkLabel(context, image, text, toolTipText, command, ALIGNMET_NOT_SPECIFIED, visible);
        }

        public static IVisualToolItem CreateLinkLabel([NotNull] ViewContext context, [CanBeNull] VectorGraphic image, [CanBeNull] string text, [CanBeNull] string toolTipText, [CanBeNull] ICommand command, ContentAlignment alignment, bool visible) {
            if (context == null)
                throw new ArgumentNullException("context");
            return new LinkLabelVisualToolItem {
                Alignment = alignment,
                Image = image,
                Text = GetActualText(context, image, text),
                ToolTipText = GetActualToolTipText(context, image, text, toolTipText),
                Command = command,
                Visible = visible
            };
        }

        /// <summary>
        /// The context is not used. Separators get match code DONT_MATCH, so they are never merged
        /// with other items.
        /// </summary>
        public static IVisualToolItem CreateSeparator(ViewContext context) {
            return new SeparatorVisualToolItem();
        }

        /// <summary>
        /// An item with an image shows only the image on the band, so its text is dropped unless
        /// the item is in the hamburger menu. Items without an image always keep their text, and
        /// null counts as empty.
        /// </summary>
        static string GetActualText([NotNull] ViewContext context, [CanBeNull] VectorGraphic image, [CanBeNull] string text) {
            text = text ?? string.Empty;
            return image == null || GetInHamburger(context) ? text : string.Empty;
        }

        /// <summary>
        /// The tool tip is dropped when it would repeat the shown text. Example: no image, text
        /// "Print", tool tip "Print" gives "". With an image outside the hamburger, the shown text
        /// is "", so tool tip "Print" is kept.
        /// </summary>
        static string GetActualToolTipText([NotNull] ViewContext context, [CanBeNull] VectorGraphic image, [CanBeNull] string text, [CanBeNull] string toolTipText) {
            toolTipText = toolTipText ?? string.Empty;
            return GetActualText(context, image, text) != toolTipText ? toolTipText : string.Empty;
        }

        /// <summary>
        /// Extension method; it returns false when the key is absent. A stored value that is not a
        /// bool fails the unboxing cast.
        /// </summary>
        public static bool GetInHamburger([NotNull] this ViewContext context) {
            if (context == null)
                throw new ArgumentNullException("context");
            object value;
            return context.TryGetValue(IN_HAMBURGER_KEY, out value) && (bool)value;
        }

        /// <summary>
        /// Every placeholder of one kind shares one code, so a placeholder matches any other
        /// placeholder of the same kind.
        /// </summary>
        static int GetMatchHashCode([NotNull] IVisualToolItem value) {
            if (value == null)
                throw new ArgumentNullException("value");
            int result;
            if (value is SeparatorVisualToolItem)
                result = DONT_MATCH;
            else if (value is ExtensionPlaceholderVisualToolItem)
                result = _ExtensionPlaceholderHashCode;
            else if (value is CommonPlaceholderVisualToolItem)
                result = _CommonPlaceholderHashCode;
            else {
                // Text and tool tip are combined in order, scaled by 397. Two items with equal
                // text, tool tip, kind flags and button image get the same code and are treated as
                // the same entry when merging.
                result = (value.Text ?? string.Empty).GetHashCode() * 397;
                result = (result ^ (value.ToolTipText ?? string.Empty).GetHashCode()) * 397;
                LabelVisualToolItem labelValue = value as LabelVisualToolItem;
                if (labelValue != null) {
                    // Multiplication binds before XOR, so the kind code is scaled by 397 before it
                    // is XORed in, and the running result is not scaled again.
                    result = result ^ _LabelTypeHashCode * 397;
                    // A Boolean hash is 1 or 0, so AutoSize true XORs in 397 and false leaves the
                    // code unchanged.
                    result = result ^ labelValue.AutoSize.GetHashCode() * 397;
                }
                LinkLabelVisualToolItem linkedLabelValue = value as LinkLabelVisualToolItem;
                if (linkedLabelValue != null)
                    result = result ^ _LinkedLabelTypeHashCode * 397;
                // Each kind test is independent, so an item that is several of these types gets
                // each of their codes.
                CommandingVisualToolItem commandingValue = value as CommandingVisualToolItem;
                if (commandingValue != null)
                    result = result ^ _CommandingTypeHashCode * 397;
                ButtonVisualToolItem buttonValue = value as ButtonVisualToolItem;
                if (buttonValue != null) {
                    VectorGraphic image = buttonValue.Image;
                    result = result ^ _ButtonTypeHashCode * 397;
                    // A null image adds 0. Otherwise VectorGraphicHelper's code enters, so buttons
                    // that differ only in image normally get different match codes.
                    result = result ^ (image != null ? VectorGraphicHelper.GetHashCode(image) : 0) * 397;
                }
            }
            return result;
        }

        /// <summary>
        /// When no provider yields items, an empty sequence is merged, which still strips every
        /// placeholder of this kind from the tree.
        /// </summary>
        static bool TryApplyPlaceholder<TPlaceholder>([NotNull] object owner, [NotNull] ViewContext context, [NotNull] IList<IVisualToolItem> items)
            where TPlaceholder : IPlaceholderVisualToolItem {
            if (owner == null)
                throw new ArgumentNullException("owner");
            if (context == null)
                throw new ArgumentNullException("context");
            if (items == null)
                throw new ArgumentNullException("items");
            IEnumerable<IVisualToolItem> placeholderItems;
            IEnumerable<IVisualToolItem> include = TryGetPlaceholderToolBarItems<TPlaceholder>(owner, context, out placeholderItems) ? placeholderItems : Enumerable.Empty<IVisualToolItem>();
            return TryMergePlaceholderItems<TPlaceholder>(items, include, true);
        }

        /// <summary>
        /// Returns false with result null when owner, context or the delegate is null, or when
        /// neither delegate call yields a list.
        /// </summary>
        public static bool TryCreateMainVisualToolItems(object owner, ViewContext context, TryGetValueDelegate<ViewContext, IEnumerable<IVisualToolItem>> tryCreateBandItemsMethod, out IEnumerable<IVisualToolItem> result) {
            result = null;
            if (owner != null && context != null && tryCreateBandItemsMethod != null) {
                List<IVisualToolItem> items = new List<IVisualToolItem>();
                // The flag must be set before the first call so that items with images keep their
                // text inside the hamburger menu; the second call, made without it, gives band
                // items that show only their image.
                context[IN_HAMBURGER_KEY] = true;
                IEnumerable<IVisualToolItem> mixedItems;
                if (TryCreateVisualToolItems(context, tryCreateBandItemsMethod, out mixedItems)) {
                    // The hamburger and separator are added whenever the first call succeeds, even
                    // with no child items, and they come before the band items.
                    items.Add(CreateHamburger(context, mixedItems));
                    items.Add(CreateSeparator(context));
                }
                // Removed before the second call, or band items with images would also keep their
                // text.
                context.Remove(IN_HAMBURGER_KEY);
                IEnumerable<IVisualToolItem> bandItems;
                if (TryCreateVisualToolItems(context, tryCreateBandItemsMethod, out bandItems))
                    items.AddRange(bandItems);
                if (items.Count > 0) {
                    // Placeholder removal walks the whole list, hamburger children included, but
                    // new items go in only at a top-level placeholder or by merging into a
                    // matching item.
                    ApplyPlaceholders(owner, context, items);
                    result = items;
                }
                return items.Count > 0;
            }
            return result != null;
        }

        /// <summary>
        /// Copies the delegate's items to a list, so the appends below never change the delegate's
        /// own sequence. A delegate that succeeds with an empty sequence still counts as success.
        /// </summary>
        static bool TryCreateVisualToolItems(ViewContext context, TryGetValueDelegate<ViewContext, IEnumerable<IVisualToolItem>> tryCreateItemsMethod, out IEnumerable<IVisualToolItem> result) {
            IEnumerable<IVisualToolItem> items;
            if (context != null && tryCreateItemsMethod != null && tryCreateItemsMethod(context, out items)) {
                List<IVisualToolItem> toolItems = items.ToList();
                if (toolItems.Any(x => !(x is CommonPlaceholderVisualToolItem) && !(x is ExtensionPlaceholderVisualToolItem))) {
                    if (toolItems.OfType<CommonPlaceholderVisualToolItem>().Any())
                        toolItems.Add(CreateCommonPlaceholder(context));
                    if (toolItems.OfType<ExtensionPlaceholderVisualToolItem>().Any())
                        toolItems.Add(CreateExtensionPlaceholder(context));
                }
                result = toolItems;
            } else
                result = null;
            return result != null;
        }

        /// <summary>
        /// False when the controller or context is null, or when the controller yields nothing.
        /// </summary>
        static bool TryGetCommonToolBarControllerItems(ICommonToolBarController controller, ViewContext context, out IEnumerable<IVisualToolItem> result) {
            IEnumerable<IVisualToolItem> value;
            result = controller != null && context != null && controller.TryGetOrCreateCommonToolBarItems(context, out value) ? value : null;
            return result != null;
        }

        static bool TryGetCommonToolBarControllers(object owner, out IEnumerable<ICommonToolBarController> result) {
            result = null; 
            if (owner != null) {
                // The owner itself is used if it is a common tool bar controller. Otherwise, for a
                // nested controller, the first common tool bar controller in GetAncestorsAndSelf
                // order is used. Any other owner gives false.
                ICommonToolBarController item = owner as ICommonToolBarController ?? (owner as INestedController == null ? null : ((INestedController)owner).GetAncestorsAndSelf().OfType<ICommonToolBarController>().FirstOrDefault());
                result = item == null ? null : item.AsEnumerable();
            }
            return result != null;
        }

        /// <summary>
        /// Common items come from the controller found for the owner, run through the generic
        /// provider merge.
        /// </summary>
        static bool TryGetCommonToolBarItems(object owner, ViewContext context, out IEnumerable<IVisualToolItem> result) {
            return TryGetPlaceholderToolBarItems<ICommonToolBarController>(owner, context, TryGetCommonToolBarControllers, TryGetCommonToolBarControllerItems, out result);
        }

        /// <summary>
        /// Extension items come from every IToolBarExtension the ExtensionManager finds for the
        /// owner, merged in the order found.
        /// </summary>
        static bool TryGetExtendingToolBarItems(object owner, ViewContext context, out IEnumerable<IVisualToolItem> result) {
            return TryGetPlaceholderToolBarItems<IToolBarExtension>(owner, context, TryGetToolBarExtensions, TryGetToolBarExtensionItems, out result);
        }

        /// <summary>
        /// Providers that yield nothing are skipped. The first provider's sequence is returned as
        /// is; only when a second provider yields items is the result copied to a list, and each
        /// later sequence is merged into that copy with TryMerge. Example: providers A, B and C,
        /// where A fails, give B's items with C's merged into a copy of them.
        /// </summary>
        static bool TryGetPlaceholderToolBarItems<TToolbarItemsProvider>(object owner, ViewContext context, TryGetValueDelegate<object, IEnumerable<TToolbarItemsProvider>> tryGetToolbarItemsProviders, TryGetValueDelegate<TToolbarItemsProvider, ViewContext, IEnumerable<IVisualToolItem>> tryGetProviderItems, out IEnumerable<IVisualToolItem> result) {
            result = null;
            IEnumerable<TToolbarItemsProvider> toolbarExtensions;
            if (owner != null && context != null && tryGetToolbarItemsProviders(owner, out toolbarExtensions)) {
                IList<IVisualToolItem> items = null;
                foreach (TToolbarItemsProvider extension in toolbarExtensions) {
                    IEnumerable<IVisualToolItem> extensionItems;
                    if (!tryGetProviderItems(extension, context, out extensionItems))
                        continue;
                    if (result == null)
                        result = extensionItems;
                    else {
                        if (items == null) {
                            // Copied once, so merging never changes the first provider's own
                            // sequence.
                            items = result.ToList();
                            result = items;
                        }
                        TryMerge(items, extensionItems);
                    }
                }
            }
            return result != null;
        }

        /// <summary>
        /// Picks the provider path by placeholder type. Any other type throws
        /// NotSupportedException, but only for a non-null owner; a null owner gives false.
        /// </summary>
        static bool TryGetPlaceholderToolBarItems<TPlaceholder>(object owner, ViewContext context, out IEnumerable<IVisualToolItem> result) {
            result = null;
            if (owner != null) {
                if (typeof(TPlaceholder) == typeof(CommonPlaceholderVisualToolItem)) {
                    IEnumerable<IVisualToolItem> items;
                    result = TryGetCommonToolBarItems(owner, context, out items) ? items : null;
                } else if (typeof(TPlaceholder) == typeof(ExtensionPlaceholderVisualToolItem)) {
                    IEnumerable<IVisualToolItem> items;
                    result = TryGetExtendingToolBarItems(owner, context, out items) ? items : null;
                } else
                    throw new NotSupportedException();
            }
            return result != null;
        }

        static bool TryGetToolBarExtensionItems(IToolBarExtension extension, ViewContext context, out IEnumerable<IVisualToolItem> result) {
            IEnumerable<IVisualToolItem> value;
            result = extension != null && context != null && extension.TryGetOrCreateToolBarExtensionItems(context, out value) ? value : null;
            return result != null;
        }

        /// <summary>
        /// The generic argument is inferred from the out variable, so only IToolBarExtension
        /// instances are sought; an empty collection counts as none.
        /// </summary>
        static bool TryGetToolBarExtensions(object owner, out IEnumerable<IToolBarExtension> result) {
            System.Collections.ObjectModel.Collection<IToolBarExtension> extensions;
            result = owner != null && ExtensionManager.TryFindAllExtensions(owner, out extensions) && extensions.Count > 0 ? extensions : null;
            return result != null;
        }

        /// <summary>
        /// Each incoming item whose code is present in items1 merges its children into the first
        /// unused match, and that match is then used up; other items are appended. Example: items1
        /// holds Print buttons A and B and items2 holds Print C, D and E, so C merges into A, D
        /// into B and E is appended. Appended items never enter the lookup, so later items cannot
        /// match them.
        /// </summary>
        static bool TryMerge(ICollection<IVisualToolItem> items1, IEnumerable<IVisualToolItem> items2) {
            bool result = false;
            // An empty target list takes every incoming item, so providers after the first can
            // add to an empty first result.
            if (items2 != null) {
                IVisualToolItem[] items2Array = items2.ToArray();
                if (items2Array.Length > 0) {
                    // Each group is copied into its own list, so using up matches below leaves
                    // items1 unchanged.
                    IDictionary<int, IList<IVisualToolItem>> items1Lookup = items1.GroupBy(GetMatchHashCode, x => x).Where(x => x.Key != DONT_MATCH).ToDictionary(x => x.Key, y => (IList<IVisualToolItem>)y.ToList());
                    foreach (IVisualToolItem item in items2Array) {
                        if (item == null)
                            continue;
                        // The lookup holds no DONT_MATCH key, so such items are always appended.
                        int hashCode = GetMatchHashCode(item);
                        IList<IVisualToolItem> items1Matched;
                        if (items1Lookup.TryGetValue(hashCode, out items1Matched)) {
                            // Both items are passed as their child collections, so merging goes on
                            // one level down.
                            result = TryMerge(items1Matched[0], item) || result;
                            if (items1Matched.Count > 1)
                                items1Matched.RemoveAt(0);
                            else
                                items1Lookup.Remove(hashCode);
                        } else
                            items1.Add(item);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Each include item whose code matches an item already in the list merges its children
        /// into the first such item; the rest go in at the first placeholder of this kind. Unlike
        /// TryMerge, several include items with one code all merge into the same match. If the list
        /// has no such placeholder, unmatched include items are dropped. An empty list is left
        /// alone and gives false.
        /// </summary>
        static bool TryMergePlaceholderItems<TPLaceholder>(IList<IVisualToolItem> items, IEnumerable<IVisualToolItem> includeItems, bool removePlaceholders)
            where TPLaceholder : IPlaceholderVisualToolItem {
            bool result = false;
            if (items.Count > 0) {
                List<IVisualToolItem> include = new List<IVisualToolItem>();
                int placeholderIndex = -1;
                ILookup<int, IVisualToolItem> itemsHashCodeLookup = null;
                foreach (IVisualToolItem includeItem in includeItems) {
                    // The index and lookup are built once, from the list before any insert, and
                    // only when at least one include item exists; with none, placeholderIndex
                    // stays -1 and nothing is inserted.
                    if (itemsHashCodeLookup == null) {
                        placeholderIndex = items.IndexOf(x => x is TPLaceholder);
                        itemsHashCodeLookup = items.Select(x => new { HashCode = GetMatchHashCode(x), Item = x }).Where(x => !((object)x is TPLaceholder)).Where(x => x.HashCode != DONT_MATCH).ToLookup(x => x.HashCode, y => y.Item);
                    }
                    IVisualToolItem parentMatch = itemsHashCodeLookup[GetMatchHashCode(includeItem)].FirstOrDefault();
                    if (parentMatch != null)
                        result = TryMergePlaceholderItems<TPLaceholder>(parentMatch, includeItem, false) || result;
                    else
                        include.Add(includeItem);
                }
                // Breadth-first walk over the list and every nested child list. Each
                // non-placeholder item is taken as the list of its children, and placeholders are
                // not descended into.
                if (removePlaceholders) {
                    List<IList<IVisualToolItem>> removeQueue = new List<IList<IVisualToolItem>> { items };
                    do {
                        IList<IVisualToolItem> currentItems = removeQueue[0];
                        removeQueue.RemoveAt(0);
                        for (int index = 0; index < currentItems.Count; index++) {
                            IVisualToolItem currentItem = currentItems[index];
                            if (currentItem is TPLaceholder) {
                                // The index steps back so that the item shifted into this slot is
                                // checked as well.
                                currentItems.RemoveAt(index);
                                index--;
                                result = true;
                            } else
                                removeQueue.Add((IList<IVisualToolItem>)currentItems[index]);
                        }
                    }
                    while (removeQueue.Count > 0);
                }
                // placeholderIndex was taken before removal. Because it is the first placeholder,
                // removals happen only at or after it, so the new items take the placeholder's
                // place in their original order.
                if (include.Count > 0 && placeholderIndex > DONT_MATCH) {
                    items.InsertRange(placeholderIndex, include);
                    result = true;
                }
            }
            return result;
        }
    }
}
