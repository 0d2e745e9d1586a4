using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Native
{
    /// <summary>
    /// Provides the dll utilities for <see cref="System.IntPtr"/>.
    /// </summary>
    public static class MarshalIntPtr
    {

        #region Marhal

        /// <summary>
        /// Copies an managed specific <see cref="System.Array"/> to an newly allocated memory region.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The <see cref="System.IntPtr"/></returns>
        public static IntPtr ArrayToPtr(Array source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            // An empty array is rejected, so AllocHGlobal is never asked for zero bytes.
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            return ArrayToPtrImpl(source, 0, source.Length);
        }

        /// <summary>
        /// Copies an managed specific <see cref="System.Array"/> to an newly allocated memory region.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="count">The count.</param>
        /// <returns>The <see cref="System.IntPtr"/></returns>
        public static IntPtr ArrayToPtr(Array source, int sourceOffset, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            // sourceOffset must name an existing element, so it must be less than source.Length.
            if (sourceOffset < 0 || sourceOffset >= source.Length)
                throw new ArgumentOutOfRangeException("sourceOffset");
            // The range must end inside the array. For example, with length 10 and offset 4, count
            // can be at most 6.
            if (count < 0 || sourceOffset + count > source.Length)
                throw new ArgumentOutOfRangeException("count");
            return ArrayToPtrImpl(source, sourceOffset, count);
        }

        /// <summary>
        /// Allocates unmanaged memory with AllocHGlobal and copies the range into it. The caller
        /// owns the returned block and must free it with Marshal.FreeHGlobal.
        /// </summary>
        private static IntPtr ArrayToPtrImpl(Array source, int sourceOffset, int count)
        {
            Type elementType = source.GetType().GetElementType();
            int elementSize = Marshal.SizeOf(elementType);
            // Each element gets a slot rounded up to a multiple of 8 bytes. For example, a size of
            // 12 gives (19 / 8) * 8 = 16, and 3 elements allocate 48 bytes.
            int slotSize = ((elementSize + 7) / 8) * 8;
            IntPtr target = Marshal.AllocHGlobal(slotSize * count);
            // Copy validates the range again, then fills the new block through CopyImpl.
            Copy(source, sourceOffset, target, count);
            return target;
        }

        /// <summary>
        /// Copies data from an specific <see cref="System.Byte"/> array to an unmanaged memory pointer. 
        /// </summary>
        /// <param name="source">The source pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">The target pointer.</param>
        /// <param name="count">The number of bytes to copy.</param>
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
            // A count of zero passes the checks and copies nothing.
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies data from an specific <see cref="System.Byte"/> array to an unmanaged memory pointer. 
        /// </summary>
        /// <param name="source">The source pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">The target pointer.</param>
        /// <param name="targetOffset">The target offset.</param>
        /// <param name="count">The number of bytes to copy.</param>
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
                // Only a positive offset moves the pointer. A negative targetOffset is not checked
                // here and leaves the pointer where it is.
                if (targetOffset > 0)
                    target = Win32.Add(target, targetOffset);
                Marshal.Copy(source, sourceOffset, target, count);
            }
        }

        /// <summary>
        /// Copies data from an specific <see cref="System.Char"/> array to an unmanaged memory pointer. 
        /// </summary>
        /// <param name="source">The source pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">The target pointer.</param>
        /// <param name="count">The character count.</param>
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
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies data from an specific <see cref="System.Double"/> array to an unmanaged memory pointer. 
        /// </summary>
        /// <param name="source">The source pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">The target pointer.</param>
        /// <param name="count">The count of 64bit double values.</param>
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
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies data from an specific <see cref="System.Single"/> array to an unmanaged memory pointer. 
        /// </summary>
        /// <param name="source">The source pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">The target pointer.</param>
        /// <param name="count">The count of 32bit float values.</param>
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
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies data from an specific <see cref="System.Int32"/> array to an unmanaged memory pointer. 
        /// </summary>
        /// <param name="source">The source pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">The target pointer.</param>
        /// <param name="count">The count of 32 bit integer values.</param>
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
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies data from an specific <see cref="System.Int64"/> array to an unmanaged memory pointer. 
        /// </summary>
        /// <param name="source">The source pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">The target pointer.</param>
        /// <param name="count">The count of 64 bit long values.</param>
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
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies data from an specific <see cref="System.Int16"/> array to an unmanaged memory pointer. 
        /// </summary>
        /// <param name="source">The source pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">The target pointer.</param>
        /// <param name="count">The count of 16 bit short values.</param>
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
            if (count > 0)
                Marshal.Copy(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies data from an specific <see cref="System.Array"/> to an unmanaged memory pointer. 
        /// </summary>
        /// <param name="source">The source array.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">The target pointer.</param>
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
            // CopyImpl zeroes count times the padded element size at target before writing, so
            // that much memory must be writable.
            CopyImpl(source, sourceOffset, target, count);
        }

        /// <summary>
        /// Copies data from an specific <see cref="System.Array"/> to an unmanaged memory pointer. 
        /// </summary>
        /// <param name="source">The source array.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">The target pointer.</param>
        /// <param name="targetOffset">The target offset.</param>
        /// <param name="count">The number of array elements to copy.</param>
        public static void Copy(Array source, int sourceOffset, IntPtr target, int targetOffset, int count)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (source.Length == 0)
                throw new ArgumentOutOfRangeException("source", "Array is empty");
            if (sourceOffset < 0 || sourceOffset >= source.Length)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (count < 0 || sourceOffset + count > source.Length)
                throw new ArgumentOutOfRangeException("count");
            // Unlike the byte[] overload, a negative target offset throws here.
            if (targetOffset < 0)
                throw new ArgumentOutOfRangeException("targetOffset");
            // The offset is in bytes, while count is in elements, each of them AlignedSizeOf
            // bytes.
            if (count > 0)
                CopyImpl(source, sourceOffset, Win32.Add(target, targetOffset), count);
        }

        /// <summary>
        /// Marshals data from a managed published object to an unmanaged block of memory.
        /// </summary>
        /// <typeparam name="T">Type of the published primitive.</typeparam>
        /// <param name="source">A published data container that is to be marshaled to unmanaged memory.</param>
        /// <param name="target">A published data container to receive the data from unmanaged memory.</param>
        public static void Copy<T>(ref T source, ref T target)
        {
            // The handle from Win32.Alloc is disposed when the block is left, including when
            // ToStruct throws.
            using (var handle = Win32.Alloc(source))
            {
                // The data reaches target from the handle that holds a copy of source; a value type
                // is read back into the caller's variable, a class is filled in place.
                if (typeof(T).IsValueType)
                    target = ToStruct<T>(handle.DangerousGetHandle());
                else
                    MarshalSafe.ToStruct(handle, target);
            }
        }

        /// <summary>
        /// Writes count elements, starting at sourceOffset, one structure at a time. Each element
        /// gets a slot of AlignedSizeOf bytes, so the target must hold at least count times that
        /// size.
        /// </summary>
        private static void CopyImpl(Array source, int sourceOffset, IntPtr target, int count)
        {
            if (count > 0)
            {
                Type elementType = source.GetType().GetElementType();
                // This stride is the padded element size. For 12-byte elements on a 64-bit process
                // it is 16, so three elements cover 48 bytes.
                int stride = AlignedSizeOf(elementType);

                // need to wipe the buffer (else there can be random data, including alignment zones)
                Win32.ZeroMemory(target, count * stride);
                
                for (int i = 0; i < count; i++)
                {
                    // GetValue boxes each element, so any element type StructureToPtr accepts
                    // works here, not only primitives.
                    object value = source.GetValue(i + sourceOffset);
                    // A null element is skipped and its slot keeps the zeros written above, so
                    // native code sees an all-zero entry in that place.
                    if (value != null)
                    {
                        // With deleteOld set to true, StructureToPtr releases substructures it
                        // finds in the slot. Zeroing the buffer first means it only ever finds
                        // zeros there, never leftover bytes.
                        Marshal.StructureToPtr(value, Win32.Add(target, i * stride), true);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific byte array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="target">The target.</param>
        /// <param name="targetOffset">The target offset.</param>
        /// <param name="count">The total number of bytes to read and copy.</param>
        public static void Copy(this IntPtr source, byte[] target, int targetOffset, int count)
        {
            // Reads from offset 0 of source. The validation happens in the overload this calls.
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific byte array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">An published byte array.</param>
        /// <param name="targetOffset">The offset in the target array where the copy starts.</param>
        /// <param name="count">The total number of bytes to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, byte[] target, int targetOffset, int count)
        {
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            // An empty array is only rejected when count is positive. The targetOffset check that
            // follows still rejects any offset into an empty array.
            if (target.Length == 0 && count > 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            // An offset equal to target.Length throws even when count is zero.
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            // Reads count elements from source + sourceOffset into target, starting at element
            // targetOffset.
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific char array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="target">An published char array.</param>
        /// <param name="targetOffset">The offset in the target array where the copy starts.</param>
        /// <param name="count">The total number of chars to copy.</param>
        public static void Copy(this IntPtr source, char[] target, int targetOffset, int count)
        {
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific char array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">An published char array.</param>
        /// <param name="targetOffset">The offset in the target array where the copy starts.</param>
        /// <param name="count">The total number of chars to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, char[] target, int targetOffset, int count)
        {
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0 && count > 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific double (64bit) array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="target">An published double (64bit) float array.</param>
        /// <param name="targetOffset">The offset in the target array where the copy starts.</param>
        /// <param name="count">The total number of double (64bit) float values to copy.</param>
        public static void Copy(this IntPtr source, double[] target, int targetOffset, int count)
        {
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific double (64bit) array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">An published double (64bit) float array.</param>
        /// <param name="targetOffset">The offset in the target array where the copy starts.</param>
        /// <param name="count">The total number of double (64bit) float values to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, double[] target, int targetOffset, int count)
        {
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0 && count > 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific single (32bit) float array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="target">An published single (32bit) float array.</param>
        /// <param name="targetOffset">The offset in the target array where the copy starts.</param>
        /// <param name="count">The total number of single (32bit) float values to copy.</param>
        public static void Copy(this IntPtr source, float[] target, int targetOffset, int count)
        {
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific single (32bit) float array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">An published single (32bit) float array.</param>
        /// <param name="targetOffset">The offset in the target array where the copy starts.</param>
        /// <param name="count">The total number of single (32bit) float values to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, float[] target, int targetOffset, int count)
        {
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0 && count > 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific 32bit integer array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="target">An published integer (32bit) array.</param>
        /// <param name="targetOffset">The offset in the target array where the copy starts.</param>
        /// <param name="count">The total number of integer (32bit) values to copy.</param>
        public static void Copy(this IntPtr source, int[] target, int targetOffset, int count)
        {
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific 32bit integer array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">An published integer (32bit) array.</param>
        /// <param name="targetOffset">The offset in the target array where the copy starts.</param>
        /// <param name="count">The total number of integer (32bit) values to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, int[] target, int targetOffset, int count)
        {
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0 && count > 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific 64bit long array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="target">An published long integer (64bit) array.</param>
        /// <param name="targetOffset">The offset in the target array where the copy starts.</param>
        /// <param name="count">The total number of long integer (64bit) values to copy.</param>
        public static void Copy(this IntPtr source, long[] target, int targetOffset, int count)
        {
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific 64bit long array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">An published long integer (64bit) array.</param>
        /// <param name="targetOffset">The offset in the target array where the copy starts.</param>
        /// <param name="count">The total number of long integer (64bit) values to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, long[] target, int targetOffset, int count)
        {
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0 && count > 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific short (16bit) array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="target">An published short (16bit) array.</param>
        /// <param name="targetOffset">The offset in the target array where the copy starts.</param>
        /// <param name="count">The total number of short (16bit) values to copy.</param>
        public static void Copy(this IntPtr source, short[] target, int targetOffset, int count)
        {
            Copy(source, 0, target, targetOffset, count);
        }

        /// <summary>
        /// Copies the unmanaged memory from the current pointer to an specific short (16bit) array.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">An published short (16bit) array.</param>
        /// <param name="targetOffset">The offset in the target array where the copy starts.</param>
        /// <param name="count">The total number of short (16bit) values to copy.</param>
        public static void Copy(this IntPtr source, int sourceOffset, short[] target, int targetOffset, int count)
        {
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
            if (target == null)
                throw new ArgumentNullException("target");
            if (target.Length == 0 && count > 0)
                throw new ArgumentOutOfRangeException("target", "Array is empty");
            if (targetOffset < 0 || targetOffset >= target.Length)
                throw new ArgumentOutOfRangeException("targetOffset");
            if (count < 0 || targetOffset + count > target.Length)
                throw new ArgumentOutOfRangeException("count");
            if (count > 0)
                Marshal.Copy(Win32.Add(source, sourceOffset), target, targetOffset, count);
        }

        /// <summary>
        /// Gets the padded size of the type T.
        /// </summary>
        /// <returns>The size of an struct/union, including padding, in bytes.</returns>
        internal static int AlignedSizeOf<T>() where T : struct
        {
            return AlignedSizeOf(typeof(T));
        }

        /// <summary>
        /// Returns the amount of padding bytes automatically added to accommodate the alignment requirement.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The size of an struct/union, including padding, in bytes.</returns>
        internal static int AlignedSizeOf(Type type)
        {
            // On a 64-bit process sizes of 1, 2 and 4 bytes are left as they are. On a 32-bit
            // process sizes of 1 and 2 are. Every other size is rounded up to the next multiple of
            // IntPtr.Size.
            int ptrSize = IntPtr.Size;
            int size = Marshal.SizeOf(type);

            if (ptrSize == 8)
            {
                if (size != 1 && size != 2 && size != 4 && size % ptrSize > 0)
                {
                    // For example, with IntPtr.Size 8 and size 12, the result is 12 + 8 - 4 = 16.
                    // A size of 16 is already a multiple and stays 16.
                    return size + ptrSize - (size % ptrSize);
                }
            }
            else
            {
                if (size != 1 && size != 2 && size % ptrSize > 0)
                {
                    // For example, with IntPtr.Size 4 and size 6, the result is 6 + 4 - 2 = 8. A
                    // size of 12 stays 12.
                    return size + ptrSize - (size % ptrSize);
                }
            }

            // Sizes that are excluded or already a multiple of the pointer size come back
            // unchanged.
            return size;
        }

        /// <summary>
        /// Reads count elements back into an existing array, starting at element targetOffset. Each
        /// element is read with the same stride AlignedSizeOf gives, so the layout must match what
        /// the array-to-pointer CopyImpl writes.
        /// </summary>
        private static void CopyImpl(IntPtr source, Array target, int targetOffset, int count)
        {
            if (count > 0)
            {
                Type elementType = target.GetType().GetElementType();
                int stride = AlignedSizeOf(elementType);
                for (int i = 0; i < count; i++)
                {
                    // The read address for element i is source plus i times the padded size. For
                    // example, 12-byte elements on a 64-bit process are read at offsets 0, 16, 32
                    // and so on.
                    target.SetValue(Marshal.PtrToStructure(Win32.Add(source, i * stride), elementType), i + targetOffset);
                }
            }
        }

        /// <summary>
        /// Copies length bytes into the stream in chunks of at most 4096 bytes, so the managed
        /// buffer stays small however large the block is.
        /// </summary>
        private static void CopyImpl(IntPtr source, Stream target, int length)
        {
            if (length > 0)
            {
                var buffer = new byte[4096];
                int remaining = length;
                while (remaining > 0)
                {
                    // For example, a length of 10000 is written as 4096, 4096 and 1808 bytes.
                    int chunkSize = Math.Min(remaining, 4096);
                    Marshal.Copy(source, buffer, 0, chunkSize);
                    target.Write(buffer, 0, chunkSize);
                    // The pointer moves forward by the number of bytes just written, so each chunk
                    // continues where the last one ended.
                    source = Win32.Add(source, chunkSize);
                    remaining -= chunkSize;
                }
            }
        }
        #endregion


		#region Write/Read

		/// <summary>
		/// A pointer counts as unusable when it is zero or equals Win32.InvalidHandle. Every method
		/// that calls this check throws before touching memory.
		/// </summary>
		private static bool IsInvalid(this IntPtr source)
		{
			return source == IntPtr.Zero || source == Win32.InvalidHandle;
		}

		/// <summary>
		/// Reads a <see cref="System.Byte"/> from the current <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <returns>The <see cref="System.Byte"/></returns>
        public static byte ReadByte(this IntPtr source)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
            return Marshal.ReadByte(source);
		}

		/// <summary>
		/// Reads a <see cref="System.Byte"/> from the current <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <returns>The <see cref="System.Byte"/></returns>
        public static byte ReadByte(this IntPtr source, int sourceOffset)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			// Zero is accepted. Only negative offsets throw.
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
            return Marshal.ReadByte(source, sourceOffset);
		}

		/// <summary>
		/// Reads a <see cref="System.Int16"/> from the current <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <returns>The <see cref="System.Int16"/></returns>
		public static short ReadInt16(this IntPtr source)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			return Marshal.ReadInt16(source);
		}

		/// <summary>
		/// Reads a <see cref="System.Int16"/> from the current <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <returns>The <see cref="System.Int16"/></returns>
		public static short ReadInt16(this IntPtr source, int sourceOffset)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			return Marshal.ReadInt16(source, sourceOffset);
		}

        /// <summary>
        /// Reads a <see cref="System.Int32"/> from the current <see cref="System.IntPtr"/>.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <returns>The <see cref="System.Int32"/></returns>
        public static int ReadInt32(this IntPtr source)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
            return Marshal.ReadInt32(source);
		}

		/// <summary>
		/// Reads a <see cref="System.Int32"/> from the current <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <returns>The <see cref="System.Int32"/></returns>
        public static int ReadInt32(this IntPtr source, int sourceOffset)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
            return Marshal.ReadInt32(source, sourceOffset);
		}

        /// <summary>
        /// Reads a <see cref="System.Int64"/> from the current <see cref="System.IntPtr"/>.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <returns>The <see cref="System.Int64"/></returns>
        public static long ReadInt64(this IntPtr source)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
            return Marshal.ReadInt64(source);
		}

		/// <summary>
		/// Reads a <see cref="System.Int64"/> from the current <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <returns>The <see cref="System.Int64"/></returns>
        public static long ReadInt64(this IntPtr source, int sourceOffset)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
            return Marshal.ReadInt64(source, sourceOffset);
		}

        /// <summary>
        /// Reads a <see cref="System.IntPtr"/> from the current <see cref="System.IntPtr"/>.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <returns>The <see cref="System.IntPtr"/></returns>
        public static IntPtr ReadIntPtr(this IntPtr source)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
            return Marshal.ReadIntPtr(source);
		}

        /// <summary>
        /// Reads a <see cref="System.IntPtr"/> from the current <see cref="System.IntPtr"/>.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <returns>The <see cref="System.IntPtr"/></returns>
        public static IntPtr ReadIntPtr(this IntPtr source, int sourceOffset)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			// The offset is added to the pointer first, then one pointer-sized value is read. That
			// is 8 bytes in a 64-bit process and 4 in a 32-bit one.
			return Marshal.ReadIntPtr(Win32.Add(source, sourceOffset));
		}

        /// <summary>
        /// Reads a <see cref="System.UInt16"/> from the current <see cref="System.IntPtr"/>.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <returns>The <see cref="System.UInt16"/></returns>
        public static ushort ReadUInt16(this IntPtr source)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			// The cast keeps the bits. For example, a stored short of -1 is returned as 65535.
			return (ushort)Marshal.ReadInt16(source);
		}

        /// <summary>
        /// Reads a <see cref="System.UInt16"/> from the current <see cref="System.IntPtr"/>.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <returns>The <see cref="System.UInt16"/></returns>
        public static ushort ReadUInt16(this IntPtr source, int sourceOffset)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
            return (ushort)Marshal.ReadInt16(source, sourceOffset);
		}

        /// <summary>
        /// Reads a <see cref="System.UInt32"/> from the current <see cref="System.IntPtr"/>.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <returns>The <see cref="System.UInt32"/></returns>
        public static uint ReadUInt32(this IntPtr source)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			// The cast keeps the bits, so a negative int read from memory comes back as a value
			// above int.MaxValue.
			return (uint)Marshal.ReadInt32(source);
		}

        /// <summary>
        /// Reads a <see cref="System.UInt32"/> from the current <see cref="System.IntPtr"/>.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <returns>The <see cref="System.UInt32"/></returns>
        public static uint ReadUInt32(this IntPtr source, int sourceOffset)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
            return (uint)Marshal.ReadInt32(source, sourceOffset);
		}

        /// <summary>
        /// Reads a <see cref="System.UInt64"/> from the current <see cref="System.IntPtr"/>.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <returns>The <see cref="System.UInt64"/></returns>
        public static ulong ReadUInt64(this IntPtr source)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			// The cast keeps all 64 bits of the stored value.
			return (ulong)Marshal.ReadInt64(source);
		}

        /// <summary>
        /// Reads a <see cref="System.UInt64"/> from the current <see cref="System.IntPtr"/>.
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <returns>The <see cref="System.UInt64"/></returns>
        public static ulong ReadUInt64(this IntPtr source, int sourceOffset)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
            return (ulong)Marshal.ReadInt64(source, sourceOffset);
		}

		/// <summary>
		/// Reads bytes one at a time from source until it meets the first byte equal to search.
		/// That byte is not part of the result. No length limit applies, so the search byte must
		/// occur in readable memory.
		/// </summary>
		private static byte[] ReadUntil(IntPtr source, byte search)
		{
			List<byte> data = new List<byte>();
			int offset = 0;
			byte item;
			// offset counts up from zero, so bytes are read in address
			// order.
			while ((item = Marshal.ReadByte(source, offset++)) != search)
			{
				data.Add(item);
			}
			return data.ToArray();
		}


		/// <summary>
		/// Converts a <see cref="System.String"/> to an unmanaged memory pointer that
		/// contains an equivalent specific string. 
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="encoding">The encoding.</param>
		/// <returns></returns>
		public static IntPtr StringToPtr(string source, Encoding encoding)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			// An empty string is rejected, so a zero-length allocation is never requested.
			if (source == string.Empty)
				throw new ArgumentException("Value is empty", "source");
			if (encoding == null)
				throw new ArgumentNullException("encoding");
			// MarshalBinary.ToPtr receives the encoded bytes exactly as GetBytes produced them. No
			// terminator is added here, so the byte count depends only on the encoding.
			return MarshalBinary.ToPtr(encoding.GetBytes(source));
		}

		/// <summary>
		/// Marshals data from a managed published object to an unmanaged memory pointer.
		/// </summary>
		/// <param name="source">A published object that holds the data to be marshaled. The object must 
		/// be an instance of a structure or class with the System.Runtime.InteropServices.StructLayoutAttribute
		/// attribute.</param>
		/// <param name="target">A pointer to an unmanaged block of memory, which must be allocated before this method is called.</param>
		/// <param name="deleteOld">TRUE to delete the old memory structure first; otherwise, FALSE.</param>
		public static void StructToPtr(object source, IntPtr target, bool deleteOld)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			// No handle check is done here, unlike the read methods. target must already point to
			// at least Marshal.SizeOf bytes for the object's type.
			Marshal.StructureToPtr(source, target, deleteOld);
		}

		/// <summary>
		/// Marshals data from a managed published object to an unmanaged block of memory.
		/// </summary>
		/// <param name="source">A published object that holds the data to be marshaled. The object must 
		/// be an instance of a structure or class with the System.Runtime.InteropServices.StructLayoutAttribute
		/// attribute.</param>
		/// <param name="target">A pointer to an unmanaged block of memory, which must be allocated before this method is called.</param>
		/// <param name="offset">The offset that is added to the pointer before marshaling</param>
		/// <param name="deleteOld">TRUE to delete the old memory structure first; otherwise, FALSE.</param>
		public static void StructToPtr(object source, IntPtr target, int offset, bool deleteOld)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			// The offset is added without a range check, so the caller must make sure target plus
			// offset still lies inside the block.
			Marshal.StructureToPtr(source, Win32.Add(target, offset), deleteOld);
		}

		/// <summary>
		/// Copies the unmanaged memory from the current pointer to an specific managed array.
		/// </summary>
		/// <typeparam name="T">Type of the specific item</typeparam>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="target">An published array to receive the data.</param>
		/// <param name="targetOffset">The offset in the target array where the copy starts.</param>
		/// <param name="count">The total number of items to copy.</param>
		public static void ToArray<T>(this IntPtr source, T[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (target == null)
				throw new ArgumentNullException("target");
			// targetOffset must index an existing element, so an offset equal to target.Length is
			// rejected even when count is zero.
			if (targetOffset < 0 || targetOffset >= target.Length)
				throw new ArgumentOutOfRangeException("targetOffset");
			if (count < 0 || targetOffset + count > target.Length)
				throw new ArgumentOutOfRangeException("count");
			// When the array is empty nothing is copied. With a non-empty array, a count of zero
			// also copies nothing because CopyImpl checks count.
			if (target.Length > 0)
				CopyImpl(source, target, targetOffset, count);
		}

		/// <summary>
		/// Copies the unmanaged memory from the current pointer to an specific managed array.
		/// </summary>
		/// <typeparam name="T">Type of the specific item</typeparam>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="count">The total number of items to create.</param>
		/// <returns>The <see cref="System.Array"/></returns>
		/// <remarks>
		/// The returned array must be desposed separetly.
		/// </remarks>
		public static T[] ToArray<T>(this IntPtr source, int count)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (count < 0)
				throw new ArgumentOutOfRangeException("count", "Value must be greater than zero.");
			// The array is created with count elements. A count of zero returns an empty array
			// without reading memory.
			T[] array = new T[count];
			if (array.Length > 0)
				CopyImpl(source, array, 0, count);
			return array;
		}

		/// <summary>
		/// Copies the unmanaged memory from the current pointer to an published byte array. 
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="count">The total number of bytes to read and copy.</param>
		/// <returns>A byte array with the specific data.</returns>
		public static byte[] ToBinary(this IntPtr source, int count)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (count < 0)
				throw new ArgumentOutOfRangeException("count", "Value must be greater than zero.");
            var result = new byte[count];
            // With a count of zero, Marshal.Copy copies nothing and an empty array is returned.
            Marshal.Copy(source, result, 0, result.Length);
			return result;
		}

		/// <summary>
		/// Copies the unmanaged memory from the current pointer to an published byte array. 
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="count">The total number of bytes to read and copy.</param>
		/// <returns>A byte array with the specific data.</returns>
		public static byte[] ToBinary(this IntPtr source, int sourceOffset, int count)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			if (count < 0)
				throw new ArgumentOutOfRangeException("count", "Value must be greater than zero.");
			var result = new byte[count];
			// The offset is added to the pointer before reading, so the read covers source +
			// sourceOffset up to count bytes past it.
			Marshal.Copy(Win32.Add(source, sourceOffset), result, 0, count);
			return result;
		}

		/// <summary>
		/// Converts a specific unmanaged memory block that contains a string to a managed
		/// <see cref="System.String"/>. 
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="length">The byte length.</param>
		/// <returns>The managed <see cref="System.String"/></returns>
        public static string ToStringAnsi(this IntPtr source, int sourceOffset, int length)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			// length is a count of bytes here, and zero is allowed.
			if (length < 0)
				throw new ArgumentOutOfRangeException("length", "Value can not be negative.");
			// When length is zero the result is the empty string and no memory is read, even
			// though the pointer was checked.
			string result = string.Empty;
			if (length > 0)
				result = Marshal.PtrToStringAnsi(Win32.Add(source, sourceOffset), length);
		    // A fixed-length read keeps any NUL padding in the buffer, so trailing '\0' characters
		    // are trimmed. NULs in the middle of the string are kept.
		    return result?.TrimEnd('\0');
		}

		/// <summary>
		/// Converts a specific unmanaged memory block that contains a string to a managed
		/// <see cref="System.String"/>. 
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="length">The byte length.</param>
		/// <returns>The managed <see cref="System.String"/></returns>
        public static string ToStringAnsi(this IntPtr source, int length)
		{
			return ToStringAnsi(source, 0, length);
		}

		/// <summary>
		/// Converts a specific unmanaged memory block that contains a string to a managed
		/// <see cref="System.String"/>. 
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <returns>The managed <see cref="System.String"/></returns>
        public static string ToStringAnsi(this IntPtr source)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
		    // Reads up to the first NUL terminator, so the block must contain one.
		    return Marshal.PtrToStringAnsi(source);
		}

		/// <summary>
		/// Converts a specific unmanaged memory block that contains a string to a managed
		/// <see cref="System.String" />.
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="length">The byte length.</param>
		/// <returns>The managed <see cref="System.String" /></returns>
		public static string ToStringAuto(this IntPtr source, int length)
		{
			return ToStringAuto(source, 0, length);
		}

		/// <summary>
		/// Converts a specific unmanaged memory block that contains a string to a managed
		/// <see cref="System.String" />.
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="length">The byte length.</param>
		/// <returns>The managed <see cref="System.String" /></returns>
		public static string ToStringAuto(this IntPtr source, int sourceOffset, int length)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			if (length < 0)
				throw new ArgumentOutOfRangeException("length", "Value can not be negative.");
			// The pointer only moves when the offset is positive. An offset of zero reads from
			// source itself.
			if (sourceOffset > 0)
				source = Win32.Add(source, sourceOffset);
			string result = string.Empty;
			if (length > 0)
				result = Marshal.PtrToStringAuto(source, length);
			// Unlike the Ansi and Uni overloads, this result is not trimmed, so trailing '\0'
			// characters from a fixed-length buffer stay in the string.
			return result;
		}

        /// <summary>
        /// Converts a specific unmanaged memory block that contains a string to a managed
        /// <see cref="System.String"/>. 
        /// </summary>
        /// <param name="source">An unmanaged memory pointer.</param>
        /// <returns>The managed <see cref="System.String"/></returns>
		public static string ToStringAuto(this IntPtr source)
		{
		    // This overload does no handle check. It reads up to the first NUL terminator.
		    var uni = Marshal.PtrToStringAuto(source);
            // PtrToStringAuto returns null for a zero pointer, and the null-conditional passes
            // that null through instead of throwing.
            return uni?.TrimEnd('\0');
		}

		/// <summary>
		/// Converts a specific unmanaged memory block that contains a string to a managed
		/// <see cref="System.String"/>.
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="length">The byte length.</param>
		/// <returns>The managed <see cref="System.String"/></returns>
		public static string ToStringUni(this IntPtr source, int length)
		{
			return ToStringUni(source, 0, length);
		}

		/// <summary>
		/// Converts a specific unmanaged memory block that contains a string to a managed
		/// <see cref="System.String"/>.
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="length">The byte length.</param>
		/// <returns>The managed <see cref="System.String"/></returns>
		public static string ToStringUni(this IntPtr source, int sourceOffset, int length)
		{
			if (source.IsInvalid())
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
				// PtrToStringUni takes a character count here, so length is read as UTF-16
				// characters, two bytes each.
				result = Marshal.PtrToStringUni(source, length);
			}
		    // Trailing NUL padding inside the fixed length is removed, as in ToStringAnsi.
		    return result?.TrimEnd('\0');
		}

		/// <summary>
		/// Converts a specific unmanaged memory block that contains a string to a managed
		/// <see cref="System.String"/>.
		/// </summary>
		/// <param name="source">An unmanaged memory pointer.</param>
		/// <returns>The managed <see cref="System.String"/></returns>
		public static string ToStringUni(this IntPtr source)
		{
			// This overload does no handle check. PtrToStringUni returns null for a zero pointer,
			// and that null is returned as is.
			string uni = Marshal.PtrToStringUni(source);
            return uni?.TrimEnd('\0');
		}

		/// <summary>
		/// Converts the specific unmanaged block of memory to a published managed object.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="structureType">The type of the published object to which to convert the data.</param>
		/// <returns>A specific managed object (as an instance of type 'structureType').</returns>
		public static object ToStruct(this IntPtr source, Type structureType)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (structureType == null)
				throw new ArgumentNullException("structureType");
			return Marshal.PtrToStructure(source, structureType);
		}

		/// <summary>
		/// Converts the specific unmanaged block of memory at the specific offset to a published managed object.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="offset">The number of bytes from the start of the 'p' block of unmanaged memory to the start of the data to read.</param>
		/// <param name="structureType">The type of the published object to which to convert the data.</param>
		/// <returns>A specific managed object (as an instance of type 'structureType').</returns>
		public static object ToStruct(this IntPtr source, int offset, Type structureType)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (structureType == null)
				throw new ArgumentNullException("structureType");
			// offset is not range-checked here. A negative value reads before source.
			return Marshal.PtrToStructure(Win32.Add(source, offset), structureType);
		}

		/// <summary>
		/// Converts the specific unmanaged block of memory at the specific offset to a published managed object.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="structure">Must be an instance of a formatted class. It cannot be a primitive type.
		/// Contains the data marshaled from the block of unmanaged memory.</param>
		public static void ToStruct(this IntPtr source, object structure)
		{
			if (structure == null)
				throw new ArgumentNullException("structure");
            // No handle check here. structure must be a formatted class instance, because
            // PtrToStructure fills it in place.
            Marshal.PtrToStructure(source, structure);
		}

		/// <summary>
		/// Converts the specific unmanaged block of memory at the specific offset to a published managed object.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="offset">The number of bytes from the start of the 'p' block of unmanaged memory to the start of the data to read.</param>
		/// <param name="structure">Must be an instance of a formatted class. It cannot be a primitive type.
		/// Contains the data marshaled from the block of unmanaged memory.</param>
		public static void ToStruct(this IntPtr source, int offset, object structure)
		{
			if (structure == null)
				throw new ArgumentNullException("structure");
            // No handle check here. The offset is added to source as given.
            Marshal.PtrToStructure(Win32.Add(source, offset), structure);
		}

		/// <summary>
		/// Converts the specific unmanaged block of memory at the specific offset to a published structure object.
		/// </summary>
		/// <typeparam name="T">The kind of containging structure to converter the memory block.</typeparam>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <returns>The structure object of type 'T'.</returns>
		public static T ToStruct<T>(this IntPtr source)
        {
            if (source.IsInvalid())
                throw new ArgumentException("Handle is invalid", "source");
            // The check is repeated in the non-generic ToStruct this calls. The cast unboxes the
            // result, which must be of type T.
            return (T)ToStruct(source, typeof(T));
        }

		/// <summary>
		/// Converts the specific unmanaged block of memory at the specific offset to a published structure object.
		/// </summary>
		/// <typeparam name="T">The kind of containging structure to converter the memory block.</typeparam>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="offset">The number of bytes from the start of the 'p' block of unmanaged memory to the start of the data to read.</param>
		/// <returns>The structure object of type 'T'.</returns>
		public static T ToStruct<T>(this IntPtr source, int offset)
		{
            if (source.IsInvalid())
                throw new ArgumentException("Handle is invalid", "source");
			// The offset is passed on unchanged. The cast unboxes the result, which must be of
			// type T.
			return (T)ToStruct(source, offset, typeof(T));
		}

        /// <summary>
        /// Copies the specific byte array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
        /// </summary>
        /// <param name="source">An specific unmanaged memory pointer.</param>
        /// <param name="target">The source byte array.</param>
        /// <param name="count">The number of bytes to copy.</param>
        public static void Write(this IntPtr source, byte[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (target == null)
				throw new ArgumentNullException("target");
			// An empty array throws even when count is zero.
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
		/// Copies the specific byte array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="target">The source byte array.</param>
		/// <param name="count">The number of bytes to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, byte[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
		/// Copies the specific char array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="target">The source char array.</param>
		/// <param name="count">The number of chars to copy.</param>
		public static void Write(this IntPtr source, char[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
		/// Copies the specific char array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="target">The source char array.</param>
		/// <param name="count">The number of chars to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, char[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
		/// Copies the specific double array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="target">The source double (64bit) array.</param>
		/// <param name="count">The number of double (64bit) values to copy.</param>
		public static void Write(this IntPtr source, double[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
		/// Copies the specific double array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="target">The source double (64bit) array.</param>
		/// <param name="count">The number of double (64bit) values to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, double[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
		/// Copies the specific float array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="target">The source single (32bit) array.</param>
		/// <param name="count">The number of single (32bit) values to copy.</param>
		public static void Write(this IntPtr source, float[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
		/// Copies the specific float array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="target">The source single (32bit) array.</param>
		/// <param name="count">The number of single (32bit) values to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, float[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
		/// Copies the specific Int32 array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="target">The source 32 bit integer array.</param>
		/// <param name="count">The number of  32 bit integer values to copy.</param>
		public static void Write(this IntPtr source, int[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
		/// Copies the specific Int32 array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="target">The source 32 bit integer array.</param>
		/// <param name="count">The number of  32 bit integer values to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, int[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
		/// Copies the specific Int64 array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="target">The source 64 bit long integer array.</param>
		/// <param name="count">The number of  64 bit long integer values to copy.</param>
		public static void Write(this IntPtr source, long[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
		/// Copies the specific Int64 array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="target">The source 64 bit long integer array.</param>
		/// <param name="count">The number of  64 bit long integer values to copy.</param>
        public static void Write(this IntPtr source, int sourceOffset, long[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
		/// Copies the specific Int16 array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="target">The source 16 bit short integer array.</param>
		/// <param name="count">The number of  16 bit short integer values to copy.</param>
        public static void Write(this IntPtr source, short[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
		/// Copies the specific Int16 array to the unmanaged memory block pointed to by the specific <see cref="System.IntPtr"/>.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="target">The source 16 bit short integer array.</param>
		/// <param name="count">The number of  16 bit short integer values to copy.</param>
		public static void Write(this IntPtr source, int sourceOffset, short[] target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
		/// Marshals data from a specific array to an unmanaged memory pointer.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="target">The source array.</param>
		/// <param name="count">The number of array elements to copy.</param>
		public static void Write(this IntPtr source, Array target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
				CopyImpl(source, target, targetOffset, count);
		}

		/// <summary>
		/// Marshals data from a specific array to an unmanaged memory pointer.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="target">The source array.</param>
		/// <param name="count">The number of array elements to copy.</param>
		public static void Write(this IntPtr source, int sourceOffset, Array target, int targetOffset, int count)
		{
			if (source.IsInvalid())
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
			// The offset moves the unmanaged read position. targetOffset picks the first array
			// element that is filled.
			if (count > 0)
				CopyImpl(Win32.Add(source, sourceOffset), target, targetOffset, count);
		}

		/// <summary>
		/// Copies the specific unmanaged memory from the current pointer to an specific managed stream.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="target">An published stream to receive the data.</param>
		/// <param name="length">The total number of bytes to read and copy.</param>
        public static void Write(this IntPtr source, Stream target, int length)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (target == null)
				throw new ArgumentNullException("target");
			if (length < 0)
				throw new ArgumentOutOfRangeException("length");
            // The check on length is repeated in CopyImpl, so a zero length never writes to the
            // stream.
            if (length > 0)
			    CopyImpl(source, target, length);
		}

        /// <summary>
        /// Copies the specific unmanaged memory from the current pointer to an specific managed stream.
        /// </summary>
        /// <param name="source">An specific unmanaged memory pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">An published stream to receive the data.</param>
        /// <param name="length">The total number of bytes to read and copy.</param>
		public static void Write(this IntPtr source, int sourceOffset, Stream target, int length)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset");
			if (target == null)
				throw new ArgumentNullException("target");
			if (length < 0)
				throw new ArgumentOutOfRangeException("length");
            if (length > 0)
                CopyImpl(Win32.Add(source, sourceOffset), target, length);
		}

		/// <summary>
		/// Copies the specific unmanaged memory from the current pointer to an specific unmanaged memory pointer.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="target">A specific pointer to receive the unmanaged memory data.</param>
		/// <param name="length">The total number of bytes to read and copy.</param>
		public static void Write(this IntPtr source, IntPtr target, int length)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (target.IsInvalid())
				throw new ArgumentException("Handle is invalid", "target");
            if (length < 0)
                throw new ArgumentOutOfRangeException("length", "Value must be greater than zero.");
            // A length of zero skips the native call.
            if (length > 0)
			    Win32.memcpy(target, source, length);
		}

        /// <summary>
        /// Copies the specific unmanaged memory from the current pointer to an specific unmanaged memory pointer.
        /// </summary>
        /// <param name="source">An specific unmanaged memory pointer.</param>
        /// <param name="sourceOffset">The source offset.</param>
        /// <param name="target">A specific pointer to receive the unmanaged memory data.</param>
        /// <param name="length">The total number of bytes to read and copy.</param>
		public static void Write(this IntPtr source, int sourceOffset, IntPtr target, int length)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
            if (sourceOffset < 0)
                throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			if (target.IsInvalid())
				throw new ArgumentException("Handle is invalid", "target");
            if (length < 0)
                throw new ArgumentOutOfRangeException("length", "Value must be greater than zero.");
            if (length > 0)
            {
			    // Only the source is offset. The destination is used from its start.
			    Win32.memcpy(target, Win32.Add(source, sourceOffset), length);
            }
		}

		/// <summary>
		/// Writes a byte value to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="value">The value to write.</param>
		public static void WriteByte(this IntPtr source, byte value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			Marshal.WriteByte(source, value);
		}

		/// <summary>
		/// Writes a byte value to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="value">The value to write.</param>
        public static void WriteByte(this IntPtr source, int sourceOffset, byte value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			// Writes one byte at source + sourceOffset. Zero is a valid offset.
			Marshal.WriteByte(source, sourceOffset, value);
		}

		/// <summary>
		/// Writes a 16-bit signed integer a to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="value">The value to write.</param>
        public static void WriteInt16(this IntPtr source, short value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
            // The offset overload checks the handle again and writes at offset 0.
            WriteInt16(source, 0, value);
		}

		/// <summary>
		/// Writes a 16-bit signed integer a to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="value">The value to write.</param>
		public static void WriteInt16(this IntPtr source, int sourceOffset, short value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			// The offset is passed to Marshal, which adds it to the pointer when it writes.
			Marshal.WriteInt16(source, sourceOffset, value);
		}

		/// <summary>
		/// Writes 32-bit signed integer a to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="value">The value to write.</param>
        public static void WriteInt32(this IntPtr source, int value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			Marshal.WriteInt32(source, value);
		}

		/// <summary>
		/// Writes 32-bit signed integer a to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="value">The value to write.</param>
        public static void WriteInt32(this IntPtr source, int sourceOffset, int value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			Marshal.WriteInt32(source, sourceOffset, value);
		}

		/// <summary>
		/// Writes a 64-bit signed integer to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="value">The value to write.</param>
        public static void WriteInt64(this IntPtr source, long value)
		{
            // The handle check happens in the offset overload with an offset of 0.
            WriteInt64(source, 0, value);
		}

		/// <summary>
		/// Writes a 64-bit signed integer to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="value">The value to write.</param>
        public static void WriteInt64(this IntPtr source, int sourceOffset, long value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			// Writes 8 bytes at source + sourceOffset whatever the process bitness is.
			Marshal.WriteInt64(source, sourceOffset, value);
		}

		/// <summary>
		/// Writes a <see cref="IntPtr"/> value to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="value">The value to write.</param>
		public static void WriteIntPtr(this IntPtr source, IntPtr value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			Marshal.WriteIntPtr(source, value);
		}

		/// <summary>
		/// Writes a <see cref="IntPtr"/> value to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="value">The value to write.</param>
		public static void WriteIntPtr(this IntPtr source, int sourceOffset, IntPtr value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			// The offset is added to the pointer before writing, which gives the same address as
			// an offset-taking write.
			Marshal.WriteIntPtr(Win32.Add(source, sourceOffset), value);
		}

		/// <summary>
		/// Writes a 16-bit unsigned integer a to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="value">The value to write.</param>
		public static void WriteUInt16(this IntPtr source, ushort value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			// The cast keeps the 16 bits as they are. For example, 65535 is stored as the short
			// -1, whose bytes are identical.
			Marshal.WriteInt16(source, (short)value);
		}

		/// <summary>
		/// Writes a 16-bit unsigned integer a to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="value">The value to write.</param>
        public static void WriteUInt16(this IntPtr source, int sourceOffset, ushort value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			Marshal.WriteInt16(source, sourceOffset, (short)value);
		}

		/// <summary>
		/// Writes 32-bit unsigned integer a to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="value">The value to write.</param>
        public static void WriteUInt32(this IntPtr source, uint value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			// The cast keeps all 32 bits. Values above int.MaxValue become negative ints with the
			// same bytes.
			Marshal.WriteInt32(source, (int)value);
		}

		/// <summary>
		/// Writes 32-bit unsigned integer a to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="value">The value to write.</param>
        public static void WriteUInt32(this IntPtr source, int sourceOffset, uint value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			Marshal.WriteInt32(source, sourceOffset, (int)value);
		}

		/// <summary>
		/// Writes a 64-bit unsigned integer to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="value">The value to write.</param>
        public static void WriteUInt64(this IntPtr source, ulong value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			// The cast keeps all 64 bits, so the stored bytes equal the ulong value.
			Marshal.WriteInt64(source, (long)value);
		}

		/// <summary>
		/// Writes a 64-bit unsigned integer to unmanaged memory. this operation is not type-safe and is provided solely for Interop callbacks.
		/// </summary>
		/// <param name="source">An specific unmanaged memory pointer.</param>
		/// <param name="sourceOffset">The source offset.</param>
		/// <param name="value">The value to write.</param>
        public static void WriteUInt64(this IntPtr source, int sourceOffset, ulong value)
		{
			if (source.IsInvalid())
				throw new ArgumentException("Handle is invalid", "source");
			if (sourceOffset < 0)
				throw new ArgumentOutOfRangeException("sourceOffset", "Value must be greater than zero.");
			Marshal.WriteInt64(source, sourceOffset, (long)value);
		}

		#endregion
    }
}
