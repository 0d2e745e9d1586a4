namespace Vellalor.digiTICKET.Controls.Metro.Animations.EasingFunctions
{
    /// <exclude/>
    internal class EaseOut
        : IEasingFunction
    {
        public double Ease(double progress)
        {
            // Mirrors EaseIn about the midpoint: 0 gives 0, 0.5 gives 0.75 and 1 gives 1.
            return 1 - EaseIn.Calculate(1 - progress);
        }
    }
}
