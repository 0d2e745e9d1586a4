/*
 * Supplies layout measurements for Windows Forms controls. Each per-control provider turns a font
 * and text into a pixel size: it measures the text on a shared 1x1 bitmap Graphics, passes the
 * result through Display.Unscale, rounds up, then adds control-specific margins or the height of a
 * real throwaway control. Providers are lazily created static singletons, and each one lazily
 * builds one ControlLayoutSize per Display.Font variant, which keeps that font and calls back into
 * its provider for sizes. Multiline providers also keep a per-font line height and padding so a
 * height for N lines can be derived. Static helpers lay out rows of rectangles and hold fixed
 * colors, margins, anchors and form scaling settings.
 */
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Native;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Comparers;

namespace Vellalor.digiTICKET.Controls
{
	public static partial class LayoutConstants
	{
		private static LayoutConstants.ButtonLayoutSizeProvider _Button;
		private static LayoutConstants.CalendarLayoutSizeProvider _CalendarControl;
		private static LayoutConstants.CheckBoxLayoutSizeProvider _CheckBox;
		private static LayoutConstants.ComboBoxLayoutSizesBase _ComboBox;
		/// <summary>
		/// Shared measuring surface; created together with _Image on first use of the Graphics
		/// property and kept in static fields from then on.
		/// </summary>
		private static System.Drawing.Graphics _Graphics;
		private static System.Drawing.Image _Image;
		private static LayoutConstants.LabelLayoutSizeProvider _Label;
		private static LayoutConstants.NumericUpDownLayoutSizeProvider _NumericUpDown;
		private static LayoutConstants.TextBoxLayoutSizeProvider _TextBox;
		public static LayoutConstants.ButtonLayoutSizeProvider Button
		{
			get
			{
				if (LayoutConstants._Button == null)
				{
					LayoutConstants._Button = new LayoutConstants.ButtonLayoutSizeProvider();
				}
				return LayoutConstants._Button;
			}
		}
		public static LayoutConstants.CalendarLayoutSizeProvider CalendarControl
		{
			get
			{
				if (LayoutConstants._CalendarControl == null)
				{
					LayoutConstants._CalendarControl = new LayoutConstants.CalendarLayoutSizeProvider();
				}
				return LayoutConstants._CalendarControl;
			}
		}
		public static LayoutConstants.CheckBoxLayoutSizeProvider CheckBox
		{
			get
			{
				if (LayoutConstants._CheckBox == null)
				{
					LayoutConstants._CheckBox = new LayoutConstants.CheckBoxLayoutSizeProvider();
				}
				return LayoutConstants._CheckBox;
			}
		}
		public static LayoutConstants.ComboBoxLayoutSizesBase ComboBox
		{
			get
			{
				if (LayoutConstants._ComboBox == null)
				{
					LayoutConstants._ComboBox = new LayoutConstants.ComboBoxLayoutSizesBase();
				}
				return LayoutConstants._ComboBox;
			}
		}
		private static System.Drawing.Graphics Graphics
		{
			get
			{
				if (LayoutConstants._Graphics == null)
				{
					// A 1x1 bitmap is enough because the Graphics is only used for MeasureString,
					// never for drawing visible output.
					LayoutConstants._Image = new System.Drawing.Bitmap(1, 1);
					LayoutConstants._Graphics = System.Drawing.Graphics.FromImage(LayoutConstants._Image);
				}
				return LayoutConstants._Graphics;
			}
		}
		public static LayoutConstants.LabelLayoutSizeProvider Label
		{
			get
			{
				if (LayoutConstants._Label == null)
				{
					LayoutConstants._Label = new LayoutConstants.LabelLayoutSizeProvider();
				}
				return LayoutConstants._Label;
			}
		}
		public static LayoutConstants.NumericUpDownLayoutSizeProvider NumericUpDown
		{
			get
			{
				if (LayoutConstants._NumericUpDown == null)
				{
					LayoutConstants._NumericUpDown = new LayoutConstants.NumericUpDownLayoutSizeProvider();
				}
				return LayoutConstants._NumericUpDown;
			}
		}
		public static LayoutConstants.TextBoxLayoutSizeProvider TextBox
		{
			get
			{
				if (LayoutConstants._TextBox == null)
				{
					LayoutConstants._TextBox = new LayoutConstants.TextBoxLayoutSizeProvider();
				}
				return LayoutConstants._TextBox;
			}
		}
		/// <summary>
		/// Splits the client width into count equal-height cells separated by itemMargin. Each cell
		/// takes the remaining width divided by the cells still left, so integer remainders go to
		/// the later cells. Example: width 101, margin 5, count 3 gives 91 to share; the widths are
		/// 91/3=30, then 61/2=30, then 31/1=31, at lefts 0, 35 and 70. A count of 0 returns an
		/// empty array.
		/// </summary>
		public static Rectangle[] HorizontalJustifyFull(int itemHeight, int itemMargin, Rectangle clientBounds, int count)
		{
			Rectangle[] result = new Rectangle[count];
			int remainingWidth = clientBounds.Width - itemMargin * (count - 1);
			int left = clientBounds.Left;
			for (int i = 0; i < count; i++)
			{
				// Dividing by the cells still left, rather than once by count, makes the last cell
				// end exactly at clientBounds.Right.
				int width = remainingWidth / (count - i);
				result[i] = new Rectangle(left, clientBounds.Top, width, itemHeight);
				remainingWidth -= width;
				left += width + itemMargin;
			}
			return result;
		}
		/// <summary>
		/// Places count items of the same size in a row starting at clientOrigin, each itemMargin
		/// apart; count 0 yields an empty array.
		/// </summary>
		public static System.Drawing.Rectangle[] HorizontalJustifyLeft(Size itemSize, int itemMargin, Point clientOrigin, int count)
		{
			System.Drawing.Rectangle[] rectangleArray = new System.Drawing.Rectangle[count];
			int left = clientOrigin.X;
			for (int i = 0; i < count; i++)
			{
				rectangleArray[i] = new System.Drawing.Rectangle(left, clientOrigin.Y, itemSize.Width, itemSize.Height);
				left = left + itemSize.Width + itemMargin;
			}
			return rectangleArray;
		}
		/// <summary>
		/// Right-aligns count items of the same size so that the last item ends at
		/// clientBounds.Right. The array is filled from the end, so index 0 is still the leftmost
		/// item. Example: Right 200, width 50, margin 5, count 2 puts item 1 at x 150 and item 0 at
		/// x 95.
		/// </summary>
		public static System.Drawing.Rectangle[] HorizontalJustifyRight(Size itemSize, int itemMargin, Rectangle clientBounds, int count)
		{
			// Counts below 1 are rejected here, while the other two layout helpers accept 0.
			if (count < 1)
			{
				throw new System.ArgumentOutOfRangeException("count");
			}
			System.Drawing.Rectangle[] rectangleArray = new System.Drawing.Rectangle[count];
			int right = clientBounds.Right;
			for (int i = count - 1; i >= 0; i--)
			{
				rectangleArray[i] = new System.Drawing.Rectangle(right - itemSize.Width, clientBounds.Y, itemSize.Width, itemSize.Height);
				right = right - (itemSize.Width + itemMargin);
			}
			return rectangleArray;
		}
		/// <summary>
		/// The measured SizeF is passed through Display.Unscale, then each dimension is rounded up,
		/// so any fractional pixel becomes a whole extra pixel.
		/// </summary>
		private static System.Drawing.Size MeasureText(System.Drawing.Font font, string text)
		{
			return LayoutConstants.RoundUp(Display.Unscale(LayoutConstants.Graphics.MeasureString(text, font)));
		}
		private static System.Drawing.Size MeasureTextBox(System.Drawing.Font font, string text)
		{
			return LayoutConstants.RoundUp(Display.Unscale(LayoutConstants.Graphics.MeasureString(text, font)));
		}
		/// <summary>
		/// Height a new control of that type takes for the font (a throwaway instance, as for the
		/// calendar button), unscaled like the other measures.
		/// </summary>
		private static int GetControlHeight<T>(System.Drawing.Font font) where T : Control, new()
		{
			// The temporary control is disposed by the using block once its height has been read
			// for the given font.
			using (T control = new T())
			{
				control.Font = font;
				// Only the height goes through Display.Unscale; the zero width is a placeholder
				// for the Size argument.
				return Display.Unscale(new System.Drawing.Size(0, control.Height)).Height;
			}
		}
		private static int RoundUp(float value)

