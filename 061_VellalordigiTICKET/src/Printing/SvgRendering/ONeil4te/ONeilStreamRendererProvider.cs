/*
 * Supplies a new ONeilStreamRenderer as an SVG renderer each time the provider is asked for one.
 */
namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te
{
	public class ONeilStreamRendererProvider : Utilities.Extensibility.Providers.ExtendedItemProvider<ISvgRenderer>
	{
		protected override bool TryCreateItem(out ISvgRenderer result) {
			result = new ONeilStreamRenderer();
			return true;
		}
	}
}
