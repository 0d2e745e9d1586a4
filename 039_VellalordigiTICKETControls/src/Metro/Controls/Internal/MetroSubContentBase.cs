/*
 * Serves as the base for components owned by a parent IMetroComponent that take their colors from
 * that parent and compute their own bounds. BackColor, ForeColor and BorderColor return the
 * parent's current values and ignore sets, while the Base* properties reach the stored values.
 * Bounds cannot be set from outside. GetBoundsCore sizes the component to DefaultSize whenever a
 * recalculation is pending and places it with GetLocation. Changes to padding or border thickness
 * mark the size for recalculation through InvalidateSize.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal {
    internal abstract class MetroSubContentBase : MetroComponentBase {
        private ContentAlignment _Alignment;
        /// <summary>
        /// Counts pending size recalculations. Starting at 1 makes the first size request apply
        /// DefaultSize, and a single recalculation consumes any number of invalidations.
        /// </summary>
        private int _RecalcSize = 1;

        public virtual ContentAlignment Alignment {
            get {
                return _Alignment;
            }
            set {
                if(_Alignment == value) return;
                _Alignment = value;
                OnAlignmentChanged();
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the parent does not implement IMetroRendered.
        /// </summary>
        public override Color BackColor { get { return ((IMetroRendered)MetroParent).CurrentBackColor; } set { } }
        protected Color BaseBackColor { get { return base.BackColor; } set { base.BackColor = value; } }
        protected BorderColors BaseBorderColor { get { return base.BorderColor; } set { base.BorderColor = value; } }
        protected Color BaseForeColor { get { return base.ForeColor; } set { base.ForeColor = value; } }
        public override BorderColors BorderColor { get { return ((IMetroRendered)MetroParent).CurrentBorderColor; } set { } }
        public override Color ForeColor { get { return ((IMetroRendered)MetroParent).CurrentForeColor; } set { } }
        
        protected MetroSubContentBase([NotNull] IMetroComponent parent) : base(parent) {}

        protected override void GetBoundsCore(out int x, out int y, out int width, out int height, BoundsSpecified parts) {
            Size size = Size.Empty;
            bool resized = false;
            if((parts & BoundsSpecified.Size) != 0) {
                // Exchange resets the counter and reports whether it was positive in one atomic
                // step. An invalidation from another thread is therefore either consumed here or
                // kept for the next call.
                if(Interlocked.Exchange(ref _RecalcSize, 0) > 0) {
                    size = DefaultSize;
                    resized = true;
                    width = size.Width;
                    height = size.Height;
                    // Calls the base directly, because this class's own SetBoundsCore throws.
                    base.SetBoundsCore(0, 0, width, height, BoundsSpecified.Size);
                }
            }
            if((parts & BoundsSpecified.Location) != 0) {
                IMetroComponent metroParent = MetroParent;
                if(metroParent != null) {
                    int _;
                    // Without a recalculation, the stored size is read so that GetLocation always
                    // receives the real current size.
                    if(!resized) {
                        base.GetBoundsCore(out _, out _, out width, out height, BoundsSpecified.Size);
                        size = new Size(width, height);
                    }
                    Point location = GetLocation(size);
                    x = location.X;
                    y = location.Y;
                } else {
                    // With no parent, the component is placed at the origin.
                    y = 0;
                    x = 0;
                }
                base.SetBoundsCore(x, y, 0, 0, BoundsSpecified.Location);
            }
            // Whatever was recomputed, the returned values come from the stored bounds for the
            // requested parts.
            base.GetBoundsCore(out x, out y, out width, out height, parts);
        }

        protected abstract Point GetLocation(Size size);

        protected void InvalidateSize() {
            Interlocked.Increment(ref _RecalcSize);
        }

        protected virtual void OnAlignmentChanged() {}

        protected override void OnBorderThicknessChanged(Padding value) {
            InvalidateSize();
            base.OnBorderThicknessChanged(value);
        }

        protected override void OnPaddingChanged(EventArgs e) {
            InvalidateSize();
        }

        /// <summary>
        /// Any call that reaches this override fails; bounds are only written by GetBoundsCore
        /// through the base implementation.
        /// </summary>
        protected sealed override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified parts) {
            throw new InvalidOperationException();
        }
    }

    internal abstract class MetroSubContentBase<TParent> : MetroSubContentBase where TParent : IMetroComponent {
        /// <summary>
        /// Casts the base parent to TParent, the type the constructor required.
        /// </summary>
        protected new TParent MetroParent { get { return (TParent)base.MetroParent; } }

        protected MetroSubContentBase([NotNull] TParent parent) : base(parent) { }
    }
}
