/*
 * Typed PointAnimation that accepts getter and setter delegates over T and wraps them into the
 * base class's object-typed delegates, casting the target to T each time one of them runs.
 */
using System;
using System.Drawing;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Animations
{
    internal class PointAnimation<T> : PointAnimation
    {
        public PointAnimation([NotNull] Func<T, Point> getValueMethod, [NotNull] Action<T, Point> setValueMethod, Point to, TimeSpan duration)
        {
            // When both arguments are null, only getValueMethod is named, because it is tested
            // first.
            if (getValueMethod == null)
            {
                throw new ArgumentNullException("getValueMethod");
            }
            else if (setValueMethod == null)
            {
                throw new ArgumentNullException("setValueMethod");
            }

            // Each wrapper casts at call time, so a Target of the wrong type fails with
            // InvalidCastException during the animation rather than here.
            this.GetValueMethod = t => getValueMethod((T)t);
            this.SetValueMethod = (t, v) => setValueMethod((T)t, v);
            this.To = to;
            this.Duration = duration;
        }
    }
}
