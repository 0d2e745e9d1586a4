using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Text;
using System.Windows.Forms;

namespace System.Native
{
    /// <summary>
    /// Provides methods to perform Win32 functions.
    /// </summary>
    public static partial class Win32
    {
        #region Methods

        /// <summary>Allocates storage for a value of the specified type.</summary>
        /// <param name="value">The object to copy in to the buffer.</param>
        /// <returns>A safe handle to the allocated buffer.</returns>
        /// <exception cref="System.ArgumentNullException">value is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="System.OutOfMemoryException">memory could not be allocated.</exception>
        /// <exception cref="System.ArgumentException">The type T must be a formatted class or structure.</exception>
        /// <exception cref="System.MissingMethodException">The structure T does not have an explicit layout.</exception>
        public static SafeHandle Alloc(object value)
        {
            // Validate input
            if (value == null)
                throw new System.ArgumentNullException("value");

            // The size is taken from the marshaled layout of the value's runtime type.
            return Win32.AllocImpl(value, Marshal.SizeOf(value), true);
        }

        /// <summary>Allocates storage from the Global using the specified flags.</summary>
        /// <param name="flags">Flags.</param>
        /// <param name="size">Size in bytes.</param>
        /// <returns>A safe handle to the allocated buffer.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">size must be greater than zero.</exception>
        /// <exception cref="System.OutOfMemoryException">memory could not be allocated.</exception>
        public static SafeHandle AllocGlobal(GMEM flags, int size)
        {
            // Validate input
            if (size < 1)
                throw new System.ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return Win32.AllocGlobalImpl(flags, size);
        }

        /// <summary>Allocates storage from the Global using the specified flags and the marshal size of the specified type.</summary>
        /// <typeparam name="T">The structure containing the layout to allocate.</typeparam>
        /// <param name="flags">Flags.</param>
        /// <returns>A safe handle to the allocated buffer.</returns>
        /// <exception cref="System.OutOfMemoryException">memory could not be allocated.</exception>
        /// <exception cref="System.ArgumentException">The type T must be a formatted class or structure.</exception>
        /// <exception cref="System.MissingMethodException">The structure T does not have an explicit layout.</exception>
        public static SafeHandle AllocGlobal<T>(GMEM flags)
        {
            return Win32.AllocGlobalImpl(flags, Marshal.SizeOf(typeof(T)));
        }

        /// <summary>
        /// Allocates storage from the Global using the specified flags, then copies data from a structure to that memory location and optionally frees the 
        /// object that was passed as the source.
        /// </summary>
        /// <param name="flags">Flags.</param>
        /// <param name="value">Structure that holds the source data.</param>
        /// <param name="size">Size in bytes to allocate.</param>
        /// <param name="deleteOld">If set to true, deletes the object in memory referenced by value. If set to false, does not delete the old object in memory.</param>
        /// <returns>A safe handle to the allocated buffer.</returns>
        /// <exception cref="System.ArgumentNullException">value is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="System.OutOfMemoryException">memory could not be allocated.</exception>
        /// <exception cref="System.ArgumentException">The type T must be a formatted class or structure.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">size must be greater than zero.</exception>
        public static SafeHandle AllocGlobal(GMEM flags, object value, int size, bool deleteOld)
        {
            // Validate input
            if (value == null)
                throw new System.ArgumentNullException("value");

            if (size < 1)
                throw new System.ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return Win32.AllocGlobalImpl(flags, value, size, deleteOld);
        }

        /// <summary>
        /// Allocates storage from the Global using the specified flags, then copies data from a structure to that memory location and optionally frees the 
        /// object that was passed as the source.
        /// </summary>
        /// <param name="flags">Flags.</param>
        /// <param name="value">Structure that holds the source data.</param>
        /// <param name="deleteOld">If set to true, deletes the object in memory referenced by value. If set to false, does not delete the old object in memory.</param>
        /// <returns>A safe handle to the allocated buffer.</returns>
        /// <exception cref="System.ArgumentNullException">value is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="System.OutOfMemoryException">memory could not be allocated.</exception>
        /// <exception cref="System.ArgumentException">The type T must be a formatted class or structure.</exception>
        /// <exception cref="System.MissingMethodException">The structure T does not have an explicit layout.</exception>
        public static SafeHandle AllocGlobal(GMEM flags, object value, bool deleteOld)
        {
            // Validate input
            if (value == null)
                throw new System.ArgumentNullException("value");

            return Win32.AllocGlobalImpl(flags, value, Marshal.SizeOf(value), deleteOld);
        }

        /// <summary>
        /// Allocates storage from the Global using the specified flags, then copies data from a structure to that memory location and optionally frees the 
        /// object that was passed as the source.
        /// </summary>
        /// <param name="flags">Flags.</param>
        /// <param name="value">Structure that holds the value to copy.</param>
        /// <returns>A safe handle to the allocated buffer.</returns>
        /// <exception cref="System.ArgumentNullException">value is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="System.OutOfMemoryException">memory could not be allocated.</exception>
        /// <exception cref="System.ArgumentException">The type T must be a formatted class or structure.</exception>
        /// <exception cref="System.MissingMethodException">The structure T does not have an explicit layout.</exception>
        public static SafeHandle AllocGlobal(GMEM flags, object value)
        {
            // Validate input
            if (value == null)
                throw new System.ArgumentNullException("value");

            // The buffer is new, so this overload never deletes an old object in memory.
            return Win32.AllocGlobalImpl(flags, value, Marshal.SizeOf(value), false);
        }

        [SecurityCritical]
        [SecuritySafeCritical]
        [ResourceExposureAttribute(ResourceScope.None)]
        private static SafeHandle AllocGlobalImpl(GMEM flags, int size)
        {
            // A zero return from GlobalAlloc throws instead of producing a handle around a null
            // pointer.
            IntPtr ptr = GlobalAlloc_(flags, (IntPtr)size).MustNotEqual(IntPtr.Zero);
            return new SafeGlobalAllocHandle(ptr, true);
        }

