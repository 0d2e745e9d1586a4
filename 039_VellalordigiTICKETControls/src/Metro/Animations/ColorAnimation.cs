/*
 * Produces the in-between Color for a range animation by linear interpolation of each ARGB
 * channel. The first CalculateValue call of a run stores the start channels and the per-channel
 * deltas from its from and to colors in a ColorDifference. Later calls reuse that snapshot and
 * only scale it by progress, and OnCompleted drops it so the next run takes its own endpoints.
 */
using System;
using System.Drawing;

namespace Vellalor.digiTICKET.Controls.Metro.Animations
{
    internal class ColorAnimation : RangeAnimation<Color>
    {
        #region Instance Fields

        private ColorDifference _ColorDifference;

        #endregion Instance Fields

        #region Constructors

        public ColorAnimation(object target, Func<object, Color> getValueMethod, Action<object, Color> setValueMethod)
            : base(target, getValueMethod, setValueMethod)
        {
        }

        #endregion Constructors

        #region Protected Methods

        protected override Color CalculateValue(Color from, Color to, double progress)
        {
            // Built once per run; from and to passed on later calls are not read again until
            // OnCompleted clears the snapshot.
            if (_ColorDifference == null)
            {
                _ColorDifference = new ColorDifference(from, to);
            }

            return _ColorDifference * progress;
        }

        protected override void OnCompleted()
        {
            _ColorDifference = null;

            base.OnCompleted();
        }

        #endregion Protected Methods

        #region Nested Types

        private class ColorDifference
        {
            #region Instance Fields

            private byte _Alpha;
            /// <summary>
            /// The deltas are int because to minus from spans -255 to 255, which a byte cannot
            /// hold.
            /// </summary>
            private int _AlphaDiff;
            private byte _Blue;
            private int _BlueBlue;
            private byte _Green;
            private int _GreenDiff;
            private byte _Red;

            private int _RedDiff;

            #endregion Instance Fields

            #region Constructors

            public ColorDifference(Color from, Color to)
            {
                _Alpha = from.A;
                _Red = from.R;
                _Green = from.G;
                _Blue = from.B;
                _AlphaDiff = to.A - _Alpha;
                _RedDiff = to.R - _Red;
                _GreenDiff = to.G - _Green;
                _BlueBlue = to.B - _Blue;
            }

            #endregion Constructors

            #region Operators

            public static Color operator *(ColorDifference x, double y)
            {
                // Example: alpha 0 to 255 at progress 0.5 gives 0 + 127.5, truncated to 127. The
                // mask keeps the low eight bits, so a result outside 0 to 255 wraps around rather
                // than being clamped.
                int alpha = ((int)(x._Alpha + (x._AlphaDiff * y))) & 0xFF;
                int red = ((int)(x._Red + (x._RedDiff * y))) & 0xFF;
                int green = ((int)(x._Green + (x._GreenDiff * y))) & 0xFF;
                int blue = ((int)(x._Blue + (x._BlueBlue * y))) & 0xFF;

                return Color.FromArgb(alpha, red, green, blue);
            }

            #endregion Operators
        }

        #endregion Nested Types
    }
}
