/*
 * Converts a Bitmap into one bit per pixel using Floyd–Steinberg error diffusion and writes the
 * packed rows to a stream. Pixels come from ImageData as ARGB ints and become gray levels, which
 * are set to 255 or 0 at a threshold of 128. The rounding error is passed on to neighbouring
 * pixels with weights 7, 3, 5 and 1 out of 16. Only two row arrays are held at once, the current
 * row and the next, and they roll forward one row at a time. Each row is packed eight pixels per
 * byte, most significant bit first, and light pixels set their bit.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands
{
    internal class DitheredImageProvider
    {
        /// <summary>
        /// Weights red, green and blue as 30, 59 and 11 percent and ignores alpha; for example,
        /// pure red 0xFFFF0000 gives 255*30/100 = 76.
        /// </summary>
        private static int ConvertByteToGrayscale(int pixelToConvert)
        {
            // Strip off the transparency (alpha) byte
            int red = (pixelToConvert & 0x00FF0000) >> 16;
            int green = (pixelToConvert & 0x0000FF00) >> 8;
            int blue = pixelToConvert & 0x000000FF;
            uint gray = (uint)(((red * 30) + (green * 59) + (blue * 11)) / 100);
            if (gray > 255)
            {
                gray = 255;
            }
            else if (gray < 0)
            {
                gray = 0;
            }

            return (int)gray;
        }

        public static void WriteDitheredImage(Bitmap image, Stream outputStream)
        {
            int width = image.Width;
            int height = image.Height;
            ImageData imageData = new ImageData(image);
            GetDitheredImage(width, height, imageData, outputStream);
        }

        protected static void GetDitheredImage(int width, int height, ImageData image, Stream outputStream)
        {
            int[] rowOne = image.GetRow(0);
            int[] rowTwo = image.GetRow(1);
            // Rounds up to whole bytes; for a width of 10 this gives 2 bytes and lastByteWidth 6,
            // the number of padding bits in the final byte.
            int byteWidth = (width / 8) + (((width % 8) == 0) ? 0 : 1);
            int lastByteWidth = 8 - (width % 8);
            if (lastByteWidth == 8)
            {
                lastByteWidth = 0;
            }

            byte[] rowData = new byte[byteWidth];
            byte rowByte = 0;
            for (int x = 0; x < width; x++)
            {
                // The first row is converted to gray here; later rows are converted when their
                // entries are first reached, through rowTwo at x == 0 and at x + 1.
                rowOne[x] = ConvertByteToGrayscale(rowOne[x]);
            }

            for (int y = 0; y < height; y++)
            {
                for (int i = 0; i < rowData.Length; i++)
                {
                    rowData[i] = 0;
                }

                int columnIndex = 0;
                for (int x = 0; x < width; x++)
                {
                    if ((x % 8) == 0)
                    {
                        rowByte = 0x80;
                    }

                    int pixelValue = rowOne[x];
                    int pixelColor;
                    columnIndex = x / 8;
                    // Values of 128 or more become white (255, bit set), and lower values become
                    // black (0, bit clear).
                    pixelColor = pixelValue >= 128 ? 255 : 0;
                    byte bytePixel = (byte)pixelColor;
                    // rowByte selects this pixel's bit within its byte, starting at 0x80 and
                    // shifting right once per pixel.
                    rowData[columnIndex] = (byte)(rowData[columnIndex] | (rowByte & bytePixel));

                    // For example, a gray of 100 becomes black with error 100, so the right
                    // neighbour gains 7*100/16 = 43.
                    int errorTerm = pixelValue - (bytePixel & 255);
                    // Add the remainder of pixel 1 to pixel 2, do not exceed byte edge
                    if (x < (width - 1))
                    {
                        rowOne[x + 1] += ((7 * errorTerm) / 16);
                    }

                    // The pixel below and to the left gets 3/16 of the error; the first column has
                    // no left neighbour, and the last row has no row below.
                    if (x > 0 && y < (height - 1))
                    {
                        rowTwo[x - 1] += ((3 * errorTerm) / 16);
                    }

                    if (y < (height - 1))
                    {
                        // Next row
                        if (x == 0)
                        {
                            rowTwo[x] = ConvertByteToGrayscale(rowTwo[x]);
                        }

                        rowTwo[x] += ((5 * errorTerm) / 16);
                    }

                    if (y < (height - 1) && x < (width - 1))
                    {
                        // This converts the next row's pixel to gray before it gets its 1/16 of
                        // the error, because rowTwo entries still hold raw ARGB values until first
                        // reached.
                        rowTwo[x + 1] = ConvertByteToGrayscale(rowTwo[x + 1]);
                        rowTwo[x + 1] += (errorTerm / 16);
                    }

                    rowByte = (byte)((rowByte & 255) >> 1);
                }

                // Output the remainder of the byte.
                rowData[columnIndex] = (byte)(rowData[columnIndex] | (255 >> (8 - lastByteWidth)));
                outputStream.Write(rowData, 0, rowData.Length);
                // The row just written is dropped, and the partly diffused next row becomes the
                // current one.
                rowOne = rowTwo;
                rowTwo = image.GetRow(y + 2);
            }
        }
    }
}
