/*
 * Turns an image into the printer's monochrome raster commands, one row of pixels at a time. Each
 * row is thresholded into 104 bytes, one bit per pixel and at most 832 pixels, with the leftmost
 * pixel in the high bit and dark pixels set. Runs of blank rows become 0x41 followed by a row
 * count; each inked row becomes either 0x47 with byte/count pairs or 0x55 with the 104 raw bytes,
 * whichever is shorter, with pairs preferred on a tie. Write streams this to a caller's stream
 * through WriteLine, while CompressImage builds a byte array through CompressGraphicLine using the
 * same row encoding.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;

namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands
{
    internal static class ImageCompressor 
    {
        /// <summary>
        /// Bit masks for the eight pixels of one output byte, B128 for the leftmost.
        /// </summary>
        private const byte B0 = 0;
        private const byte B1 = 1;
        private const byte B128 = 128;
        private const byte B16 = 16;
        private const byte B2 = 2;
        private const byte B32 = 32;
        private const byte B4 = 4;
        private const byte B64 = 64;
        private const byte B8 = 8;

        internal static void Write(Image imageObject, Stream outputStream)
        {
            if (imageObject == null)
            {
                throw new ArgumentException("Parameter 'imageObject' was null.");
            }
            if (outputStream == null)
            {
                throw new ArgumentNullException("outputStream");
            }

            byte emptySpace;
            // Drawing onto a white-cleared 24-bit bitmap turns transparent areas into white, which
            // stays blank, and fixes the layout at three bytes per pixel, which the indexing below
            // relies on.
            using (var tmpImage = new Bitmap(imageObject.Width, imageObject.Height, PixelFormat.Format24bppRgb))
            {
                using (var dest = Graphics.FromImage(tmpImage))
                {
                    dest.Clear(Color.White);
                    dest.DrawImage(imageObject, 0, 0, imageObject.Width, imageObject.Height);

                    // Locked once so each row can be copied straight from Scan0.
                    BitmapData imageData = tmpImage.LockBits(
                        new Rectangle(0, 0, tmpImage.Width, tmpImage.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                    
                    emptySpace = B0;
                    int imageHeight = imageObject.Height;
                    // Wider images are cut at 832 pixels, which fills the 104-byte row exactly
                    // (104 × 8); the height is not limited.
                    int imageWidth = imageObject.Width > 832 ? 832 : imageObject.Width;
                    var dataLine = new byte[104];
                    // Holds one row of pixels, three bytes each, only as wide as the capped width.
                    var srcLine = new byte[imageWidth * 3];

                    for (int imageLine = 0; imageLine < imageHeight; imageLine++)
                    {
                        // Rows start Stride bytes apart because each row is padded to a multiple
                        // of four bytes; a 10-pixel row holds 30 bytes of pixels but has a Stride
                        // of 32.
                        IntPtr displacement = new IntPtr(imageData.Scan0.ToInt64() + (imageLine * imageData.Stride));
                        System.Runtime.InteropServices.Marshal.Copy(displacement, srcLine, 0, srcLine.Length);

                        for (int pos = 0; pos < imageWidth; pos += 8)
                        {
                            if ((pos >> 3) >= 832)
                            {
                                break;
                            }
                            // A pixel is dark when its three channels sum below 384 (an average
                            // under 128), so (100,100,100) sums to 300 and sets its bit while
                            // (200,200,200) sums to 600 and leaves it clear; channel order does
                            // not matter for the sum. Positions past the width add nothing: with
                            // width 10, byte 1 covers pixels 8 and 9 only, so at most bits 128 and
                            // 64 are set.
                            dataLine[(pos >> 3)] =
                                (byte)((((pos >= imageWidth ? 0 : (srcLine[(pos * 3)] + srcLine[(pos * 3) + 1] + srcLine[(pos * 3) + 2]) >= 384 ? 0 : B128) |
                                          ((pos + 1 >= imageWidth ? 0 : (srcLine[((pos + 1) * 3)] + srcLine[((pos + 1) * 3) + 1] + srcLine[((pos + 1) * 3) + 2]) >= 384 ? 0 : B64)) |
                                          ((pos + 2 >= imageWidth ? 0 : (srcLine[((pos + 2) * 3)] + srcLine[((pos + 2) * 3) + 1] + srcLine[((pos + 2) * 3) + 2]) >= 384 ? 0 : B32)) |
                                          ((pos + 3 >= imageWidth ? 0 : (srcLine[((pos + 3) * 3)] + srcLine[((pos + 3) * 3) + 1] + srcLine[((pos + 3) * 3) + 2]) >= 384 ? 0 : B16)) |
                                          ((pos + 4 >= imageWidth ? 0 : (srcLine[((pos + 4) * 3)] + srcLine[((pos + 4) * 3) + 1] + srcLine[((pos + 4) * 3) + 2]) >= 384 ? 0 : B8)) |
                                          ((pos + 5 >= imageWidth ? 0 : (srcLine[((pos + 5) * 3)] + srcLine[((pos + 5) * 3) + 1] + srcLine[((pos + 5) * 3) + 2]) >= 384 ? 0 : B4)) |
                                          ((pos + 6 >= imageWidth ? 0 : (srcLine[((pos + 6) * 3)] + srcLine[((pos + 6) * 3) + 1] + srcLine[((pos + 6) * 3) + 2]) >= 384 ? 0 : B2))) |
                                     (pos + 7 >= imageWidth ? 0 : (srcLine[((pos + 7) * 3)] + srcLine[((pos + 7) * 3) + 1] + srcLine[((pos + 7) * 3) + 2]) >= 384 ? 0 : B1)));
                        }
                        // Bytes beyond the row's width are never written and stay zero from
                        // allocation, so scanning all 104 bytes only finds ink the row really has.
                        bool isAllZeros = true;
                        for (int pos = 0; pos < dataLine.Length; pos++)
                        {
                            if (dataLine[pos] != B0)
                            {
                                isAllZeros = false;
                                // Pending blank rows are flushed before the first inked row after
                                // them, keeping rows in order.
                                if (emptySpace > 0)
                                {
                                    outputStream.WriteByte(0x41);
                                    outputStream.WriteByte(emptySpace);
                                    emptySpace = 0;
                                }
                                WriteLine(dataLine, outputStream);
                                break;
                            }
                        }
                        // Blank rows are only counted, and the count is flushed at 255 so it fits
                        // in one byte: for 300 blank rows followed by an inked row, 0x41 0xFF is
                        // written on the 255th, then 0x41 0x2D (45) just before the inked row.
                        if (isAllZeros)
                        {
                            emptySpace++;
                            if (emptySpace == 255)
                            {
                                outputStream.WriteByte(0x41);
                                outputStream.WriteByte(emptySpace);
                                emptySpace = 0;
                            }
                        }
                    }


                    tmpImage.UnlockBits(imageData);
                }
            }
            // Flushes blank rows at the bottom of the image, so they are still sent as a count.
            if (emptySpace > 0)
            {
                outputStream.WriteByte(0x41);
                outputStream.WriteByte(emptySpace);
            }
        }

        /// <summary>
        /// Produces the same command stream as Write, but into a memory buffer returned as an
        /// array, encoding inked rows with CompressGraphicLine.
        /// </summary>
        internal static byte[] CompressImage(Bitmap imageObject)
        {
            using (var output = new MemoryStream())
            {
                if (imageObject == null)
                {
                    throw new ArgumentException("Parameter 'imageObject' was null.");
                }

                byte emptySpace;
                using (var tmpImage = new Bitmap(imageObject.Width, imageObject.Height, PixelFormat.Format24bppRgb))
                {
                    using (var dest = Graphics.FromImage(tmpImage))
                    {
                        dest.Clear(Color.White);
                        dest.DrawImage(imageObject, 0, 0, imageObject.Width, imageObject.Height);

                        BitmapData imageData = tmpImage.LockBits(
                            new Rectangle(0, 0, tmpImage.Width, tmpImage.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

                        emptySpace = B0;
                        int imageHeight = imageObject.Height;
                        int imageWidth = imageObject.Width > 832 ? 832 : imageObject.Width;
                        var dataLine = new byte[104];
                        var srcLine = new byte[imageWidth * 3];

                        for (int imageLine = 0; imageLine < imageHeight; imageLine++)
                        {
                            IntPtr displacement = new IntPtr(imageData.Scan0.ToInt64() + (imageLine * imageData.Stride));
                            System.Runtime.InteropServices.Marshal.Copy(displacement, srcLine, 0, srcLine.Length);

                            for (int pos = 0; pos < imageWidth; pos += 8)
                            {
                                if ((pos >> 3) >= 832)
                                {
                                    break;
                                }
                                dataLine[(pos >> 3)] =
                                    (byte)((((pos >= imageWidth ? 0 : (srcLine[(pos * 3)] + srcLine[(pos * 3) + 1] + srcLine[(pos * 3) + 2]) >= 384 ? 0 : B128) |
                                              ((pos + 1 >= imageWidth ? 0 : (srcLine[((pos + 1) * 3)] + srcLine[((pos + 1) * 3) + 1] + srcLine[((pos + 1) * 3) + 2]) >= 384 ? 0 : B64)) |
                                              ((pos + 2 >= imageWidth ? 0 : (srcLine[((pos + 2) * 3)] + srcLine[((pos + 2) * 3) + 1] + srcLine[((pos + 2) * 3) + 2]) >= 384 ? 0 : B32)) |
                                              ((pos + 3 >= imageWidth ? 0 : (srcLine[((pos + 3) * 3)] + srcLine[((pos + 3) * 3) + 1] + srcLine[((pos + 3) * 3) + 2]) >= 384 ? 0 : B16)) |
                                              ((pos + 4 >= imageWidth ? 0 : (srcLine[((pos + 4) * 3)] + srcLine[((pos + 4) * 3) + 1] + srcLine[((pos + 4) * 3) + 2]) >= 384 ? 0 : B8)) |
                                              ((pos + 5 >= imageWidth ? 0 : (srcLine[((pos + 5) * 3)] + srcLine[((pos + 5) * 3) + 1] + srcLine[((pos + 5) * 3) + 2]) >= 384 ? 0 : B4)) |
                                              ((pos + 6 >= imageWidth ? 0 : (srcLine[((pos + 6) * 3)] + srcLine[((pos + 6) * 3) + 1] + srcLine[((pos + 6) * 3) + 2]) >= 384 ? 0 : B2))) |
                                         (pos + 7 >= imageWidth ? 0 : (srcLine[((pos + 7) * 3)] + srcLine[((pos + 7) * 3) + 1] + srcLine[((pos + 7) * 3) + 2]) >= 384 ? 0 : B1)));
                            }
                            bool isAllZeros = true;
                            for (int pos = 0; pos < dataLine.Length; pos++)
                            {
                                if (dataLine[pos] != B0)
                                {
                                    isAllZeros = false;
                                    if (emptySpace > 0)
                                    {
                                        output.WriteByte(0x41);
                                        output.WriteByte(emptySpace);
                                        emptySpace = 0;
                                    }
                                    var dataline = CompressGraphicLine(dataLine);
                                    output.Write(dataline,0,dataline.Length);
                                    break;
                                }
                            }
                            if (isAllZeros)
                            {
                                emptySpace++;
                                if (emptySpace == 255)
                                {
                                    output.WriteByte(0x41);
                                    output.WriteByte(emptySpace);
                                    emptySpace = 0;
                                }
                            }
                        }


                        tmpImage.UnlockBits(imageData);
                    }
                }
                if (emptySpace > 0)
                {
                    output.WriteByte(0x41);
                    output.WriteByte(emptySpace);
                }

                return output.ToArray();
            }
        }

        /// <summary>
        /// Encodes one row as 0x47 followed by pairs of a byte value and how many times it repeats
        /// in a row. For a row whose first byte is 0xFF and whose other 103 bytes are zero, it
        /// builds 0x47 0xFF 0x01 0x00 0x67. The buffer of twice the row length plus one fits the
        /// worst case of one pair per byte.
        /// </summary>
        private static void WriteLine(byte[] dataline, Stream outputStream)
        {
            byte[] dataport = new byte[dataline.Length*2 + 1];
            int j = 0;
            byte emptySpace = 0;
            byte currentByte = 0;
            dataport[j++] = 0x47;
            if (dataline.Length > 0)
            {
                for (int i = 0; i < dataline.Length; i++)
                {
                    // emptySpace here is the length of the current run; it is zero only on the
                    // first byte, which starts the first run.
                    if (emptySpace == 0)
                    {
                        dataport[j++] = (currentByte = dataline[i]);
                        emptySpace = 0;
                    }
                    else 
                    {
                        // A changed byte or a run already at 255 closes the run by writing its
                        // count, so each count fits in one byte.
                        if (emptySpace > 254 || currentByte != dataline[i])
                        {
                            dataport[j++] = emptySpace;
                            emptySpace = 0;
                            dataport[j++] = (currentByte = dataline[i]);
                        }
                    }
                    emptySpace++;
                }
                // Writes the count of the last run.
                dataport[j++] = emptySpace;
            }
            // When the pairs take more than 105 bytes, the row goes raw as 0x55 plus its bytes
            // instead; 104 alternating bytes would need 209 bytes of pairs, so they are sent raw
            // in 105.
            if(j > dataline.Length+1)
            {
                outputStream.WriteByte(0x55);
                outputStream.Write(dataline, 0, dataline.Length);
            }
            else
            {
                outputStream.Write(dataport, 0, j);
            }
        }

        /// <summary>
        /// Builds the same 0x47 pair encoding as WriteLine in a memory buffer and returns it as an
        /// array.
        /// </summary>
        private static byte[] CompressGraphicLine(byte[] dataline)
        {
            using (var output = new MemoryStream())
            {
            byte spaces = 0;
            byte currentByte = 0;
            output.WriteByte(0x47);
            if (dataline.Length > 0)
            {
                for (int i = 0; i < dataline.Length; i++)
                {
                    if (spaces == 0)
                    {
                        currentByte = dataline[i];
                        output.WriteByte(currentByte);
                    }
                    else
                    {
                        if (spaces > 254 || currentByte != dataline[i])
                        {
                            output.WriteByte(spaces);
                            spaces = 0;
                            currentByte = dataline[i];
                            output.WriteByte(currentByte);
                        }
                    }
                    spaces++;
                }
                output.WriteByte(spaces);
            }

            if (output.Length > dataline.Length + 1)
            {

                // Discards the pairs so the buffer holds only 0x55 and the raw row when the pairs
                // would be longer.
                output.SetLength(0);
                output.WriteByte(0x55);
                output.Write(dataline, 0, dataline.Length);
            }

                return output.ToArray();
            }
        }
    }
}