        private static SafeHandle AllocGlobalImpl(GMEM flags, object value, int size, bool deleteOld)
        {
            // The buffer is allocated first and the value is marshaled into it; if that copy
            // throws, the handle already created is not returned to the caller.
            SafeHandle ptr = Win32.AllocGlobalImpl(flags, size);
            MarshalSafe.StructToPtr(value, ptr, deleteOld);
            return ptr;
        }

        [SecurityCritical]
        [SecuritySafeCritical]
        [ResourceExposureAttribute(ResourceScope.None)]
        private static SafeHandle AllocImpl(int size)
        {
            IntPtr ptr = Marshal.AllocHGlobal(size).MustNotEqual(IntPtr.Zero);
            return new SafeAllocHGlobalHandle(ptr, true);
        }

        [SecurityCritical]
        [SecuritySafeCritical]
        [ResourceExposureAttribute(ResourceScope.None)]
        private static SafeHandle AllocImpl(int size, bool deleteOld)
        {
            IntPtr ptr = Marshal.AllocHGlobal(size).MustNotEqual(IntPtr.Zero);
            // Memory from AllocHGlobal is not cleared, so it is zeroed here before use.
            ZeroMemory(ptr, size);
            // deleteOld is passed to the handle as its second constructor argument rather than
            // used for a copy.
            return new SafeAllocHGlobalHandle(ptr, deleteOld);
        }

        [SecurityCritical]
        [SecuritySafeCritical]
        [ResourceExposureAttribute(ResourceScope.None)]
        private static SafeHandle AllocImpl(int size, MemoryAllocationType type)
        {
            SafeHandle result;
            switch (type)
            {
                case MemoryAllocationType.Global:
                    IntPtr globalMemory = GlobalAlloc_(GMEM.FIXED, (IntPtr)size).MustNotEqual(IntPtr.Zero);
                    result = new SafeGlobalAllocHandle(globalMemory, true);
                    break;
                case MemoryAllocationType.Local:
                    IntPtr hGlobalMemory = Marshal.AllocHGlobal(size).MustNotEqual(IntPtr.Zero);
                    result = new SafeAllocHGlobalHandle(hGlobalMemory, true);
                    break;
                case MemoryAllocationType.CoMemTask:
                    IntPtr coTaskMemory = Marshal.AllocCoTaskMem(size).MustNotEqual(IntPtr.Zero);
                    result = new SafeAllocCoTaskMemHandle(coTaskMemory, true);
                    break;
                default:
                    // Any allocation type other than the three handled ones is rejected.
                    throw new ArgumentOutOfRangeException("type");
            }
            return result;
        }

        [SecurityCritical]
        [SecuritySafeCritical]
        private static SafeHandle AllocImpl(object value, int size, bool deleteOld)
        {
            SafeHandle ptr = AllocImpl(size);
            // A new block holds no old structure, so nothing in it is deleted.
            MarshalSafe.StructToPtr(value, ptr, false);
            return ptr;
        }

        [SecurityCritical]
        [SecuritySafeCritical]
        private static SafeHandle AllocImpl(object value, int size, bool deleteOld, MemoryAllocationType type)
        {
            SafeHandle ptr = AllocImpl(size, type);
            // A new block holds no old structure, so nothing in it is deleted.
            MarshalSafe.StructToPtr(value, ptr, false);
            return ptr;
        }

        /// <summary>Allocates storage from the local heap using the specified flags.</summary>
        /// <param name="flags">Flags.</param>
        /// <param name="size">Size in bytes.</param>
        /// <returns>A safe handle to the allocated buffer.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">size must be greater than zero.</exception>
        /// <exception cref="System.OutOfMemoryException">memory could not be allocated.</exception>
        public static SafeHandle AllocLocal(LMEM flags, int size)
        {
            // Validate input
            if (size < 1)
                throw new System.ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return Win32.AllocLocalImpl(flags, size);
        }

        /// <summary>Allocates storage from the local heap using the specified flags and the marshal size of the specified type.</summary>
        /// <typeparam name="T">The structure containing the layout to allocate.</typeparam>
        /// <param name="flags">Flags.</param>
        /// <returns>A safe handle to the allocated buffer.</returns>
        /// <exception cref="System.OutOfMemoryException">memory could not be allocated.</exception>
        /// <exception cref="System.ArgumentException">The type T must be a formatted class or structure.</exception>
        /// <exception cref="System.MissingMethodException">The structure T does not have an explicit layout.</exception>
        public static SafeHandle AllocLocal<T>(LMEM flags)
        {
            return Win32.AllocLocalImpl(flags, Marshal.SizeOf(typeof(T)));
        }

        /// <summary>
        /// Allocates storage from the local heap using the specified flags, then copies data from a structure to that memory location and optionally frees the 
        /// object that was passed as the source.
        /// </summary>
        /// <param name="flags">Flags.</param>
        /// <param name="value">Structure that holds the source data.</param>
        /// <param name="size">Size in bytes to allocate.</param>
        /// <param name="deleteOld">If set to true, deletes the object in memory referenced by value. If set to false, does not delete the old object in memory.</param>
        /// <returns>A safe handle to the allocated buffer.</returns>
        /// <exception cref="System.ArgumentNullException">value is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="System.OutOfMemoryException">memory could not be allocated.</exception>
        /// <exception cref="System.ArgumentException">The type T must be a formatted class or structure.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">size must be greater than zero.</exception>
        public static SafeHandle AllocLocal(LMEM flags, object value, int size, bool deleteOld)
        {
            // Validate input
            if (value == null)
                throw new System.ArgumentNullException("value");

            if (size < 1)
                throw new System.ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return Win32.AllocLocalImpl(flags, value, size, deleteOld);
        }

        /// <summary>
        /// Allocates storage from the local heap using the specified flags, then copies data from a structure to that memory location and optionally frees the 
        /// object that was passed as the source.
        /// </summary>
        /// <param name="flags">Flags.</param>
        /// <param name="value">Structure that holds the source data.</param>
        /// <param name="deleteOld">If set to true, deletes the object in memory referenced by value. If set to false, does not delete the old object in memory.</param>
        /// <returns>A safe handle to the allocated buffer.</returns>
        /// <exception cref="System.ArgumentNullException">value is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="System.OutOfMemoryException">memory could not be allocated.</exception>
        /// <exception cref="System.ArgumentException">The type T must be a formatted class or structure.</exception>
        /// <exception cref="System.MissingMethodException">The structure T does not have an explicit layout.</exception>
        public static SafeHandle AllocLocal(LMEM flags, object value, bool deleteOld)
        {
            // Validate input
            if (value == null)
                throw new System.ArgumentNullException("value");

            return Win32.AllocLocalImpl(flags, value, Marshal.SizeOf(value), deleteOld);
        }

