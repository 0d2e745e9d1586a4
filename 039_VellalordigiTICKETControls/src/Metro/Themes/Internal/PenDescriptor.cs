/*
 * Describes a GDI+ pen's settings (width, colour, dash, caps, joins, alignment) as a value that
 * can be frozen and compared. Every setter first checks the sealed flag, so after Seal is called
 * any assignment throws InvalidOperationException; callers must set all properties before sealing.
 * Equality and hashing cover the ten drawing settings but not the sealed flag, so a sealed and an
 * unsealed descriptor with the same settings are equal and hash alike.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    internal sealed class PenDescriptor : IEquatable<PenDescriptor>
    {
        private PenAlignment _Alignment = DEFAULT_ALIGNMENT;
        private Color _Color = Color.Black;
        private DashCap _DashCap = DEFAULT_DASH_CAP;
        private float _DashOffset = DEFAULT_DASH_OFFSET;
        private DashStyle _DashStyle = DEFAULT_DASH_STYLE;
        private LineCap _EndCap = DEFAULT_END_CAP;
        private LineJoin _LineJoin = DEFAULT_LINE_JOIN;
        private float _MiterLimit = DEFAULT_MITER_LIMIT;
        /// <summary>
        /// Set only by Seal and never cleared, so sealing is one-way.
        /// </summary>
        private bool _IsSealed;
        private LineCap _StartCap = DEFAULT_START_CAP;
        private float _Width = DEFAULT_WIDTH;

        /// <summary>
        /// These constants also serve as the field initialisers, so a new descriptor describes a
        /// 1-unit, solid, centred pen with flat caps and miter joins, in black.
        /// </summary>
        private const PenAlignment DEFAULT_ALIGNMENT = PenAlignment.Center;

        private const DashCap DEFAULT_DASH_CAP = DashCap.Flat;

        private const float DEFAULT_DASH_OFFSET = 0.0F;

        private const DashStyle DEFAULT_DASH_STYLE = DashStyle.Solid;

        private const LineCap DEFAULT_END_CAP = LineCap.Flat;

        private const LineJoin DEFAULT_LINE_JOIN = LineJoin.Miter;

        private const float DEFAULT_MITER_LIMIT = 10;

        private const LineCap DEFAULT_START_CAP = LineCap.Flat;

        private const float DEFAULT_WIDTH = 1.0F;

        public PenAlignment Alignment
        {
            get
            {
                return this._Alignment;
            }
            set
            {
                this.EnsureNotSealed();
                this._Alignment = value;
            }
        }

        public Color Color
        {
            get
            {
                return this._Color;
            }
            set
            {
                this.EnsureNotSealed();
                // Color equality also compares known-colour state and name, so only Color.Empty
                // itself is rejected; Color.FromArgb(0) and Color.Transparent both pass.
                if (value == Color.Empty)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                this._Color = value;
            }
        }

        public DashCap DashCap
        {
            get
            {
                return this._DashCap;
            }
            set
            {
                this.EnsureNotSealed();
                this._DashCap = value;
            }
        }

        public float DashOffset
        {
            get
            {
                return this._DashOffset;
            }
            set
            {
                this.EnsureNotSealed();
                this._DashOffset = value;
            }
        }

        public DashStyle DashStyle
        {
            get
            {
                return this._DashStyle;
            }
            set
            {
                this.EnsureNotSealed();
                this._DashStyle = value;
            }
        }

        public LineCap EndCap
        {
            get
            {
                return this._EndCap;
            }
            set
            {
                this.EnsureNotSealed();
                this._EndCap = value;
            }
        }

        internal bool IsVisible
        {
            get
            {
                // The Width setter rejects zero and negatives, so in practice the colour's alpha
                // decides: a Transparent colour (A = 0) gives false, and any alpha from 1 to 255
                // gives true.
                return this.Width > 0.0F && this.Color.A > 0;
            }
        }

        public LineJoin LineJoin
        {
            get
            {
                return this._LineJoin;
            }
            set
            {
                this.EnsureNotSealed();
                this._LineJoin = value;
            }
        }

        public float MiterLimit
        {
            get
            {
                return this._MiterLimit;
            }
            set
            {
                this.EnsureNotSealed();
                // The sealed check runs before this range check, so a sealed descriptor throws
                // InvalidOperationException even for an out-of-range value like 0.
                if (value <= 0.0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                this._MiterLimit = value;
            }
        }

        public LineCap StartCap
        {
            get
            {
                return this._StartCap;
            }
            set
            {
                this.EnsureNotSealed();
                this._StartCap = value;
            }
        }

        public float Width
        {
            get
            {
                return this._Width;
            }
            set
            {
                this.EnsureNotSealed();
                // Same rule as MiterLimit: 0 or a negative width throws
                // ArgumentOutOfRangeException, which keeps Width above zero for IsVisible.
                if (value <= 0.0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                this._Width = value;
            }
        }

        public bool Equals(PenDescriptor other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Reads its own fields but the other object's properties, which return the same
            // fields; floats use Equals rather than ==, so two NaN offsets count as equal, and
            // colours go through MetroComparerProvider so Equals and GetHashCode share one colour
            // comparison.
            return this._Alignment == other.Alignment && MetroComparerProvider<Color>.Default.Equals(this._Color, other.Color) && this._DashCap == other.DashCap && this._DashOffset.Equals(other.DashOffset) && this._DashStyle == other.DashStyle && this._EndCap == other.EndCap && this._LineJoin == other.LineJoin && this._MiterLimit.Equals(other.MiterLimit) && this._StartCap == other.StartCap && this._Width.Equals(other.Width);
        }

        /// <summary>
        /// Called first in each setter, ahead of any value validation.
        /// </summary>
        private void EnsureNotSealed()
        {
            if (this._IsSealed)
            {
                throw new InvalidOperationException("Object is read only");
            }
        }

        /// <summary>
        /// No property can change after this; build a fresh descriptor to describe a different pen.
        /// </summary>
        internal void Seal()
        {
            this._IsSealed = true;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // An exact type match is required before the cast, so the cast cannot fail.
            return obj.GetType() == this.GetType() && this.Equals((PenDescriptor)obj);
        }

        public override int GetHashCode()
        {
            // Folds each of the ten settings in the same order Equals tests them; multiplying by
            // 397 wraps on overflow in the default unchecked context. With the default Center
            // alignment (0), the first step gives 0 * 397 ^ colourHash, which is just the colour's
            // hash.
            var hashCode = (int)this._Alignment;
            hashCode = (hashCode * 397) ^ MetroComparerProvider<Color>.Default.GetHashCode(this._Color);
            hashCode = (hashCode * 397) ^ (int)this._DashCap;
            hashCode = (hashCode * 397) ^ this._DashOffset.GetHashCode();
            hashCode = (hashCode * 397) ^ (int)this._DashStyle;
            hashCode = (hashCode * 397) ^ (int)this._EndCap;
            hashCode = (hashCode * 397) ^ (int)this._LineJoin;
            hashCode = (hashCode * 397) ^ this._MiterLimit.GetHashCode();
            hashCode = (hashCode * 397) ^ (int)this._StartCap;
            hashCode = (hashCode * 397) ^ this._Width.GetHashCode();
            return hashCode;
        }
    }
}
