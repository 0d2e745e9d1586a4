using System.Runtime.InteropServices;

namespace Lorvolin.Dormenex.Camera
{
    /// <summary>
    /// <para>Resolution is used for resolution dimensions.</para>
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct Resolution
    {
        /// <summary>
        /// <para>
        /// Width of the resolution.
        /// </para>
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int Width;

        /// <summary>
        /// <para>
        /// Height of the resolution.
        /// </para>
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int Height;

        /// <summary>
        /// <para>
        /// Constructor for a Resolution object.
        /// </para>
        /// </summary>
        /// <param name="width">
        /// <para>
        /// Integer that represents how many columns (pixels) for the width of the resolution.
        /// </para>
        /// </param>
        /// <param name="height">
        /// <para>
        /// Integer that represents how many rows (pixels) for the height of the resolution.
        /// </para>
        /// </param>
        public Resolution(int width, int height)
        {
            // No checks are made; zero or negative sizes are stored as given.
            this.Width = width;
            // Field order and the I4 marshalling fix the native layout as two 32-bit integers,
            // width first.
            this.Height = height;
        }
    }
}
