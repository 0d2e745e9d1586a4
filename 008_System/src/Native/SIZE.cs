namespace System.Native
{
    using System.Drawing;

    //
    // Summary:
    //     Stores the height and width of a rectangular region. This structure is not inheritable.
    public struct SIZE
    {
        /// <summary>
        /// Keep the field order. A C# struct lays out sequentially by default, so width then height
        /// matches the native pair.
        /// </summary>
        public int Width;
        public int Height;

        public SIZE(int width, int height)
        {
            this.Width = width;
            this.Height = height;
        }

        public static explicit operator Size(SIZE value)
        {
            return new Size(value.Width, value.Height);
        }

        public static explicit operator SIZE(Size value)
        {
            return new SIZE(value.Width, value.Height);
        }
    }
}
