/*
 * Provider that supplies a WinPrintDriverRenderer as an ISvgRenderer. TryCreateItem builds a new
 * one on every call and always reports success.
 */
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.Printing.SvgRendering.WinPrintDriver
{
    public class WinPrintDriverRendererProvider : ExtendedItemProvider<ISvgRenderer>
    {
        protected override bool TryCreateItem(out ISvgRenderer result)
        {
            result = new WinPrintDriverRenderer();
            return true;
        }
    }
}
