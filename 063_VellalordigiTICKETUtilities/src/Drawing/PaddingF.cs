/*
 * Holds four float padding edges as a mutable value type, with per-axis sums, edge-wise arithmetic
 * and exact equality, plus an attached type converter.
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
	[TypeConverter (typeof (PaddingFConverter))]
	public struct PaddingF
	{
		public static readonly PaddingF Empty = new PaddingF (0f);

		float _Left;
		float _Top;
		float _Right;
		float _Bottom;

		/// <summary>
		/// Reads as the shared value only when all four edges are exactly equal, otherwise NaN; for
		/// example (2,2,2,2) gives 2 and (1,2,2,2) gives NaN.
		/// </summary>
		public float All
		{
			get { return _Top == _Left && _Top == _Right && _Top == _Bottom ? _Top : float.NaN; }
			set { _Top = _Left = _Right = _Bottom = value; }
		}

		public float Left
		{
			get { return _Left; }
			set { _Left = value; }
		}

		public float Top
		{
			get { return _Top; }
			set { _Top = value; }
		}

		public float Right
		{
			get { return _Right; }
			set { _Right = value; }
		}

		public float Bottom
		{
			get { return _Bottom; }
			set { _Bottom = value; }
		}

		/// <summary>
		/// Total left-plus-right space, for example Left 3 and Right 5 give 8; hidden from property
		/// browsing because it is derived.
		/// </summary>
		[Browsable (false)]
		public float Horizontal
		{
			get { return _Left + _Right; }
		}

		[Browsable (false)]
		public float Vertical
		{
			get { return _Top + _Bottom; }
		}

		[Browsable (false)]
		public SizeF Size
		{
			// The size of the space the padding takes up: width is the horizontal total and height
			// is the vertical total.
			get { return new SizeF (Horizontal, Vertical); }
		}

		public PaddingF (float all)
			: this (all, all, all, all)
		{}

		public PaddingF (float left, float top, float right, float bottom)
		{
			_Top = top;
			_Left = left;
			_Right = right;
			_Bottom = bottom;
		}

		public override bool Equals (object obj)
		{
			// Unboxes and compares the fields through ==, so a padding with a NaN edge is unequal
			// even to itself.
			return obj is PaddingF && (PaddingF)obj == this;
		}

		public override int GetHashCode ()
		{
			// Multiplication binds tighter than XOR, so only the top, right and bottom hashes are
			// multiplied by 397.
			return (_Left.GetHashCode () ^ _Top.GetHashCode () * 397 ^ _Right.GetHashCode () * 397 ^ _Bottom.GetHashCode () * 397);
		}

		public override string ToString ()
		{
			return string.Format (CultureInfo.CurrentCulture, "{{Left={0},Top={1},Right={2},Bottom={3}}}", new object[] { _Left, _Top, _Right, _Bottom });
		}

		/// <summary>
		/// Left and right scale by dx, top and bottom by dy; since this mutates the struct, only
		/// the variable it is called on changes.
		/// </summary>
		internal void Scale (float dx, float dy)
		{
			_Top *= dy;
			_Left *= dx;
			_Right *= dx;
			_Bottom *= dy;
		}

		public static PaddingF Add (PaddingF padding1, PaddingF padding2)
		{
			return padding1 + padding2;
		}

		public static PaddingF Subtract (PaddingF padding1, PaddingF padding2)
		{
			return padding1 - padding2;
		}

		public static PaddingF operator + (PaddingF padding1, PaddingF padding2)
		{
			return new PaddingF (padding1._Left + padding2._Left,
				padding1._Top + padding2._Top,
				padding1._Right + padding2._Right,
				padding1._Bottom + padding2._Bottom);
		}

		public static PaddingF operator - (PaddingF padding1, PaddingF padding2)
		{
			return new PaddingF (padding1._Left - padding2._Left,
				padding1._Top - padding2._Top,
				padding1._Right - padding2._Right,
				padding1._Bottom - padding2._Bottom);
		}

		public static bool operator == (PaddingF padding1, PaddingF padding2)
		{
			return (padding1._Left == padding2._Left && padding1._Top == padding2._Top &&
				padding1._Right == padding2._Right && padding1._Bottom == padding2._Bottom);
		}

		public static bool operator != (PaddingF padding1, PaddingF padding2)
		{
			return !(padding1 == padding2);
		}
	}
}
