/*
 * Works out where a control's check indicator and image-list item sit and how much room they take,
 * caching results in an opaque context object that callers keep between calls. ExcludeAlign trims
 * a content rectangle by the space the items need, GetLocation returns one item's position given
 * the other item, and GetPreferredSize grows the measured text by the same space plus padding and
 * border. When both items share an alignment they are laid out as one side-by-side block with the
 * check indicator on the left; otherwise each is placed on its own. Cached results are reused only
 * while sizes, margins, alignments and the input rectangle stay the same.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    internal static class CheckIndicatorWithImageListItemHelper
    {
        /// <summary>
        /// Cache kept in the caller's context object: each ItemContext records the size, margin and
        /// alignment last seen for one item, and the rectangles and points hold results computed
        /// from them.
        /// </summary>
        private class CheckIndicatorWithImageListItemContext
        {
            internal Rectangle LocationBounds;
            internal Rectangle PreExclude;
            internal Rectangle PostExclude;
            public ItemContext CheckIndicatorContext;
            public ItemContext ImageListItemContext;
            public Point CheckIndicatorLocation;
            public Point ImageListItemLocation;
            /// <summary>
            /// Compares the check indicator against its stored record and refreshes that record
            /// when it differs.
            /// </summary>
            internal bool CheckIndicatorContextEquals(IMetroImageListItem value)
            {
                return IndicatorContextEquals(ref CheckIndicatorContext, value);
            }
            internal bool CheckIndicatorContextEquals(Size size, Padding margin, ContentAlignment alignment)
            {
                return IndicatorContextEquals(ref CheckIndicatorContext, size, margin, alignment);
            }
            /// <summary>
            /// Resetting to Rectangle.Empty makes the next comparison of PreExclude or
            /// LocationBounds against a non-empty rectangle fail, so stale results are recomputed.
            /// </summary>
            private void ClearCachedValues()
            {
                LocationBounds = Rectangle.Empty;
                PreExclude = Rectangle.Empty;
                PostExclude = Rectangle.Empty;
            }

            internal bool ImageListItemContextEquals(IMetroImageListItem value)
            {
                return IndicatorContextEquals(ref ImageListItemContext, value);
            }

            internal bool ImageListItemContextEquals(Size size, Padding margin, ContentAlignment alignment)
            {
                return IndicatorContextEquals(ref ImageListItemContext, size, margin, alignment);
            }

            /// <summary>
            /// This does more than compare: on a mismatch it replaces the stored record and clears
            /// the cached rectangles, so a change is reported once and results stored by either
            /// ExcludeAlign or GetLocation are invalidated. A null record never matches, so the
            /// first call always reports a change.
            /// </summary>
            private bool IndicatorContextEquals(ref ItemContext context, Size size, Padding margin, ContentAlignment alignment)
            {
                bool result = context != null && context.Size == size && context.Margin == margin && context.Align == alignment;
                if (!result)
                {
                    context = new ItemContext { Size = size, Margin = margin, Align = alignment };
                    ClearCachedValues();
                }
                return result;
            }
            /// <summary>
            /// A null item matches only when nothing was recorded; if an item was recorded and is
            /// now absent, the record is dropped and a change is reported.
            /// </summary>
            private bool IndicatorContextEquals(ref ItemContext context, IMetroImageListItem value)
            {
                bool result;
                if (value != null)
                {
                    result = IndicatorContextEquals(ref context, value.Size, value.Margin, value.Alignment);
                }
                else if (context == null)
                {
                    result = true;
                }
                else
                {
                    context = null;
                    ClearCachedValues();
                    result = false;
                }
                return result;
            }
        }
        private class ItemContext
        {
            public Size Size;
            public Padding Margin;
            public ContentAlignment Align;
        }
        /// <summary>
        /// contxt is created on first use and must afterwards hold the same kind of object, or
        /// InvalidOperationException is thrown. rect is both input and output: on a change it is
        /// trimmed and the result stored in PostExclude; otherwise it is overwritten with the
        /// stored PostExclude.
        /// </summary>
        public static void ExcludeAlign(ref Rectangle rect, IMetroCheckIndicator checkIndicator, IMetroImageListItem imageListItem, ref object contxt)
        {
            if (contxt == null)
            {
                contxt = new CheckIndicatorWithImageListItemContext();
            }
            var context = contxt as CheckIndicatorWithImageListItemContext;
            if (context == null)
            {
                throw new InvalidOperationException();
            }
            var valueChanged = !context.CheckIndicatorContextEquals(checkIndicator);
            // The image-item check is written first in the OR so it always runs; with valueChanged
            // first, a changed check indicator would short-circuit it and leave the image item's
            // record stale.
            valueChanged = !context.ImageListItemContextEquals(imageListItem) || valueChanged;
            // PreExclude holds the untrimmed input, so a moved or resized area also forces a
            // recompute.
            if (context.PreExclude != rect)
            {
                context.PreExclude = rect;
                valueChanged = true;
            }
            if (valueChanged)
            {
                // With a shared alignment the two items are combined into one block and excluded
                // once, instead of being excluded one after the other.
                if (checkIndicator != null && imageListItem != null && checkIndicator.Alignment == imageListItem.Alignment)
                {
                    Size value = checkIndicator.Size.Inflate(checkIndicator.Margin).InflateAligned(imageListItem.Size.Inflate(imageListItem.Margin), ContentAlignment.MiddleLeft);
                    ShapeHelper.ExcludeAlign(ref rect, value, checkIndicator.Alignment);
                }
                else
                {
                    if (checkIndicator != null)
                    {
                        ShapeHelper.ExcludeAlign(ref rect, checkIndicator.Size.Inflate(checkIndicator.Margin), checkIndicator.Alignment);
                    }
                    if (imageListItem != null)
                    {
                        ShapeHelper.ExcludeAlign(ref rect, imageListItem.Size.Inflate(imageListItem.Margin), imageListItem.Alignment);
                    }
                }
                context.PostExclude = rect;
            }
            else
            {
                // Nothing changed, so the trimmed rectangle from the last computation is handed
                // back.
                Rectangle postExclude = context.PostExclude;
                rect.X = postExclude.X;
                rect.Y = postExclude.Y;
                rect.Width = postExclude.Width;
                rect.Height = postExclude.Height;
            }
        }
        /// <summary>
        /// Same trimming as the caching overload, but recomputed on every call and without a
        /// context.
        /// </summary>
        public static void ExcludeAlign(ref Rectangle rect, IMetroCheckIndicator checkIndicator, IMetroImageListItem imageListItem)
        {
            if (checkIndicator != null && imageListItem != null && checkIndicator.Alignment == imageListItem.Alignment)
            {
                Size value = checkIndicator.Size.Inflate(checkIndicator.Margin).InflateAligned(imageListItem.Size.Inflate(imageListItem.Margin), ContentAlignment.MiddleLeft);
                ShapeHelper.ExcludeAlign(ref rect, value, checkIndicator.Alignment);
            }
            else
            {
                if (checkIndicator != null)
                {
                    ShapeHelper.ExcludeAlign(ref rect, checkIndicator.Size.Inflate(checkIndicator.Margin), checkIndicator.Alignment);
                }
                if (imageListItem != null)
                {
                    ShapeHelper.ExcludeAlign(ref rect, imageListItem.Size.Inflate(imageListItem.Margin), imageListItem.Alignment);
                }
            }
        }

        /// <summary>
        /// The caller passes its own size, margin and alignment plus the other item, which may be
        /// null. T decides the caller's role: if T is a check-indicator type the caller is the
        /// image-list item and gets ImageListItemLocation, otherwise it is the check indicator and
        /// gets CheckIndicatorLocation. The choice uses the static type T, not otherItem's runtime
        /// type.
        /// </summary>
        public static Point GetLocation<T>([NotNull]IMetroComponent owner, Size size, Padding margin, ContentAlignment alignment,
            T otherItem,
            ref object contxt)
            where T : class, IMetroImageListItem
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            if (contxt == null)
            {
                contxt = new CheckIndicatorWithImageListItemContext();
            }
            var context = contxt as CheckIndicatorWithImageListItemContext;
            if (context == null)
            {
                throw new InvalidOperationException();
            }
            // The layout area is the owner's size placed at 0,0, shrunk by the current border
            // thickness.
            Rectangle bounds = new Rectangle(Point.Empty, owner.Size);
            ShapeHelper.Deflate(ref bounds, owner.CurrentBorderThickness);
            bool itemIsCheckIndicator = typeof(IMetroCheckIndicator).IsAssignableFrom(typeof(T));
            bool valueChanged;
            if (itemIsCheckIndicator)
            {
                valueChanged = !context.CheckIndicatorContextEquals(otherItem);
                // As in ExcludeAlign, the call comes first in the OR so both records are refreshed
                // on every call.
                valueChanged = (!context.ImageListItemContextEquals(size, margin, alignment) || valueChanged);
            }
            else
            {
                valueChanged = !context.CheckIndicatorContextEquals(size, margin, alignment);
                valueChanged = (!context.ImageListItemContextEquals(otherItem) || valueChanged);
            }
            // A resize or a border change alters the bounds and forces a recompute even when
            // neither item changed.
            if (context.LocationBounds != bounds)
            {
                context.LocationBounds = bounds;
                valueChanged = true;
            }
            if (valueChanged)
            {
                UpdateLocations(context);
            }
            return itemIsCheckIndicator ? context.ImageListItemLocation : context.CheckIndicatorLocation;
        }

        /// <summary>
        /// Text is measured without a size limit, with measureEmptyTextValue used when the owner's
        /// text is null or empty; the result is grown for the indicators, then by padding and
        /// border thickness.
        /// </summary>
        public static Size GetPreferredSize(IMetroText owner, string measureEmptyTextValue, TextFormatFlags textFormatFlags, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            string text = !string.IsNullOrEmpty(owner.Text) ? owner.Text : measureEmptyTextValue;
            Size preferredSizeResult = owner.CurrentFont.MeasureText(text, textFormatFlags, Size.Empty);
            IMetroCheckIndicator checkIndicator;
            if (!TryGetCheckIndicator(owner, out checkIndicator))
            {
                checkIndicator = null;
            }
            IMetroImageListItem imageListItem;
            if (!TryGetImageListItem(owner, out imageListItem))
            {
                imageListItem = null;
            }
            if (checkIndicator != null && imageListItem != null && checkIndicator.Alignment == imageListItem.Alignment)
            {
                Size checkIndicatorValue = checkIndicator.Size.Inflate(checkIndicator.Margin);
                Size imageListItemValue = imageListItem.Size.Inflate(imageListItem.Margin);
                // Widths add and the height is the taller of the two, because the items sit side
                // by side.
                Size aligned = new Size(checkIndicatorValue.Width + imageListItemValue.Width, Math.Max(checkIndicatorValue.Height, imageListItemValue.Height));
                ShapeHelper.InflateAligned(ref preferredSizeResult, aligned, checkIndicator.Alignment);
            }
            else
            {
                if (checkIndicator != null)
                {
                    ShapeHelper.InflateAligned(ref preferredSizeResult, checkIndicator.Size.Inflate(checkIndicator.Margin), checkIndicator.Alignment);
                }
                if (imageListItem != null)
                {
                    ShapeHelper.InflateAligned(ref preferredSizeResult, imageListItem.Size.Inflate(imageListItem.Margin), imageListItem.Alignment);
                }
            }
            return preferredSizeResult.Inflate(owner.Padding + owner.CurrentBorderThickness);
        }

        private static bool TryGetCheckIndicator(IMetroComponent owner, out IMetroCheckIndicator result)
        {
            // Takes the first child renderer that is a check indicator; a null owner yields none.
            result = owner != null ? owner.ChildRenderers.OfType<IMetroCheckIndicator>().FirstOrDefault() : null;
            return result != null;
        }
        private static bool TryGetImageListItem(IMetroComponent owner, out IMetroImageListItem result)
        {
            // Check indicators are also IMetroImageListItem (ExcludeAlign passes one where that
            // type is expected), so they are skipped here to keep the check indicator from being
            // chosen as the image item.
            result = owner != null ? owner.ChildRenderers.OfType<IMetroImageListItem>().FirstOrDefault(x => !(x is IMetroCheckIndicator)) : null;
            return result != null;
        }

        /// <summary>
        /// Rebuilds both cached locations from the stored item records and LocationBounds.
        /// </summary>
        private static void UpdateLocations(CheckIndicatorWithImageListItemContext context)
        {
            ItemContext checkIndicatorContext = context.CheckIndicatorContext;
            ItemContext imageListItemContext = context.ImageListItemContext;
            Rectangle locationBounds = context.LocationBounds;
            if (checkIndicatorContext != null && imageListItemContext != null && checkIndicatorContext.Align == imageListItemContext.Align)
            {
                // Example: a 16x16 check indicator with a 2-pixel margin on each side takes 20x20,
                // a 24x24 image with no margin takes 24x24, so the block is 44 wide and 24 high.
                Size combinedSize = new Size(checkIndicatorContext.Size.Width + checkIndicatorContext.Margin.Horizontal + imageListItemContext.Size.Width + imageListItemContext.Margin.Horizontal,
                    Math.Max(checkIndicatorContext.Size.Height + checkIndicatorContext.Margin.Vertical, imageListItemContext.Size.Height + imageListItemContext.Margin.Vertical));
                ShapeHelper.ExcludeAlign(ref locationBounds, combinedSize, checkIndicatorContext.Align);

                // Inside the block the check indicator is aligned MiddleLeft and the image
                // MiddleRight, so they sit next to each other in that order.
                context.CheckIndicatorLocation = locationBounds
                    .ExcludeAlign(checkIndicatorContext.Size, checkIndicatorContext.Margin, ContentAlignment.MiddleLeft)
                    .Location;
                context.ImageListItemLocation = locationBounds
                    .ExcludeAlign(imageListItemContext.Size, imageListItemContext.Margin, ContentAlignment.MiddleRight)
                    .Location;
                return;
            }
            // With different alignments, or only one item, each item is positioned on its own at
            // its own alignment within the full bounds; a missing item gets Point.Empty.
            context.CheckIndicatorLocation = checkIndicatorContext != null ? locationBounds
                .IntersectAlign(checkIndicatorContext.Size, checkIndicatorContext.Margin, checkIndicatorContext.Align)
                .Location : Point.Empty;

            context.ImageListItemLocation = imageListItemContext != null ? locationBounds
                .IntersectAlign(imageListItemContext.Size, imageListItemContext.Margin, imageListItemContext.Align)
                .Location : Point.Empty;
        }
    }
}
