using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Vellalor.Activity.digiTICKET.Utilities.Comparers
{
    /// <summary>
    /// Provides helper methods for hash code computations.
    /// </summary>
    public static class HashCodeHelper
    {
        #region Methods

        /// <summary>
        /// Returns a hash code for the given item by using the given equality comparer.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the item for which to get the hash code.
        /// </typeparam>
        /// <param name="item">
        /// The item for which to get the hash code, can be null.
        /// </param>
        /// <param name="comparer">
        /// The equality comparer used to compute the hash code, cannot be null.
        /// </param>
        /// <returns>
        /// The hash code of the given item, which is -1 if the given item is null,
        /// otherwise the hash code computed by the given equality comparer.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// If the argument <paramref name="comparer"/> was null.
        /// </exception>
        public static int GetHashCode<T>(T item, IEqualityComparer<T> comparer)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }
            else
            {
                // Null items get -1 without calling the comparer, so comparers that throw on null
                // are never reached with one.
                return Equals(item, null) ? -1 : comparer.GetHashCode(item);
            }
        }

        /// <summary>
        /// Returns a hash code for the given item list.
        /// </summary>
        /// <param name="items">
        /// The item list for which to compute the hash code.
        /// </param>
        /// <returns>
        /// The hash code of the given item list, which is -1 if the list is null,
        /// otherwise the hash code computed by using non-null items in the given item list.
        /// </returns>
        public static int GetHashCode(IEnumerable items)
        {
            if (items == null)
            {
                // A null list hashes to -1, while an empty list hashes to 1, so the two stay
                // apart.
                return -1;
            }
            else
            {
                int result = 1;
                foreach (object item in items)
                {
                    // Null items are skipped, so [a, null] and [a] produce the same hash.
                    if (item != null)
                    {
                        // Order matters: with the seed 1, [a, b] gives ((397 ^ ha) * 397) ^ hb.
                        // Multiplication wraps silently under the default unchecked context.
                        result = (result * 397) ^ item.GetHashCode();
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns a hash code for the given item list by using the given equality comparer.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the items for which to get the hash code.
        /// </typeparam>
        /// <param name="items">
        /// The item list for which to compute the hash code.
        /// </param>
        /// <param name="comparer">
        /// The equality comparer used to compute the hash code, cannot be null.
        /// </param>
        /// <returns>
        /// The hash code of the given item list, which is -1 if the list is null,
        /// otherwise the hash code computed by using non-null items in the given list
        /// with the given equality comparer.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// If the argument <paramref name="comparer"/> was null.
        /// </exception>
        public static int GetHashCode<T>(IEnumerable<T> items, IEqualityComparer<T> comparer)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }
            else
            {
                if (items == null)
                {
                    return -1;
                }
                else
                {
                    int result = 1;
                    foreach (T item in items)
                    {
                        // Unlike the non-generic overload, null items still mix in a 1, so [a,
                        // null] and [a] usually hash differently.
                        result = (result * 397) ^ (Equals(item, null) ? 1 : comparer.GetHashCode(item));
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Returns a hash code for the given bitmap.
        /// </summary>
        /// <param name="bitmap">
        /// The item for which to get the hash code.
        /// </param>
        /// <returns>
        /// The hash code of the given bitmap.
        /// </returns>
        public static int GetHashCode(Bitmap bitmap)
        {
            int result = 0;
            if (bitmap != null)
            {
                PixelFormat pixelFormat = bitmap.PixelFormat;
                int bpp = Image.GetPixelFormatSize(pixelFormat);
                // Row size is width times bits per pixel in bytes, rounded up with no padding.
                // Example: 10 px at 24 bpp gives 10 * 3 = 30 bytes.
                int stride = ((bitmap.Width * bpp) + 7) / 8;
                // Row padding in the locked buffer is not included, so rows are copied one at a
                // time using the locked stride.
                int length = bitmap.Height * stride;
                byte[] buffer = new byte[length];
                // The lock uses the bitmap's own pixel format so the raw bytes are read
                // unconverted.
                BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, pixelFormat);
                try
                {
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        Marshal.Copy(new IntPtr(bitmapData.Scan0.ToInt64() + (long)y * bitmapData.Stride), buffer, y * stride, stride);
                    }
                }
                finally
                {
                    // Unlocked in finally so a failed copy still releases the bitmap.
                    bitmap.UnlockBits(bitmapData);
                }
                // Hashes the byte array as a non-generic IEnumerable, boxing every byte; a null
                // bitmap returns 0.
                result = GetHashCode(buffer);
            }
            return result;
        }

        #endregion Methods
    }
}
