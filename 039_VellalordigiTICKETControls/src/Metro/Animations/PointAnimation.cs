/*
 * Interpolates a Point linearly; each offset is cast to int, which truncates toward zero, so (0,0)
 * to (10,5) at progress 0.5 gives (5,2).
 */
using System;
using System.Drawing;

namespace Vellalor.digiTICKET.Controls.Metro.Animations {
    internal class PointAnimation : RangeAnimation<Point> {
        public PointAnimation(object target, Func<object, Point> getValueMethod, Action<object, Point> setValueMethod) : base (target, getValueMethod, setValueMethod) {}

        protected override Point CalculateValue(Point from, Point to, double progress) {
            return new Point(from.X + (int)((to.X - from.X) * progress), from.Y + (int)((to.Y - from.Y) * progress));
        }
    }
}