        /// <summary>
        /// Allocates storage from the local heap using the specified flags, then copies data from a structure to that memory location and optionally frees the 
        /// object that was passed as the source.
        /// </summary>
        /// <param name="flags">Flags.</param>
        /// <param name="value">Structure that holds the value to copy.</param>
        /// <returns>A safe handle to the allocated buffer.</returns>
        /// <exception cref="System.ArgumentNullException">value is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="System.OutOfMemoryException">memory could not be allocated.</exception>
        /// <exception cref="System.ArgumentException">The type T must be a formatted class or structure.</exception>
        /// <exception cref="System.MissingMethodException">The structure T does not have an explicit layout.</exception>
        public static SafeHandle AllocLocal(LMEM flags, object value)
        {
            // Validate input
            if (value == null)
                throw new System.ArgumentNullException("value");

            // This overload always deletes the old object in memory once it has been copied.
            return Win32.AllocLocalImpl(flags, value, Marshal.SizeOf(value), true);
        }

        [SecurityCritical]
        [SecuritySafeCritical]
        [ResourceExposureAttribute(ResourceScope.None)]
        private static SafeHandle AllocLocalImpl(LMEM flags, int size)
        {
            // A zero return from LocalAlloc throws instead of producing a handle around a null
            // pointer.
            IntPtr ptr = LocalAlloc_(flags, (IntPtr)size).MustNotEqual(IntPtr.Zero);
            return new SafeLocalAllocHandle(ptr, true);
        }

        private static SafeHandle AllocLocalImpl(LMEM flags, object value, int size, bool deleteOld)
        {
            SafeHandle ptr = Win32.AllocLocalImpl(flags, size);
            MarshalSafe.StructToPtr(value, ptr, deleteOld);
            return ptr;
        }

        /// <summary>
        /// Converts a two-byte binary number into a numeric value.
        /// </summary>
        /// <param name="value">The two-byte binary number.</param>
        /// <param name="startIndex">The zero-based index of the value to be converted.</param>
        /// <param name="count">The number of bits to convert.</param>
        /// <returns>A value representing the converted bits.</returns>
        public static object GetBitValue(UInt16 value, Int32 startIndex, Int32 count)
        {
            // Validate input
            if (startIndex < 0 || startIndex >= 16) throw new ArgumentOutOfRangeException("startIndex");
            if (count < 1 || startIndex + count > 16) throw new ArgumentOutOfRangeException("count");

            // Math.Pow builds the mask, so count 3 gives 2^3 - 1 = 7; for value 0xB4 with
            // startIndex 2, (0xB4 >> 2) & 7 = 45 & 7 = 5.
            UInt16 result = (UInt16)((value >> startIndex) & ((UInt16)(Math.Pow(2, count) - 1)));

            // Figure out which size value to return
            object output;
            // The boxed type depends only on count: one bit comes back as bool, up to 8 bits as
            // Byte and up to 16 bits as UInt16, so callers must unbox to the type that matches
            // count.
            if (count == 1) output = (result == 1);
            else if (count <= 8) output = (Byte)result;
            else if (count <= 16) output = result;
            else throw new InvalidOperationException();

            return output;
        }

        /// <summary>
        /// Converts a four byte binary number into a numeric value.
        /// </summary>
        /// <param name="value">The four-byte binary number.</param>
        /// <param name="startIndex">The zero-based index of the value to be converted.</param>
        /// <param name="count">The number of bits to convert.</param>
        /// <returns>A value representing the converted bits.</returns>
        public static object GetBitValue(UInt32 value, Int32 startIndex, Int32 count)
        {
            // Validate input
            if (startIndex < 0 || startIndex >= 32) throw new ArgumentOutOfRangeException("startIndex");
            if (count < 1 || startIndex + count > 32) throw new ArgumentOutOfRangeException("count");

            // For count 32 the mask is (UInt32)(2^32 - 1) = UInt32.MaxValue; the double holds that
            // value exactly, so the cast does not overflow.
            UInt32 result = ((value >> startIndex) & ((UInt32)(Math.Pow(2, count) - 1)));

            // Figure out which size value to return
            object output;
            // A single bit is returned as bool, up to 8 bits as Byte, up to 16 as UInt16, and
            // anything wider as UInt32.
            if (count == 1) output = (result == 1);
            else if (count <= 8) output = (Byte)result;
            else if (count <= 16) output = (UInt16)result;
            else if (count <= 32) output = result;
            else throw new InvalidOperationException();

            return output;
        }

        /// <summary>
        /// Converts a eight-byte binary number into a numeric value.
        /// </summary>
        /// <param name="value">The eight-byte binary number.</param>
        /// <param name="startIndex">The zero-based index of the value to be converted.</param>
        /// <param name="count">The number of bits to convert.</param>
        /// <returns>A value representing the converted bits.</returns>
        public static object GetBitValue(UInt64 value, Int32 startIndex, Int32 count)
        {
            // Validate input
            if (startIndex < 0 || startIndex >= 64) throw new ArgumentOutOfRangeException("startIndex");
            if (count < 1 || startIndex + count > 64) throw new ArgumentOutOfRangeException("count");

            // When count is 64 the mask is UInt64.MaxValue, because 2^64 is out of UInt64 range
            // and the cast could not be trusted; below 64 bits the mask is 2^count - 1.
            UInt64 result = (value >> startIndex) & (count == 64 ? UInt64.MaxValue : (UInt64)Math.Pow(2, count) - 1);

            // Figure out what size value to return
            object output;
            // The boxed return type grows with count: bool, Byte, UInt16, UInt32 or UInt64.
            if (count == 1) output = (result == 1);
            else if (count <= 8) output = (Byte)result;
            else if (count <= 16) output = (UInt16)result;
            else if (count <= 32) output = (UInt32)result;
            else if (count <= 64) output = result;
            else throw new InvalidOperationException();

