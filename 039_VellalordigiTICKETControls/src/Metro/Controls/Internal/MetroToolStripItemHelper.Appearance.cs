using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.VectorGraphics;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {
    /// <summary>
    /// The colours, font, bounds and image a themed tool strip item shows.
    /// </summary>
    internal static partial class MetroToolStripItemHelper {
        /// <summary>
        /// The images drawn from the items' vector graphics, kept beside the items: Mono's
        /// WinForms has no private property store to keep them in.
        /// </summary>
        private static readonly ConditionalWeakTable<object, Image> _Images = new ConditionalWeakTable<object, Image>();

        public static Color GetCurrentBackColor<T>([NotNull] this T owner) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            // Same selected/normal switch and magenta fallback as the border colour.
            Color result = owner.IsSelected ? owner.SelectedBackColor : owner.BackColor;
            Debug.Assert(!result.IsEmpty);
            if ( result.IsEmpty ) {
                result = Color.Magenta;
            }
            return result;
        }

        public static Color GetCurrentForeColor<T>([NotNull] this T owner) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            Color result = owner.IsSelected ? owner.SelectedForeColor : owner.ForeColor;
            Debug.Assert(!result.IsEmpty);
            if ( result.IsEmpty ) {
                result = Color.Magenta;
            }
            return result;
        }

        /// <summary>
        /// A selected item uses its selected font when it has one.
        /// </summary>
        public static Font GetCurrentFont<T>([NotNull] this T owner) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            return owner.IsSelected && owner.SelectedFont != null ? owner.SelectedFont : owner.Font;
        }

        /// <summary>
        /// Local bounds of the item: whole, inside the border, then inside the padding.
        /// </summary>
        public static Rectangle GetBounds<T>([NotNull] this T owner, MetroBoundsPortion portion) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            var bounds = new Rectangle(Point.Empty, owner.Size);
            if ( portion > MetroBoundsPortion.None ) {
                ShapeHelper.Deflate(ref bounds, GetCurrentBorderThickness(owner));
                if ( portion > MetroBoundsPortion.Padding ) {
                    ShapeHelper.Deflate(ref bounds, owner.Padding);
                }
            }
            return bounds;
        }

        /// <summary>
        /// The item's vector graphic drawn at the strip's image size, kept until ClearImageOverride
        /// drops it.
        /// </summary>
        public static Image GetImageOverride<T>([NotNull] this T owner) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            Image result;
            _Images.TryGetValue(owner, out result);
            VectorGraphic vectorGraphic;
            if ( result == null && (vectorGraphic = owner.VectorGraphic) != null ) {
                Size size = owner.Owner != null ? owner.Owner.ImageScalingSize : new Size(16, 16);
                result = VectorGraphicHelper.GetCurrentImage(null, vectorGraphic, null, -1, null, size);
                _Images.Add(owner, result);
                // Stored as the base image too: Mono's tool strip layout sizes an item's image
                // from that field, not from this override.
                owner.Image = result;
            }
            return result;
        }

        public static void OnEnabledChanged<T>([NotNull] this T owner, EventArgs e) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            owner.Style.SetControlStates(MetroControlStates.Disabled, !owner.Enabled);
        }

        /// <summary>
        /// An item's style name is formed under the style name of the strip it is on.
        /// </summary>
        public static bool TryGetParentStyleName<T>([NotNull] this T owner, out string result) where T : ToolStripItem, IMetroToolStripItem {
            if ( owner == null ) {
                throw new ArgumentNullException("owner");
            }
            IMetroComponent parent = owner.Parent;
            result = null;
            return parent != null && MetroStyleNameResolver.TryGetStyleName(parent, out result);
        }
    }
}
