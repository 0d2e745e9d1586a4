/*
 * Enumerations for PCX header values, backed by ushort and byte so that casts match the width of
 * those header fields.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands.Cpcl
{
	internal enum PCX_PALETTE_INTERPRETATION : ushort
	{
		ColorOrBlackAndWhite,
		GrayScale
	}

	internal enum PCX_VERSION : byte
	{
		PC_Paintbrush_2_5 = 0,
		PC_Paintbrush_2_8_with_palette = 2,
		PC_Paintbrush_2_8_without_palette = 3,
		PC_Paintbrush_for_Windows = 4,
		PC_Paintbrush_Plus = 5
	}
}
