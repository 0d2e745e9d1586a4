/*
 * Renders a list-view item through the checkable text renderer base, adjusting bounds, text flags
 * and child rendering to the owning ListView's View. In Details view, the background, background
 * container and content bounds are empty and child renderers are skipped, while borders still come
 * from the base. Other views keep the base behaviour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroListViewItemRenderer : MetroCheckableTextRendererBase<IMetroListViewItem>
    {
        /// <summary>
        /// Single shared instance, exposed through Default.
        /// </summary>
        private static IMetroRenderer _Default = new MetroListViewItemRenderer();

        /// <summary>
        /// Passed to CheckIndicatorWithImageListItemHelper.GetPreferredSize as the value used when
        /// measuring empty text.
        /// </summary>
        protected override string MeasureEmptyTextValue
        {
            get { return "MeasureText"; }
        }

        protected override Rectangle GetBounds([NotNull] IMetroListViewItem owner, MetroBoundsPortion portion)
        {
            if(owner == null) { throw new ArgumentNullException("owner"); }
            switch(portion)
            {
                case MetroBoundsPortion.Borders: return base.GetBounds(owner, portion);
                case MetroBoundsPortion.BackgroundContainer:
                case MetroBoundsPortion.Background:
                case MetroBoundsPortion.Content: // Excluding children
                    // In Details view these portions are Rectangle.Empty, so nothing is painted in
                    // them.
                    return owner.ListView.View == View.Details ? Rectangle.Empty : base.GetBounds(owner, portion);
                // Any other portion throws ArgumentOutOfRangeException.
                default: throw new ArgumentOutOfRangeException("portion", portion, null);
            }
        }

        protected override Rectangle GetBoundsFocusIndicator([NotNull] IMetroListViewItem owner)
        {
            if(owner == null) { throw new ArgumentNullException("owner"); }
            // The focus rectangle sits inside the borders, shrunk by the border thickness plus the
            // padding.
            return ShapeHelper.Deflate(GetBounds(owner, MetroBoundsPortion.Borders), owner.CurrentBorderThickness + owner.Padding);
        }

        protected override Size GetPreferredSize(IMetroListViewItem owner, Size proposedSize)
        {
            if(owner == null) { throw new ArgumentNullException("owner"); }
            return CheckIndicatorWithImageListItemHelper.GetPreferredSize(owner, MeasureEmptyTextValue, GetTextFormatFlags(owner), proposedSize);
        }

        protected override TextFormatFlags GetTextFormatFlags([NotNull] IMetroListViewItem owner)
        {
            if(owner == null) { throw new ArgumentNullException("owner"); }
            switch(owner.ListView.View)
            {
                case View.LargeIcon: return GetTextFormatFlags(owner.ListView.View);
                case View.SmallIcon:
                case View.List:
                case View.Tile:
                case View.Details: return GetTextFormatFlags(owner.ListView.View);
                default: throw new InvalidOperationException();
            }
        }

        protected override void RenderChildRenderers(Graphics graphics, IMetroListViewItem owner)
        {
            if(owner == null) { throw new ArgumentNullException("owner"); }
            // Child renderers are drawn only outside Details view, matching the empty content
            // bounds there.
            if(owner.ListView.View != View.Details) { base.RenderChildRenderers(graphics, owner); }
        }

        public static IMetroRenderer Default
        {
            get { return _Default; }
        }

        /// <summary>
        /// LargeIcon uses the default flags, while the four other views use single-line, vertically
        /// centred text; any other View value throws InvalidOperationException.
        /// </summary>
        public static TextFormatFlags GetTextFormatFlags(View view)
        {
            switch (view)
            {
                case View.LargeIcon: return TextFormatFlags.Default;
                case View.SmallIcon:
                case View.List:
                case View.Tile:
                case View.Details: return TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
                default: throw new InvalidOperationException();
            }
        }
    }
}
