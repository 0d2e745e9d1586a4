/*
 * Represents one image item hosted inside a Metro parent component and drawn by
 * MetroImageListItemRenderer.Default. The image list, image index and image key are not stored on
 * the item. They come from delegates given to the constructor, and each delegate is called with
 * the parent when the property is read. The back, fore and border colors are likewise read from
 * the parent's current colors. The item's position is worked out lazily in GetBoundsCore from its
 * size, margin and alignment inside the parent. Its size returns to DefaultSize after padding or
 * border thickness changes. Bounds can only be written from inside this class.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;
using Vellalor.digiTICKET.Utilities.Annotations;


namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    [MetroStyleName("*.ImageListItem")]
    internal class MetroImageListItem<TParent> : MetroComponentBase, IMetroImageListItem
        where TParent : IMetroComponent
    {
        /// <summary>
        /// The three image delegates take the parent, not the item, so their results follow the
        /// parent's state each time they are called; any of them may be null.
        /// </summary>
        private Func<TParent, int> _GetImageIndexMethod;
        private Func<TParent, string> _GetImageKeyMethod;
        private Func<TParent, ImageList> _GetImageListMethod;
        /// <summary>
        /// Takes the item's size, margin and alignment and returns its top-left point; this is
        /// never null after construction.
        /// </summary>
        private Func<Size, Padding, ContentAlignment, Point> _GetLocationMethod;

        /// <summary>
        /// These give direct access to the values stored on the base class, because the public
        /// color overrides below ignore writes and always report the parent's colors.
        /// </summary>
        protected Color BaseBackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        protected BorderColors BaseBorderColor
        {
            get { return base.BorderColor; }
            set { base.BorderColor = value; }
        }

        protected Color BaseForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        /// <summary>
        /// The base MetroParent is cast to TParent; the constructor takes a TParent, which is why
        /// the cast is expected to succeed.
        /// </summary>
        protected TParent MetroParent
        {
            get { return (TParent)base.MetroParent; }
        }

        internal override Rendering.IMetroRenderer Renderer
        {
            get { return Rendering.MetroImageListItemRenderer.Default; }
        }

        public MetroImageListItem([NotNull]TParent parent, [CanBeNull]Func<TParent, ImageList> getImageListMethod, [CanBeNull]Func<TParent, int> getImageIndexMethod, [CanBeNull]Func<TParent, string> getImageKeyMethod)
            : this(parent, null, getImageListMethod, getImageIndexMethod, getImageKeyMethod)
        {
        }

        public MetroImageListItem([NotNull]TParent parent, [CanBeNull]Func<Size, Padding, ContentAlignment, Point> getLocationMethod, [CanBeNull]Func<TParent, ImageList> getImageListMethod, [CanBeNull]Func<TParent, int> getImageIndexMethod, [CanBeNull]Func<TParent, string> getImageKeyMethod)
            : base(parent)
        {
            // When no location delegate is given, the item is placed inside the parent's
            // background container by GetLocation.
            _GetLocationMethod = getLocationMethod ?? GetLocation;
            _GetImageListMethod = getImageListMethod;
            _GetImageIndexMethod = getImageIndexMethod;
            _GetImageKeyMethod = getImageKeyMethod;
        }

        /// <summary>
        /// The getter returns the parent's current back color and the setter discards the value, so
        /// the item always matches its parent. ForeColor and BorderColor below follow the same
        /// pattern.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return MetroParent.CurrentBackColor;
            }
            set
            {

            }
        }

        public override BorderColors BorderColor
        {
            get
            {
                return MetroParent.CurrentBorderColor;
            }
            set
            {

            }
        }

        public override Color ForeColor
        {
            get
            {
                return MetroParent.CurrentForeColor;
            }
            set
            {

            }
        }

        private ContentAlignment _Alignment = ContentAlignment.MiddleLeft;
        public ContentAlignment Alignment
        {
            get { return _Alignment; }
            set
            {
                // OnAlignmentChanged is only called when the value really changes. Setting the
                // same alignment again does nothing.
                if (_Alignment != value)
                {
                    _Alignment = value;
                    OnAlignmentChanged();
                }
            }
        }

        public int ImageIndex
        {
            get
            {
                EnsureNotDisposed();
                var method = _GetImageIndexMethod;
                // Without an index delegate this returns -1, the usual value for "no image" in an
                // ImageList index.
                return method != null ? method(MetroParent) : -1;
            }
        }

        public string ImageKey
        {
            get
            {
                EnsureNotDisposed();
                var method = _GetImageKeyMethod;
                // Without a key delegate this returns an empty string rather than null.
                return method != null ? method(MetroParent) : string.Empty;
            }
        }

        public virtual ImageList ImageList
        {
            get
            {
                EnsureNotDisposed();
                var method = _GetImageListMethod;
                // Without an image-list delegate this returns null, so callers must be ready to
                // draw no image.
                return method != null ? method(MetroParent) : null;
            }
        }

        /// <summary>
        /// Starts at 1, so the first size request loads DefaultSize. InvalidateSize raises it, and
        /// GetBoundsCore resets it to 0 when it recomputes. Several invalidations before the next
        /// query therefore cause a single recomputation.
        /// </summary>
        private int _RecalcSize = 1;
        protected override void GetBoundsCore(out int x, out int y, out int width, out int height, BoundsSpecified parts)
        {
            var size = Size.Empty;
            var bFirst = false;
            // Interlocked.Exchange reads and clears the flag in one step, so only one caller picks
            // up a pending size reset. The new size is written through base.SetBoundsCore because
            // this class's own override throws.
            if ((parts & BoundsSpecified.Size) != BoundsSpecified.None)
                if (Interlocked.Exchange(ref _RecalcSize, 0) > 0)
                {
                    size = DefaultSize;
                    bFirst = true;
                    width = size.Width;
                    height = size.Height;
                    base.SetBoundsCore(0, 0, width, height, BoundsSpecified.Size);
                }

            if ((parts & BoundsSpecified.Location) != BoundsSpecified.None)
            {
                var parent = (IMetroComponent)MetroParent;
                if (parent != null)
                {
                    // When the size was not just reset, the stored size is read back so that the
                    // location is computed from the item's current size.
                    if (bFirst == false)
                    {
                        int _;
                        base.GetBoundsCore(out _, out _, out width, out height, BoundsSpecified.Size);
                        size = new Size(width, height);
                    }
                    // Example: with the default GetLocation and MiddleLeft alignment, a 16x16 item
                    // is placed at the vertical middle of the left edge of the parent's
                    // BackgroundContainer bounds.
                    var point = this._GetLocationMethod(size, Margin, this._Alignment);
                    x = point.X;
                    y = point.Y;
                }
                else
                {
                    // With no parent there is nothing to align against, so the item sits at the
                    // origin.
                    y = 0;
                    x = 0;
                }
                // Only the location is written here, so the size stored above is left unchanged.
                base.SetBoundsCore(x, y, 0, 0, BoundsSpecified.Location);
            }
            // The final read fills all four out values from the stored bounds, including parts
            // that were not recomputed.
            base.GetBoundsCore(out x, out y, out width, out height, parts);
        }

        private Point GetLocation(Size size, Padding margin, ContentAlignment alignment)
        {
            // Uses the parent's background-container rectangle and IntersectAlign with the item's
            // Margin and Alignment properties to find where a box of the given size sits.
            var bounds = MetroParent.GetBounds(MetroBoundsPortion.BackgroundContainer);
            return bounds.IntersectAlign(size, Margin, Alignment).Location;
        }

        protected void InvalidateSize()
        {
            // This only marks the size as stale; the new size is loaded the next time
            // GetBoundsCore is asked for the size.
            Interlocked.Increment(ref _RecalcSize);
        }

        protected virtual void OnAlignmentChanged()
        {

        }

        /// <summary>
        /// A change in border thickness can change the item's layout, so the size is marked for
        /// reloading before the base handler runs.
        /// </summary>
        protected override void OnBorderThicknessChanged(Padding value)
        {
            InvalidateSize();
            base.OnBorderThicknessChanged(value);
        }

        protected override void OnPaddingChanged(EventArgs e)
        {
            InvalidateSize();
        }

        /// <summary>
        /// Outside callers cannot set the bounds, because any call reaching this override throws.
        /// GetBoundsCore writes bounds through base.SetBoundsCore instead.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified parts)
        {
            throw new InvalidOperationException();
        }

        protected override void Dispose(bool disposing)
        {
            // The delegates are dropped after base disposal, so the item no longer holds the
            // parent-reading callbacks it was given.
            base.Dispose(disposing);
            _GetLocationMethod = null;
            _GetImageIndexMethod = null;
            _GetImageKeyMethod = null;
            _GetImageListMethod = null;
        }
    }
}
