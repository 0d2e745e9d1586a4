/*
 * Computes Int32 hash codes for single items, sequences and bitmap pixels. Sequences start from 1
 * and fold in each element as hash * 397 XOR element hash, so element order matters, and a null
 * sequence gives -1. The bitmap overload packs its pixel rows into a byte array and hashes that
 * array as a sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
    public static class HashCodeHelper
    {
        public static Int32 GetHashCode<T>(T item, IEqualityComparer<T> comparer)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            // A null item gets -1 without calling the comparer, so the comparer never sees null; a
            // null comparer throws even when the item is null.
            return (Equals(item, null) ? -1 : comparer.GetHashCode(item));
        }

        public static Int32 GetHashCode(IEnumerable items)
        {
            Int32 hashCode;

            if (items == null)
            {
                hashCode = -1;
            }
            else
            {
                hashCode = 1;

                // Null elements are skipped and leave the hash unchanged, so [a, null] and [a]
                // hash alike; an empty sequence returns the seed 1.
                foreach (Object item in items)
                {
                    if (item != null)
                    {
                        hashCode = ((hashCode * 397) ^ item.GetHashCode());
                    }
                }
            }

            return hashCode;
        }

        public static Int32 GetHashCode<T>(IEnumerable<T> items, IEqualityComparer<T> comparer)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            Int32 hashCode;

            if (items == null)
            {
                hashCode = -1;
            }
            else
            {
                hashCode = 1;

                foreach (T item in items)
                {
                    // Unlike the non-generic overload, a null element still folds in as 1: a
                    // sequence holding one null gives (1 * 397) ^ 1 = 396.
                    Int32 itemHash = ((Equals(item, null)) ? 1 : comparer.GetHashCode(item));
                    hashCode = ((hashCode * 397) ^ itemHash);
                }
            }

            return hashCode;
        }

        public static Int32 GetHashCode(Bitmap bitmap)
        {
            // A null bitmap hashes to 0, not to the -1 used for null sequences.
            Int32 hashCode = 0;

            if (bitmap != null)
            {
                PixelFormat format = bitmap.PixelFormat;
                Int32 bitsPerPixel = Image.GetPixelFormatSize(format);
                // Counts only the bytes holding pixels and no row padding; 10 px at 24 bpp gives 30
                // bytes per row.
                Int32 stride = (((bitmap.Width * bitsPerPixel) + 7) / 8);
                Int32 data_length = (bitmap.Height * stride);

                Byte[] scan0 = new Byte[data_length];

                // Locking in the bitmap's own pixel format gives the stored bytes without
                // conversion.
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, format);

                try
                {
                    // Copies each row's stride bytes from its place in the locked buffer, so row
                    // padding is skipped and the final pixels are read.
                    for (Int32 y = 0; y < bitmap.Height; y++)
                    {
                        Marshal.Copy(new IntPtr(data.Scan0.ToInt64() + (Int64)y * data.Stride), scan0, y * stride, stride);
                    }
                }
                finally
                {
                    bitmap.UnlockBits(data);
                }

                // A Byte[] binds to the non-generic IEnumerable overload, so each byte is boxed
                // and folded in by its value.
                hashCode = GetHashCode(scan0);
            }

            return hashCode;
        }
    }
}
