/*
 * Maps an animation's progress value to an eased progress value.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Animations.EasingFunctions
{
    internal interface IEasingFunction
    {
        double Ease(double progress);
    }
}
