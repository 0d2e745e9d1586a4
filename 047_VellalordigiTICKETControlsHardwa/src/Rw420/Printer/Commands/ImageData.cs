using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands
{
    internal class ImageData
    {
        public ImageData(Bitmap bitmap)
        {
            _Bitmap = bitmap;

            var width = bitmap.Width;
            var rect = new Rectangle(0, 0, width, bitmap.Height);

            _BmpData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            _RgbValues = GetRgbValues();
            bitmap.UnlockBits(_BmpData);
        }
        Bitmap _Bitmap;
        BitmapData _BmpData;
        byte[] _RgbValues;

        public int[] GetRow(int rowIndex)
        {
            if (rowIndex >= _Bitmap.Height)
            {
                return null;
            }

            var rgb = new byte[_BmpData.Stride];
            Array.Copy(_RgbValues, rowIndex * _BmpData.Stride, rgb, 0, _BmpData.Stride);
            return PackArgb(rgb);
        }

        private byte[] GetRgbValues()
        {
            var ptr = _BmpData.Scan0;           // Parse the bitmap into a byte array so we can move quickly through it.
            var byteCount = _BmpData.Stride * _BmpData.Height;
            var rgbValues = new byte[byteCount];

            Marshal.Copy(ptr, rgbValues, 0, byteCount);

            return rgbValues;
        }

        /// <summary>
        /// Reverse ARGB pixel bytes to IntARGB
        /// </summary>
        /// <param name="rgbValues"></param>
        /// <returns></returns>
        private int[] PackArgb(byte[] rgbValues)
        {
            // Decode the whole row into a friendlier structure
            var rowValues = new int[_Bitmap.Width];

            for (int x = 0; x < rowValues.Length; x++)
            {
                // We have to reverse the RGB ordering for the output.
                rowValues[x] =
                    (int)((rgbValues[x * 4 + 3] << 24) +
                    (rgbValues[x * 4 + 2] << 16) +
                    (rgbValues[x * 4 + 1] << 8) +
                    (rgbValues[x * 4 + 0]));
            }

            return rowValues;
        }
    }
}
