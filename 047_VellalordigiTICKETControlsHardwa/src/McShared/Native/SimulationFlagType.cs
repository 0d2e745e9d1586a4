/*
 * Simulation modes Always, Never and Auto, numbered 0 to 2, followed by an error value of 3.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native;

internal enum SimulationFlagType
{
    Always,
    Never,
    Auto,
    error,
}
