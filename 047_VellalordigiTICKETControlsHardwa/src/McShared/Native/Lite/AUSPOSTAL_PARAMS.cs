/*
 * Groups Allocated and Used counts with a decoder type and minimum and maximum lengths.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite;

internal struct AUSPOSTAL_PARAMS
{
    public uint Allocated;
    public uint Used;
    public DecoderTypes Type;
    public int MinLength;
    public int MaxLength;
}
