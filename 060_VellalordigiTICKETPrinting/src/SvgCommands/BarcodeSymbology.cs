/*
 * The five barcode symbologies offered; BarcodeHelper maps each to a ZXing format.
 */
namespace Vellalor.digiTICKET.Printing.SvgCommands
{
	public enum BarcodeSymbology
	{
		Code39, Code93, Code128, CodePdf417, Aztec
	}
}
