/*
 * Supplies a new CasioIt9000Renderer as the SVG renderer and names IsCasioIt9000 in its
 * IsValidProvider attribute; that check is true when the system model string contains 'Casio',
 * ignoring case.
 */
using System;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.Printing.SvgRendering.CasioIt9000
{
    [IsValidProvider(typeof(IsCasioIt9000))]
    public class CasioIt9000DeviceProvider : ExtendedItemProvider<ISvgRenderer>
    {
        protected override bool TryCreateItem(out ISvgRenderer result)
        {
            result = new CasioIt9000Renderer();
            return true;
        }
    }

    internal class IsCasioIt9000 : IIsValidProvider
    {
        public bool IsValid
        {
            get
            {
                return System.Native.Win32.GetSystemModel().Contains("Casio", StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
