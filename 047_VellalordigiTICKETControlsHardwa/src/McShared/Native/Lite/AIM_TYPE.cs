/*
 * Aim type values, numbered 0 through 5 in declaration order.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite;

internal enum AIM_TYPE
{
    TRIGGER,
    TIMED_HOLD,
    TIMED_RELEASE,
    PRESS_AND_RELEASE,
    PRESENTATION,
    CONTINUOUS_READ
}
