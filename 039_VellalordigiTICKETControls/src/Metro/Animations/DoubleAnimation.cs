/*
 * Animates a double linearly between two values: from 10 to 20 at progress 0.25 gives 12.5, and
 * progress outside 0 to 1 extrapolates.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Metro.Animations
{
    internal class DoubleAnimation : RangeAnimation<double>
    {
        public DoubleAnimation(object target, Func<object, double> getValueMethod, Action<object, double> setValueMethod)
            : base(target, getValueMethod, setValueMethod)
        {
        }

        protected override double CalculateValue(double from, double to, double progress)
        {
            return from + (to - from) * progress;
        }
    }
}
