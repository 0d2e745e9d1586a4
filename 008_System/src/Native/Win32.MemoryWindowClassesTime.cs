/*
 * Wraps Win32 and interop calls for memory blocks, bit fields, window classes and styles, and file
 * and system times. The allocation entry points check their arguments. When no size is given, they
 * take it from Marshal.SizeOf. They then call private Impl methods that get a block from
 * AllocHGlobal, AllocCoTaskMem, GlobalAlloc or LocalAlloc, wrap it in an owning SafeHandle
 * subclass, and can copy a structure into it with MarshalSafe.StructToPtr. The window and class
 * long accessors choose the pointer-sized or 32-bit native call by IntPtr.Size and use the last
 * Win32 error to tell a stored zero from a failure; the style helpers are built on them. The time
 * helpers convert between DateTime and FILETIME or SYSTEMTIME around the native calls, and
 * SetFileTime reuses the allocation path to pass optional times as pointers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace System.Native
{
    public static partial class Win32
    {
        #region Alloc

        /// <summary>
        /// Allocates an uninitialized block of size bytes from the heap chosen by type. Sizes below
        /// 1 are rejected here because the Impl methods do no checks of their own.
        /// </summary>
        public static SafeHandle Alloc(int size, MemoryAllocationType type)
        {
            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocImpl(size, type);
        }

        /// <summary>
        /// Allocates size bytes with Marshal.AllocHGlobal and returns an owning handle; the
        /// contents are not zeroed.
        /// </summary>
        public static SafeHandle Alloc(int size)
        {
            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocImpl(size);
        }

        /// <summary>
        /// Allocates a zero-filled block with Marshal.AllocHGlobal. deleteOld is passed to the
        /// SafeAllocHGlobalHandle constructor as its second argument, not to any structure copy.
        /// </summary>
        public static SafeHandle Alloc(int size, bool deleteOld)
        {
            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocImpl(size, deleteOld);
        }

        /// <summary>
        /// The generic overloads take the size from Marshal.SizeOf(typeof(T)), which throws for
        /// types with no marshaled layout, so they need no size check.
        /// </summary>
        public static SafeHandle Alloc<T>(MemoryAllocationType type)
        {
            return AllocImpl(Marshal.SizeOf(typeof(T)), type);
        }

        public static SafeHandle Alloc<T>()
        {
            return AllocImpl(Marshal.SizeOf(typeof(T)));
        }

        /// <summary>
        /// Sizes the zero-filled block from T rather than from value, then copies value into it
        /// with deleteOld set.
        /// </summary>
        public static SafeHandle Alloc<T>(object value)
        {
            return AllocImpl(value, Marshal.SizeOf(typeof(T)), true);
        }

        /// <summary>
        /// Allocates from the heap chosen by type and copies value in; the deleteOld argument does
        /// not reach the copy, as the AllocImpl overload it calls shows.
        /// </summary>
        public static SafeHandle Alloc(object value, int size, bool deleteOld, MemoryAllocationType type)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocImpl(value, size, deleteOld, type);
        }

        public static SafeHandle Alloc(object value, int size, bool deleteOld)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocImpl(value, size, deleteOld);
        }

        public static SafeHandle Alloc(object value, int size, MemoryAllocationType type)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocImpl(value, size, true, type);
        }

        public static SafeHandle Alloc(object value, int size)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocImpl(value, size, true);
        }

        /// <summary>
        /// Overloads without a size measure the boxed value with Marshal.SizeOf(value), so the size
        /// follows the value's runtime type.
        /// </summary>
        public static SafeHandle Alloc(object value, bool deleteOld, MemoryAllocationType type)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return AllocImpl(value, Marshal.SizeOf(value), deleteOld, type);
        }

        public static SafeHandle Alloc(object value, bool deleteOld)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return AllocImpl(value, Marshal.SizeOf(value), deleteOld);
        }

        public static SafeHandle Alloc(object value, MemoryAllocationType type)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return AllocImpl(value, Marshal.SizeOf(value), deleteOld: true, type: type);
        }

        /// <summary>
        /// The shortest form gives a zero-filled AllocHGlobal block sized to value, with value
        /// copied in and deleteOld set. SetFileTime below uses it to pass FILETIME values.
        /// </summary>
        public static SafeHandle Alloc(object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return AllocImpl(value, Marshal.SizeOf(value), deleteOld: true);
        }

        #endregion Alloc

        #region AllocGlobal

        /// <summary>
        /// Allocates through GlobalAlloc with the caller's GMEM flags, so whether the block starts
        /// zeroed depends on those flags.
        /// </summary>
        public static SafeHandle AllocGlobal(GMEM flags, int size)
        {
            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocGlobalImpl(flags, size);
        }

        public static SafeHandle AllocGlobal<T>(GMEM flags)
        {
            return AllocGlobalImpl(flags, Marshal.SizeOf(typeof(T)));
        }

        public static SafeHandle AllocGlobal(GMEM flags, object value, int size, bool deleteOld)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocGlobalImpl(flags, value, size, deleteOld);
        }

        public static SafeHandle AllocGlobal(GMEM flags, object value, bool deleteOld)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return AllocGlobalImpl(flags, value, Marshal.SizeOf(value), deleteOld);
        }

        /// <summary>
        /// Defaults deleteOld to false, while the matching AllocLocal overload defaults it to true.
        /// </summary>
        public static SafeHandle AllocGlobal(GMEM flags, object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return AllocGlobalImpl(flags, value, Marshal.SizeOf(value), false);
        }

        #endregion AllocGlobal

        #region AllocGlobalImpl

        /// <summary>
        /// Every AllocGlobal overload ends here. The pointer is checked against zero, the
        /// GlobalAlloc failure value, before it is wrapped in an owning SafeGlobalAllocHandle.
        /// </summary>
        private static SafeHandle AllocGlobalImpl(GMEM flags, int size)
        {
            // Ensure is valid.
            IntPtr ptr = GlobalAlloc_(flags, (IntPtr)size).MustNotEqual(IntPtr.Zero);

            return new SafeGlobalAllocHandle(ptr, true);
        }

        /// <summary>
        /// Allocates with the caller's flags, then marshals value into the new block through the
        /// handle and returns that same handle.
        /// </summary>
        private static SafeHandle AllocGlobalImpl(GMEM flags, object value, int size, bool deleteOld)
        {
            SafeHandle handle = AllocGlobalImpl(flags, size);

            MarshalSafe.StructToPtr(value, handle, deleteOld);

            return handle;
        }

        #endregion AllocGlobalImpl

        #region AllocImpl

        /// <summary>
        /// Used by Alloc(size) and Alloc&lt;T&gt;(); the block is left as Marshal.AllocHGlobal
        /// returns it.
        /// </summary>
        private static SafeHandle AllocImpl(int size)
        {
            // Ensure is valid.
            IntPtr ptr = Marshal.AllocHGlobal(size).MustNotEqual(IntPtr.Zero);

            return new SafeAllocHGlobalHandle(ptr, true);
        }

        /// <summary>
        /// Zero-fills all size bytes right after allocation. AllocImpl(value, size, deleteOld)
        /// calls this overload with true.
        /// </summary>
        private static SafeHandle AllocImpl(int size, bool deleteOld)
        {
            // Ensure is valid.
            IntPtr ptr = Marshal.AllocHGlobal(size).MustNotEqual(IntPtr.Zero);

            ZeroMemory(ptr, size);

            return new SafeAllocHGlobalHandle(ptr, deleteOld);
        }

        /// <summary>
        /// Each case pairs an allocator with its own SafeHandle subclass: Global uses GlobalAlloc
        /// with GMEM.FIXED, Local uses Marshal.AllocHGlobal, and CoMemTask uses
        /// Marshal.AllocCoTaskMem. No case zeroes the block.
        /// </summary>
        private static SafeHandle AllocImpl(int size, MemoryAllocationType type)
        {
            switch (type)
            {
                case MemoryAllocationType.Global:
                    {
                        // Ensure is valid.
                        IntPtr ptr = GlobalAlloc_(GMEM.FIXED, (IntPtr)size).MustNotEqual(IntPtr.Zero);

                        return new SafeGlobalAllocHandle(ptr, true);
                    }

                case MemoryAllocationType.Local:
                    {
                        // Ensure is valid.
                        IntPtr ptr = Marshal.AllocHGlobal(size).MustNotEqual(IntPtr.Zero);

                        return new SafeAllocHGlobalHandle(ptr, true);
                    }

                case MemoryAllocationType.CoMemTask:
                    {
                        // Ensure is valid.
                        IntPtr ptr = Marshal.AllocCoTaskMem(size).MustNotEqual(IntPtr.Zero);

                        return new SafeAllocCoTaskMemHandle(ptr, true);
                    }

                // Any other enum value, including an undefined numeric cast, throws before
                // anything is allocated.
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        private static SafeHandle AllocImpl(object value, int size, bool deleteOld)
        {
            // The block is zeroed first, so before the copy StructToPtr finds only zero bytes
            // rather than leftover heap contents; deleteOld is then passed on to the copy.
            SafeHandle handle = AllocImpl(size, true);

            MarshalSafe.StructToPtr(value, handle, deleteOld);

            return handle;
        }

        /// <summary>
        /// Unlike the overload above, the block from AllocImpl(size, type) is not zeroed before
        /// value is copied in.
        /// </summary>
        private static SafeHandle AllocImpl(object value, int size, bool deleteOld, MemoryAllocationType type)
        {
            SafeHandle handle = AllocImpl(size, type);

            // A new block holds no old structure, so nothing in it is deleted.
            MarshalSafe.StructToPtr(value, handle, false);

            return handle;
        }

        #endregion AllocImpl

        #region AllocLocal

        /// <summary>
        /// Local counterparts of AllocGlobal, built on LocalAlloc with the caller's LMEM flags and
        /// wrapped in SafeLocalAllocHandle.
        /// </summary>
        public static SafeHandle AllocLocal(LMEM flags, int size)
        {
            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocLocalImpl(flags, size);
        }

        public static SafeHandle AllocLocal<T>(LMEM flags)
        {
            return AllocLocalImpl(flags, Marshal.SizeOf(typeof(T)));
        }

        public static SafeHandle AllocLocal(LMEM flags, object value, int size, bool deleteOld)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            return AllocLocalImpl(flags, value, size, deleteOld);
        }

        public static SafeHandle AllocLocal(LMEM flags, object value, bool deleteOld)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return AllocLocalImpl(flags, value, Marshal.SizeOf(value), deleteOld);
        }

        /// <summary>
        /// Defaults deleteOld to true, unlike AllocGlobal(flags, value).
        /// </summary>
        public static SafeHandle AllocLocal(LMEM flags, object value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return AllocLocalImpl(flags, value, Marshal.SizeOf(value), true);
        }

        #endregion AllocLocal

        #region AllocLocalImpl

        /// <summary>
        /// The pointer is checked against zero, the LocalAlloc failure value, before the owning
        /// handle is created.
        /// </summary>
        private static SafeHandle AllocLocalImpl(LMEM flags, int size)
        {
            // Ensure is valid.
            IntPtr ptr = LocalAlloc_(flags, (IntPtr)size).MustNotEqual(IntPtr.Zero);

            return new SafeLocalAllocHandle(ptr, true);
        }

        /// <summary>
        /// Allocates with the caller's LMEM flags, then copies value into the block through the
        /// handle with the given deleteOld.
        /// </summary>
        private static SafeHandle AllocLocalImpl(LMEM flags, object value, int size, bool deleteOld)
        {
            SafeHandle handle = AllocLocalImpl(flags, size);

            MarshalSafe.StructToPtr(value, handle, deleteOld);

            return handle;
        }

        #endregion AllocLocalImpl

        /// <summary>Returns <see cref="Boolean"/> or <see cref="Byte"/> or <see cref="UInt16"/></summary>
        public static object GetBitValue(ushort value, int startIndex, int count)
        {
            // Reads count bits starting at bit startIndex, counted from the least significant bit.
            // The window must fit in 16 bits, so startIndex 10 with count 7 is rejected because 17
            // exceeds 16.
            if (startIndex < 0 || startIndex >= 16)
                throw new ArgumentOutOfRangeException("startIndex");

            if (count < 1 || startIndex + count > 16)
                throw new ArgumentOutOfRangeException("count");

            // Shifts the field down to bit 0 and masks it. For value 180 (binary 10110100),
            // startIndex 2 and count 3, the shift gives 45 (101101), and masking with 7 leaves 5.
            // The mask is computed as an int, so count 16 still gives 0xFFFF.
            ushort val = (ushort)((value >> startIndex) & ((1 << count) - 1));

            // The boxed type follows count: one bit becomes a bool, up to 8 bits a byte, otherwise
            // a ushort. So the 5 above comes back as a byte.
            if (count == 1)
                return val == 1;
            else if (count <= 8)
                return (byte)val;
            else if (count <= 16)
                return val;
            else
                throw new InvalidOperationException();
        }

        /// <summary>Returns <see cref="Boolean"/> or <see cref="Byte"/> or <see cref="UInt16"/> or <see cref="UInt32"/></summary>
        public static object GetBitValue(uint value, int startIndex, int count)
        {
            // Same bounds rule for a 32-bit value: startIndex plus count may not exceed 32.
            if (startIndex < 0 || startIndex >= 32)
                throw new ArgumentOutOfRangeException("startIndex");

            if (count < 1 || startIndex + count > 32)
                throw new ArgumentOutOfRangeException("count");

            // The mask is built in 64-bit arithmetic so that count 32 works: 1UL << 32 minus 1 is
            // 0xFFFFFFFF. A 32-bit shift by 32 would shift by 0 and give a mask of 0.
            uint val = (value >> startIndex) & (uint)((1UL << count) - 1);

            // Same type ladder as the 16-bit overload, extended with uint for counts 17 to 32.
            if (count == 1)
                return val == 1;
            else if (count <= 8)
                return (byte)val;
            else if (count <= 16)
                return (ushort)val;
            else if (count <= 32)
                return val;
            else
                throw new InvalidOperationException();
        }

        /// <summary>Returns <see cref="Boolean"/> or <see cref="Byte"/> or <see cref="UInt16"/> or <see cref="UInt32"/> or <see cref="UInt64"/></summary>
        public static object GetBitValue(ulong value, int startIndex, int count)
        {
            // Same bounds rule for a 64-bit value: startIndex plus count may not exceed 64.
            if (startIndex < 0 || startIndex >= 64)
                throw new ArgumentOutOfRangeException("startIndex");

            if (count < 1 || startIndex + count > 64)
                throw new ArgumentOutOfRangeException("count");

            // Count 64 needs its own mask because C# takes a 64-bit shift count modulo 64. Then
            // 1UL << 64 is 1, and 1 minus 1 would mask every bit away.
            ulong val = (value >> startIndex) & (count == 64 ? ulong.MaxValue : (1UL << count) - 1);

            // The ladder ends with ulong for counts 33 to 64; a whole-value read, startIndex 0
            // with count 64, returns value unchanged.
            if (count == 1)
                return val == 1;
            else if (count <= 8)
                return (byte)val;
            else if (count <= 16)
                return (ushort)val;
            else if (count <= 32)
                return (uint)val;
            else if (count <= 64)
                return val;
            else
                throw new InvalidOperationException();
        }

        /// <summary>Returns process virtual memory usage in bytes.</summary>
        public static ulong GetVirtualMemoryUsed()
        {
            // MemoryStatus is read once, so both fields come from the same snapshot. Used bytes
            // are total virtual minus available virtual.
            var status = MemoryStatus;

            return status.TotalVirtual - status.AvailVirtual;
        }

        public static int SwapEndianness(int value)
        {
            // Takes the fields at bit offsets 0, 8, 16 and 24, each masked with MAX_KEY_LENGTH,
            // and rebuilds the int with their order reversed, so the lowest field moves to the
            // top.
            int b1 = value & MAX_KEY_LENGTH;
            int b2 = (value >> 8) & MAX_KEY_LENGTH;
            int b3 = (value >> 16) & MAX_KEY_LENGTH;
            int b4 = (value >> 24) & MAX_KEY_LENGTH;

            return b1 << 24 | b2 << 16 | b3 << 8 | b4 << 0;
        }

        /// <summary>
        /// Unwraps the SafeHandle with DangerousGetHandle and forwards the raw address to the
        /// IntPtr overload.
        /// </summary>
        internal static IntPtr VirtualAlloc(SafeHandle lpAddress, int dwSize, MEM flAllocationType, PAGE flProtect)
        {
            return VirtualAlloc(lpAddress.DangerousGetHandle(), dwSize, flAllocationType, flProtect);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Uses magic.")]
        internal static MEMORY_BASIC_INFORMATION VirtualQuery(SafeHandle lpAddress)
        {
            // buf starts zeroed and its marshaled size is passed so the native call knows how many
            // bytes it may fill. A return of zero bytes means the query failed, which
            // MustBeGreaterThan(0U) checks.
            MEMORY_BASIC_INFORMATION buf = default(MEMORY_BASIC_INFORMATION);

            VirtualQuery(lpAddress.DangerousGetHandle(), ref buf, Marshal.SizeOf(typeof(MEMORY_BASIC_INFORMATION))).MustBeGreaterThan(0U);

            return buf;
        }

        /// <summary>
        /// This extension on raw pointers checks size, then clears size bytes at value through the
        /// IntPtr-sized native overload. The pointer carries no bounds, so size must fit the
        /// caller's block.
        /// </summary>
        public static void ZeroMemory(this IntPtr value, int size)
        {
            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            ZeroMemory(value, (IntPtr)size);
        }

        /// <summary>
        /// Clears size bytes starting offset bytes past value; offset itself is not range-checked.
        /// </summary>
        public static void ZeroMemory(this IntPtr value, int offset, int size)
        {
            if (size < 1)
                throw new ArgumentOutOfRangeException("size", "Value must be greater than zero.");

            ZeroMemory(value.Add(offset), (IntPtr)size);
        }

        /// <summary>
        /// The SafeHandle overloads reject null and invalid handles, then pass the raw pointer to
        /// the IntPtr overloads, where size is checked.
        /// </summary>
        public static void ZeroMemory(this SafeHandle value, int size)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (value.IsInvalid)
                throw new ArgumentException("Handle is invalid", "value");

            ZeroMemory(value.DangerousGetHandle(), size);
        }

        public static void ZeroMemory(this SafeHandle value, int offset, int size)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (value.IsInvalid)
                throw new ArgumentException("Handle is invalid", "value");

            ZeroMemory(value.DangerousGetHandle(), offset, size);
        }

        /// <summary>
        /// Each key-state test checks a single flag bit of the combined value.
        /// </summary>
        public static bool KeyStateIsDown(KEY_STATE_FLAGS flags)
        {
            return (flags & KEY_STATE_FLAGS.KeyStateDownFlag) != 0;
        }

        public static bool KeyStateIsPrevDown(KEY_STATE_FLAGS flags)
        {
            return (flags & KEY_STATE_FLAGS.KeyStatePrevDownFlag) != 0;
        }

        public static bool KeyStateIsToggled(KEY_STATE_FLAGS flags)
        {
            return (flags & KEY_STATE_FLAGS.KeyStateToggledFlag) != 0;
        }

        /// <summary>
        /// True only on the step from up to down: the key is down now and was not down before. A
        /// held key reports both flags set and gives false.
        /// </summary>
        public static bool KeyStateIsDownTransition(KEY_STATE_FLAGS flags)
        {
            return KeyStateIsDown(flags) && !KeyStateIsPrevDown(flags);
        }

        public static string GetClassName(IntPtr hWnd)
        {
            // Uses a fixed 1024-character buffer. The native return, the number of characters
            // copied, becomes the length, so a call that returns 0 yields an empty string rather
            // than an exception.
            StringBuilder buf = new StringBuilder(1024);

            buf.Length = GetClassName(hWnd, buf, 1024);

            return buf.ToString();
        }

        /// <summary>
        /// Looks the class up by name within hInstance. MustEqual(true) checks the native success
        /// flag before the filled structure is returned.
        /// </summary>
        internal static WNDCLASS GetClassInfo(IntPtr hInstance, string className)
        {
            WNDCLASS lpWndClass;

            GetClassInfo(hInstance, className, out lpWndClass).MustEqual(true);

            return lpWndClass;
        }

        /// <summary>
        /// Gets the window's class name first, then resolves it against hInstance. An empty name
        /// from GetClassName is passed on to the name overload unchanged.
        /// </summary>
        internal static WNDCLASS GetClassInfo(IntPtr hWnd, IntPtr hInstance)
        {
            return GetClassInfo(hInstance, GetClassName(hWnd));
        }

        internal static WNDCLASS GetClassInfo(IntPtr hInstance, ushort classAtom)
        {
            WNDCLASS lpWndClass;

            // The atom goes through MAKEDWORD with a zero second part, in place of a class name
            // string.
            GetClassInfo(hInstance, MAKEDWORD(classAtom, 0), out lpWndClass).MustEqual(true);

            return lpWndClass;
        }

        /// <summary>
        /// The _I variants repeat the same three lookups, filling the WNDCLASS_I layout instead.
        /// </summary>
        internal static WNDCLASS_I GetClassInfoI(IntPtr hInstance, string className)
        {
            WNDCLASS_I lpWndClass;

            GetClassInfo(hInstance, className, out lpWndClass).MustEqual(true);

            return lpWndClass;
        }

        internal static WNDCLASS_I GetClassInfoI(IntPtr hWnd, IntPtr hInstance)
        {
            return GetClassInfoI(hInstance, GetClassName(hWnd));
        }

        internal static WNDCLASS_I GetClassInfoI(IntPtr hInstance, ushort classAtom)
        {
            WNDCLASS_I lpWndClass;

            GetClassInfo(hInstance, MAKEDWORD(classAtom, 0), out lpWndClass).MustEqual(true);

            return lpWndClass;
        }

        /// <summary>
        /// Reads a class value. A 64-bit process uses the pointer-sized export; a 32-bit process
        /// uses the 32-bit export and widens its uint result to IntPtr.
        /// </summary>
        private static IntPtr GetClassLongPtrImpl(IntPtr hWnd, int index)
        {
            IntPtr value;

            if (IntPtr.Size > 4)
            {
                value = GetClassLongPtr_(hWnd, index);

                // Zero can be a real stored value, so only zero together with a nonzero last error
                // is suspect. ClearLastError runs and the read is repeated once, so the check that
                // follows reflects only that second call.
                if (value == IntPtr.Zero && Marshal.GetLastWin32Error() != 0)
                {
                    ClearLastError();

                    value = GetClassLongPtr_(hWnd, index);
                }
            }
            else
            {
                uint temp = GetClassLong_(hWnd, index);

                if (temp == 0 && Marshal.GetLastWin32Error() != 0)
                {
                    ClearLastError();

                    temp = GetClassLong_(hWnd, index);
                }

                value = new IntPtr(temp);
            }

            // If zero with a nonzero last error remains after the retry, it is raised as
            // Win32Exception, which takes the last Win32 error code.
            if (value == IntPtr.Zero && Marshal.GetLastWin32Error() != 0)
                throw new System.ComponentModel.Win32Exception();

            return value;
        }

        internal static IntPtr GetClassLongPtr(IntPtr hWnd, GCL index)
        {
            return GetClassLongPtrImpl(hWnd, (int)index);
        }

        /// <summary>
        /// Writes a class value using the same clear-and-retry pattern as GetClassLongPtrImpl; the
        /// return is the previous value. On 32-bit, the IntPtr is narrowed through int to uint for
        /// the 32-bit export.
        /// </summary>
        private static IntPtr SetClassLongPtrImpl(IntPtr hWnd, int index, IntPtr value)
        {
            IntPtr retValue;

            if (IntPtr.Size > 4)
            {
                retValue = SetClassLongPtr_(hWnd, index, value);

                if (retValue == IntPtr.Zero && Marshal.GetLastWin32Error() != 0)
                {
                    ClearLastError();

                    retValue = SetClassLongPtr_(hWnd, index, value);
                }
            }
            else
            {
                uint temp = SetClassLong_(hWnd, index, (uint)(int)value);

                if (temp == 0 && Marshal.GetLastWin32Error() != 0)
                {
                    ClearLastError();

                    temp = SetClassLong_(hWnd, index, (uint)(int)value);
                }

                retValue = new IntPtr(temp);
            }

            if (retValue == IntPtr.Zero && Marshal.GetLastWin32Error() != 0)
                throw new System.ComponentModel.Win32Exception();

            return retValue;
        }

        internal static IntPtr SetClassLongPtr(IntPtr hWnd, GCL index, IntPtr value)
        {
            return SetClassLongPtrImpl(hWnd, (int)index, value);
        }

        /// <summary>
        /// Same shape as GetClassLongPtrImpl but for window values. The 32-bit branch reads a
        /// signed int, so a negative stored value widens to a negative IntPtr.
        /// </summary>
        private static IntPtr GetWindowLongPtrImpl(IntPtr hWnd, int index)
        {
            IntPtr value;

            if (IntPtr.Size > 4)
            {
                value = GetWindowLongPtr_(hWnd, index);

                if (value == IntPtr.Zero && Marshal.GetLastWin32Error() != 0)
                {
                    ClearLastError();

                    value = GetWindowLongPtr_(hWnd, index);
                }
            }
            else
            {
                int temp = GetWindowLong_(hWnd, index);

                if (temp == 0 && Marshal.GetLastWin32Error() != 0)
                {
                    ClearLastError();

                    temp = GetWindowLong_(hWnd, index);
                }

                value = new IntPtr(temp);
            }

            if (value == IntPtr.Zero && Marshal.GetLastWin32Error() != 0)
                throw new System.ComponentModel.Win32ExceptionCF();

            return value;
        }

        internal static IntPtr GetWindowLongPtr(IntPtr hWnd, GWL index)
        {
            return GetWindowLongPtrImpl(hWnd, (int)index);
        }

        /// <summary>
        /// Window counterpart of SetClassLongPtrImpl. If the old value comes back zero with an
        /// error set, it retries once after ClearLastError and throws if the error persists.
        /// </summary>
        private static IntPtr SetWindowLongPtrImpl(IntPtr hWnd, int index, IntPtr value)
        {
            IntPtr retValue;

            if (IntPtr.Size > 4)
            {
                retValue = SetWindowLongPtr_(hWnd, index, value);

                if (retValue == IntPtr.Zero && Marshal.GetLastWin32Error() != 0)
                {
                    ClearLastError();

                    retValue = SetWindowLongPtr_(hWnd, index, value);
                }
            }
            else
            {
                int temp = SetWindowLong_(hWnd, index, (uint)(int)value);

                if (temp == 0 && Marshal.GetLastWin32Error() != 0)
                {
                    ClearLastError();

                    temp = SetWindowLong_(hWnd, index, (uint)(int)value);
                }

                retValue = new IntPtr(temp);
            }

            if (retValue == IntPtr.Zero && Marshal.GetLastWin32Error() != 0)
                throw new System.ComponentModel.Win32Exception();

            return retValue;
        }

        internal static IntPtr SetWindowLongPtr(IntPtr hWnd, GWL index, IntPtr value)
        {
            return SetWindowLongPtrImpl(hWnd, (int)index, value);
        }

        /// <summary>
        /// Passes the delegate straight to the native overload, without the retry and error check
        /// of SetWindowLongPtrImpl. The marshaled function pointer stays valid only while the
        /// delegate is reachable, so the caller must keep a reference for as long as the window
        /// uses it.
        /// </summary>
        internal static IntPtr SetWindowLongPtr(IntPtr hWnd, GWL index, WndProc value)
        {
            return SetWindowLongPtr_(hWnd, index, value);
        }

        /// <summary>
        /// Every RegisterClass overload requires a nonzero atom and wraps it, with wc.Instance, in
        /// an owning SafeClassAtomHandle. The ref forms pass the structure by reference, the others
        /// by value.
        /// </summary>
        internal static SafeHandle RegisterClass(ref WNDCLASS wc)
        {
            short atom = RegisterClass_(ref wc).MustNotEqual((short)0);

            return new SafeClassAtomHandle(atom, wc.Instance, true);
        }

        internal static SafeHandle RegisterClass(WNDCLASS_I wc)
        {
            short atom = RegisterClass_(wc).MustNotEqual((short)0);

            return new SafeClassAtomHandle(atom, wc.Instance, true);
        }

        internal static SafeHandle RegisterClass(WNDCLASS_D wc)
        {
            short atom = RegisterClass_(wc).MustNotEqual((short)0);

            return new SafeClassAtomHandle(atom, wc.Instance, true);
        }

        internal static SafeHandle RegisterClass(ref WNDCLASS_PTR wc)
        {
            short atom = RegisterClass_(ref wc).MustNotEqual((short)0);

            return new SafeClassAtomHandle(atom, wc.Instance, true);
        }

        public static WS GetWindowStyle(IntPtr hWnd)
        {
            // The IntPtr is widened to long and cut to its low 32 bits, so on 64-bit a
            // sign-extended style value still maps to the right WS bits.
            return (WS)(uint)(long)GetWindowLongPtr(hWnd, GWL.STYLE);
        }

        public static void SetWindowStyle(IntPtr hWnd, WS styles)
        {
            // Goes through int so that a style with the top bit set, such as 0x80000000, becomes a
            // negative IntPtr rather than a value too large for a 32-bit IntPtr. GetWindowStyle
            // cuts it back to the same bits.
            SetWindowLongPtr(hWnd, GWL.STYLE, (IntPtr)(int)(uint)styles);
        }

        public static WS_EX GetWindowStyleEx(IntPtr hWnd)
        {
            return (WS_EX)(uint)(long)GetWindowLongPtr(hWnd, GWL.EXSTYLE);
        }

        public static void SetWindowStyleEx(IntPtr hWnd, WS_EX styles)
        {
            SetWindowLongPtr(hWnd, GWL.EXSTYLE, (IntPtr)(int)(uint)styles);
            // Unlike SetWindowStyle, the extended-style setter redraws the window itself after the
            // change.
            RedrawWindow(hWnd);
        }

        public static IntPtr GetWndProc(IntPtr hWnd)
        {
            return GetWindowLongPtr(hWnd, GWL.WNDPROC);
        }

        /// <summary>
        /// Wraps hWnd and the callback in a SafeInterceptWndProc; the returned SafeHandle is the
        /// object the caller holds and disposes.
        /// </summary>
        public static SafeHandle InterceptWndProc(IntPtr hWnd, InterceptWndProc value)
        {
            return new SafeInterceptWndProc(hWnd, value);
        }

        public static SafeHandle OverrideWndProc(IntPtr hWnd, TryWndProc value)
        {
            return new SafeOverrideWndProc(hWnd, value);
        }

        /// <summary>
        /// The delegate form goes through the unchecked delegate overload. The IntPtr form below
        /// goes through SetWindowLongPtrImpl and its error handling. Both return the previous
        /// procedure.
        /// </summary>
        internal static IntPtr SetWndProc(IntPtr hWnd, WndProc value)
        {
            return SetWindowLongPtr(hWnd, GWL.WNDPROC, value);
        }

        public static IntPtr SetWndProc(IntPtr hWnd, IntPtr value)
        {
            return SetWindowLongPtr(hWnd, GWL.WNDPROC, value);
        }

        /// <summary>
        /// Unregisters by atom, passing MAKEDWORD(classAtom, 0) where the class name would go.
        /// </summary>
        internal static bool UnregisterClass(ushort classAtom, IntPtr hInstance)
        {
            return UnregisterClass(MAKEDWORD(classAtom, 0), hInstance);
        }

        internal static void UpdateWindowStyle(IntPtr hWnd, int removeStyles, int addStyles)
        {
            int styles = (int)GetWindowStyle(hWnd);

            // Apply removal first to ensure addition changes are not undermined.

            styles &= ~removeStyles;
            // A bit in both masks ends up set: styles 0b0110 with remove 0b0010 and add 0b0010
            // gives 0b0100, then 0b0110.
            styles |= addStyles;

            SetWindowStyle(hWnd, (WS)styles);

            // The window is redrawn after the write, as SetWindowStyleEx does.
            RedrawWindow(hWnd);
        }

        /// <summary>
        /// Convenience forms of UpdateWindowStyle that remove nothing or add nothing.
        /// </summary>
        internal static void AddWindowStyle(IntPtr hWnd, int value)
        {
            UpdateWindowStyle(hWnd, 0, value);
        }

        internal static void RemoveWindowStyle(IntPtr hWnd, int value)
        {
            UpdateWindowStyle(hWnd, value, 0);
        }

        [Obsolete("Use fileTime.ToDateTimeLocal() extension method", true)]
        public static DateTime ConvertToDateTimeLocal(FILETIME fileTime)
        {
            // Marked obsolete with error set to true, so any call fails to compile. The body
            // rebuilds the 64-bit tick count from the low and high halves and converts it to local
            // time.
            return DateTime.FromFileTime((long)MAKEQWORD((uint)fileTime.dwLowDateTime, (uint)fileTime.dwHighDateTime));
        }

        internal static DateTime ConvertToDateTimeLocal(byte[] time)
        {
            if (time == null)
                throw new ArgumentNullException("time");

            // Only an 8-byte array is accepted, read as a FILETIME; any other length, including
            // zero, throws NotSupportedException.
            switch (time.Length)
            {
                // FILETIME

                case 8:
                    return MarshalBinary.ToStruct<FILETIME>(time).ToDateTimeLocal();
            }

            throw new NotSupportedException();
        }

        [Obsolete("Use fileTime.ToDateTimeUtc() extension method", true)]
        public static DateTime ConvertToDateTimeUtc(FILETIME fileTime)
        {
            return DateTime.FromFileTimeUtc((long)MAKEQWORD((uint)fileTime.dwLowDateTime, (uint)fileTime.dwHighDateTime));
        }

        /// <summary>
        /// UTC counterpart of the byte-array conversion above, with the same 8-byte rule.
        /// </summary>
        internal static DateTime ConvertToDateTimeUtc(byte[] time)
        {
            if (time == null)
                throw new ArgumentNullException("time");

            switch (time.Length)
            {
                // FILETIME

                case 8:
                    return MarshalBinary.ToStruct<FILETIME>(time).ToDateTimeUtc();
            }

            throw new NotSupportedException();
        }

        internal static FILETIME ToFileTime(DateTime value)
        {
            // DateTime.ToFileTime converts to UTC first, treating an Unspecified kind as local.
            // The 64-bit result is then split into the high and low 32-bit fields that FILETIME
            // stores.
            long fileTime = value.ToFileTime();

            return new FILETIME()
                {
                    dwHighDateTime = (int)HIDWORD(fileTime),
                    dwLowDateTime = (int)LODWORD(fileTime),
                };
        }

        /// <summary>
        /// Reads the three times of an open file, rejecting null and invalid handles before the
        /// native call, and returns them as local DateTime values.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#", Justification = "This is a direct API that would be confusing if anything else.")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#", Justification = "This is a direct API that would be confusing if anything else.")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#", Justification = "This is a direct API that would be confusing if anything else.")]
        public static void GetFileTime(SafeHandle hFile, out DateTime creationTime, out DateTime lastAccessTime, out DateTime lastWriteTime)
        {
            if (hFile == null)
                throw new ArgumentNullException("hFile");

            if (hFile.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hFile");

            FILETIME lpCreationTime, lpLastAccessTime, lpLastWriteTime;

            // MustEqual(true) checks the native success flag before any out value is converted.
            GetFileTime(hFile.GetHandleOrZero(), out lpCreationTime, out lpLastAccessTime, out lpLastWriteTime).MustEqual(true);

            creationTime = lpCreationTime.ToDateTimeLocal();
            lastAccessTime = lpLastAccessTime.ToDateTimeLocal();
            lastWriteTime = lpLastWriteTime.ToDateTimeLocal();
        }

        /// <summary>
        /// Local time comes back with Kind Local and, below, system time with Kind Utc, matching
        /// what each native call reports.
        /// </summary>
        public static DateTime GetLocalTime()
        {
            SYSTEMTIME lpLocalTime;

            GetLocalTime(out lpLocalTime);

            return lpLocalTime.ToDateTime(DateTimeKind.Local);
        }

        public static DateTime GetSystemTime()
        {
            SYSTEMTIME lpSystemTime;

            GetSystemTime(out lpSystemTime);

            return lpSystemTime.ToDateTime(DateTimeKind.Utc);
        }

        /// <summary>
        /// Only the returned ID is used; the filled structure is discarded.
        /// </summary>
        internal static TIME_ZONE_ID GetCurrentTimeZoneId()
        {
            TIME_ZONE_INFORMATION timeZoneInformation;

            return GetTimeZoneInformation(out timeZoneInformation);
        }

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#", Justification = "This is a direct API that would be confusing if anything else.")]
        internal static TIME_ZONE_ID GetTimeZoneInformation(out TIME_ZONE_INFORMATION timeZoneInformation)
        {
            // Invalid is the native failure result, checked with MustNotEqual before the ID is
            // returned.
            return GetTimeZoneInformation_(out timeZoneInformation).MustNotEqual(TIME_ZONE_ID.Invalid);
        }

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "0#", Justification = "This is a direct API that would be confusing if anything else.")]
        internal static TIME_ZONE_ID GetTimeZoneInformation(out TimeZoneInfo timeZoneInfo)
        {
            TIME_ZONE_INFORMATION timeZoneInformation;

            // Fills the native structure first, then converts it with ConvertToTimeZoneInfo; the
            // ID from the native call is what gets returned.
            TIME_ZONE_ID id = GetTimeZoneInformation(out timeZoneInformation);

            timeZoneInfo = ConvertToTimeZoneInfo(ref timeZoneInformation);

            return id;
        }

        /// <summary>
        /// True only for the Daylight ID; Standard and Unknown both give false.
        /// </summary>
        public static bool IsCurrentTimeZoneDaylight()
        {
            return GetCurrentTimeZoneId() == TIME_ZONE_ID.Daylight;
        }

        /// <summary>
        /// Sets any subset of the three file times. A null argument becomes a zero pointer, which
        /// the native SetFileTime takes as leaving that time unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "0", Justification = "This is more semantically sensible than 'value'.")]
        public static void SetFileTime(SafeHandle hFile, DateTime? creationTime, DateTime? lastAccessTime, DateTime? lastWriteTime)
        {
            if (hFile == null)
                throw new ArgumentNullException("hFile");

            if (hFile.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hFile");

            // Each FILETIME is copied into its own unmanaged block through Alloc(object), and its
            // handle is collected here so every block outlives the native call.
            var handles = new List<SafeHandle>();

            try
            {
                IntPtr lpCreationTime;

                if (creationTime.HasValue)
                {
                    var time = ToFileTime(creationTime.Value);

                    var handle = Alloc(time);

                    lpCreationTime = handle.DangerousGetHandle();

                    handles.Add(handle);
                }
                else
                {
                    lpCreationTime = IntPtr.Zero;
                }

                IntPtr lpLastAccessTime;

                if (lastAccessTime.HasValue)
                {
                    var time = ToFileTime(lastAccessTime.Value);

                    var handle = Alloc(time);

                    lpLastAccessTime = handle.DangerousGetHandle();

                    handles.Add(handle);
                }
                else
                {
                    lpLastAccessTime = IntPtr.Zero;
                }

                IntPtr lpLastWriteTime;

                if (lastWriteTime.HasValue)
                {
                    var time = ToFileTime(lastWriteTime.Value);

                    var handle = Alloc(time);

                    lpLastWriteTime = handle.DangerousGetHandle();

                    handles.Add(handle);
                }
                else
                {
                    lpLastWriteTime = IntPtr.Zero;
                }

                // The raw pointers were read from the handles above, so those blocks must stay
                // alive until this call returns.
                SetFileTime(hFile.DangerousGetHandle(), lpCreationTime, lpLastAccessTime, lpLastWriteTime).MustEqual(true);
            }
            finally
            {
                // Runs whether or not the native call or a conversion throws, for example
                // ToFileTime on a date before 1601 UTC. Every block already allocated is freed;
                // handles never created are simply not in the list.
                foreach (var h in handles)
                {
                    h.Dispose();
                }
            }
        }

        public static bool SetLocalTime(DateTime dateTime)
        {
            // Builds the native structure with the explicit conversion operator from DateTime to
            // SYSTEMTIME.
            SYSTEMTIME lpLocalTime = (SYSTEMTIME)dateTime;

            bool retValue = SetLocalTime(ref lpLocalTime);

            // On failure nothing is broadcast and false is returned. On success, TIMECHANGE and
            // WININICHANGE are broadcast so other top-level windows are told of the change.
            if (retValue)
            {
                SendBroadcastMessage(WM.TIMECHANGE);
                SendBroadcastMessage(WM.WININICHANGE);

                // HACK: The first call succeeds, but doesn't seem to make a difference, so call again.

                retValue = SetLocalTime(ref lpLocalTime);

                if (retValue)
                {
                    SendBroadcastMessage(WM.TIMECHANGE);
                    SendBroadcastMessage(WM.WININICHANGE);
                }
            }

            // When the first call succeeded, the result is that of the second SetLocalTime, so a
            // failing repeat returns false even though the time was already set once.
            return retValue;
        }
    }
}
