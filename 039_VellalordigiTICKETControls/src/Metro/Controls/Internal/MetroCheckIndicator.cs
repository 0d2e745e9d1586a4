/*
 * A check-box indicator drawn as an image-list item for a checkable parent. It stores no checked
 * state of its own and reads Checked from the parent each time it is asked. It keeps two settings,
 * the size of the check mark and its shape, and each setter acts only on a real change: a new size
 * invalidates the item's size, while a new shape calls a hook that does nothing here. The shape
 * also decides whether the inherited image list is exposed at all.
 */
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;
using System;
using System.Drawing;
using System.Windows.Forms;
using Point = System.Drawing.Point;
using SWF = System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    /// <summary>
    /// Always drawn by the one shared check-indicator renderer, whatever the parent or settings.
    /// </summary>
    [MetroStyleName("*.CheckIndicator")]
    internal class MetroCheckIndicator<TParent> : MetroImageListItem<TParent>,
                                                    IMetroCheckIndicator
        where TParent : IMetroCheckable
    {
        /// <summary>
        /// Starts as Size.Empty until a value is assigned.
        /// </summary>
        private Size _CheckMarkSize;
        /// <summary>
        /// Starts as the enum's default value; only Icon exposes an image list.
        /// </summary>
        private MetroCheckIndicatorShape _Shape;

        internal override IMetroRenderer Renderer
        {
            get
            {
                return MetroCheckIndicatorRenderer.Default;
            }
        }

        /// <summary>
        /// Forwards the parent and the three image lookup delegates, any of which may be null, to
        /// the base item.
        /// </summary>
        public MetroCheckIndicator([NotNull] TParent parent,
                                    [CanBeNull] Func<TParent,
                                        ImageList> getImageListMethod,
                                    [CanBeNull] Func<TParent,
                                        int> getImageIndexMethod,
                                    [CanBeNull] Func<TParent, string> getImageKeyMethod)
            : base(parent, getImageListMethod, getImageIndexMethod, getImageKeyMethod)
        {
        }

        /// <summary>
        /// Like the previous overload, but also passes a delegate the base uses to work out the
        /// item's location from a size, padding and alignment.
        /// </summary>
        public MetroCheckIndicator([NotNull] TParent parent,
                                    [CanBeNull] Func<Size, Padding, ContentAlignment, Point> getLocationMethod,
                                    [CanBeNull] Func<TParent, ImageList> getImageListMethod,
                                    [CanBeNull] Func<TParent, int> getImageIndexMethod,
                                    [CanBeNull] Func<TParent, string> getImageKeyMethod)
            : base(parent, getLocationMethod, getImageListMethod, getImageIndexMethod, getImageKeyMethod)
        {
        }

        /// <summary>
        /// Supplies no image lookups, for indicators that are not built from an image list.
        /// </summary>
        public MetroCheckIndicator([NotNull] TParent parent)
            : base(parent, null, null, null)
        {
        }

        /// <summary>
        /// Reads the parent's Checked value on each call, so it follows the parent with no
        /// notification needed.
        /// </summary>
        bool IMetroCheckIndicator.Checked
        {
            get
            {
                return this.MetroParent.Checked;
            }
        }

        public Size CheckMarkSize
        {
            get
            {
                return _CheckMarkSize;
            }
            set
            {
                // The equality check skips redundant assignments; a real change triggers
                // re-layout.
                if (!MetroComparerProvider<Size>.Default.Equals(_CheckMarkSize, value))
                {
                    _CheckMarkSize = value;
                    this.OnCheckMarkSizeChanged();
                }
            }
        }

        public MetroCheckIndicatorShape Shape
        {
            get
            {
                return _Shape;
            }
            set
            {
                // Setting the current value again does nothing, so OnShapeChanged runs only on a
                // real change.
                if (_Shape != value)
                {
                    _Shape = value;
                    this.OnShapeChanged();
                }
            }
        }

        /// <summary>
        /// For any shape other than Icon this returns null even when the base item has an image
        /// list.
        /// </summary>
        public override ImageList ImageList
        {
            get
            {
                return _Shape == MetroCheckIndicatorShape.Icon ? base.ImageList : null;
            }
        }

        protected virtual void OnCheckMarkSizeChanged()
        {
            this.InvalidateSize();
        }

        /// <summary>
        /// Empty here; a shape change causes no re-layout unless a subclass overrides this.
        /// </summary>
        protected virtual void OnShapeChanged()
        {
        }
    }
}
