/*
 * Aux data formats: the first two are 0 and 1, and NO_DATA and UNKNOWN have explicit values.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite;

internal enum AUX_FORMATS
{
    BARCODE_DATA,
    IMAGE_DATA,
    NO_DATA = -1, // 0xFFFFFFFF
    UNKNOWN = 268435455, // 0x0FFFFFFF
}
