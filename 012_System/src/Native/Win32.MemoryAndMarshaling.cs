/*
 * Manages unmanaged memory for the Win32 class: it allocates blocks through several allocators,
 * optionally fills them from a managed value, and copies data between managed arrays and unmanaged
 * memory in both directions. Each allocator's result is wrapped in its own SafeHandle subclass,
 * which is what callers get back. Public overloads validate their arguments and then hand off to
 * private Impl methods. Those methods always allocate first and then write, through StructToPtr
 * for single values or through Copy for arrays. General arrays are laid out one element per slot,
 * with each slot rounded up to a multiple of 8 bytes and zeroed before writing. Primitive arrays
 * go through Marshal.Copy with no padding, and a small wrapper queries the dynamic time-zone
 * settings.
 */
using System;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Runtime;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

#pragma warning disable 1591
#pragma warning disable 649

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Raw import behind the public wrapper of the same name. The trailing underscore keeps the
        /// two apart, and SetLastError is on so the native error code is kept for
        /// Marshal.GetLastWin32Error after a failure.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetDynamicTimeZoneInformation", SetLastError = true)]
        private static extern TIME_ZONE_ID GetDynamicTimeZoneInformation_(out DYNAMIC_TIME_ZONE_INFORMATION timeZoneInformation);

        /// <summary>
        /// Shared by AllocImpl's Global case and the AllocGlobal family. The byte count travels as
        /// IntPtr so it matches the native pointer-sized parameter, and SetLastError is off, so no
        /// error code is captured for this call.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GlobalAlloc", SetLastError = false)]
        private static extern IntPtr GlobalAlloc_(GMEM flags, IntPtr bytes);

        /// <summary>
        /// Called only by AllocLocalImpl, so only the AllocLocal family reaches it. Alloc with
        /// MemoryAllocationType.Local takes a different path.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LocalAlloc", SetLastError = true)]
        private static extern IntPtr LocalAlloc_(LMEM flags, IntPtr size);

        /// <summary>
        /// Bound to the RtlZeroMemory export of kernel32. CopyImpl uses it to clear a whole slot
        /// region before any element is written into it.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "RtlZeroMemory", SetLastError = false)]
        private static extern void ZeroMemory(IntPtr dest, IntPtr size);

        /// <summary>
        /// Fills the out structure from the native call and returns the time-zone ID it reports.
        /// That ID is passed through MustNotEqual against TIME_ZONE_ID.Invalid before it reaches
        /// the caller.
        /// </summary>
        public static TIME_ZONE_ID GetDynamicTimeZoneInformation(out DYNAMIC_TIME_ZONE_INFORMATION result)
        {
            TIME_ZONE_ID returnValue =  MustNotEqual (GetDynamicTimeZoneInformation_(out result), TIME_ZONE_ID.Invalid);
            return returnValue;
        }

        /// <summary>
        /// Default allocator for every overload that takes no MemoryAllocationType. It gets size
        /// bytes from Marshal.AllocHGlobal, checks them against IntPtr.Zero through MustNotEqual
        /// and wraps them in SafeAllocHGlobalHandle. It does no size check of its own: public
        /// callers check explicitly, and the generic callers take the size from Marshal.SizeOf.
        /// </summary>
        private static SafeHandle AllocImpl(int size)
        {
            var handle = MustNotEqual(Marshal.AllocHGlobal(size), IntPtr.Zero);
            return new SafeAllocHGlobalHandle(handle, true);
        }

        /// <summary>
        /// Maps each MemoryAllocationType to an allocator and to the SafeHandle subclass that
        /// matches it, so the handle type always follows the allocator that produced the pointer.
        /// </summary>
        private static SafeHandle AllocImpl(int size, MemoryAllocationType type)
        {
            switch (type)
            {
                case MemoryAllocationType.Global:
                    {
                        // Always uses GMEM.FIXED here. Callers that need other GlobalAlloc flags
                        // must use AllocGlobal, which passes its flags through.
                        var handle = MustNotEqual(GlobalAlloc_(GMEM.FIXED, (IntPtr)size), IntPtr.Zero);
                        return new SafeGlobalAllocHandle(handle, true);
                    }

                case MemoryAllocationType.Local:
                    {
                        // This case allocates through Marshal.AllocHGlobal and returns the same
                        // handle type as the untyped AllocImpl, not through LocalAlloc_.
                        var handle = MustNotEqual(Marshal.AllocHGlobal(size), IntPtr.Zero);
                        return new SafeAllocHGlobalHandle(handle, true);
                    }

                case MemoryAllocationType.CoMemTask:
                    {
                        // Uses the COM task allocator, with a handle type of its own so the
                        // release side matches.
                        var handle = MustNotEqual(Marshal.AllocCoTaskMem(size), IntPtr.Zero);
                        return new SafeAllocCoTaskMemHandle(handle, true);
                    }

                default:
                    {
                        // Reached by any value not listed above, including an integer cast to
                        // MemoryAllocationType that names no member.
                        throw new ArgumentOutOfRangeException("type");
                    }
            }
        }

        /// <summary>
        /// Zero and negative sizes are rejected before anything is allocated, so a size of 0 throws
        /// here instead of reaching the allocator.
        /// </summary>
        public static SafeHandle Alloc(int size, MemoryAllocationType type)
        {
            if (size < 1)
            {
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");
            }

            return AllocImpl(size, type);
        }

        public static SafeHandle Alloc(int size)
        {
            if (size < 1)
            {
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");
            }

            return AllocImpl(size);
        }

        /// <summary>
        /// The size is the marshaled size of T, so there is nothing to range-check. Marshal.SizeOf
        /// throws for types it cannot marshal, before any memory is allocated.
        /// </summary>
        public static SafeHandle Alloc<T>(MemoryAllocationType type)
        {
            return AllocImpl(Marshal.SizeOf(typeof(T)), type);
        }

        /// <summary>
        /// Same as the typed overload, but uses the default AllocHGlobal path.
        /// </summary>
        public static SafeHandle Alloc<T>()
        {
            return AllocImpl(Marshal.SizeOf(typeof(T)));
        }

        /// <summary>
        /// Writes value into a block sized from T rather than from value, with deleteOld false.
        /// Unlike the other value overloads, this one has no null check on value.
        /// </summary>
        public static SafeHandle Alloc<T>(Object value)
        {
            return AllocImpl(value, Marshal.SizeOf(typeof(T)), false);
        }

        /// <summary>
        /// Allocates first and then has StructToPtr fill the new block. Every value-taking
        /// allocator in this file follows this two-step order.
        /// </summary>
        private static SafeHandle AllocImpl(object value, int size, bool deleteOld)
        {
            var result = AllocImpl(size);
            StructToPtr(value, result, deleteOld);
            return result;
        }

        /// <summary>
        /// Same two steps as the untyped AllocImpl above; only the allocator is chosen by type.
        /// </summary>
        private static SafeHandle AllocImpl(object value, int size, bool deleteOld, MemoryAllocationType type)
        {
            var result = AllocImpl(size, type);
            StructToPtr(value, result, deleteOld);
            return result;
        }

        /// <summary>
        /// The caller supplies size, and it may differ from value's marshaled size. The block is
        /// exactly size bytes, and that is what StructToPtr writes into.
        /// </summary>
        public static SafeHandle Alloc(object value, int size, bool deleteOld, MemoryAllocationType type)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (size < 1)
            {
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");
            }

            return AllocImpl(value, size, deleteOld, type);
        }

        /// <summary>
        /// Same checks as the typed overload, then the default AllocHGlobal path.
        /// </summary>
        public static SafeHandle Alloc(object value, int size, bool deleteOld)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (size < 1)
            {
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");
            }

            return AllocImpl(value, size, deleteOld);
        }

        /// <summary>
        /// Always passes deleteOld as false; the caller chooses only the size and the allocator.
        /// </summary>
        public static SafeHandle Alloc(object value, int size, MemoryAllocationType type)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (size < 1)
            {
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");
            }

            return AllocImpl(value, size, false, type);
        }

        /// <summary>
        /// Default allocator with deleteOld false and an explicit size, for example a value written
        /// into a larger, caller-chosen buffer.
        /// </summary>
        public static SafeHandle Alloc(object value, int size)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (size < 1)
            {
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");
            }

            return AllocImpl(value, size, false);
        }

        /// <summary>
        /// The null check runs before Marshal.SizeOf(value) measures the object, so the block
        /// matches the value's own marshaled size.
        /// </summary>
        public static SafeHandle Alloc(object value, bool deleteOld, MemoryAllocationType type)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return AllocImpl(value, Marshal.SizeOf(value), deleteOld, type);
        }

        /// <summary>
        /// Measures value, then writes it with the caller's deleteOld into an AllocHGlobal block.
        /// </summary>
        public static SafeHandle Alloc(object value, bool deleteOld)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return AllocImpl(value, Marshal.SizeOf(value), deleteOld);
        }

        public static SafeHandle Alloc(object value, MemoryAllocationType type)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return AllocImpl(value, Marshal.SizeOf(value), false, type);
        }

        /// <summary>
        /// Simplest value form: the block is measured from value, allocated with AllocHGlobal and
        /// written with deleteOld false.
        /// </summary>
        public static SafeHandle Alloc(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return AllocImpl(value, Marshal.SizeOf(value), false);
        }

        /// <summary>
        /// Passes the caller's GMEM flags straight to GlobalAlloc_, checks the result against
        /// IntPtr.Zero and wraps it in SafeGlobalAllocHandle, as AllocImpl's Global case does.
        /// </summary>
        private static SafeHandle AllocGlobalImpl(GMEM flags, int size)
        {
            var handle = MustNotEqual(GlobalAlloc_(flags, (IntPtr)size), IntPtr.Zero);
            return new SafeGlobalAllocHandle(handle, true);
        }

        /// <summary>
        /// Unlike AllocImpl's Global case, the flags here come from the caller, so any GMEM
        /// combination reaches the native call.
        /// </summary>
        public static SafeHandle AllocGlobal(GMEM flags, int size)
        {
            if (size < 1)
            {
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");
            }

            return AllocGlobalImpl(flags, size);
        }

        /// <summary>
        /// Size comes from T's marshaled size; the flags are passed on unchanged.
        /// </summary>
        public static SafeHandle AllocGlobal<T>(GMEM flags)
        {
            return AllocGlobalImpl(flags, Marshal.SizeOf(typeof(T)));
        }

        /// <summary>
        /// Allocates and then writes, in the same order as AllocImpl.
        /// </summary>
        private static SafeHandle AllocGlobalImpl(GMEM flags, object value, int size, bool deleteOld)
        {
            var result = AllocGlobalImpl(flags, size);
            StructToPtr(value, result, deleteOld);
            return result;
        }

        /// <summary>
        /// Validates value and size, allocates size bytes with the given flags, then writes value
        /// with StructToPtr.
        /// </summary>
        public static SafeHandle AllocGlobal(GMEM flags, object value, int size, bool deleteOld)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (size < 1)
            {
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");
            }

            return AllocGlobalImpl(flags, value, size, deleteOld);
        }

        /// <summary>
        /// The block size is measured from value; deleteOld comes from the caller.
        /// </summary>
        public static SafeHandle AllocGlobal(GMEM flags, object value, bool deleteOld)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return AllocGlobalImpl(flags, value, Marshal.SizeOf(value), deleteOld);
        }

        /// <summary>
        /// The block size is measured from value, and deleteOld is passed as false.
        /// </summary>
        public static SafeHandle AllocGlobal(GMEM flags, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return AllocGlobalImpl(flags, value, Marshal.SizeOf(value), false);
        }



        /// <summary>
        /// The only caller of LocalAlloc_. Its result is compared with IntPtr.Zero through
        /// MustNotEqual and wrapped in SafeLocalAllocHandle.
        /// </summary>
        private static SafeHandle AllocLocalImpl(LMEM flags, int size)
        {
            var handle = MustNotEqual(LocalAlloc_(flags, (IntPtr)size), IntPtr.Zero);
            return new SafeLocalAllocHandle(handle, true);
        }

        /// <summary>
        /// Size check as in the other families, then the given LMEM flags are used for the
        /// allocation.
        /// </summary>
        public static SafeHandle AllocLocal(LMEM flags, int size)
        {
            if (size < 1)
            {
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");
            }

            return AllocLocalImpl(flags, size);
        }

        /// <summary>
        /// Size comes from T's marshaled size, with the caller's LMEM flags.
        /// </summary>
        public static SafeHandle AllocLocal<T>(LMEM flags)
        {
            return AllocLocalImpl(flags, Marshal.SizeOf(typeof(T)));
        }

        /// <summary>
        /// Allocates through LocalAlloc_ first, then writes value into the block.
        /// </summary>
        private static SafeHandle AllocLocalImpl(LMEM flags, object value, int size, bool deleteOld)
        {
            var result = AllocLocalImpl(flags, size);
            StructToPtr(value, result, deleteOld);
            return result;
        }

        /// <summary>
        /// Validates value and size, then allocates through LocalAlloc_ and writes value with the
        /// caller's deleteOld.
        /// </summary>
        public static SafeHandle AllocLocal(LMEM flags, object value, int size, bool deleteOld)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (size < 1)
            {
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");
            }

            return AllocLocalImpl(flags, value, size, deleteOld);
        }

        /// <summary>
        /// Measured from value; deleteOld comes from the caller.
        /// </summary>
        public static SafeHandle AllocLocal(LMEM flags, object value, bool deleteOld)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return AllocLocalImpl(flags, value, Marshal.SizeOf(value), deleteOld);
        }

        /// <summary>
        /// Measured from value. This overload passes true as deleteOld to StructToPtr.
        /// </summary>
        public static SafeHandle AllocLocal(LMEM flags, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return AllocLocalImpl(flags, value, Marshal.SizeOf(value), true);
        }

        /// <summary>
        /// Copies the whole array. An empty array is rejected rather than producing a zero-byte
        /// block.
        /// </summary>
        public static SafeHandle ArrayToPtr(Array array)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            return ArrayToPtrImpl(array, 0, array.Length);
        }

        /// <summary>
        /// Whole array with a chosen allocator; same checks as the untyped form.
        /// </summary>
        public static SafeHandle ArrayToPtr(Array array, MemoryAllocationType type)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            return ArrayToPtrImpl(array, 0, array.Length, type);
        }

        /// <summary>
        /// startIndex must name an existing element, and startIndex plus count must not pass the
        /// end. For length 4: startIndex 2 with count 2 passes, count 3 throws. A count of 0 passes
        /// these checks.
        /// </summary>
        public static SafeHandle ArrayToPtr(Array array, int startIndex, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex+count > array.Length )
            {
                throw new ArgumentOutOfRangeException("count");
            }

            return ArrayToPtrImpl(array, startIndex, count);
        }

        /// <summary>
        /// Gives each element a slot equal to its marshaled size rounded up to a multiple of 8:
        /// size 4 gives (4+7)/8*8 = 8, 12 gives 16, and 16 stays 16. The block is the slot size
        /// times count, so three 12-byte elements take 48 bytes.
        /// </summary>
        private static SafeHandle ArrayToPtrImpl(Array array, int startIndex, int count)
        {
            Type elementType = array.GetType().GetElementType();
            int elementSize = Marshal.SizeOf(elementType);
            int align8Size = (elementSize + 7) / 8 * 8;

            var result = AllocImpl(align8Size * count);
            // Because array is typed as Array, this call resolves to Copy(Array, int, SafeHandle,
            // int). That overload goes through CopyImpl, which uses the same slot size, so the
            // allocation and the layout stay in step.
            Copy(array, startIndex, result, count);
            return result;            
        }

        /// <summary>
        /// Same slot arithmetic as the untyped version; only the allocator differs.
        /// </summary>
        private static SafeHandle ArrayToPtrImpl(Array array, int startIndex, int count, MemoryAllocationType type)
        {
            Type elementType = array.GetType().GetElementType();
            int elementSize = Marshal.SizeOf(elementType);
            int align8Size = (elementSize + 7) / 8 * 8;

            var result = AllocImpl(align8Size * count, type);
            Copy(array, startIndex, result, count);
            return result;            
        }

        /// <summary>
        /// Same range checks as the untyped overload, then a slot-padded copy into memory from the
        /// chosen allocator.
        /// </summary>
        public static SafeHandle ArrayToPtr(Array array, int startIndex, int count, MemoryAllocationType type)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            return ArrayToPtrImpl(array, startIndex, count, type);
        }

        /// <summary>
        /// Copies the bytes as they are, with no slot padding, so the block is exactly array.Length
        /// bytes.
        /// </summary>
        public static SafeHandle BinaryToPtr(byte[] array)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            return BinaryToPtrImpl(array, 0, array.Length);
        }

        /// <summary>
        /// Raw byte copy into a block from the chosen allocator.
        /// </summary>
        public static SafeHandle BinaryToPtr(byte[] array, MemoryAllocationType type)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            return BinaryToPtrImpl(array, 0, array.Length, type);
        }

        /// <summary>
        /// Checks only for null and empty. Bounds on startIndex and count are checked afterwards by
        /// the byte Copy, once a block of count bytes has already been allocated.
        /// </summary>
        public static SafeHandle BinaryToPtr(byte[] array, int startIndex, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            return BinaryToPtrImpl(array, startIndex, count);
        }

        /// <summary>
        /// A byte[] argument selects the byte overload of Copy, which copies raw bytes with
        /// Marshal.Copy instead of using slots.
        /// </summary>
        private static SafeHandle BinaryToPtrImpl(byte[] array, int startIndex, int count)
        {
            var result = AllocImpl(count);
            Copy(array, startIndex, result, count);
            return result;
        }

        private static SafeHandle BinaryToPtrImpl(byte[] array, int startIndex, int count, MemoryAllocationType type)
        {
            var result = AllocImpl(count, type);
            Copy(array, startIndex, result, count);
            return result; 
        }

        /// <summary>
        /// Full bounds checks come before the allocation, unlike the untyped three-argument
        /// overload.
        /// </summary>
        public static SafeHandle BinaryToPtr(byte[] array, int startIndex, int count, MemoryAllocationType type)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            return BinaryToPtrImpl(array, startIndex, count, type);
        }

        /// <summary>
        /// Turns bytes into a T by staging them in a temporary unmanaged buffer and reading the
        /// value back from it.
        /// </summary>
        public static T BinaryToStruct<T>(byte[] array) where T:struct
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }
            
            // At most the marshaled size of T is copied from the start of the array; any further
            // bytes are ignored.
            return BinaryToStructImpl<T>(array, 0, array.Length);
        }

        private static T BinaryToStructImpl<T>(byte[] array, int startIndex, int count)where T:struct
        {
            // The buffer is sized from T, not from count. The copy below is limited to the
            // marshaled size of T.
            using (var ptr = Alloc<T>())
            {
                // If T marshals to 16 bytes, a count of 40 copies 16 and a count of 10 copies 10.
                // In the second case the last 6 bytes of the buffer are not written by this call.
                Copy(array, startIndex, ptr, Math.Min(count, Marshal.SizeOf(typeof(T))));
                // The value is read back inside the using block, before the buffer is disposed.
                return PtrToStruct<T>(ptr);
            }
        }

        /// <summary>
        /// Same range checks as the other span overloads, then staging through BinaryToStructImpl.
        /// </summary>
        public static T BinaryToStruct<T>(byte[] array, int startIndex, int count) where T:struct
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            return BinaryToStructImpl<T>(array, startIndex, count);
        }

        /// <summary>
        /// These checks apply even when count is 0. startIndex must still be below array.Length, so
        /// for length 5, startIndex 5 with count 0 throws. Once the checks pass, a count of 0
        /// copies nothing.
        /// </summary>
        public static void Copy(byte[] array, int startIndex, IntPtr destination, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                // Marshal.Copy counts elements of the array's type, and for byte that is bytes.
                Marshal.Copy(array, startIndex, destination, count);
            }
        }

        /// <summary>
        /// Rejects a null or invalid handle, then uses its raw address with the IntPtr overload,
        /// which runs all the array checks.
        /// </summary>
        public static void Copy(byte[] array, int startIndex, SafeHandle destination, int count)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (destination.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "destination");
            }

            Copy(array, startIndex, destination.DangerousGetHandle(), count);
        }

        /// <summary>
        /// For char, count is in chars, so 3 chars write 6 bytes.
        /// </summary>
        public static void Copy(char[] array, int startIndex, IntPtr destination, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                Marshal.Copy(array, startIndex, destination, count);
            }
        }

        /// <summary>
        /// Checks the handle, then the IntPtr char overload does the array checks and the copy.
        /// </summary>
        public static void Copy(char[] array, int startIndex, SafeHandle destination, int count)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (destination.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "destination");
            }

            Copy(array, startIndex, destination.DangerousGetHandle(), count);
        }

        /// <summary>
        /// For double, each element is 8 bytes, so a count of 3 writes 24 bytes from destination
        /// onward.
        /// </summary>
        public static void Copy(double[] array, int startIndex, IntPtr destination, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                Marshal.Copy(array, startIndex, destination, count);
            }
        }

        /// <summary>
        /// Checks the handle, then delegates to the IntPtr double overload.
        /// </summary>
        public static void Copy(double[] array, int startIndex, SafeHandle destination, int count)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (destination.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "destination");
            }

            Copy(array, startIndex, destination.DangerousGetHandle(), count);
        }

        /// <summary>
        /// For float, each element is 4 bytes, so a count of 5 writes 20 bytes.
        /// </summary>
        public static void Copy(float[] array, int startIndex, IntPtr destination, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                Marshal.Copy(array, startIndex, destination, count);
            }
        }

        /// <summary>
        /// Checks the handle, then delegates to the IntPtr float overload.
        /// </summary>
        public static void Copy(float[] array, int startIndex, SafeHandle destination, int count)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (destination.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "destination");
            }

            Copy(array, startIndex, destination.DangerousGetHandle(), count);
        }

        /// <summary>
        /// For int, each element is 4 bytes, packed with no padding, unlike the slot layout used
        /// for Array.
        /// </summary>
        public static void Copy(int[] array, int startIndex, IntPtr destination, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                Marshal.Copy(array, startIndex, destination, count);
            }
        }

        /// <summary>
        /// Checks the handle, then delegates to the IntPtr int overload.
        /// </summary>
        public static void Copy(int[] array, int startIndex, SafeHandle destination, int count)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (destination.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "destination");
            }

            Copy(array, startIndex, destination.DangerousGetHandle(), count);
        }

        /// <summary>
        /// For long, each element is 8 bytes, so a count of 2 writes 16 bytes.
        /// </summary>
        public static void Copy(long[] array, int startIndex, IntPtr destination, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                Marshal.Copy(array, startIndex, destination, count);
            }
        }

        /// <summary>
        /// Checks the handle, then delegates to the IntPtr long overload.
        /// </summary>
        public static void Copy(long[] array, int startIndex, SafeHandle destination, int count)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (destination.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "destination");
            }
            
            Copy(array, startIndex, destination.DangerousGetHandle(), count);
        }

        /// <summary>
        /// For short, each element is 2 bytes, so a count of 4 writes 8 bytes.
        /// </summary>
        public static void Copy(short[] array, int startIndex, IntPtr destination, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                Marshal.Copy(array, startIndex, destination, count);
            }
        }

        /// <summary>
        /// Checks the handle, then delegates to the IntPtr short overload.
        /// </summary>
        public static void Copy(short[] array, int startIndex, SafeHandle destination, int count)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (destination.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "destination");
            }
            
            Copy(array, startIndex, destination.DangerousGetHandle(), count);
        }

        /// <summary>
        /// Shared worker behind every Array overload of Copy. It clears count slots, then writes
        /// each non-null element through StructToPtr at the base address plus i times the slot
        /// size. A null element leaves its slot all zeros. It checks no bounds of its own; its
        /// callers do that.
        /// </summary>
        private static void CopyImpl(Array array, int startIndex, IntPtr destination, int count)
        {             
            // A count of 0 or less neither zeroes nor writes anything.
            if (count > 0)
            {
                Type elementType = array.GetType().GetElementType();
                int elementSize = Marshal.SizeOf(elementType);
                int align8Size = (elementSize + 7) / 8 * 8;

                // Reads the base address as a 64-bit integer and adds the slot offsets to it. For
                // example, a base of 0x1000 with an 8-byte slot makes element i start at 0x1000 +
                // i * 8.
                long intPtr = destination.ToInt64();
                // Clears count times the slot size: 3 elements in 8-byte slots clear 24 bytes, so
                // the padding between elements reads as zero.
                ZeroMemory(destination, (IntPtr)(UInt32)(count * align8Size));

                for (int i = 0; i < count; i++)
                {
                    // The source index is shifted by startIndex, but the slot index is not, so
                    // element startIndex always lands in slot 0.
                    object value = array.GetValue(i + startIndex);
                    if (value != null)
                    {
                        // Passes true as deleteOld for every slot written.
                        StructToPtr(value, new IntPtr(intPtr + i * align8Size), true);
                    }
                }
            }
        }

        /// <summary>
        /// Validates and hands off to CopyImpl, which skips a count of 0 on its own.
        /// </summary>
        public static void Copy(Array array, int startIndex, IntPtr destination, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            CopyImpl(array, startIndex, destination, count);
        }

        /// <summary>
        /// Same array checks as the IntPtr overload, plus checks for a null or invalid handle
        /// before the raw address is used.
        /// </summary>
        public static void Copy(Array array, int startIndex, SafeHandle destination, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (destination.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "destination");
            }

            if (count > 0)
            {
                CopyImpl(array, startIndex, destination.DangerousGetHandle(), count);
            }
        }

        /// <summary>
        /// destinationIndex is a byte offset added to the address, not a slot index. With 8-byte
        /// slots, destinationIndex 16 starts at the third slot, and destinationIndex 1 starts
        /// partway into the first.
        /// </summary>
        public static void Copy(Array array, int sourceIndex, IntPtr destination, int destinationIndex, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (sourceIndex < 0 || sourceIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("sourceIndex");
            }

            if (count < 0 || sourceIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (destinationIndex < 0)
            {
                throw new ArgumentOutOfRangeException("destinationIndex");
            }

            if (count > 0)
            {
                // An offset of 0 keeps destination as it is. Otherwise the address is rebuilt as a
                // 64-bit sum, for example base 0x2000 plus 16 gives 0x2010.
                IntPtr dest = (destinationIndex == 0) ? destination : new IntPtr(destination.ToInt64() + destinationIndex);
                CopyImpl(array, sourceIndex, dest , count);
            }
        }

        public static void Copy(Array array, int sourceIndex, SafeHandle destination, int destinationIndex, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (sourceIndex < 0 || sourceIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("sourceIndex");
            }

            if (count < 0 || sourceIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            if (destination.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "destination");
            }

            if (count > 0)
            {
                // Same byte-offset rule as the IntPtr overload.
                IntPtr dest = (destinationIndex == 0) ? destination.DangerousGetHandle() : new IntPtr(destination.DangerousGetHandle().ToInt64() + destinationIndex);
                CopyImpl(array, sourceIndex, dest, count);
            }
        }

        /// <summary>
        /// Copies in the other direction: count bytes from the start of the block behind source
        /// into array at startIndex.
        /// </summary>
        public static void Copy(SafeHandle source, byte[] array, int startIndex, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (source.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "source");
            }

            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                Marshal.Copy(source.DangerousGetHandle(), array, startIndex, count);
            }
        }

        /// <summary>
        /// Like the previous overload, but reading starts sourceOffset bytes into the block, and a
        /// negative offset is rejected.
        /// </summary>
        public static void Copy(SafeHandle source, int sourceOffset, byte[] array, int startIndex, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (source.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "source");
            }

            if (sourceOffset < 0)
            {
                throw new ArgumentOutOfRangeException("sourceOffset");
            }

            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                // sourceOffset is in bytes and is added to the handle's address.
                // Nothing checks that offset plus count stays inside the block behind source.
                Marshal.Copy(new IntPtr(source.DangerousGetHandle().ToInt64() + sourceOffset), array, startIndex, count);
            }
        }

        /// <summary>
        /// Reads count chars, 2 bytes each, from source into array at startIndex. The same index
        /// rules as the outbound overloads apply, including the startIndex check when count is 0.
        /// </summary>
        public static void Copy(IntPtr source, char[] array, int startIndex, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                Marshal.Copy(source, array, startIndex, count);
            }
        }

        /// <summary>
        /// Checks the handle, then reads through the IntPtr char overload.
        /// </summary>
        public static void Copy(SafeHandle source, char[] array, int startIndex, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (source.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "source");
            }

            Copy(source.DangerousGetHandle(), array, startIndex, count);
        }

        /// <summary>
        /// Reads count doubles, 8 bytes each, from source into array.
        /// </summary>
        public static void Copy(IntPtr source, double[] array, int startIndex, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                Marshal.Copy(source, array, startIndex, count);
            }
        }

        /// <summary>
        /// Checks the handle, then reads through the IntPtr double overload.
        /// </summary>
        public static void Copy(SafeHandle source, double[] array, int startIndex, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (source.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "source");
            }
            
            Copy(source.DangerousGetHandle(), array, startIndex, count);
        }

        /// <summary>
        /// Reads count floats, 4 bytes each, from source into array.
        /// </summary>
        public static void Copy(IntPtr source, float[] array, int startIndex, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                Marshal.Copy(source, array, startIndex, count);
            }
        }

        /// <summary>
        /// Checks the handle, then reads through the IntPtr float overload.
        /// </summary>
        public static void Copy(SafeHandle source, float[] array, int startIndex, int count)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (source.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "source");
            }
            
            Copy(source.DangerousGetHandle(), array, startIndex, count);
        }

        /// <summary>
        /// Reads count ints, 4 bytes each, from source into array. As in every other copy here,
        /// count 0 passes the checks and copies nothing.
        /// </summary>
        public static void Copy(IntPtr source, int[] array, int startIndex, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Length == 0)
            {
                throw new ArgumentOutOfRangeException("array", "Array is empty");
            }

            if (startIndex < 0 || startIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }

            if (count < 0 || startIndex + count > array.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                Marshal.Copy(source, array, startIndex, count);
            }
        }
    }
}