		{
			// Rounds up rather than truncating, so 12.1 becomes 13 and text is never clipped by a
			// lost fraction.
			return (int)System.Math.Ceiling((double)value);
		}
		private static System.Drawing.Size RoundUp(System.Drawing.SizeF value)
		{
			return new System.Drawing.Size(LayoutConstants.RoundUp(value.Width), LayoutConstants.RoundUp(value.Height));
		}
		/// <summary>
		/// Base for every per-control provider. Subclasses say how to build the per-font item
		/// (CreateItem) and how to size text (GetSizeImpl). The twelve font-variant properties each
		/// create their item on first access from the matching Display.Font entry. Single-line
		/// heights are computed once per font and kept in _FontHeights.
		/// </summary>
		public abstract class ControlLayoutSizeProviderBase<T> : LayoutConstants.ILayoutSizeProvider where T : LayoutConstants.ControlLayoutSize
		{
			/// <summary>
			/// Fonts are matched with FontComparer rather than the default equality.
			/// </summary>
			private System.Collections.Generic.IDictionary<System.Drawing.Font, int> _FontHeights = new System.Collections.Generic.Dictionary<System.Drawing.Font, int>(new FontComparer());
			private T _Bold;
			private T _ExtraLarge;
			private T _ExtraLargeBold;
			private T _ExtraLargeItalic;
			private T _Italic;
			private T _Large;
			private T _LargeBold;
			private T _LargeItalic;
			private T _Normal;
			private T _Small;
			private T _SmallBold;
			private T _SmallItalic;
			protected abstract T CreateItem(System.Drawing.Font font);
			protected abstract System.Drawing.Size GetSizeImpl(System.Drawing.Font font, string text);
			public T Bold
			{
				get
				{
					if (this._Bold == null)
					{
						this._Bold = this.CreateItem(Display.Font.Normal.Bold);
					}
					return this._Bold;
				}
			}
			public T ExtraLarge
			{
				get
				{
					if (this._ExtraLarge == null)
					{
						this._ExtraLarge = this.CreateItem(Display.Font.ExtraLarge.Regular);
					}
					return this._ExtraLarge;
				}
			}
			public T ExtraLargeBold
			{
				get
				{
					if (this._ExtraLargeBold == null)
					{
						this._ExtraLargeBold = this.CreateItem(Display.Font.ExtraLarge.Bold);
					}
					return this._ExtraLargeBold;
				}
			}
			public T ExtraLargeItalic
			{
				get
				{
					if (this._ExtraLargeItalic == null)
					{
						this._ExtraLargeItalic = this.CreateItem(Display.Font.ExtraLarge.Italic);
					}
					return this._ExtraLargeItalic;
				}
			}
			public T Italic
			{
				get
				{
					if (this._Italic == null)
					{
						this._Italic = this.CreateItem(Display.Font.Normal.Italic);
					}
					return this._Italic;
				}
			}
			public T Large
			{
				get
				{
					if (this._Large == null)
					{
						this._Large = this.CreateItem(Display.Font.Large.Regular);
					}
					return this._Large;
				}
			}
			public T LargeBold
			{
				get
				{
					if (this._LargeBold == null)
					{
						this._LargeBold = this.CreateItem(Display.Font.Large.Bold);
					}
					return this._LargeBold;
				}
			}
			public T LargeItalic
			{
				get
				{
					if (this._LargeItalic == null)
					{
						this._LargeItalic = this.CreateItem(Display.Font.Large.Italic);
					}
					return this._LargeItalic;
				}
			}
			public T Normal
			{
				get
				{
					if (this._Normal == null)
					{
						this._Normal = this.CreateItem(Display.Font.Normal.Regular);
					}
					return this._Normal;
				}
			}
			public T Small
			{
				get
				{
					if (this._Small == null)
					{
						this._Small = this.CreateItem(Display.Font.Small.Regular);
					}
					return this._Small;
				}
			}
			public T SmallBold
			{
				get
				{
					if (this._SmallBold == null)
					{
						this._SmallBold = this.CreateItem(Display.Font.Small.Bold);
					}
					return this._SmallBold;
				}
			}
			public T SmallItalic
			{
				get
				{
					if (this._SmallItalic == null)
					{
						this._SmallItalic = this.CreateItem(Display.Font.Small.Italic);
					}
					return this._SmallItalic;
				}
			}
			public int GetHeight(System.Drawing.Font font)
			{
				return this.GetCachedHeight(font);
			}
			/// <summary>
			/// Every size request funnels into the subclass's GetSizeImpl, which is where each
			/// control adds its own margins.
			/// </summary>
			public System.Drawing.Size GetSize(System.Drawing.Font font, string text)
			{
				return this.GetSizeImpl(font, text);
			}
			public int GetWidth(System.Drawing.Font font, string text)
			{
				return this.GetSize(font, text).Width;
			}
			/// <summary>
			/// Height is taken as the size of a single space, so it does not depend on any
			/// particular text; GetOrAdd with the _FontHeights dictionary means it is measured at
			/// most once per font key.
			/// </summary>
			protected int GetCachedHeight(System.Drawing.Font font)
			{
				return this._FontHeights.GetOrAdd(font, (System.Drawing.Font x) => this.GetSize(x, " ").Height);
			}
		}
		/// <summary>
		/// Button size is the text size plus 20 pixels of width and 15 of height; for example, text
		/// measuring 40x13 gives 60x28.
		/// </summary>
		public class ButtonLayoutSizeProvider : LayoutConstants.ControlLayoutSizeProviderBase<LayoutConstants.ControlLayoutSize>
		{
			protected override LayoutConstants.ControlLayoutSize CreateItem(System.Drawing.Font font)
			{
				return new LayoutConstants.ControlLayoutSize(font, this);
			}
			protected override System.Drawing.Size GetSizeImpl(System.Drawing.Font font, string text)
			{
				System.Drawing.Size textSize = LayoutConstants.MeasureText(font, text);
				System.Drawing.Size sizeMargins = new System.Drawing.Size(20, 15);
				return new System.Drawing.Size(textSize.Width + sizeMargins.Width, textSize.Height + sizeMargins.Height);
			}
		}
		/// <summary>
		/// Calendar width is the text width plus 6 pixels plus the date picker's drop-down button
		/// width. Its height is a combo box's height for that font plus 2 pixels.
		/// </summary>
		public class CalendarLayoutSizeProvider : LayoutConstants.ControlLayoutSizeProviderBase<LayoutConstants.ControlLayoutSize>
		{
			/// <summary>
			/// Measured once, when the type is initialized, from a temporary DateTimePicker; the
			/// value is then shared by all fonts.
			/// </summary>
			private static readonly int _DropDownButtonWidth = CalendarLayoutSizeProvider.GetDropDownButtonWidth();
			protected override LayoutConstants.ControlLayoutSize CreateItem(System.Drawing.Font font)
			{
				return new LayoutConstants.ControlLayoutSize(font, this);
			}
			protected override System.Drawing.Size GetSizeImpl(System.Drawing.Font font, string text)
			{
				int width = LayoutConstants.MeasureTextBox(font, text).Width;
				System.Drawing.Size margins = new System.Drawing.Size(6, 2);
				return new System.Drawing.Size(width + margins.Width + CalendarLayoutSizeProvider._DropDownButtonWidth, LayoutConstants.GetControlHeight<ComboBox>(font) + margins.Height);
			}
			private static int GetDropDownButtonWidth()
			{
				int width;
				using (DateTimePicker dateTimePicker = new DateTimePicker())
				{
					RECT buttonRect = Win32.GetDateTimePickerInfo(dateTimePicker).Button;
					width = buttonRect.Width;
				}
				// Only the horizontal scale is removed, because this value is a width.
				return LayoutConstants.RoundUp(Display.UnscaleX(width));
			}
		}
		/// <summary>
		/// Adds multi-line heights on top of the single-line provider. Each font gets a line height
		/// (Key) and a fixed padding (Value) from GetLineHeightAndPaddingImpl, kept in
		/// _LineHeightAndPadding.
		/// </summary>
		public abstract class MultilineControlLayoutSizeProviderBase<T> : LayoutConstants.ControlLayoutSizeProviderBase<T>, LayoutConstants.ILayoutMultilineSizeProvider, LayoutConstants.ILayoutSizeProvider where T : LayoutConstants.MultilineTextControlLayoutSize
		{
			private System.Collections.Generic.IDictionary<System.Drawing.Font, System.Collections.Generic.KeyValuePair<int, int>> _LineHeightAndPadding = new System.Collections.Generic.Dictionary<System.Drawing.Font, System.Collections.Generic.KeyValuePair<int, int>>(new FontComparer());
			/// <summary>
			/// Height for N lines is line height times N plus padding. For example, a label line
			/// height of 13 with padding 2 gives 41 for 3 lines. With 0 lines the result is the
			/// padding alone.
			/// </summary>
			public int GetHeight(System.Drawing.Font font, int lines)
			{
				System.Collections.Generic.KeyValuePair<int, int> lineHeightAndPadding = this.GetLineHeightAndPadding(font, lines);
				return lineHeightAndPadding.Key * lines + lineHeightAndPadding.Value;
			}
			protected abstract System.Collections.Generic.KeyValuePair<int, int> GetLineHeightAndPaddingImpl(System.Drawing.Font font);
			internal System.Collections.Generic.KeyValuePair<int, int> GetLineHeightAndPadding(System.Drawing.Font font, int lines)
			{
				return this._LineHeightAndPadding.GetOrAdd(font, new System.Func<System.Drawing.Font, System.Collections.Generic.KeyValuePair<int, int>>(this.GetLineHeightAndPaddingImpl));
			}
		}
		/// <summary>
		/// Check box sizing treats a 15-pixel glyph and a 5-pixel gap as part of the width.
		/// Multi-line heights are not supported: GetHeight(font, lines) throws
		/// NotSupportedException. The single-line GetHeight(font) still works.
		/// </summary>
		public class CheckBoxLayoutSizeProvider : LayoutConstants.MultilineControlLayoutSizeProviderBase<LayoutConstants.MultilineTextControlLayoutSize>
		{
			protected override LayoutConstants.MultilineTextControlLayoutSize CreateItem(System.Drawing.Font font)
			{
				return new LayoutConstants.MultilineTextControlLayoutSize(font, this);
			}
			protected override System.Collections.Generic.KeyValuePair<int, int> GetLineHeightAndPaddingImpl(System.Drawing.Font font)
			{
				throw new System.NotSupportedException();
			}
			protected override System.Drawing.Size GetSizeImpl([NotNull] System.Drawing.Font font, string text)
			{
				if (font == null)
				{
					throw new System.ArgumentNullException("font");
				}
				int glyphSize = 15;
				int textGap = 5;
				System.Drawing.Size size = LayoutConstants.MeasureText(font, text);
				// Height is whichever is larger, the glyph or the text, plus 1. For example, text
				// measuring 40x13 gives 60x16, and text 20 pixels tall gives a height of 21.
				return new System.Drawing.Size(glyphSize + textGap + size.Width, System.Math.Max(glyphSize, size.Height) + 1);
			}
		}
		public static class Colors
		{
			/// <summary>
			/// Read once, when the Colors type is initialized, so later changes to AppConfig do not
			/// show up here.
			/// </summary>
			public static readonly System.Drawing.Color ApplicationBackColor = AppConfig.ApplicationBackgroundColor;
			public static readonly System.Drawing.Color DialogBackColor = SystemColors.Control;
			public static System.Drawing.Color HeaderForeColor = SystemColors.WindowFrame;
			public static readonly System.Drawing.Color Text = SystemColors.WindowText;
			public static readonly System.Drawing.Color TextDisabled = SystemColors.GrayText;
			public static readonly System.Drawing.Color TextWarning = System.Drawing.Color.Red;
		}
		/// <summary>
		/// Combo box width is the text width plus 6 pixels plus one vertical scroll bar width,
		/// which stands in for the drop-down button. Its height is a real ComboBox's height for the
		/// font, with no extra margin.
		/// </summary>
		public class ComboBoxLayoutSizesBase : LayoutConstants.ControlLayoutSizeProviderBase<LayoutConstants.ControlLayoutSize>
		{
			private static readonly int _DropDownButtonWidth = LayoutConstants.RoundUp(Display.UnscaleX(SystemInformationCF.VerticalScrollBarWidth));
			protected override LayoutConstants.ControlLayoutSize CreateItem(System.Drawing.Font font)
			{
				return new LayoutConstants.ControlLayoutSize(font, this);
			}
			protected override System.Drawing.Size GetSizeImpl(System.Drawing.Font font, string text)
			{
				int width = LayoutConstants.MeasureTextBox(font, text).Width;
				System.Drawing.Size margins = new System.Drawing.Size(6, 0);
				return new System.Drawing.Size(width + margins.Width + ComboBoxLayoutSizesBase._DropDownButtonWidth, LayoutConstants.GetControlHeight<ComboBox>(font) + margins.Height);
			}
		}
		public class ControlLayout
		{
			public int Height
			{
				get;
				private set;
			}
			internal ControlLayout(int height)
			{
				this.Height = height;
			}
		}
		public class ControlLayoutSize : LayoutConstants.ControlLayout
		{
			protected System.Drawing.Font Font
			{
				get;
				private set;
			}
			protected LayoutConstants.ILayoutSizeProvider LayoutSizeProvider
			{
				get;
				private set;
			}
			/// <summary>
			/// The base Height is measured once, when the object is built, as the provider's size
			/// for a single space.
			/// </summary>
			internal ControlLayoutSize(System.Drawing.Font font, LayoutConstants.ILayoutSizeProvider layoutSizeProvider) : base(layoutSizeProvider.GetSize(font, " ").Height)
			{
				this.LayoutSizeProvider = layoutSizeProvider;
				this.Font = font;
			}
			public System.Drawing.Size GetSize(string text)
			{
				return this.LayoutSizeProvider.GetSize(this.Font, text);
			}
			public int GetWidth(string text)
			{
				return this.LayoutSizeProvider.GetSize(this.Font, text).Width;
			}
		}
		public static class Fonts
		{
			public static System.Drawing.Font Header
			{
				get
				{
					return Display.Font.ExtraLarge.Italic;
				}
			}
		}
		public static class Form
		{
			/// <summary>
			/// Together with Dpi scaling, these dimensions declare that forms are laid out at 96
			/// DPI, so Windows Forms scales them by the actual DPI relative to 96.
			/// </summary>
			public static readonly System.Drawing.SizeF AutoScaleDimensions = new System.Drawing.SizeF((float)96, (float)96);
			public static readonly AutoScaleMode AutoScaleMode = AutoScaleMode.Dpi;
		}
		public class LabelLayoutSizeProvider : LayoutConstants.MultilineControlLayoutSizeProviderBase<LayoutConstants.MultilineTextControlLayoutSize>
		{
			private LayoutConstants.MultilineTextControlLayoutSize _Header;
			private LayoutConstants.TextAlignLayout _TextAlign;
			/// <summary>
			/// Created lazily with the ExtraLarge italic header font from Fonts.Header.
			/// </summary>
			public LayoutConstants.MultilineTextControlLayoutSize Header
			{
				get
				{
					if (this._Header == null)
					{
						this._Header = this.CreateItem(LayoutConstants.Fonts.Header);
					}
					return this._Header;
				}
			}
			public LayoutConstants.TextAlignLayout TextAlign
			{
				get
				{
					if (this._TextAlign == null)
					{
						this._TextAlign = new LayoutConstants.TextAlignLayout();
					}
					return this._TextAlign;
				}
			}
			protected override LayoutConstants.MultilineTextControlLayoutSize CreateItem(System.Drawing.Font font)
			{
				return new LayoutConstants.MultilineTextControlLayoutSize(font, this);
			}
			/// <summary>
			/// Label line height is the measured height of a space, with a fixed 2 pixels of
			/// padding for the whole block.
			/// </summary>
			protected override System.Collections.Generic.KeyValuePair<int, int> GetLineHeightAndPaddingImpl(System.Drawing.Font font)
			{
				int height = LayoutConstants.MeasureText(font, " ").Height;
				return new System.Collections.Generic.KeyValuePair<int, int>(height, 2);
			}
			/// <summary>
			/// Adds 2 pixels of width and 1 of height to the measured text.
			/// </summary>
			protected override System.Drawing.Size GetSizeImpl(System.Drawing.Font font, string text)
			{
				System.Drawing.Size size = LayoutConstants.MeasureText(font, text);
				System.Drawing.Size margins = new System.Drawing.Size(2, 1);
				return new System.Drawing.Size(size.Width + margins.Width, size.Height + margins.Height);
			}
		}
		public static class Margins
		{
			public static readonly Size Inner = new Size(5, 5);
			public static readonly System.Windows.Forms.Padding Normal = new System.Windows.Forms.Padding(5);
			public static readonly System.Windows.Forms.Padding Small = new System.Windows.Forms.Padding(4);
		}
		public class MultilineTextControlLayoutSize : LayoutConstants.ControlLayoutSize
		{
			/// <summary>
			/// Hides the base property and casts it to the multiline interface. The constructor
			/// accepts any ILayoutSizeProvider, so a provider without multiline support fails with
			/// InvalidCastException only when GetHeight(lines) is called.
			/// </summary>
			protected LayoutConstants.ILayoutMultilineSizeProvider LayoutSizeProvider
			{
				get
				{
					return (LayoutConstants.ILayoutMultilineSizeProvider)base.LayoutSizeProvider;
				}
			}
			public MultilineTextControlLayoutSize(System.Drawing.Font font, LayoutConstants.ILayoutSizeProvider layoutSizeProvider) : base(font, layoutSizeProvider)
			{
			}
			public int GetHeight(int lines)
			{
				return this.LayoutSizeProvider.GetHeight(this.Font, lines);
			}
		}
		/// <summary>
		/// Width is the text width plus 6 pixels plus one scroll bar width for the spin buttons.
		/// Height is a real NumericUpDown's height for the font plus 8 pixels.
		/// </summary>
		public class NumericUpDownLayoutSizeProvider : LayoutConstants.ControlLayoutSizeProviderBase<LayoutConstants.ControlLayoutSize>
		{
			private static readonly int _DropDownButtonWidth = LayoutConstants.RoundUp(Display.UnscaleX(SystemInformationCF.VerticalScrollBarWidth));
			protected override LayoutConstants.ControlLayoutSize CreateItem(System.Drawing.Font font)
			{
				return new LayoutConstants.ControlLayoutSize(font, this);
			}
			protected override System.Drawing.Size GetSizeImpl(System.Drawing.Font font, string text)
			{
				int width = LayoutConstants.MeasureTextBox(font, text).Width;
				System.Drawing.Size margins = new System.Drawing.Size(6, 8);
				return new System.Drawing.Size(width + margins.Width + NumericUpDownLayoutSizeProvider._DropDownButtonWidth, LayoutConstants.GetControlHeight<NumericUpDown>(font) + margins.Height);
			}
		}
		public static class ProgressBar
		{
			/// <summary>
			/// Fixed height of 10, unrelated to any font.
			/// </summary>
			private static LayoutConstants.ControlLayout _Normal = new LayoutConstants.ControlLayout(10);
			public static LayoutConstants.ControlLayout Normal
			{
				get
				{
					return LayoutConstants.ProgressBar._Normal;
				}
			}
		}
		public static class StatusStrip
		{
			/// <summary>
			/// Fixed height of 0.
			/// </summary>
			private static LayoutConstants.ControlLayout _Normal = new LayoutConstants.ControlLayout(0);
			public static LayoutConstants.ControlLayout Normal
			{
				get
				{
					return LayoutConstants.StatusStrip._Normal;
				}
			}
		}
		public class TextAlignLayout
		{
			public ContentAlignment Left
			{
				get
				{
					return ContentAlignment.TopLeft;
				}
			}
			public ContentAlignment Right
			{
				get
				{
					return ContentAlignment.TopRight;
				}
			}
		}
		public class TextBoxLayoutSizeProvider : LayoutConstants.MultilineControlLayoutSizeProviderBase<LayoutConstants.MultilineTextControlLayoutSize>
		{
			protected override LayoutConstants.MultilineTextControlLayoutSize CreateItem(System.Drawing.Font font)
			{
				return new LayoutConstants.MultilineTextControlLayoutSize(font, this);
			}
			/// <summary>
			/// Line height is the measured height of a space. Padding is whatever the real
			/// single-line text box height exceeds that by, so one line reproduces the control
			/// height exactly. Example: control height 21 and line height 13 give padding 8, so 3
			/// lines come to 47.
			/// </summary>
			protected override System.Collections.Generic.KeyValuePair<int, int> GetLineHeightAndPaddingImpl(System.Drawing.Font font)
			{
				System.Drawing.Size size = LayoutConstants.MeasureTextBox(font, " ");
				// This calls the cached single-line GetHeight(font) from the grandparent class,
				// which sizes a space through GetSizeImpl below and so uses the TextBox control
				// height.
				int height = base.GetHeight(font);
				return new System.Collections.Generic.KeyValuePair<int, int>(size.Height, height - size.Height);
			}
			protected override System.Drawing.Size GetSizeImpl(System.Drawing.Font font, string text)
			{
				int width = LayoutConstants.MeasureTextBox(font, text).Width + 6;
				// The height is always that of a real TextBox for the font, whatever the text;
				// only the width depends on the text, plus 6 pixels.
				return new System.Drawing.Size(width, LayoutConstants.GetControlHeight<TextBox>(font));
			}
		}
		public static class Anchor
		{
			public const AnchorStyles BOTTOM = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			public const AnchorStyles FILL = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
			public const AnchorStyles HEIGHT = AnchorStyles.Bottom | AnchorStyles.Top;
			public const AnchorStyles LEFT = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			/// <summary>
			/// Combining distinct single flags with AND leaves no bits set, so this equals
			/// AnchorStyles.None.
			/// </summary>
			public const AnchorStyles NONE = AnchorStyles.Bottom & AnchorStyles.Top & AnchorStyles.Left & AnchorStyles.Right;
			public const AnchorStyles RIGHT = AnchorStyles.Bottom | AnchorStyles.Top | AnchorStyles.Right;
			public const AnchorStyles TOP = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			public const AnchorStyles WIDTH = AnchorStyles.Left | AnchorStyles.Right;
		}
		/// <summary>
		/// Providers that can also give a height for a given number of text lines;
		/// MultilineTextControlLayoutSize requires its provider to implement this.
		/// </summary>
		public interface ILayoutMultilineSizeProvider : LayoutConstants.ILayoutSizeProvider
		{
			int GetHeight(System.Drawing.Font font, int lines);
		}
		public interface ILayoutSizeProvider
		{
			System.Drawing.Size GetSize(System.Drawing.Font font, string text);
		}
	}
}
