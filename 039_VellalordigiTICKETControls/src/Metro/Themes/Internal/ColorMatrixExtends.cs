/*
 * Converts colors to and from GDI+ color-matrix rows and builds a matrix that shifts one color
 * onto another. Transform turns a color into a one-row vector of normalized R, G, B, A followed by
 * a constant 1. It reads the 5x5 values of a ColorMatrix through a reflected GetMatrix method that
 * is looked up once and cached. It then multiplies the vector by the matrix and reads the product
 * back as a color, with each channel rounded and clamped to 0..255.
 */
using System;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
    internal static class ColorMatrixExtends
    {
        /// <summary>
        /// Reads the first row of a matrix as R, G, B, A from columns 0 to 3.
        /// </summary>
        private static Color AsColor(float[][] value)
        {
            return Color.FromArgb(FromMatrixValue(value[0][3]), FromMatrixValue(value[0][0]), FromMatrixValue(value[0][1]), FromMatrixValue(value[0][2]));
        }

        [Pure]
        public static float[][] AsMatrix([NotNull] this ColorMatrix value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // Invokes the cached GetMatrix method through reflection and returns its jagged array
            // of rows.
            return (float[][])_GetMatrixMethodInfo.Invoke(value, null);
        }

        [Pure]
        private static float[][] AsMatrix(Color value)
        {
            // The trailing 1 lets the fifth row of the matrix act as a translation that is added
            // to every channel.
            return new[]
            {
                new[]
                {
                    (float)value.R / 255.0f, (float)value.G / 255.0f, (float)value.B / 255.0f, (float)value.A / 255.0f, 1
                }
            };
        }

        private static float[][] CreateIdentityMatrix()
        {
            // The final 0f or 1f in each row makes every row a float[], even though the other
            // literals are integers.
            return new[]
            {
                new[] { 1, 0, 0, 0, 0f },
                new[] { 0, 1, 0, 0, 0f },
                new[] { 0, 0, 1, 0, 0f },
                new[] { 0, 0, 0, 1, 0f },
                new[] { 0, 0, 0, 0, 1f }
            };
        }

        public static ColorMatrix CreateTransformColorMatrix(this Color fromColor, Color toColor)
        {
            return new ColorMatrix(CreateTransformColorMatrixImpl(fromColor, toColor));
        }

        private static float[][] CreateTransformColorMatrixImpl(Color fromColor, Color toColor)
        {
            float[][] result;
            if (!MetroComparerProvider<Color>.Default.Equals(fromColor, toColor))
            {
                // Differences are on the normalized 0..1 scale and can be negative. Going from R
                // 100 to R 200 gives 100 / 255, about 0.392.
                float redDifference = (((float)toColor.R) - ((float)fromColor.R)) / 255.0f;
                float greenDifference = (((float)toColor.G) - ((float)fromColor.G)) / 255.0f;
                float blueDifference = (((float)toColor.B) - ((float)fromColor.B)) / 255.0f;
                float alphaDifference = (((float)toColor.A) - ((float)fromColor.A)) / 255.0f;

                // Only the last row differs from the identity. In a row-vector product it adds
                // each difference to the matching channel, so fromColor maps exactly to toColor.
                // Every other color is shifted by the same amounts, and FromMatrixValue clamps the
                // result later.
                result = new[]
                {
                    new[] { 1, 0, 0, 0, 0f },
                    new[] { 0, 1, 0, 0, 0f },
                    new[] { 0, 0, 1, 0, 0f },
                    new[] { 0, 0, 0, 1, 0f },
                    new[] { redDifference, greenDifference, blueDifference, alphaDifference, 1.0f }
                };
            }
            else
            {
                // When the comparer reports the two colors equal, the identity matrix leaves every
                // color unchanged.
                result = CreateIdentityMatrix();
            }
            return result;
        }

        private static int FromMatrixValue(float value)
        {
            Contract.Ensures(Contract.Result<int>() >= 0);
            Contract.Ensures(Contract.Result<int>() <= 255);

            // Scales back to 0..255, rounds and clamps. For example, 1.2 gives 306 and is clamped
            // to 255, and -0.1 gives 0. A value of 0.5 gives 127.5, which Math.Round rounds to
            // even, giving 128.
            return Math.Max(Math.Min((int)Math.Round((double)(value * 255.0f), 0), 255), 0);
        }

        public static void Junk()
        {
            var lhs = new[]{new[]{0.2f, 0f, 0.4f, 1f, 1f}};
            var rhs = new[]
            {
                new[] { 2.0f, 0.0f, 0.0f, 0.0f, 0.0f },
                new[] { 0.0f, 1.0f, 0.0f, 0.0f, 0.0f },
                new[] { 0.0f, 0.0f, 1.0f, 0.0f, 0.0f },
                new[] { 0.0f, 0.0f, 0.0f, 1.0f, 0.0f },
                new[] { 0.2f, 0.2f, 0.2f, 0.0f, 1.0f }
            };
            Multiply(lhs, rhs);
        }

        [Pure]
        private static float[][] Multiply(float[][] a, float[][] b)
        {
            int aLength = a.Length;
            if (aLength == 0)
            {
                throw new ArgumentException("Value is emtpy", "a");
            }
            int bLength = b.Length;
            if (bLength == 0)
            {
                throw new ArgumentException("Value is emtpy", "b");
            }

            int aRowLength = a[0].Length;
            int bRowLength = b[0].Length;

            // The column count of a must equal the row count of b, and only each matrix's first
            // row is used to get the sizes. A 1x5 vector times a 5x5 matrix yields a 1x5 result.
            if (aRowLength != bLength)
            {
                throw new InvalidOperationException("Number of items in array should be equal to number of rows in matrix.");
            }

            float[][] result = new float[aLength][];

            for (int i = 0; i < aLength; i++)
            {
                float[] aItems = a[i];
                float[] res = new float[bRowLength];

                for (int j = 0; j < bRowLength; j++)
                {
                    float tmp = 0;
                    for (int k = 0; k < aRowLength; k++)
                    {
                        // Entry (i, j) is the sum over k of a[i][k] * b[k][j].
                        tmp += aItems[k] * b[k][j];
                    }
                    res[j] = tmp;
                }
                result[i] = res;
            }
            return result;
        }

        [Pure]
        public static Color Transform([NotNull] ColorMatrix source, Color value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            return AsColor(Multiply(AsMatrix(value), AsMatrix(source)));
        }

        /// <summary>
        /// Looked up once when the type is initialized and reused by every AsMatrix call.
        /// </summary>
        private static readonly MethodInfo _GetMatrixMethodInfo = MetroMemberInfoCache.GetMethod<ColorMatrix>("GetMatrix");
    }
}