            return output;
        }

        /// <summary>
        /// Gets a delegate for a specified address.
        /// </summary>
        /// <typeparam name="T">The delegate type.</typeparam>
        /// <param name="address">The pointer to the address.</param>
        /// <returns>A delegate of the specified type pointed to the value at the provided address.</returns>
        /// <exception cref="System.ArgumentException">address is an invalid pointer.</exception>
        /// <exception cref="System.ArgumentNullException">T is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="System.InvalidCastException">The function pointer cannot be cast to the specified delegate type.</exception>
        [SecurityCritical]
        [SecuritySafeCritical]
        public static T GetDelegateForFunctionPointer<T>(IntPtr address) where T : class
        {
            return Marshal.GetDelegateForFunctionPointer(address, typeof(T)) as T;
        }

        /// <summary>
        /// Gets virtual memory currently used by the current process and any memory-mapped files.
        /// </summary>
        /// <returns>Virtual memory currently used by the current process.</returns>
        [SecurityCritical]
        [SecuritySafeCritical]
        public static ulong GetVirtualMemoryUsed()
        {
            MEMORYSTATUSEX status = Win32.MemoryStatus;
            ulong totalVirtual = status.TotalVirtual;
            ulong availVirtual = status.AvailVirtual;
            // Used space is the total address space minus what is still free, for example 2 GB
            // total with 1.5 GB free gives 0.5 GB.
            return totalVirtual - availVirtual;
        }

        /// <summary>
        /// Swaps the endianness of a value.
        /// </summary>
        /// <param name="value">The value to swap the endianness of.</param>
        /// <returns>The value with reversed endianness.</returns>
        public static int SwapEndianness(int value)
        {
            // Byte 0 moves to byte 3 and the other bytes move likewise; 0x11223344 becomes
            // 0x44332211.
            int b1 = (value >> 0) & 0xff;
            int b2 = (value >> 8) & 0xff;
            int b3 = (value >> 16) & 0xff;
            // Masking with 0xff after the arithmetic shift drops the sign-extended bits, so a
            // negative input still swaps cleanly: 0x80000000 becomes 0x00000080.
            int b4 = (value >> 24) & 0xff;
            return b1 << 24 | b2 << 16 | b3 << 8 | b4 << 0;
        }

        [SecurityCritical]
        [SecuritySafeCritical]
        internal static IntPtr VirtualAlloc(SafeHandle lpAddress, int dwSize, MEM flAllocationType, PAGE flProtect)
        {
            return Win32.VirtualAlloc(lpAddress.DangerousGetHandle(), dwSize, flAllocationType, flProtect);
        }

        [SecurityCritical]
        [SecuritySafeCritical]
        internal static MEMORY_BASIC_INFORMATION VirtualQuery(SafeHandle lpAddress)
        {
            MEMORY_BASIC_INFORMATION mbi = new MEMORY_BASIC_INFORMATION();
            uint size = (uint)Marshal.SizeOf(typeof(MEMORY_BASIC_INFORMATION));
            // VirtualQuery returns the number of bytes written, so zero means the query failed and
            // the check throws instead of handing back a zeroed structure.
            Win32.VirtualQuery(lpAddress.DangerousGetHandle(), ref mbi, size).MustBeGreaterThan<uint>(0);
            return mbi;
        }

        /// <summary>
        /// Fills an offset in a block of memory with zeros.
        /// </summary>
        /// <param name="value">The block of memory to clear.</param>
        /// <param name="size">The size of the block to clear.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">size must be greater than zero.</exception>
        public static void ZeroMemory(this IntPtr value, int size)
        {
            // Validate input
            if (size < 1)
                throw new System.ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            Win32.ZeroMemory(value, (IntPtr)size);
        }

        /// <summary>
        /// Fills a block of memory with zeros.
        /// </summary>
        /// <param name="value">The block of memory to clear.</param>
        /// <param name="offset">The offset to place the memory block. This is typically the size of a datatype.</param>
        /// <param name="size">The size of the block to clear.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">size must be greater than zero.</exception>
        public static void ZeroMemory(this IntPtr value, int offset, int size)
        {
            // Validate input
            if (size < 1)
                throw new System.ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            // The offset is added to the address before clearing, so size bytes starting at value
            // + offset are zeroed.
            Win32.ZeroMemory(value.Add(offset), (IntPtr)size);
        }

        /// <summary>
        /// Fills a block of memory with zeros.
        /// </summary>
        /// <param name="value">The block of memory to clear.</param>
        /// <param name="size">The size of the block to clear.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">size must be greater than zero.</exception>
        /// <exception cref="System.ArgumentException">Handle is invalid.</exception>
        /// <exception cref="System.ArgumentNullException">value is a null reference.</exception>
        public static void ZeroMemory(this SafeHandle value, int size)
        {
            // Validate input
            if (value == null)
                throw new System.ArgumentNullException("value");
            if (value.IsInvalid)
                throw new System.ArgumentException("Handle is invalid", "value");

            // The size check happens in the IntPtr overload this call forwards to.
            Win32.ZeroMemory(value.DangerousGetHandle(), size);
        }

        /// <summary>
        /// Fills a block of memory with zeros.
        /// </summary>
        /// <param name="value">The block of memory to clear.</param>
        /// <param name="offset">The offset to place the memory block. This is typically the size of a datatype.</param>
        /// <param name="size">The size of the block to clear.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">size must be greater than zero.</exception>
        /// <exception cref="System.ArgumentException">Handle is invalid.</exception>
        /// <exception cref="System.ArgumentNullException">value is a null reference.</exception>
        public static void ZeroMemory(this SafeHandle value, int offset, int size)
        {
            // Validate input
            if (value == null)
                throw new System.ArgumentNullException("value");
            if (value.IsInvalid)
                throw new System.ArgumentException("Handle is invalid", "value");

            Win32.ZeroMemory(value.DangerousGetHandle(), offset, size);
        }

        #endregion

        #region Properties

        internal static bool UseVisualStyles
        {
            [SecurityCritical]
            get { return (bool)_UseVisualStylesProperty.GetValue(null, null); }
        }

