/*
 * Direction of a progress step: forward or reverse.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Animations
{
    internal enum ProgressStepType
    {
        Forward,
        Reverse
    }
}
