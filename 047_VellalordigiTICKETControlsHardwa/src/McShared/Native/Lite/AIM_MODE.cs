/*
 * Aim mode values, numbered 0 through 3 in declaration order.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite;

internal enum AIM_MODE
{
    NONE,
    DOT,
    SLAB,
    RETICLE,
}
