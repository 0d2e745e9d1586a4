/*
 * Translates GDI+ text layout settings and WinForms alignment enums into TextFormatFlags for
 * TextRenderer drawing. The StringFormat overload ORs the results of the private per-part
 * converters onto a fixed base. The ContentAlignment overloads first choose between word wrapping
 * and an end ellipsis, then add the position bits.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	public static class TextFormatFlagsConverter
	{
		#region Methods

		public static TextFormatFlags Convert([NotNull] StringFormat format)
		{
			if (format == null)
				throw new ArgumentNullException("format");
			// The base keeps text wrapping and leaves the Graphics translation and clip in effect.
			// Example: Alignment Center, LineAlignment Far, Trimming EllipsisWord, HotkeyPrefix
			// Hide and no format flags give this base plus HorizontalCenter, Bottom, WordEllipsis
			// and HidePrefix.
			TextFormatFlags f = TextFormatFlags.WordBreak | TextFormatFlags.PreserveGraphicsTranslateTransform
				| TextFormatFlags.PreserveGraphicsClipping;
			f |= Convert(format.FormatFlags);
			f |= Convert(format.Alignment, true);
			f |= Convert(format.LineAlignment, false);
			f |= Convert(format.Trimming);
			f |= Convert(format.HotkeyPrefix);
			return f;
		}
		/// <summary>
		/// Maps to the vertically centred ContentAlignment row through the single-argument
		/// overload, so the result carries EndEllipsis rather than WordBreak; values other than
		/// Left, Center and Right throw.
		/// </summary>
		public static TextFormatFlags Convert(HorizontalAlignment horizontalAlignment)
		{
			switch (horizontalAlignment)
			{
				case HorizontalAlignment.Left:
					return Convert(ContentAlignment.MiddleLeft);
				case HorizontalAlignment.Center:
					return Convert(ContentAlignment.MiddleCenter);
				case HorizontalAlignment.Right:
					return Convert(ContentAlignment.MiddleRight);
				default:
					throw new InvalidOperationException();
			}
		}
		public static TextFormatFlags Convert(this ContentAlignment textAlign)
		{
			return Convert(textAlign, false);
		}
		public static TextFormatFlags Convert(this ContentAlignment textAlign, bool wrapToLine)
		{
			TextFormatFlags t = 0;
			if (wrapToLine)
				t |= TextFormatFlags.WordBreak;
			else
				t |= TextFormatFlags.EndEllipsis;
			// Left and Top are the zero defaults of TextFormatFlags, so left and top positions add
			// no bits; a value not listed leaves only the wrap or ellipsis flag.
			switch (textAlign)
			{
				case ContentAlignment.TopLeft:
					t |= 0;
					break;
				case ContentAlignment.TopCenter:
					t |= TextFormatFlags.HorizontalCenter;
					break;
				case ContentAlignment.TopRight:
					t |= TextFormatFlags.Right;
					break;
				case ContentAlignment.MiddleLeft:
					t |= TextFormatFlags.VerticalCenter;
					break;
				case ContentAlignment.MiddleCenter:
					t |= TextFormatFlags.HorizontalCenter
						| TextFormatFlags.VerticalCenter;
					break;
				case ContentAlignment.MiddleRight:
					t |= TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
					break;
				case ContentAlignment.BottomLeft:
					t |= TextFormatFlags.Bottom;
					break;
				case ContentAlignment.BottomCenter:
					t |= TextFormatFlags.HorizontalCenter
						| TextFormatFlags.Bottom;
					break;
				case ContentAlignment.BottomRight:
					t |= TextFormatFlags.Right | TextFormatFlags.Bottom;
					break;
			}
			return t;
		}
		private static TextFormatFlags Convert(StringAlignment alignment, bool horizontal)
		{
			switch (alignment)
			{
				// Near maps to Left or Top, both zero, so it adds nothing to the combined result.
				case StringAlignment.Near:
					return horizontal ? TextFormatFlags.Left : TextFormatFlags.Top;
				case StringAlignment.Center:
					return horizontal ? TextFormatFlags.HorizontalCenter : TextFormatFlags.VerticalCenter;
				case StringAlignment.Far:
					return horizontal ? TextFormatFlags.Right : TextFormatFlags.Bottom;
			}
			throw new ArgumentOutOfRangeException("alignment", alignment, null);
		}
		private static TextFormatFlags Convert(StringTrimming trimming)
		{
			switch (trimming)
			{
				case StringTrimming.None:
					return 0;
				// Plain Character trimming shares EndEllipsis with EllipsisCharacter, and Word
				// shares WordEllipsis with EllipsisWord.
				case StringTrimming.Character:
				case StringTrimming.EllipsisCharacter:
					return TextFormatFlags.EndEllipsis;
				case StringTrimming.Word:
				case StringTrimming.EllipsisWord:
					return TextFormatFlags.WordEllipsis;
				case StringTrimming.EllipsisPath:
					return TextFormatFlags.PathEllipsis;
			}
			throw new ArgumentOutOfRangeException("trimming", trimming, null);
		}
		private static TextFormatFlags Convert(StringFormatFlags formatFlags)
		{
			// Only these five StringFormatFlags have a counterpart; any other bits set in
			// formatFlags are ignored.
			TextFormatFlags f = 0;
			if ((formatFlags & StringFormatFlags.FitBlackBox) == StringFormatFlags.FitBlackBox)
				f |= TextFormatFlags.NoPadding;
			if ((formatFlags & StringFormatFlags.DirectionRightToLeft) == StringFormatFlags.DirectionRightToLeft)
				f |= TextFormatFlags.RightToLeft;
			if ((formatFlags & StringFormatFlags.NoClip) == StringFormatFlags.NoClip)
				f |= TextFormatFlags.NoClipping;
			if ((formatFlags & StringFormatFlags.LineLimit) == StringFormatFlags.LineLimit)
				f |= TextFormatFlags.TextBoxControl;
			if ((formatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap)
				f |= TextFormatFlags.SingleLine;
			return f;
		}
		private static TextFormatFlags Convert(HotkeyPrefix prefix)
		{
			switch (prefix)
			{
				// None means ampersands are drawn literally, hence NoPrefix; Show matches
				// TextRenderer's default underlining, hence zero.
				case HotkeyPrefix.None:
					return TextFormatFlags.NoPrefix;
				case HotkeyPrefix.Show:
					return 0;
				case HotkeyPrefix.Hide:
					return TextFormatFlags.HidePrefix;
			}
			throw new ArgumentOutOfRangeException("prefix", prefix, null);
		}

		#endregion
	}
}