        // REF: http://blogs.msdn.com/b/oldnewthing/archive/2005/10/03/476514.aspx

        /// <summary>
        /// The Windows message identifier that retrieves the name of the control that has input focus.
        /// The caller should call(ie SendMessage) using internal_WM_GETCONTROLNAME with wParam = NULL and lParam = the address of a buffer of 512 characters named.
        /// </summary>
        public static int WM_GETCONTROLNAME
        {
            get
            {
                // -1 means the message has not been registered yet; it is registered on first use
                // and the id is cached after that.
                if (wmGetControlName == -1)
                {
                    // Null message, registration is synchronous
                    wmGetControlName = Win32.RegisterWindowMessage("WM_GETCONTROLNAME");
                }

                return wmGetControlName;
            }
        }

        /// <summary>
        /// The Windows message identifier that retrieves the type of the control that has input focus.
        /// The caller should call(ie SendMessage) using internal_WM_GETCONTROLTYPE with wParam = NULL and lParam = the address of a buffer of 512 characters named.
        /// </summary>
        public static int WM_GETCONTROLTYPE
        {
            get
            {
                // -1 means the message is not registered yet; the id returned on first use is
                // cached for later calls.
                if (wmGetControlType == -1)
                {
                    // Null message, registration is synchronous
                    wmGetControlType = Win32.RegisterWindowMessage("WM_GETCONTROLTYPE");
                }

                return wmGetControlType;
            }
        }

        /// <summary>
        /// The Windows message identifier that occurs when the mouse enters the bounds of a control.
        /// </summary>
        public static int WM_MOUSEENTER
        {
            get
            {
                // The WinForms mouse-enter message id is registered once and cached; -1 means it
                // has not been registered yet.
                if (wmMouseEnterMessage == -1)
                {
                    // Null message, registration is synchronous
                    wmMouseEnterMessage = Win32.RegisterWindowMessage("WinFormsMouseEnter");
                }

                return wmMouseEnterMessage;
            }
        }

        #endregion

        #region Control

        public static BorderStyle Control_GetBorderStyle(IntPtr hwndCtl)
        {
            WS window_styles = GetWindowStyle(hwndCtl);
            // Without WS.BORDER the control counts as borderless whatever its extended styles are;
            // the client edge is only read when a border exists.
            if ((window_styles & WS.BORDER) == WS.NONE)
                return BorderStyle.None;

            WS_EX window_stylesEx = GetWindowStyleEx(hwndCtl);
            return (window_stylesEx & WS_EX.CLIENTEDGE) != WS_EX.NONE ?
                    BorderStyle.Fixed3D : BorderStyle.FixedSingle;
        }

        public static Boolean Control_GetEnabled(IntPtr hwndCtl)
        {
            WS window_styles = GetWindowStyle(hwndCtl);
            return (window_styles & WS.DISABLED) == WS.NONE;
        }

        [System.Security.SecurityCritical]
        public static Font Control_GetFont(IntPtr hwndCtl)
        {
            // WM.GETFONT returns zero when the control uses the system font; the default font is
            // returned in that case.
            IntPtr font_handle = SendMessage(hwndCtl, WM.GETFONT, IntPtr.Zero, IntPtr.Zero);
            if (font_handle == IntPtr.Zero)
                return SystemFonts.DefaultFont;
            return Font.FromHfont(font_handle);
        }

        public static Boolean Control_GetTabStop(IntPtr hwndCtl)
        {
            WS window_styles = GetWindowStyle(hwndCtl);
            return (window_styles & WS.TABSTOP) != WS.NONE;
        }

        public static Boolean Control_GetVisible(IntPtr hwndCtl)
        {
            WS window_styles = GetWindowStyle(hwndCtl);
            return (window_styles & WS.VISIBLE) != WS.NONE;
        }

        public static void Control_SetBorderStyle(IntPtr hwndCtl, BorderStyle value)
        {
            WS window_styles = GetWindowStyle(hwndCtl);
            WS new_window_styles = value != BorderStyle.None ?
                                           window_styles | WS.BORDER : window_styles & ~WS.BORDER;
            // The style is written only when it changes, which saves a native call when the border
            // is already as wanted.
            if (window_styles != new_window_styles)
                SetWindowStyle(hwndCtl, new_window_styles);

            // The client edge is set only for Fixed3D and cleared for every other value, None
            // included.
            WS_EX window_stylesEx = GetWindowStyleEx(hwndCtl);
            WS_EX new_window_stylesEx = value == BorderStyle.Fixed3D ?
                                               window_stylesEx | WS_EX.CLIENTEDGE : window_stylesEx & ~WS_EX.CLIENTEDGE;
            if (window_stylesEx != new_window_stylesEx)
                SetWindowStyleEx(hwndCtl, new_window_stylesEx);
        }

        public static void Control_SetEnabled(IntPtr hwndCtl, Boolean value)
        {
            WS window_styles = GetWindowStyle(hwndCtl);
            window_styles = value ? window_styles & ~WS.DISABLED : window_styles | WS.DISABLED;
            SetWindowStyle(hwndCtl, window_styles);
        }

        /// <summary>Changes the font used by the specified control.</summary>
        /// <param name="hwndCtl">Control handle.</param>
        /// <param name="font">The new font.</param>
        /// <param name="redraw">True to redraw immediately otherwise False.</param>
        /// <remarks>When redrawing is deferred, redraw the control by calling the Invalidate method.</remarks>
        [System.Security.SecurityCritical]
        public static void Control_SetFont(IntPtr hwndCtl, Font font, Boolean redraw)
        {
            // Validate input
            if (font == null)
                throw new System.ArgumentNullException("font");

            SafeHandle h = Win32.GetFontHandle(font);
            // The low word of lParam is the redraw flag: 1 redraws now, 0 defers drawing until
            // the control is invalidated.
            Win32.SendMessage(hwndCtl, WM.SETFONT, h.DangerousGetHandle(), Win32.MAKELPARAM(redraw ? 1 : 0, 0));
            // The control keeps using the font after WM.SETFONT, so the handle is not released.
            h.SetHandleAsInvalid();
        }

