/*
 * A draggable thumb for a ranged-value parent. GetBoundsCore derives the thumb's position from the
 * parent's Value, Minimum, Maximum, Orientation and FlowDirection, and it stores new bounds only
 * when the limit bounds or the value fraction have changed. Setting the bounds from outside
 * throws, so the parent's value is the only thing that places the thumb. A mouse press inside the
 * thumb takes capture and records the offset to the thumb's center; each move then converts the
 * pointer into a clamped value and writes it back to the parent. Invalidation requests are
 * forwarded to the parent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Controls.Rendering;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
	[MetroStyleName("*.Thumb")]
	class MetroThumb
		: MetroComponentBase, IMetroThumb
	{
		#region Fields

		/// <summary>
		/// Distance along the track from the press point to the thumb's center. It is added to
		/// later pointer positions, so the thumb keeps the same position relative to the pointer
		/// instead of centering on it.
		/// </summary>
		private int _CaptureLocationOffset;

		private Rectangle _LastLimitBounds;

		/// <summary>
		/// The -1 starting value lies outside the 0–1 range of a normal value fraction, so the
		/// first GetBoundsCore call always computes and stores bounds.
		/// </summary>
		private float _LastValuePercentage = -1;

		#endregion

		#region Constructors

		[PublicAPI]
		internal MetroThumb([NotNull] IMetroRangedValue parent)
			: base(parent)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			InitializeComponent();
		}

		#endregion

		#region Properties

		[PublicAPI]
		public Orientation Orientation
		{
			get
			{
				// The cast requires the parent to also implement IMetroOrientation; otherwise it
				// throws InvalidCastException.
				return ((IMetroOrientation) MetroRangedValue).Orientation;
			}
		}

		#endregion

		#region Private Properties

		private MetroRangeFlowDirection FlowDirection
		{
			get
			{
				return MetroRangedValue.FlowDirection;
			}
		}

		private Rectangle LimitBounds
		{
			get
			{
				// The parent's content area, shrunk by this thumb's own Margin, is the track the
				// thumb moves within.
				return ShapeHelper.Deflate(((IMetroComponent) MetroRangedValue)
					.GetBounds(MetroBoundsPortion.Content), Margin);
			}
		}

		private int Maximum
		{
			get
			{
				return MetroRangedValue.Maximum;
			}
		}

		private IMetroRangedValue MetroRangedValue
		{
			get
			{
				return (IMetroRangedValue) MetroParent;
			}
		}

		private int Minimum
		{
			get
			{
				return MetroRangedValue.Minimum;
			}
		}

		internal override IMetroRenderer Renderer
		{
			get
			{
				return MetroThumbRenderer.Default;
			}
		}

		private int Value
		{
			get
			{
				return MetroRangedValue.Value;
			}
			set
			{
				MetroRangedValue.Value = value;
			}
		}

		#endregion

		#region Methods

		protected override void GetBoundsCore(out int x, out int y, out int width, out int height,
			BoundsSpecified parts)
		{
			Rectangle limitBounds = LimitBounds;
			// Float division; for example, Minimum 0, Maximum 200 and Value 50 give 0.25. If
			// Maximum equals Minimum, the result is NaN or infinity rather than an exception.
			float valuePercentage = (float) (Value - Minimum) / (Maximum - Minimum);

			if (limitBounds != _LastLimitBounds || _LastValuePercentage != valuePercentage)
			{
				bool isHorizontal = Orientation == Orientation.Horizontal;
				_LastLimitBounds = limitBounds;
				_LastValuePercentage = valuePercentage;

				Rectangle contentBounds = limitBounds;
				// For a vertical track the bounds are rotated so that the same horizontal
				// arithmetic below works for both orientations; the result is rotated back
				// afterwards.
				if (!isHorizontal)
				{
					ShapeHelper.Rotate(ref contentBounds);
				}
				// The thumb's length along the track is half the track's thickness. For a 200×20
				// track: size 10, furthest offset 190, and a fraction of 0.25 places the thumb at
				// X + 47.
				int maxSize = contentBounds.Height/2;
				int maxLocation = contentBounds.Width - maxSize;
				Rectangle maxBounds = new Rectangle(
					contentBounds.X + (int) (valuePercentage*maxLocation),
					contentBounds.Y,
					maxSize,
					contentBounds.Height);
				Rectangle contentMaxBounds = maxBounds;

				if (!isHorizontal)
				{
					ShapeHelper.Rotate(ref contentMaxBounds);
				}
				// Backward flow mirrors the thumb along the track within the limit bounds after any
				// rotation back.
				if (FlowDirection == MetroRangeFlowDirection.Backward)
				{
					ShapeHelper.RotateIn(limitBounds,
						isHorizontal ? RotateFlipType.RotateNoneFlipX : RotateFlipType.RotateNoneFlipY,
						ref contentMaxBounds);
				}

				// The base method is called because this class's own SetBoundsCore throws; this is
				// the only place where the thumb's bounds are stored.
				base.SetBoundsCore(
					contentMaxBounds.X, contentMaxBounds.Y, contentMaxBounds.Width, contentMaxBounds.Height,
					BoundsSpecified.All);
			}

			base.GetBoundsCore(out x, out y, out width, out height, parts);
		}

		private int GetValueFromLocation(Point value, int offset)
		{
			Rectangle limitBounds = LimitBounds;
			int valuePosition;
			int contentSize;
			int contentOffset;

			if (Orientation == Orientation.Horizontal)
			{
				valuePosition = value.X + offset;
				contentSize = limitBounds.Width;
				contentOffset = limitBounds.X;
			}
			else
			{
				valuePosition = value.Y + offset;
				contentSize = limitBounds.Height;
				contentOffset = limitBounds.Y;
			}

			// Example: limit X 10, width 200, pointer X 60 gives (60 − 10) / 200 = 0.25.
			float percentage =
				(float) (valuePosition - contentOffset)/
				contentSize;

			if (FlowDirection == MetroRangeFlowDirection.Backward)
			{
				percentage = 1 - percentage;
			}

			int minimum = Minimum;
			int maximum = Maximum;
			// The result is clamped to the range. Dragging past the end, e.g. a fraction of 1.3
			// with Minimum 0 and Maximum 100, gives 130, which becomes 100.
			return Math.Min(Math.Max(
				minimum + (int) (percentage*(maximum - minimum)),
				minimum), maximum);
		}

		private void InitializeComponent()
		{}

		protected override void InvalidateCore()
		{
			((IMetroComponent) MetroRangedValue).Invalidate();
		}

		protected override void InvalidateCore(Rectangle r)
		{
			((IMetroComponent) MetroRangedValue).Invalidate(r);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			Rectangle clientRectangle = ClientRectangle;
			// Only a press inside the thumb starts a drag; presses elsewhere leave Capture
			// unchanged.
			if (clientRectangle.Contains(e.Location))
			{
				Capture = true;
				switch (Orientation)
				{
					case Orientation.Horizontal:
						// Center minus press point. For example, X 0, width 10 and a press at X 2
						// give an offset of 3.
						_CaptureLocationOffset = clientRectangle.X + clientRectangle.Width/2 - e.X;
						break;
					case Orientation.Vertical:
						_CaptureLocationOffset = clientRectangle.Y + clientRectangle.Height/2 - e.Y;
						break;
					default:
						// Any Orientation value other than the two handled above throws.
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (Capture)
			{
				Point value = e.Location;
				// LimitBounds comes from the parent, so the pointer is converted into the parent's
				// coordinates before being compared with it.
				MetroComponentHelper.ClientToParent(this, ref value);
				// Writing Value updates the parent. The thumb moves on the next GetBoundsCore
				// call, because the value fraction has changed.
				Value = GetValueFromLocation(value, _CaptureLocationOffset);
			}

			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (Capture)
			{
				Capture = false;
			}

			base.OnMouseUp(e);
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified parts)
		{
			// Outside callers cannot place the thumb; only GetBoundsCore positions it from the
			// value.
			throw new NotSupportedException();
		}

		#endregion
	}
}
