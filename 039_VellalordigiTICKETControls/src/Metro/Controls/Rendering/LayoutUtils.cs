using System;
using System.Drawing;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    /// <summary>
    /// The size arithmetic of the framework's internal LayoutUtils that the tool strip bounds use.
    /// </summary>
    internal static class LayoutUtils
    {
        private static readonly Size MaxSize = new Size(int.MaxValue, int.MaxValue);

        /// <summary>
        /// A zero width or height means no limit on that side.
        /// </summary>
        public static Size ConvertZeroToUnbounded(Size size)
        {
            return new Size(size.Width == 0 ? MaxSize.Width : size.Width, size.Height == 0 ? MaxSize.Height : size.Height);
        }

        public static Size IntersectSizes(Size a, Size b)
        {
            return new Size(Math.Min(a.Width, b.Width), Math.Min(a.Height, b.Height));
        }

        public static Size UnionSizes(Size a, Size b)
        {
            return new Size(Math.Max(a.Width, b.Width), Math.Max(a.Height, b.Height));
        }
    }
}