        public static void Control_SetTabStop(IntPtr hwndCtl, Boolean value)
        {
            WS window_styles = GetWindowStyle(hwndCtl);
            window_styles = value ? window_styles | WS.TABSTOP : window_styles & ~WS.TABSTOP;
            SetWindowStyle(hwndCtl, window_styles);
        }

        public static void Control_SetVisible(IntPtr hwndCtl, Boolean value)
        {
            WS window_styles = GetWindowStyle(hwndCtl);
            window_styles = value ? window_styles | WS.VISIBLE : window_styles & ~WS.VISIBLE;
            SetWindowStyle(hwndCtl, window_styles);
        }

        public static Boolean TryGetActiveForm(out Form result)
        {
            result = Form.ActiveForm;
            if (result == null)
            {
                IntPtr hwndActive;
                Control ctl;
                // The active native window may belong to a child control, so FromChildHandle is
                // used and the top-level control must be a Form to count.
                if (TryGetActiveWindow(out hwndActive) && ((ctl = Control.FromChildHandle(hwndActive))) != null && ctl.TopLevelControl is Form)
                {
                    result = (Form)ctl.TopLevelControl;
                }
                else if (TryGetMainWindowHandle(out hwndActive) && ((ctl = Control.FromChildHandle(hwndActive))) != null && ctl.TopLevelControl is Form)
                {
                    result = (Form)ctl.TopLevelControl;
                }
            }

            // Returns false instead of throwing when no Form can be found; result is then null.
            return result != null;
        }

        /// <summary>Gets the primary/active Form object from application windows.</summary>
        /// <returns>A System.Windows.Forms.Form object.</returns>
        /// <exception cref="System.InvalidOperationException">Unable to locate active window.</exception>
        [System.Security.SecurityCritical]
        public static Form GetActiveForm()
        {
            Form result = Form.ActiveForm;
            Control ctl;
            if (result == null)
            {
                IntPtr hwndActive;
                if (TryGetActiveWindow(out hwndActive) && ((ctl = Control.FromChildHandle(hwndActive))) != null && ctl.TopLevelControl is Form)
                {
                    result = (Form)ctl.TopLevelControl;
                }
                // It's possible one of the active or main window handles are invalid on entry but still determine if the window has a result.
                else if (TryGetMainWindowHandle(out hwndActive) && ((ctl = Control.FromChildHandle(hwndActive))) != null && ctl.TopLevelControl is Form)
                {
                    result = (Form)ctl.TopLevelControl;
                }
                else
                {
                    // Unlike TryGetActiveForm, this throws when none of the three sources gives a
                    // Form.
                    throw new InvalidOperationException("Unable to locate active window");
                }
            }
            return result;
        }

        public static IntPtr GetControlHandle(Control value)
        {
            // Validate input
            if (value == null)
                throw new System.ArgumentNullException("value");

            // Capturing the mouse makes the control's window the capture window, and reading it
            // back yields the native handle; capture is released right after.
            value.Capture = true;
            IntPtr handle = Win32.GetCapture();
            value.Capture = false;
            return handle;
        }

        [SecurityCritical]
        [SecuritySafeCritical]
        private static POINT[] MapWindowPoints(IntPtr hWndFrom, IntPtr hWndTo, POINT[] lpPoints, uint cPoints)
        {
            POINT[] points = new POINT[cPoints];
            Array.Copy(lpPoints, points, cPoints);

            // The last error is cleared first because a return of 0 can also be a valid zero
            // offset; only 0 together with a nonzero last error counts as failure.
            Win32.SetLastError(0);
            int ret = Win32.MapWindowPoints_(hWndFrom, hWndTo, lpPoints, 1);
            if (ret == 0 && Marshal.GetLastWin32Error() != 0)
                throw new Win32Exception();

            // The return value packs the horizontal offset in the low word and the vertical one in
            // the high word, both signed, so a window to the left of the target gives a negative X
            // offset.
            int offsetX = Win32.SignedLOWORD(ret);
            int offsetY = Win32.SignedHIWORD(ret);
            for (int i = 0; i < cPoints; i++)
            {
                points[i].X += offsetX;
                points[i].Y += offsetY;
            }

            return points;
        }

        public static Point MapWindowPoints(IntPtr hWndFrom, IntPtr hWndTo, Point value)
        {
            POINT[] converted = new POINT[] { (POINT)value };
            return (Point)MapWindowPoints(hWndFrom, hWndTo, converted, 1)[0];
        }

        public static Rectangle MapWindowPoints(IntPtr hWndFrom, IntPtr hWndTo, Rectangle value)
        {
            // The second entry holds the width and height only to fill the array; the result keeps
            // value.Width and value.Height, so only the location is mapped and the size is never
            // changed.
            POINT[] converted = new POINT[]
            {
                (POINT)value.Location,
                new POINT(value.Width, value.Height)
            };

            POINT[] mapped = MapWindowPoints(hWndFrom, hWndTo, converted, 2);
            return new Rectangle(mapped[0].X, mapped[0].Y, value.Width, value.Height);
        }

        #endregion

        #region ComboBox

