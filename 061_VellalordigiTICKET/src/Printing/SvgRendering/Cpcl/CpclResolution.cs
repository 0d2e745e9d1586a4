/*
 * Resolutions whose numeric values are their dots per inch: 203, 300 and 600.
 */
namespace Vellalor.digiTICKET.Printing.SvgRendering.Cpcl
{
    internal enum CpclResolution
    {
        Dpi203 = 0xCB,
        Dpi300 = 0x12C,
        Dpi600 = 0x258,
    }
}
