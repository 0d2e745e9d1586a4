using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Native;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    /// <summary>
    /// Responsible for rendering <see cref="MetroListView"/>.
    /// This type is a singleton class, use the <see cref="Default"/> property.
    /// </summary>
    internal class MetroListViewRenderer : MetroRendererBase<IMetroListView>
    {
        private static MetroListViewRenderer _Default = new MetroListViewRenderer();

        /// <summary>
        /// Gets the default renderer for list view.
        /// </summary>
        public static MetroListViewRenderer Default
        {
            get { return _Default; }
        }

        /// <summary>
        /// Gets the preferred size for the specified component.
        /// </summary>
        /// <param name="owner">The owner component.</param>
        /// <param name="proposedSize">The preferred size.</param>
        /// <returns>
        /// The preferred size for the owner.
        /// </returns>
        /// <exception cref="ArgumentNullException">Object is <c>null</c>.</exception>
        protected override Size GetPreferredSize([NotNull] IMetroListView owner, Size proposedSize)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            return owner.Size;
        }

        /// <summary>
        /// Render the background of the specified component.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> object.</param>
        /// <param name="owner">The owner component.</param>
        /// <param name="bounds">The bounds of the specified owner component.</param>
        /// <exception cref="ArgumentNullException">Object is <c>null</c>.</exception>
        protected override void RenderBackground(Graphics graphics, IMetroListView owner, Rectangle bounds)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");

            Region region;
            // Without an items region the whole background is painted unclipped.
            if (TryGetListViewItemsRegion(owner, bounds, out region))
            {
                using (region)
                {
                    // Changing the graphics clipping after apply graphics transformation.
                    var state = graphics.Save();
                    try
                    {
                        // The region replaces the clip, so the background is drawn only where no
                        // visible item lies.
                        graphics.SetClip(region, CombineMode.Replace);
                        base.RenderBackground(graphics, owner, bounds);
                    }
                    finally
                    {
                        graphics.Restore(state);
                    }
                }
            }
            else
                base.RenderBackground(graphics, owner, bounds);
        }

        /// <summary>
        /// Tries to get the region of the <paramref name="owner"/> not covered by its items, when it is displayed as Details.
        /// On other views no region is returned.
        /// </summary>
        private static Boolean TryGetListViewItemsRegion(IMetroListView owner, Rectangle bounds, out Region result)
        {
            result = null;

            // Only Details view with items and no null entries is handled; other cases return no
            // region.
            if (owner.View == View.Details && owner.Items.Count > 0 && owner.Items.Cast<ListViewItem>().All(x => x != null))
            {
                // The item count; without this native Windows draw a recctangle with border. To avoid this we exclude the content of region the will be covered by the Items.
                var lastIndex = owner.Items.Count;
                if (owner.TopItem != null)
                {
                    // If ListView does not have a item to display in the client area, the dotnet returns null.
                    var topItemBounds = owner.TopItem.Bounds;
                    // The last item closes the rectangle; with TopItem as its top it spans all
                    // items from the top visible one down.
                    var bottomItemBounds = owner.Items[lastIndex - 1].Bounds;
                    var listViewItemsBounds = Rectangle.FromLTRB(topItemBounds.X, topItemBounds.Y, bottomItemBounds.Right, bottomItemBounds.Bottom);
                    var listViewItemsVisible = Rectangle.Intersect(bounds, listViewItemsBounds);
                    // The items are visible, we can cut the background to avoid white and grey spaces;
                    if (!listViewItemsVisible.IsEmpty)
                    {
                        RegionType regionType = default(RegionType);
                        IntPtr hrgn = IntPtr.Zero;
                        // XOR of the bounds with the visible items rectangle leaves the bounds
                        // minus the items area.
                        if (Win32.TryCombineRgn(bounds, listViewItemsVisible, RGN.XOR, out regionType, out hrgn))
                        {
                            // The region is owned by the caller, which disposes it after drawing.
                            result = Region.FromHrgn(hrgn);
                            result.ReleaseHrgn(hrgn);
                        }
                    }
                }
            }
            return result != null;
        }
    }
}