        public static Int32 ComboBox_AddItemData(IntPtr hwndCtl, IntPtr data)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.ADDSTRING, IntPtr.Zero, data));
        }

        public static Int32 ComboBox_AddString(IntPtr hwndCtl, String lpsz)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.ADDSTRING, IntPtr.Zero, lpsz));
        }

        public static Int32 ComboBox_DeleteString(IntPtr hwndCtl, Int32 index)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.DELETESTRING, (IntPtr)index, IntPtr.Zero));
        }

        public static void ComboBox_Enable(IntPtr hwndCtl, Boolean fEnable)
        {
            EnableWindow(hwndCtl, fEnable);
        }

        public static Int32 ComboBox_FindItemData(IntPtr hwndCtl, Int32 indexStart, IntPtr data)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.FINDSTRING, (IntPtr)indexStart, data));
        }

        public static Int32 ComboBox_FindString(IntPtr hwndCtl, Int32 indexStart, String lpszFind)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.FINDSTRING, (IntPtr)indexStart, lpszFind));
        }

        public static Int32 ComboBox_FindStringExact(IntPtr hwndCtl, Int32 indexStart, String lpszFind)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.FINDSTRINGEXACT, (IntPtr)indexStart, lpszFind));
        }

        public static Boolean ComboBox_GetAutoHScroll(IntPtr hwndCtl)
        {
            return ((ComboBox_GetStyle(hwndCtl) & CBS.AUTOHSCROLL) == CBS.AUTOHSCROLL);
        }

        public static CharacterCasing ComboBox_GetCharacterCasing(IntPtr hwndCtl)
        {
            // Character casing is read from the first child window, the edit box inside the combo
            // box.
            return Edit_GetCharacterCasing(GetWindow(hwndCtl, GW.CHILD));
        }

        public static ComboBoxStyle ComboBox_GetComboBoxStyle(IntPtr hwndCtl)
        {
            CBS window_styles = ComboBox_GetStyle(hwndCtl);
            // DROPDOWNLIST is tested first because its bits include those of DROPDOWN; testing
            // DROPDOWN first would report DropDown for a drop-down list.
            return ((window_styles & CBS.DROPDOWNLIST) == CBS.DROPDOWNLIST) ? ComboBoxStyle.DropDownList :
                    (window_styles & CBS.DROPDOWN) == CBS.DROPDOWN ? ComboBoxStyle.DropDown : ComboBoxStyle.Simple;
        }

        public static Int32 ComboBox_GetCount(IntPtr hwndCtl)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.GETCOUNT, IntPtr.Zero, IntPtr.Zero));
        }

        public static Int32 ComboBox_GetCurSel(IntPtr hwndCtl)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.GETCURSEL, IntPtr.Zero, IntPtr.Zero));
        }

        public static Boolean ComboBox_GetDisableNoScroll(IntPtr hwndCtl)
        {
            return ((ComboBox_GetStyle(hwndCtl) & CBS.DISABLENOSCROLL) == CBS.DISABLENOSCROLL);
        }

        public static Rectangle ComboBox_GetDroppedControlRect(IntPtr hwndCtl)
        {
            RECT result;
            result = new RECT();
            Win32.SendMessage(hwndCtl, CMBM.GETDROPPEDCONTROLRECT, IntPtr.Zero, ref result);
            return (Rectangle)result;
        }

        public static Boolean ComboBox_GetDroppedState(IntPtr hwndCtl)
        {
            return SendMessage(hwndCtl, CMBM.GETDROPPEDSTATE, IntPtr.Zero, IntPtr.Zero) != IntPtr.Zero;
        }

        public static Int32 ComboBox_GetDroppedWidth(IntPtr hwndCtl)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.GETDROPPEDWIDTH, IntPtr.Zero, IntPtr.Zero));
        }
        public static Int32 ComboBox_GetEditSel(IntPtr hwndCtl)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.GETEDITSEL, IntPtr.Zero, IntPtr.Zero));
        }

        public static Boolean ComboBox_GetExtendedUI(IntPtr hwndCtl)
        {
            return SendMessage(hwndCtl, CMBM.GETEXTENDEDUI, IntPtr.Zero, IntPtr.Zero) != IntPtr.Zero;
        }

        public static Int32 ComboBox_GetHorizontalExtent(IntPtr hwndCtl)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.GETHORIZONTALEXTENT, IntPtr.Zero, IntPtr.Zero));
        }

        public static COMBOBOXINFO ComboBox_GetInfo(IntPtr hComboBox)
        {
            COMBOBOXINFO info = new COMBOBOXINFO();
            info.Size = Marshal.SizeOf(typeof(COMBOBOXINFO));
            // The Size field has to be set to the structure size before the call; the result is
            // checked to be true, so a failed call throws.
            GetComboBoxInfo(hComboBox, ref info).MustEqual(true);
            return info;
        }

        public static IntPtr ComboBox_GetItemData(IntPtr hwndCtl, Int32 index)
        {
            return SendMessage(hwndCtl, CMBM.GETITEMDATA, (IntPtr)index, IntPtr.Zero);
        }

        public static Int32 ComboBox_GetItemHeight(IntPtr hwndCtl, Int32 index)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.GETITEMHEIGHT, (IntPtr)index, IntPtr.Zero));
        }

        public static String ComboBox_GetLBText(IntPtr hwndCtl, Int32 index)
        {
            // The buffer is sized from the length message so GETLBTEXT can write the whole item
            // text.
            StringBuilder builder = new StringBuilder(ComboBox_GetLBTextLen(hwndCtl, index));
            SendMessage(hwndCtl, CMBM.GETLBTEXT, (IntPtr)index, builder);
            return builder.ToString();
        }

        public static Int32 ComboBox_GetLBTextLen(IntPtr hwndCtl, Int32 index)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.GETLBTEXTLEN, (IntPtr)index, IntPtr.Zero));
        }

        public static Int32 ComboBox_GetMinVisible(IntPtr hwndCtl)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.GETMINVISIBLE, IntPtr.Zero, IntPtr.Zero));
        }

        public static Boolean ComboBox_GetNoIntegralHeight(IntPtr hwndCtl)
        {
            return ((ComboBox_GetStyle(hwndCtl) & CBS.NOINTEGRALHEIGHT) == CBS.NOINTEGRALHEIGHT);
        }

        public static Boolean ComboBox_GetSorted(IntPtr hwndCtl)
        {
            return ((ComboBox_GetStyle(hwndCtl) & CBS.SORT) == CBS.SORT);
        }

        private static CBS ComboBox_GetStyle(IntPtr hwndCtl)
        {
            return (CBS)GetWindowStyle(hwndCtl);
        }

        public static String ComboBox_GetText(IntPtr hwndCtl)
        {
            return GetWindowText(hwndCtl);
        }

        public static Int32 ComboBox_InsertItemData(IntPtr hwndCtl, Int32 index, IntPtr data)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.INSERTSTRING, (IntPtr)index, data));
        }

        public static Int32 ComboBox_InsertString(IntPtr hwndCtl, Int32 index, String lpsz)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.INSERTSTRING, (IntPtr)index, lpsz));
        }

        public static Int32 ComboBox_LimitText(IntPtr hwndCtl, Int32 cchLimit)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.LIMITTEXT, (IntPtr)cchLimit, IntPtr.Zero));
        }

        public static Int32 ComboBox_ResetContent(IntPtr hwndCtl)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.RESETCONTENT, IntPtr.Zero, IntPtr.Zero));
        }

        public static Int32 ComboBox_SelectItemData(IntPtr hwndCtl, Int32 indexStart, IntPtr data)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.SELECTSTRING, (IntPtr)indexStart, (IntPtr)data));
        }

        public static Int32 ComboBox_SelectString(IntPtr hwndCtl, Int32 indexStart, String lpszSelect)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.SELECTSTRING, (IntPtr)indexStart, lpszSelect));
        }

        public static void ComboBox_SetAutoHScroll(IntPtr hwndCtl, Boolean value)
        {
            CBS window_styles = ComboBox_GetStyle(hwndCtl);
            window_styles = value ? window_styles | CBS.AUTOHSCROLL : window_styles & ~CBS.AUTOHSCROLL;
            ComboBox_SetStyle(hwndCtl, window_styles);
        }

        public static void ComboBox_SetCharacterCasing(IntPtr hwndCtl, CharacterCasing value)
        {
            Edit_SetCharacterCasing(GetWindow(hwndCtl, GW.CHILD), value);
        }

        public static void ComboBox_SetComboBoxStyle(IntPtr hwndCtl, ComboBoxStyle value)
        {
            // All three style bits are cleared before one is set, so the style never ends up with
            // a mix of the old and new combo box styles.
            CBS window_styles = ComboBox_GetStyle(hwndCtl) &
                                ~CBS.SIMPLE & ~CBS.DROPDOWN & ~CBS.DROPDOWNLIST |
                                (value == ComboBoxStyle.DropDownList ? CBS.DROPDOWNLIST : value == ComboBoxStyle.DropDown ? CBS.DROPDOWN : CBS.SIMPLE);
            ComboBox_SetStyle(hwndCtl, window_styles);
        }

        public static Int32 ComboBox_SetCurSel(IntPtr hwndCtl, Int32 index)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.SETCURSEL, (IntPtr)index, IntPtr.Zero));
        }

        public static void ComboBox_SetDisableNoScroll(IntPtr hwndCtl, Boolean value)
        {
            CBS window_styles = ComboBox_GetStyle(hwndCtl);
            window_styles = value ? window_styles | CBS.DISABLENOSCROLL : window_styles & ~CBS.DISABLENOSCROLL;
            ComboBox_SetStyle(hwndCtl, window_styles);
        }

        public static Int32 ComboBox_SetDroppedWidth(IntPtr hwndCtl, Int32 value)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.SETDROPPEDWIDTH, (IntPtr)value, IntPtr.Zero));
        }

        public static Int32 ComboBox_SetEditSel(IntPtr hwndCtl, Int32 ichStart, Int32 ichEnd)
        {
            // The start and end positions are packed into the low and high words of lParam and
            // truncated to 16 bits, so a position above 65535 wraps.
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.SETEDITSEL, IntPtr.Zero, MAKELPARAM((ushort)ichStart, (ushort)ichEnd)));
        }

        public static Int32 ComboBox_SetExtendedUI(IntPtr hwndCtl, Boolean flags)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.SETEXTENDEDUI, BooleanIntPtrConverter.To(flags), IntPtr.Zero));
        }

        public static void ComboBox_SetHorizontalExtent(IntPtr hwndCtl, Int32 value)
        {
            SendMessage(hwndCtl, CMBM.SETHORIZONTALEXTENT, (IntPtr)value, IntPtr.Zero);
        }

        public static void ComboBox_SetItemData(IntPtr hwndCtl, Int32 index, IntPtr data)
        {
            SendMessage(hwndCtl, CMBM.SETITEMDATA, (IntPtr)index, data);
        }

        public static Int32 ComboBox_SetItemHeight(IntPtr hwndCtl, Int32 index, Int32 cyItem)
        {
            return IntPtrToInt32(SendMessage(hwndCtl, CMBM.SETITEMHEIGHT, (IntPtr)index, (IntPtr)cyItem));
        }

        public static void ComboBox_SetMinVisible(IntPtr hwndCtl, Int32 value)
        {
            SendMessage(hwndCtl, CMBM.SETMINVISIBLE, (IntPtr)value, IntPtr.Zero);
        }

        public static void ComboBox_SetNoIntegralHeight(IntPtr hwndCtl, Boolean value)
        {
            CBS window_styles = ComboBox_GetStyle(hwndCtl);
            window_styles = value ? window_styles | CBS.NOINTEGRALHEIGHT : window_styles & ~CBS.NOINTEGRALHEIGHT;
            ComboBox_SetStyle(hwndCtl, window_styles);
        }

        public static void ComboBox_SetSorted(IntPtr hwndCtl, Boolean value)
        {
            CBS window_styles = ComboBox_GetStyle(hwndCtl);
            window_styles = value ? window_styles | CBS.SORT : window_styles & ~CBS.SORT;
            ComboBox_SetStyle(hwndCtl, window_styles);
        }

        private static void ComboBox_SetStyle(IntPtr hwndCtl, CBS style)
        {
            SetWindowStyle(hwndCtl, (WS)style);
        }


        public static void ComboBox_SetText(IntPtr hwndCtl, String lpsz)
        {
            SetWindowText(hwndCtl, lpsz);
        }

        public static Boolean ComboBox_ShowDropdown(IntPtr hwndCtl, Boolean fShow)
        {
            return SendMessage(hwndCtl, CMBM.SHOWDROPDOWN, BooleanIntPtrConverter.To(fShow), IntPtr.Zero) != IntPtr.Zero;
        }

        #endregion

        #region Graphics

        public static void DrawEdge(SafeHandle hDC, Rectangle bounds, BDR edge, BF flags)
        {
            // Validate input
            if (hDC == null)
                throw new System.ArgumentNullException("hDC");
            if (hDC.IsInvalid)
                throw new System.ArgumentException("Handle is invalid", "hDC");

            RECT rect = (RECT)bounds;
            // The handle is checked for null and validity first, and a false return from DrawEdge
            // throws instead of being ignored.
            DrawEdge(Win32.GetHandleOrZero(hDC), ref rect, edge, flags).MustEqual(true);
        }

        #endregion
    }
}
