using System;
using System.IO;
using System.Native.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Native
{
    /// <summary>
    /// Static helpers that move data between managed values and raw unmanaged memory. Every public
    /// method checks its arguments before touching memory. Offsets are always in bytes on the
    /// unmanaged side and in elements on the managed array side.
    /// </summary>
    public static class MarshalIntPtr
    {
        #region Array

        /// <summary>
        /// Allocates a block of memory and copies the array into it.
        /// </summary>
        /// <param name="source">Arrayto copy..</param>
        /// <returns>Returns a handle to allocated memory block.</returns>
        public static IntPtr ArrayToPtr(Array source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // Empty arrays are rejected because there would be nothing to allocate. The allocation
            // size is aligned slot size * count, and a count of zero is not accepted here.
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");

            return ArrayToPtrImpl(source, 0, source.Length);
        }

        /// <summary>
        /// Allocates a block of memory and copies the array into it.
        /// </summary>
        /// <param name="source">Array to copy.</param>
        /// <param name="sourceOffset">Zero-based index for first element to copy.</param>
        /// <param name="count">Number of element to copy.</param>
        /// <returns>Returns a handle to allocated memory block.</returns>
        public static IntPtr ArrayToPtr(Array source, int sourceOffset, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            // sourceOffset must point at an existing element, so it has to be less than Length.
            // This check also rejects an offset equal to Length even when count is zero.
            if (sourceOffset < 0 || sourceOffset >= source.Length)
                throw new ArgumentOutOfRangeException("sourceOffset");
            // The range check is written as sourceOffset + count > Length. Example: Length 10,
            // offset 4 allows count up to 6.
            if (count < 0 || sourceOffset + count > source.Length)
                throw new ArgumentOutOfRangeException("count");

            return ArrayToPtrImpl(source, sourceOffset, count);
        }

        private static IntPtr ArrayToPtrImpl(Array source, int sourceOffset, int count)
        {
            Type sourceElementType = source.GetType().GetElementType();

            int elementSize = Marshal.SizeOf(sourceElementType); // Element size.
            // Each element is given a slot rounded up to a multiple of 8, for example 1 becomes 8,
            // 12 becomes 16 and 16 stays 16. Copy lays elements out with the AlignedSizeOf stride,
            // which rounds to a multiple of 4 or 8 and so is never larger than this slot. As a
            // result count slots always cover the bytes Copy writes.
            int aligendElementSize = (elementSize + 7) / 8 * 8; // Round up to 8 alignment.

            // The caller owns the returned block and must release it with Marshal.FreeHGlobal.
            // Nothing in this class frees it.
            IntPtr target = Marshal.AllocHGlobal(aligendElementSize * count);

            // The offset and count were already checked by the public overloads, so the checked
            // Copy path only repeats those checks before the element-by-element copy.
            Copy(source, sourceOffset, target, count);

            return target;
        }

        /// <summary>
        /// Copies bytes from a array of bytes managed memory to unmanaged memory.
        /// </summary>
        /// <param name="source">The source array of bytes.</param>
        /// <param name="sourceOffset">Offset in the source at which copying begins.</param>
        /// <param name="target">The destination pointer or handle.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(byte[] source, int sourceOffset, IntPtr target, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            if (sourceOffset < 0 || sourceOffset >= source.Length)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (count < 0 || sourceOffset + count > source.Length)
                throw new ArgumentOutOfRangeException("count");
            // A count of zero is allowed and copies nothing. It cannot reach this point with an
            // empty array, because empty arrays are rejected above.
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies bytes from a array of bytes managed memory to unmanaged memory.
        /// </summary>
        /// <param name="source">The source array of bytes.</param>
        /// <param name="sourceOffset">Offset in the source at which copying begins.</param>
        /// <param name="target">The destination pointer or handle.</param>
        /// <param name="targetOffset">Offset in the destination at which copying begins.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(byte[] source, int sourceOffset, IntPtr target, int targetOffset, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            if (sourceOffset < 0 || sourceOffset >= source.Length)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (count < 0 || sourceOffset + count > source.Length)
                throw new ArgumentOutOfRangeException("count");

            if (count > 0)
            {
                // The offset is only added when it is positive. A zero or negative targetOffset
                // leaves target unchanged, because this overload does not reject negative values.
                if (targetOffset > 0)
                    target = Win32.Add(target, targetOffset);

                // Marshal.Copy writes count bytes here. The unmanaged block must hold at least
                // targetOffset + count bytes.
                Marshal.Copy(source, sourceOffset, target, count);
            }
        }

        /// <summary>
        /// Copies chars from a array of Unicode chars managed memory to unmanaged memory.
        /// </summary>
        /// <param name="source">The source array of Unicode chars.</param>
        /// <param name="sourceOffset">Offset in the source at which copying begins.</param>
        /// <param name="target">The destination pointer or handle.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(char[] source, int sourceOffset, IntPtr target, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            if (sourceOffset < 0 || sourceOffset >= source.Length)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (count < 0 || sourceOffset + count > source.Length)
                throw new ArgumentOutOfRangeException("count");

            // count is in chars, so the copy writes 2 * count bytes to target.
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies elements from a array of double-precision floating-point numbers managed memory to unmanaged memory.
        /// </summary>
        /// <param name="source">The source array of double-precision floating-point numbers.</param>
        /// <param name="sourceOffset">Offset in the source at which copying begins.</param>
        /// <param name="target">The destination pointer or handle.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(double[] source, int sourceOffset, IntPtr target, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            if (sourceOffset < 0 || sourceOffset >= source.Length)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (count < 0 || sourceOffset + count > source.Length)
                throw new ArgumentOutOfRangeException("count");

            // count is in elements, so the copy writes 8 * count bytes to target.
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies elements from a array of single-precision floating-point numbers managed memory to unmanaged memory.
        /// </summary>
        /// <param name="source">The source array of single-precision floating-point numbers.</param>
        /// <param name="sourceOffset">Offset in the source at which copying begins.</param>
        /// <param name="target">The destination pointer or handle.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(float[] source, int sourceOffset, IntPtr target, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            if (sourceOffset < 0 || sourceOffset >= source.Length)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (count < 0 || sourceOffset + count > source.Length)
                throw new ArgumentOutOfRangeException("count");
            // count is in elements, so the copy writes 4 * count bytes to target.
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies elements from a array of 32-bit signed integers managed memory to unmanaged memory.
        /// </summary>
        /// <param name="source">The source array of 32-bit signed integers.</param>
        /// <param name="sourceOffset">Offset in the source at which copying begins.</param>
        /// <param name="target">The destination pointer or handle.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(int[] source, int sourceOffset, IntPtr target, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            if (sourceOffset < 0 || sourceOffset >= source.Length)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (count < 0 || sourceOffset + count > source.Length)
                throw new ArgumentOutOfRangeException("count");

            // count is in elements, so the copy writes 4 * count bytes to target.
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies elements from a array of 64-bit signed integers managed memory to unmanaged memory.
        /// </summary>
        /// <param name="source">The source array of 64-bit signed integers.</param>
        /// <param name="sourceOffset">Offset in the source at which copying begins.</param>
        /// <param name="target">The destination pointer or handle.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(long[] source, int sourceOffset, IntPtr target, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            if (sourceOffset < 0 || sourceOffset >= source.Length)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (count < 0 || sourceOffset + count > source.Length)
                throw new ArgumentOutOfRangeException("count");
            // count is in elements, so the copy writes 8 * count bytes to target.
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies elements from a array of 16-bit signed integers managed memory to unmanaged memory.
        /// </summary>
        /// <param name="source">The source array of 16-bit signed integers.</param>
        /// <param name="sourceOffset">Offset in the source at which copying begins.</param>
        /// <param name="target">The destination pointer or handle.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(short[] source, int sourceOffset, IntPtr target, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            if (sourceOffset < 0 || sourceOffset >= source.Length)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (count < 0 || sourceOffset + count > source.Length)
                throw new ArgumentOutOfRangeException("count");
            // count is in elements, so the copy writes 2 * count bytes to target.
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies the contents of a managed array to an unmanaged memory pointer.
        /// </summary>
        /// <param name="source">The array to copy.</param>
        /// <param name="sourceOffset">Zero-based index for first element to copy.</param>
        /// <param name="target">A pointer that indicates the memory location that is the target for the data copy.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(Array source, int sourceOffset, IntPtr target, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            if (sourceOffset < 0 || sourceOffset >= source.Length)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (count < 0 || sourceOffset + count > source.Length)
                throw new ArgumentOutOfRangeException("count");

            // Goes through the element-by-element path, which zeroes the destination range and
            // then marshals each element.
            CopyImpl(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies the contents of a managed array to an unmanaged memory pointer.
        /// </summary>
        /// <param name="source">The array to copy.</param>
        /// <param name="sourceOffset">Zero-based index for first element to copy.</param>
        /// <param name="target">A pointer that indicates the memory location that is the target for the data copy.</param>
        /// <param name="targetOffset">A zero-based index in the destination array where copying should begin</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(Array source, int sourceOffset, IntPtr target, int targetOffset, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if ((source.Length == 0))
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            if (sourceOffset < 0 || sourceOffset >= source.Length)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (count < 0 || sourceOffset + count > source.Length)
                throw new ArgumentOutOfRangeException("count");

            // Unlike the byte overload, this one refuses negative offsets instead of ignoring
            // them.
            if (targetOffset < 0)
                throw new ArgumentOutOfRangeException("targetOffset");

            if (count > 0)
                CopyImpl(source, sourceOffset, Win32.Add(target, targetOffset), count);
        }

        /// <summary>
        /// Копирует содержимое в память.
        /// </summary>
        /// <typeparam name="T">Типа структуры.</typeparam>
        /// <param name="source">Источник значения типа <typeparamref name="T"/>.</param>
        /// <param name="target">Приемник значения типа <typeparamref name="T"/>.</param>
        /// <exception cref="Win32Exception">Не удалось выделить блок памяти.</exception>
        public static void Copy<T>(ref T source, ref T target)
        {
            // The source value is written into a temporary block, and target is then filled from
            // that block. The using statement disposes the handle whether or not the read
            // succeeds. Both steps use the marshalled layout of T, so fields without a marshalled
            // form do not carry over.
            using (SafeHandle handle = Win32.Alloc(source))
            {
                if (typeof(T).IsValueType)
                    target = ToStruct<T>(handle.DangerousGetHandle());
                else
                    MarshalSafe.ToStruct(handle, target);
            }
        }

        /// <summary>
        /// Copies elements one at a time with Marshal.StructureToPtr, so any marshallable element
        /// type works, including structures and boxed primitives. Slot n starts at target + n *
        /// AlignedSizeOf(elementType).
        /// </summary>
        private static void CopyImpl(Array source, int sourceOffset, IntPtr target, int count)
        {
            if (count > 0)
            {
                Type sourceType = source.GetType();

                Type sourceElementType = sourceType.GetElementType();
                int elementSize = AlignedSizeOf(sourceElementType); // Element size.

                // The whole destination range is zeroed first. StructureToPtr is then called with
                // fDeleteOld set to true, which frees whatever the old bytes referred to, and
                // zeroed memory leaves nothing to free. Skipping this step would let garbage in a
                // fresh block be treated as pointers to release. The zeroing also means padding
                // bytes and skipped slots always read back as zero.
                Win32.ZeroMemory(target, count * elementSize);

                for (int index = 0; index < count; index++)
                {
                    // Elements are read by their index in the source array, so sourceOffset shifts
                    // the source only. The destination always starts at slot 0 of target.
                    object sourceValue = source.GetValue(index + sourceOffset);
                    // A null element writes nothing, so its slot keeps the zeros written above.
                    // This covers object arrays and arrays of reference types.
                    if (sourceValue != null)
                        Marshal.StructureToPtr(sourceValue, Win32.Add(target, index * elementSize), true);
                }
            }
        }

        /// <summary>
        /// Copies bytes from a unmanaged memory to array of bytes managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of bytes.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, byte[] target, int targetOffset, int count)
        {
            // Copies from the start of the block by passing a source offset of zero.
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies bytes from a unmanaged memory to array of bytes managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of bytes.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, byte[] target, int targetOffset, int count)
        {
            // sourceOffset is a byte offset into unmanaged memory. targetOffset and count are in
            // array elements.
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            // This only rejects an empty array when something would be copied. The targetOffset
            // check below still rejects any empty array, because no offset is less than a Length
            // of zero.
            if ((target.Length == 0) && (count > 0))
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies chars from a unmanaged memory to array of Unicode chars managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of chars.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, char[] target, int targetOffset, int count)
        {
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies chars from a unmanaged memory to array of Unicode chars managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of chars.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, char[] target, int targetOffset, int count)
        {
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if ((target.Length == 0) && (count > 0))
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of double-precision floating-point numbers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of double-precision floating-point numbers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, double[] target, int targetOffset, int count)
        {
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of double-precision floating-point numbers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of double-precision floating-point numbers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, double[] target, int targetOffset, int count)
        {
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if ((target.Length == 0) && (count > 0))
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of single-precision floating-point numbers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of single-precision floating-point numbers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, float[] target, int targetOffset, int count)
        {
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of single-precision floating-point numbers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of single-precision floating-point numbers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, float[] target, int targetOffset, int count)
        {
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if ((target.Length == 0) && (count > 0))
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of 32-bit signed integers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of 32-bit signed integers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, int[] target, int targetOffset, int count)
        {
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of 32-bit signed integers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of 32-bit signed integers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, int[] target, int targetOffset, int count)
        {
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if ((target.Length == 0) && (count > 0))
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of 64-bit signed integers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of 64-bit signed integers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, long[] target, int targetOffset, int count)
        {
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of 64-bit signed integers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of 64-bit signed integers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, long[] target, int targetOffset, int count)
        {
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if ((target.Length == 0) && (count > 0))
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of 16-bit signed integers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of 16-bit signed integers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, short[] target, int targetOffset, int count)
        {
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of 16-bit signed integers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of 16-bit signed integers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, short[] target, int targetOffset, int count)
        {
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if ((target.Length == 0) && (count > 0))
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }


        /// <summary>
        /// Generic shortcut for the Type-based overload. The struct constraint keeps reference
        /// types out at compile time.
        /// </summary>
        internal static int AlignedSizeOf<T>() where T : struct
        {
            return AlignedSizeOf(typeof(T));
        }

        /// <summary>
        /// Returns the marshalled size of type rounded up to a multiple of the pointer size, which
        /// is the stride used when walking arrays in unmanaged memory. Sizes of 1 and 2 bytes are
        /// never padded, and on 8-byte pointers a 4-byte element is not padded either. With 4-byte
        /// pointers: size 6 becomes 6 + 4 - 2 = 8 and size 12 stays 12. With 8-byte pointers: size
        /// 3 becomes 3 + 8 - 3 = 8 and size 12 becomes 12 + 8 - 4 = 16. Changing this changes the
        /// layout that every array overload here writes and reads, so both directions must keep
        /// using the same rule.
        /// </summary>
        internal static int AlignedSizeOf(Type type)
        {
            int alignment = IntPtr.Size;
            int elementSize = Marshal.SizeOf(type);

            // The padding rule follows IntPtr.Size, so the same element type can have a different
            // stride on a 4-byte platform and an 8-byte platform. Memory written on one must be
            // read with the same stride.
            if ((alignment == 8) && (elementSize == 4) ||
                (elementSize == 1) ||
                (elementSize == 2) ||
                (elementSize % alignment == 0))
                return elementSize; // Aligned.
            else
                return elementSize + alignment - elementSize % alignment; // Round up.
        }

        /// <summary>
        /// The reverse of the array copy. It reads count elements starting at source, each at the
        /// AlignedSizeOf stride, and stores them at targetOffset onwards. Reading memory written by
        /// the array copy above only gives back the same values if both sides use the same element
        /// type.
        /// </summary>
        private static void CopyImpl(IntPtr source, Array target, int targetOffset, int count)
        {
            if (count > 0)
            {
                Type targetType = target.GetType();

                Type targetElementType = targetType.GetElementType();
                int elementSize = AlignedSizeOf(targetElementType); // Element size.

                for (int index = 0; index < count; index++)
                    target.SetValue(Marshal.PtrToStructure(Win32.Add(source, index * elementSize), targetElementType), (index + targetOffset));
            }
        }

        /// <summary>
        /// Streams unmanaged memory in chunks of at most 4096 bytes through one reused buffer. For
        /// length 10000 that is writes of 4096, 4096 and 1808 bytes. A length of zero writes
        /// nothing.
        /// </summary>
        private static void CopyImpl(IntPtr source, Stream target, int length)
        {
            if (length > 0)
            {
                byte[] buffer = new byte[4096];

                int writeLength = length;
                while (writeLength > 0)
                {
                    int writeSize = Math.Min(writeLength, buffer.Length);

                    Marshal.Copy(source, buffer, 0, writeSize);
                    target.Write(buffer, 0, writeSize);

                    // The pointer is advanced through a 64-bit integer, so the address arithmetic
                    // does not wrap on 4-byte platforms before it is turned back into an IntPtr.
                    source = new IntPtr(source.ToInt64() + writeSize);
                    // The loop ends exactly when writeLength reaches zero, because each chunk is
                    // no larger than what remains.
                    writeLength -= writeSize;
                }
            }
        }

        #endregion

        #region Ptr

        /// <summary>
        /// A pointer counts as unusable if it is zero or equal to Win32.InvalidHandle. Only these
        /// two values are refused; any other address is used as given.
        /// </summary>
        private static bool IsInvalid(this IntPtr source)
        {
            return (source == IntPtr.Zero || source == Win32.InvalidHandle);
        }

        public static byte ReadByte(this IntPtr source)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            return Marshal.ReadByte(source);
        }

        public static byte ReadByte(this IntPtr source, int sourceOffset)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            // The check accepts zero, even though the message text says greater than zero. Only
            // negative offsets are refused.
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            return Marshal.ReadByte(source, sourceOffset);
        }

        public static short ReadInt16(this IntPtr source)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            return Marshal.ReadInt16(source);
        }

        public static short ReadInt16(this IntPtr source, int sourceOffset)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            return Marshal.ReadInt16(source, sourceOffset);
        }

        public static int ReadInt32(this IntPtr source)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            return Marshal.ReadInt32(source);
        }

        public static int ReadInt32(this IntPtr source, int sourceOffset)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            return Marshal.ReadInt32(source, sourceOffset);
        }

        public static long ReadInt64(this IntPtr source)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            return Marshal.ReadInt64(source);
        }

        public static long ReadInt64(this IntPtr source, int sourceOffset)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            return Marshal.ReadInt64(source, sourceOffset);
        }

        public static IntPtr ReadIntPtr(this IntPtr source)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            return Marshal.ReadIntPtr(source);
        }

        public static IntPtr ReadIntPtr(this IntPtr source, int sourceOffset)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            // Adds the offset to the pointer before reading, which reaches the same address as the
            // offset form of ReadIntPtr. The value read is pointer-sized, so 4 or 8 bytes
            // depending on the platform.
            return Marshal.ReadIntPtr(Win32.Add(source, sourceOffset));
        }

        public static ushort ReadUInt16(this IntPtr source)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            // Reinterprets the 16 bits without any range check. Stored 0xFFFF reads as short -1
            // and comes back as 65535.
            return (ushort)Marshal.ReadInt16(source);
        }

        public static ushort ReadUInt16(this IntPtr source, int sourceOffset)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            return (ushort)Marshal.ReadInt16(source, sourceOffset);
        }

        public static uint ReadUInt32(this IntPtr source)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            // Reinterprets the 32 bits. For example, int -1 comes back as 4294967295.
            return (uint)Marshal.ReadInt32(source);
        }

        public static uint ReadUInt32(this IntPtr source, int sourceOffset)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            return (uint)Marshal.ReadInt32(source, sourceOffset);
        }

        public static ulong ReadUInt64(this IntPtr source)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            // Reinterprets the 64 bits, so negative signed values come back as large unsigned
            // ones.
            return (ulong)Marshal.ReadInt64(source);
        }

        public static ulong ReadUInt64(this IntPtr source, int sourceOffset)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            return (ulong)Marshal.ReadInt64(source, sourceOffset);
        }

        /// <summary>
        /// Reads bytes one by one until the search byte is found. The search byte itself is not
        /// part of the result. The scan has no upper bound, so the memory must contain the search
        /// byte somewhere after source. If it does not, the loop reads past the end of the block.
        /// </summary>
        private static byte[] ReadUntil(IntPtr source, byte search)
        {
            System.Collections.Generic.List<byte> buffer = new System.Collections.Generic.List<byte>();

            int offset = 0;
            byte value;
            // offset++ is a post-increment, so the byte at offset 0 is tested first.
            while ((value = Marshal.ReadByte(source, offset++)) != search)
                buffer.Add(value);

            return buffer.ToArray();
        }

        /// <summary>
        /// Выделяет блок памяти и копирует туда строку.
        /// </summary>
        /// <param name="source">Строка для копирования.</param>
        /// <param name="encoding">Кодировка для копирования.</param>
        /// <returns>Возвращает указатеь на выделенный блок памяти.</returns>
        public static IntPtr StringToPtr(string source, Encoding encoding)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            // Both null and empty strings are rejected. A valid call therefore always produces a
            // block of at least one byte.
            if (source == string.Empty)
                throw new ArgumentException("Value is empty", "source");

            if (encoding == null)
                throw new ArgumentNullException("encoding");

            // Encoding.GetBytes does not add a terminating zero. The block holds exactly the
            // encoded bytes, so readers need the length or a zero byte that is part of source
            // itself.
            return MarshalBinary.ToPtr(encoding.GetBytes(source));
        }

        /// <summary>
        /// Записывает структуру managed-объекта в блок памяти.
        /// </summary>
        /// <param name="source">Источник значения.</param>
        /// <param name="target">Указатель на приемник значения.</param>
        /// <param name="deleteOld">true, чтобы освободить память, на которую указывает параметр <paramref name="target"/> с помощью метода <see cref="DestroyStructure"/>. false, чтобы оставить эту память без изменения и предотвратить  утечку памяти.</param>
        /// <exception cref="OutOfMemoryException">В системе не хватает памяти для успешного выполнения метода.</exception>
        public static void StructToPtr(object source, IntPtr target, bool deleteOld)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            Marshal.StructureToPtr(source, target, deleteOld);
        }

        /// <summary>
        /// Записывает структуру managed-объекта в блок памяти.
        /// </summary>
        /// <param name="source">Источник значения.</param>
        /// <param name="target">Указатель на приемник значения.</param>
        /// <param name="offset">Смещение блока памяти.</param>
        /// <param name="deleteOld">true, чтобы освободить память, на которую указывает параметр <paramref name="target"/> с помощью метода <see cref="DestroyStructure"/>. false, чтобы оставить эту память без изменения и предотвратить  утечку памяти.</param>
        /// <exception cref="OutOfMemoryException">В системе не хватает памяти для успешного выполнения метода.</exception>
        public static void StructToPtr(object source, IntPtr target, int offset, bool deleteOld)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            Marshal.StructureToPtr(source, Win32.Add(target, offset), deleteOld);
        }

        /// <summary>
        /// Преобразования блок памяти в тип платформы .NET <see cref="Array"/>.
        /// </summary>
        /// <param name="source">Указатель на блок памяти.</param>
        /// <param name="target">Приемник для массива элементов типа T.</param>
        public static void ToArray<T>(this IntPtr source, T[] target, int targetOffset, int count)
        {
            // An empty target is rejected here through the targetOffset check, because no offset
            // is less than a Length of zero.
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (target == null)
                throw new ArgumentNullException("target");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            // The copy uses the marshalled stride of T. Elements already in target outside
            // targetOffset to targetOffset + count stay as they are.
            if (target.Length > 0)
                CopyImpl(source, target, targetOffset, count);
        }

        /// <summary>
        /// Преобразования блок памяти в тип платформы .NET <see cref="Array"/>.
        /// </summary>
        /// <param name="source">Указатель на блок памяти.</param>
        /// <param name="count">Количество элементов для преоразования.</param>
        /// <returns>Массив элементов типа T.</returns>
        public static T[] ToArray<T>(this IntPtr source, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            // A count of zero is allowed and returns an empty array without reading memory.
            if (count < 0)
                throw new ArgumentOutOfRangeException("count", "Value must be greater than zero.");

            // A new array is allocated on every call, and its length is exactly count.
            T[] result = new T[count];

            if (count > 0)
                CopyImpl(source, result, 0, count);

            return result;
        }

        /// <summary>
        /// Преобразования блок памяти в тип платформы .NET <see cref="Array"/>.
        /// </summary>
        /// <param name="source">Указатель на блок памяти.</param>
        /// <param name="count">Количество копируемых байтов.</param>
        /// <returns>Массив байтов.</returns>
        public static byte[] ToBinary(this IntPtr source, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (count < 0)
                throw new ArgumentOutOfRangeException("count", "Value must be greater than zero.");

            // A count of zero gives an empty array. The whole buffer is filled from source.
            byte[] buffer = new byte[count];

            Marshal.Copy(source, buffer, 0, buffer.Length);

            return buffer;
        }

        /// <summary>
        /// Преобразования блок памяти в тип платформы .NET <see cref="Array"/>.
        /// </summary>
        /// <param name="source">Указатель на блок памяти.</param>
        /// <param name="sourceOffset">Смещение в блоке памяти. Байты до <paramref name="sourceOffset"/> игнорируются.</param>
        /// <param name="count">Количество копируемых байтов.</param>
        /// <returns>Массив байтов.</returns>
        public static byte[] ToBinary(this IntPtr source, int sourceOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
            if (count < 0)
                throw new ArgumentOutOfRangeException("count", "Value must be greater than zero.");

            byte[] buffer = new byte[count];

            // Reads count bytes starting at the byte offset sourceOffset.
            Marshal.Copy(Win32.Add(source, sourceOffset), buffer, 0, count);

            return buffer;
        }

        /// <summary>
        /// Спчитывает ANSI строку из памяти и возвращает ее.
        /// </summary>
        /// <param name="source">Устанавливает  указатель , который указывает на начало строки ANSI.</param>
        /// <param name="sourceOffset">The offset to add to the  <paramref name="source"/>.</param>
        /// <param name="length">The aggregated length.</param>
        public static string ToStringAnsi(this IntPtr source, int sourceOffset, int length)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
            if (length < 0)
                throw new ArgumentOutOfRangeException("length", "Value can not be negative.");

            // A length of zero returns the empty string without touching memory.
            string result = string.Empty;

            if (length > 0)
            {
                // length is a byte count here. Offsets and lengths are bytes, not characters.
                byte[] buffer = ToBinary(source, sourceOffset, length);

                // Trailing NUL characters are trimmed, so a fixed-size field padded with zeros
                // gives just the text. For example, a 16-byte field holding "ABC" followed by 13
                // zero bytes returns "ABC". NUL characters in the middle of the data stay in the
                // string.
                result = Encoding.ASCII.GetString(buffer, 0, buffer.Length).TrimEnd('\0');
            }

            // result is never null at this point, so this second trim only repeats the one above.
            return result?.TrimEnd('\0');
        }

        /// <summary>
        /// Спчитывает ANSI строку из памяти и возвращает ее.
        /// </summary>
        /// <param name="source">Устанавливает  указатель , который указывает на начало строки ANSI.</param>
        /// <param name="length">The aggregated length.</param>
        public static string ToStringAnsi(this IntPtr source, int length)
        {
            return ToStringAnsi(source, 0, length);
        }

        /// <summary>
        /// Копирует ANSI строку из памяти и записывает ее в управляемый объект <see cref="System.String"/>.
        /// </summary>
        /// <param name="source">Устанавливает указатель , который указывает на начало строки ANSI.</param>
        /// <returns>Управляемый объект <see cref="System.String"/>, содержащий копию неуправляемой строки ANSI.</returns>
        public static string ToStringAnsi(this IntPtr source)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            // Searching for the zero byte makes this read a NUL-terminated string. A buffer that
            // holds no zero byte at all is not supported.
            byte[] buffer = ReadUntil(source, 0);

            // The bytes are decoded with Encoding.ASCII rather than a system ANSI code page, so
            // only 7-bit characters come back unchanged.
            return Encoding.ASCII.GetString(buffer, 0, buffer.Length).TrimEnd('\0');
        }

        public static string ToStringAuto(this IntPtr source, int length)
        {
            return ToStringAuto(source, 0, length);
        }

        /// <summary>
        /// Спчитывает строку из памяти и возвращает ее.
        /// </summary>
        /// <param name="source">Устанавливает указатель , который указывает на начало строки Unicode.</param>
        /// <param name="sourceOffset">The offset to add to the  <paramref name="source"/>.</param>
        /// <param name="length">The aggregated length. Each Unicode character is a 16-bit (2-byte) value.</param>
        public static string ToStringAuto(this IntPtr source, int sourceOffset, int length)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
            if (length < 0)
                throw new ArgumentOutOfRangeException("length", "Value can not be negative.");

            // A zero offset leaves the pointer as it is. Negative offsets were already rejected
            // above.
            if (sourceOffset > 0)
                source = Win32.Add(source, sourceOffset);

            string result = string.Empty;

            // Here length counts 16-bit characters, not bytes. For example, length 10 reads 20
            // bytes starting at source + sourceOffset. Embedded and trailing NUL characters are
            // kept, unlike in ToStringUni.
            if (length > 0)
                result = Marshal.PtrToStringUni(source, length);

            return result;
        }

        /// <summary>
        /// Спчитывает строку из памяти и возвращает ее.
        /// </summary>
        /// <param name="source">Устанавливает указатель , который указывает на начало строки Unicode.</param>
        public static string ToStringAuto(this IntPtr source)
        {
            // This overload reads up to the first NUL character, so the memory must be
            // NUL-terminated. It does not use the handle check that the length-based overloads
            // use.
            return Marshal.PtrToStringUni(source)?.TrimEnd('\0');
        }

        public static string ToStringUni(this IntPtr source, int length)
        {
            return ToStringUni(source, 0, length);
        }

        /// <summary>
        /// Спчитывает строку из памяти и возвращает ее.
        /// </summary>
        /// <param name="source">Устанавливает указатель , который указывает на начало строки Unicode.</param>
        /// <param name="sourceOffset">The offset to add to the  <paramref name="source"/>.</param>
        /// <param name="length">The aggregated length. Each Unicode character is a 16-bit (2-byte) value.</param>
        public static string ToStringUni(this IntPtr source, int sourceOffset, int length)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
            if (length < 0)
                throw new ArgumentOutOfRangeException("length", "Value can not be negative.");

            string result = string.Empty;

            if (length > 0)
            {
                if (sourceOffset > 0)
                    source = Win32.Add(source, sourceOffset);

                // length counts 16-bit characters, so the span read is 2 * length bytes starting
                // at the byte offset sourceOffset.
                result = Marshal.PtrToStringUni(source, length);
            }

            // Only trailing NUL characters are removed, so a padded fixed-length buffer returns
            // its text without the padding.
            return result?.TrimEnd('\0');
        }

        /// <summary>
        /// Спчитывает строку из памяти и возвращает ее.
        /// </summary>
        /// <param name="source">Устанавливает указатель , который указывает на начало строки Unicode.</param>
        public static string ToStringUni(this IntPtr source)
        {
            // Reads a NUL-terminated UTF-16 string. The memory must contain the terminator.
            return Marshal.PtrToStringUni(source)?.TrimEnd('\0');
        }

        /// <summary>
        /// <para>Преобразование указателя в новый <see cref="System.Object"/>, размещенный в управляемой памяти.</para>
        /// <para>Сериализация и десериализация возможна только с типами платформы .NET без конструкторов.</para>
        /// <para>Полная сериализация требует сериализации вложенных объектов одного типа одного.</para>
        /// <para>Например: struct A { string text; }; <see cref="System.Native.MarshalIntPtr.ToStruct(System.IntPtr, System.Type)"/> </para>
        /// </summary>
        /// <param name="source">Указатель на блок памяти, содержащий данные о типе платформы .NET.</param>
        /// <param name="structureType">Тип <see cref="System.Type"/> содержащий данные после преобразования.</param>
        /// <returns>Экземпляр новый объект <see cref="System.Object"/> указанного типа.</returns>
        /// <see cref="System.Native.MarshalIntPtr.ToStruct{T}(System.IntPtr)"/>
        public static object ToStruct(this IntPtr source, Type structureType)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (structureType == null)
                throw new ArgumentNullException("structureType");

            // The result is a new boxed object of structureType, built from the bytes at source.
            return Marshal.PtrToStructure(source, structureType);
        }

        /// <summary>
        /// <para>Преобразование указателя в новый <see cref="System.Object"/>, размещенный в управляемой памяти.</para>
        /// <para>Сериализация и десериализация возможна только с типами платформы .NET без конструкторов.</para>
        /// <para>Полная сериализация требует сериализации вложенных объектов одного типа одного.</para>
        /// <para>Например: struct A { string text; }; <see cref="System.Native.MarshalIntPtr.ToStruct(System.IntPtr, System.Type)"/> </para>
        /// </summary>
        /// <param name="source">Указатель на блок памяти, содержащий данные о типе платформы .NET.</param>
        /// <param name="offset">Смещение на отступ байтов для указателя <paramref name="source"/>.</param>
        /// <param name="structureType">Тип <see cref="System.Type"/> содержащий данные после преобразования.</param>
        /// <returns>Экземпляр новый объект <see cref="System.Object"/> указанного типа.</returns>
        public static object ToStruct(this IntPtr source, int offset, Type structureType)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (structureType == null)
                throw new ArgumentNullException("structureType");

            // offset is in bytes and is not range checked, so a negative value moves the read to
            // before source.
            return Marshal.PtrToStructure(Win32.Add(source, offset), structureType);
        }

        /// <summary>
        /// Преобразовывает неуправляемый блок памяти в управляемый объект.
        /// </summary>
        /// <param name="structure">Содержит данные об управляемом объекте, в котором озмпещаются данные об управлемом объекте.</param>
        public static void ToStruct(this IntPtr source, object structure)
        {
            // Fills an existing object instead of creating one. This form needs a formatted class,
            // because a boxed struct would be filled as a copy that the caller cannot see. source
            // is not run through the handle check here.
            if (structure == null)
                throw new ArgumentNullException("structure");

            Marshal.PtrToStructure(source, structure);
        }

        /// <summary>
        /// Преобразовывает неуправляемый блок памяти в управляемый объект.
        /// </summary>
        /// <param name="structure">Содержит данные об управляемом объекте, в котором озмпещаются данные об управлемом объекте.</param>
        /// <param name="offset">Смещение на отступ байтов для указателя <paramref name="source"/>.</param>
        public static void ToStruct(this IntPtr source, int offset, object structure)
        {
            if (structure == null)
                throw new ArgumentNullException("structure");

            Marshal.PtrToStructure(Win32.Add(source, offset), structure);
        }

        /// <summary>
        /// <para>Преобразование указателя в новый Object, размещенный в управляемой памяти.</para>
        /// <para>Сериализация и десериализация возможна только с типами платформы .NET без конструкторов.</para>
        /// <para>Полная сериализация требует сериализации вложенных объектов одного типа один.</para>
        /// <para>Например:</para>
        /// <code>
        /// struct A
        /// {
        ///     string text;
        /// };
        /// </code>
        /// <see cref="System.Native.MarshalIntPtr.ToStruct(System.IntPtr, System.Type)"/>. 
        /// </summary>
        /// <typeparam name="T">Тип для преобразования.</typeparam>
        /// <param name="source">Указатель на блок неуправляемой памяти.</param>
        /// <returns>Управляемый объект типа <typeparamref name="T"/>.</returns>
        public static T ToStruct<T>(this IntPtr source)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            // The handle is checked twice, once here and once in the Type overload. The cast
            // unboxes the result to T.
            return (T)ToStruct(source, typeof(T));
        }

        /// <summary>
        /// <para>Преобразование указателя в новый Object, размещенный в управляемой памяти.</para>
        /// <para>Сериализация и десериализация возможна только с типами платформы .NET без конструкторов.</para>
        /// <para>Полная сериализация требует сериализации вложенных объектов одного типа один.</para>
        /// <para>Например:</para>
        /// <code>
        /// struct A
        /// {
        ///     string text;
        /// };
        /// </code>
        /// <see cref="System.Native.MarshalIntPtr.ToStruct(System.IntPtr, System.Type)"/>. 
        /// </summary>
        /// <typeparam name="T">Тип для преобразования.</typeparam>
        /// <returns>Управляемый объект типа <typeparamref name="T"/>.</returns>
        public static T ToStruct<T>(this IntPtr source, int offset)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            // offset is in bytes, and ToStruct applies it before reading.
            return (T)ToStruct(source, offset, typeof(T));
        }

        /// <summary>
        /// Copies bytes from a unmanaged memory to array of bytes managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of bytes.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, byte[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(source, target, targetOffset, count);
        }

        /// <summary>
        /// Copies bytes from a unmanaged memory to array of bytes managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of bytes.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, byte[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies chars from a unmanaged memory to array of Unicode chars managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of chars.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, char[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(source, target, targetOffset, count);
        }

        /// <summary>
        /// Copies chars from a unmanaged memory to array of Unicode chars managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of chars.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, char[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of double-precision floating-point numbers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of double-precision floating-point numbers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, double[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(source, target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of double-precision floating-point numbers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of double-precision floating-point numbers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, double[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of single-precision floating-point numbers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of single-precision floating-point numbers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, float[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(source, target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of single-precision floating-point numbers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of single-precision floating-point numbers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, float[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of 32-bit signed integers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of 32-bit signed integers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, int[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(source, target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of 32-bit signed integers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of 32-bit signed integers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, int[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of 64-bit signed integers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of 64-bit signed integers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, long[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(source, target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of 64-bit signed integers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of 64-bit signed integers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, long[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of 16-bit signed integers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="target">The destination array of 16-bit signed integers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, short[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(source, target, targetOffset, count);
        }

        /// <summary>
        /// Copies elements from a unmanaged memory to array of 16-bit signed integers managed memory.
        /// </summary>
        /// <param name="source">A pointer that indicates the target memory location.</param>
        /// <param name="sourceOffset">Zero-based index that indicates the zero-based location where the copying begins. inside the target memory block.</param>
        /// <param name="target">The destination array of 16-bit signed integers.</param>
        /// <param name="targetOffset">Offset in the destination array that indicates the zero-based location where the starts copying.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, short[] target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies the contents of a unmanaged memory pointer to a managed array.
        /// </summary>
        /// <param name="source">A pointer that indicates the source memory location.</param>
        /// <param name="target">The array to copy to.</param>
        /// <param name="targetOffset">The offset in the target array at which the copy starts.</param>
        /// <param name="count">The number of elements to copy.</param>
        public static void Write(this IntPtr source, Array target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");

            // Element-by-element read using the AlignedSizeOf stride. Memory written by
            // Copy(Array, ...) for the same element type reads back in the same order.
            CopyImpl(source, target, targetOffset, count);
        }

        /// <summary>
        /// Copies the contents of a unmanaged memory pointer to a managed array.
        /// </summary>
        /// <param name="source">A pointer that indicates the source memory location.</param>
        /// <param name="sourceOffset">The offset in the source memory block at which the copy starts.</param>
        /// <param name="target">The array to copy to.</param>
        /// <param name="targetOffset">The offset in the target array at which the copy starts.</param>
        /// <param name="count">The number of elements to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, Array target, int targetOffset, int count)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");

            // sourceOffset is in bytes. The element stride starts counting from that address.
            CopyImpl(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        public static void Write(this IntPtr source, Stream target, int length)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (target == null)
                throw new ArgumentNullException("target");
            if (length < 0)
                throw new ArgumentOutOfRangeException("length");

            // length is in bytes. Zero writes nothing to the stream. The stream position moves
            // forward by length.
            CopyImpl(source, target, length);
        }

        public static void Write(this IntPtr source, int sourceOffset, Stream target, int length)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (length < 0)
                throw new ArgumentOutOfRangeException("length");

            CopyImpl(Win32.Add(source, sourceOffset), target, length);
        }

        public static void Write(this IntPtr source, IntPtr target, int length)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (IsInvalid(target))
                throw new ArgumentException("Handle is invalid", "target");
            if (length < 0)
                throw new ArgumentOutOfRangeException("length", "Value must be greater than zero.");

            // memcpy takes the destination first, so the data goes from source into target. Both
            // blocks must hold length bytes, and the two ranges should not overlap.
            if (length > 0)
                Win32.memcpy(target, source, length);
        }

        public static void Write(this IntPtr source, int sourceOffset, IntPtr target, int length)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
            if (IsInvalid(target))
                throw new ArgumentException("Handle is invalid", "target");
            if (length < 0)
                throw new ArgumentOutOfRangeException("length", "Value must be greater than zero.");

            if (length > 0)
                Win32.memcpy(target, Win32.Add(source, sourceOffset), length);
        }

        public static void WriteByte(this IntPtr source, byte value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            // The handle check is the only guard here. The block must hold at least one byte.
            Marshal.WriteByte(source, value);
        }

        public static void WriteByte(this IntPtr source, int sourceOffset, byte value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            Marshal.WriteByte(source, sourceOffset, value);
        }

        public static void WriteInt16(this IntPtr source, short value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            // Delegates with a zero offset, so the same checks run again in the offset overload.
            WriteInt16(source, 0, value);
        }

        public static void WriteInt16(this IntPtr source, int sourceOffset, short value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            Marshal.WriteInt16(source, sourceOffset, value);
        }

        public static void WriteInt32(this IntPtr source, int value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            Marshal.WriteInt32(source, value);
        }

        public static void WriteInt32(this IntPtr source, int sourceOffset, int value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            Marshal.WriteInt32(source, sourceOffset, value);
        }

        public static void WriteInt64(this IntPtr source, long value)
        {
            // This overload has no check of its own. The handle check happens in the offset
            // overload it delegates to.
            WriteInt64(source, 0, value);
        }

        public static void WriteInt64(this IntPtr source, int sourceOffset, long value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            Marshal.WriteInt64(source, sourceOffset, value);
        }

        public static void WriteIntPtr(this IntPtr source, IntPtr value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            Marshal.WriteIntPtr(source, value);
        }

        public static void WriteIntPtr(this IntPtr source, int sourceOffset, IntPtr value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            // The value is pointer-sized, so the block needs 4 or 8 bytes available at the offset.
            Marshal.WriteIntPtr(Win32.Add(source, sourceOffset), value);
        }

        public static void WriteUInt16(this IntPtr source, ushort value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            // Stores the same 16 bits. For example, 65535 is written as short -1.
            Marshal.WriteInt16(source, (short)value);
        }

        public static void WriteUInt16(this IntPtr source, int sourceOffset, ushort value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            Marshal.WriteInt16(source, sourceOffset, (short)value);
        }

        public static void WriteUInt32(this IntPtr source, uint value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            // Stores the same 32 bits, so values above int.MaxValue become negative ints with
            // identical bytes.
            Marshal.WriteInt32(source, (int)value);
        }

        public static void WriteUInt32(this IntPtr source, int sourceOffset, uint value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            Marshal.WriteInt32(source, sourceOffset, (int)value);
        }

        public static void WriteUInt64(this IntPtr source, ulong value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");

            // Stores the same 64 bits, so values above long.MaxValue keep their bytes unchanged.
            Marshal.WriteInt64(source, (long)value);
        }

        public static void WriteUInt64(this IntPtr source, int sourceOffset, ulong value)
        {
            if (IsInvalid(source))
                throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");

            Marshal.WriteInt64(source, sourceOffset, (long)value);
        }

        #endregion

    }
}
