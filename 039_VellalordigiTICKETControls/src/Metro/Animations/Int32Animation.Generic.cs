/*
 * Typed Int32Animation that takes getter and setter delegates over T and adapts them to the base
 * class's object-typed delegates by casting the target to T on every call.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Animations
{
    internal class Int32Animation<T> : Int32Animation
    {
        public Int32Animation([NotNull] Func<T, int> getValueMethod, [NotNull] Action<T, int> setValueMethod, int to, TimeSpan duration)
        {
            // The checks run in order, so when both delegates are null the getter is the one
            // reported.
            if (getValueMethod == null)
            {
                throw new ArgumentNullException("getValueMethod");
            }
            else if (setValueMethod == null)
            {
                throw new ArgumentNullException("setValueMethod");
            }

            // The cast happens on each get or set, so a target that is not a T throws
            // InvalidCastException at that point, not when the animation is built.
            this.GetValueMethod = t => getValueMethod((T)t);
            this.SetValueMethod = (t, v) => setValueMethod((T)t, v);
            this.To = to;
            this.Duration = duration;
        }
    }
}
