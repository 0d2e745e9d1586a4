using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
	/// <summary>
	/// Font measurements in pixels, for placing text by its baseline.
	/// </summary>
	public static class FontExtends
	{
		/// <summary>The font's descent (below the baseline) at the screen's resolution.</summary>
		public static float GetCellDescent(this Font font)
		{
			return GetCellDescent(font, font.GetHeight());
		}

		/// <summary>The font's descent (below the baseline) on the given surface.</summary>
		public static float GetCellDescent(this Font font, Graphics graphics)
		{
			return GetCellDescent(font, font.GetHeight(graphics));
		}

		private static float GetCellDescent(Font font, float lineHeight)
		{
			var family = font.FontFamily;
			return lineHeight * family.GetCellDescent(font.Style) / family.GetLineSpacing(font.Style);
		}

		public static Size GetTextSize(this Font font, string text)
		{
			return TextRenderer.MeasureText(text, font);
		}
	}
}
