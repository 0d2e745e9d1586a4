namespace Vellalor.digiTICKET.Controls.Metro.Animations.EasingFunctions
{
    /// <exclude/>
    internal class EaseOut
        : IEasingFunction
    {
        public double Ease(double progress)
        {
            // Mirrors EaseIn by negating its result.
            return -EaseIn.Calculate(progress);
        }
    }
}
