/*
 * Renders SVG text for stream printers by asking FontConverter for the font that matches the text
 * and passing both to the font-aware Render overload that derived classes implement.
 */
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Printing.SvgRendering.Fonts;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
	internal abstract class SvgStreamRenderer<TFontInfo>:
		SvgStreamRenderer
		where TFontInfo : RenderFontInfo
	{
		protected abstract SvgFontConverter <TFontInfo> FontConverter { get; }

		protected abstract void Render ([NotNull] SvgText value, [NotNull] TFontInfo fontInfo, [NotNull] PrinterStream target);

		protected override void Render (SvgText value, PrinterStream target)
		{
			TFontInfo fontInfo = FontConverter.GetFont (value);

			Render (value, fontInfo, target);
		}
	}
}
