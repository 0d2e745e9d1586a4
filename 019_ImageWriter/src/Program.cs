/*
 * Converts one image file to another format, driven by command-line arguments of the form
 * tag=value. Main reads the /in, /out and /fmt tags in any order and loads the input bitmap as
 * soon as /in is seen. After reading every argument it requires all three tags before saving. The
 * bitmap is disposed in the finally block whatever happens. GetImageFormat maps the format text to
 * an ImageFormat.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ImageWriter
{
    class Program
    {
        private const string IN_ARG_TAG = "/in";
        private const string FORMAT_ARG_TAG = "/fmt";
        private const string OUT_ARG_TAG = "/out";

        static void Main(string[] args)
        {
            if (args != null)
            {
                ImageFormat format = null;
                FileInfo outFile = null;
                Bitmap bitmap = null;
                try
                {
                    foreach (string arg in args)
                    {
                        // Splits each argument at '=', so "/in=photo.jpg" gives tag "/in" and
                        // value "photo.jpg"; arguments whose tag matches none of the three are
                        // ignored.
                        string[] items = arg.Split(new char[] { '=' });
                        if (string.Equals(items[0], IN_ARG_TAG, StringComparison.OrdinalIgnoreCase))
                        {
                            // Surrounding double quotes are trimmed from the value, so a quoted
                            // path such as "a b.png" names the file a b.png.
                            FileInfo file = new FileInfo(items[1].Trim(new char[] { '\"' }));
                            if (!file.Exists)
                            {
                                throw new InvalidOperationException(string.Format("File '{0}' does not exist", file.Name));
                            }

                            // The input is loaded at once, so an unreadable image fails during
                            // parsing, before the other arguments are checked.
                            bitmap = new Bitmap(file.FullName);
                        }
                        else if (string.Equals(items[0], OUT_ARG_TAG, StringComparison.OrdinalIgnoreCase))
                        {
                            outFile = new FileInfo(items[1].Trim(new char[] { '\"' }));
                        }
                        else if (string.Equals(items[0], FORMAT_ARG_TAG, StringComparison.OrdinalIgnoreCase))
                        {
                            format = GetImageFormat(items[1].Trim(new char[] { '\"' }));
                        }
                    }
                    // These checks run only after every argument is read, which is why tag order
                    // does not matter.
                    if (bitmap == null)
                    {
                        throw new InvalidOperationException("Input file not specified");
                    }

                    if (outFile == null)
                    {
                        throw new InvalidOperationException("Output file not specified");
                    }

                    if (format == null)
                    {
                        throw new InvalidOperationException("Image format not specified");
                    }

                    // The format comes only from /fmt, not from the output file's extension.
                    bitmap.Save(outFile.FullName, format);
                }
                finally
                {
                    // Disposing here releases the input image whether saving succeeded or any
                    // check or parse step threw.
                    if (bitmap != null)
                    {
                        bitmap.Dispose();
                    }
                }
            }
        }

        private static ImageFormat GetImageFormat(string value)
        {
            ImageFormat ret;
            // Lowercasing makes matching case-insensitive, so "PNG" and "png" both give Png, and
            // "jpeg" and "jpg" both give Jpeg.
            switch (value.ToLower())
            {
                case "bmp":
                    ret = ImageFormat.Bmp;
                    break;
                case "gif":
                    ret = ImageFormat.Gif;
                    break;
                case "jpeg":
                case "jpg":
                    ret = ImageFormat.Jpeg;
                    break;
                case "png":
                    ret = ImageFormat.Png;
                    break;
                default:
                    // Any other name throws; the exception leaves Main after the finally block
                    // disposes any loaded bitmap.
                    throw new NotSupportedException(string.Format("Image format '{0}' is not supported", value));
            }

            return ret;
        }
    }
}
