/*
 * Thin managed wrappers over Win32 calls for splitting words and bytes, writing files, driving
 * scroll bars, setting up-down casing, creating COM objects and using the Audio Compression
 * Manager. Many wrappers follow one pattern: build the struct the native call expects (size field
 * first), make the call, then either return a success flag from a Try method or pass the status to
 * MustEqual and return the filled value. The ACM helpers build on each other: driver enumeration
 * yields ids, AcmDriverOpen turns an id into an owned SafeHandle, AcmFormatTagEnum lists that
 * driver's format tags, and AcmDriverStandardFormats asks for every standard format of each tag.
 * The ACM stream wrappers map one to one onto open, header prepare, convert, header unprepare and
 * close.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

namespace System.Native
{
    using static MarshalSafe;

    public static partial class Win32
    {
        /// <summary>
        /// Shifts the upper 8 bits down and masks them; for 0xABCD the result is 0xAB.
        /// </summary>
        public static byte HIBYTE(ushort value)
        {
            return (byte)((value >> 8) & 0xFF);
        }

        /// <summary>
        /// For 0x12345678 the shift leaves 0x1234, which the mask keeps as the high word.
        /// </summary>
        public static ushort HIWORD(uint value)
        {
            return (ushort)((value >> 16) & 0xFFFF);
        }

        /// <summary>
        /// An arithmetic shift on a signed int fills with the sign bit, but the 0xFFFF mask drops
        /// those bits, so -1 (0xFFFFFFFF) gives 0xFFFF rather than a negative value.
        /// </summary>
        public static ushort HIWORD(int value)
        {
            return (ushort)((value >> 16) & 0xFFFF);
        }

        /// <summary>
        /// Reuses the uint overload on the pointer value narrowed to 32 bits.
        /// </summary>
        public static ushort HIWORD(IntPtr value)
        {
            return HIWORD((uint)(int)value);
        }

        /// <summary>
        /// Returns bits 32 to 63; for 0x1122334455667788 that is 0x11223344.
        /// </summary>
        public static uint HIDWORD(ulong value)
        {
            return (uint)((value >> 32) & 0xFFFFFFFF);
        }

        /// <summary>
        /// For a negative long the arithmetic shift fills with ones, but masking keeps only the
        /// original upper 32 bits, so -1 gives 0xFFFFFFFF.
        /// </summary>
        public static uint HIDWORD(long value)
        {
            return (uint)((value >> 32) & 0xFFFFFFFF);
        }

        public static byte LOBYTE(ushort value)
        {
            return (byte)(value & 0xFF);
        }

        /// <summary>
        /// The short is sign-extended to int before masking, yet the 0xFF mask leaves only the low
        /// byte, so -2 (0xFFFE) gives 0xFE.
        /// </summary>
        public static byte LOBYTE(short value)
        {
            return (byte)(value & 0xFF);
        }

        public static ushort LOWORD(uint value)
        {
            return (ushort)(value & 0xFFFF);
        }

        /// <summary>
        /// The mask discards the upper half whatever its sign, so -1 gives 0xFFFF.
        /// </summary>
        public static ushort LOWORD(int value)
        {
            return (ushort)(value & 0xFFFF);
        }

        public static ushort LOWORD(IntPtr value)
        {
            return LOWORD((uint)(int)value);
        }

        /// <summary>
        /// For 0x1122334455667788 the result is 0x55667788.
        /// </summary>
        public static uint LODWORD(ulong value)
        {
            return (uint)(value & 0xFFFFFFFF);
        }

        public static uint LODWORD(long value)
        {
            return (uint)(value & 0xFFFFFFFF);
        }

        /// <summary>
        /// Packing order is whatever MAKEDWORD applies to its low and high arguments; this overload
        /// only forwards.
        /// </summary>
        public static uint MAKELONG(ushort low, ushort high)
        {
            return MAKEDWORD(low, high);
        }

        /// <summary>
        /// Same packing as MAKELONG, cast to IntPtr so the result can be passed directly as a
        /// message lParam.
        /// </summary>
        public static IntPtr MAKELPARAM(ushort low, ushort high)
        {
            return (IntPtr)MAKEDWORD(low, high);
        }

        /// <summary>
        /// Splits lParam into a signed x from the low word and a signed y from the high word.
        /// </summary>
        public static Point GET_POINT_LPARAM(IntPtr lParam)
        {
            return new Point(GET_X_LPARAM(lParam), GET_Y_LPARAM(lParam));
        }

        public static short GET_X_LPARAM(IntPtr lParam)
        {
            // Going through long then uint keeps only the low 32 bits of the pointer value without
            // a range check, and the cast to short makes the word signed: a low word of 0xFFFF
            // becomes x = -1.
            return (short)LOWORD((uint)(long)lParam);
        }

        public static short GET_Y_LPARAM(IntPtr lParam)
        {
            // Same path as GET_X_LPARAM on the high word; an lParam of 0xFFFE0010 gives y = -2 and
            // x = 16.
            return (short)HIWORD((uint)(long)lParam);
        }

        /// <summary>
        /// Writes count bytes starting at buffer[offset] synchronously and reports the native
        /// result instead of throwing. Arguments are checked first. A zero handle, a null buffer, a
        /// negative offset or count, or a range past the end returns false with
        /// numberOfBytesWritten at 0 and no native call. Example: a 10-byte buffer with offset 4
        /// and count 6 passes, but count 7 returns false.
        /// </summary>
        public static bool TryWriteFile(IntPtr hFile, byte[] buffer, int offset, int count, out int numberOfBytesWritten)
        {
            bool resultCode = false;
            numberOfBytesWritten = 0;

            if (hFile != IntPtr.Zero && buffer != null && offset > -1 && count > -1 && offset + count <= buffer.Length)
            {
                // With no offset the array can be handed to the native call as it is, so no pin is
                // needed.
                if (offset == 0)
                {
                    resultCode = WriteFile_(hFile, buffer, count, out numberOfBytesWritten, IntPtr.Zero);
                }
                else
                {
                    // A nonzero offset needs a raw address inside the array. Pinning keeps the
                    // garbage collector from moving the array while the native call reads through
                    // that pointer.
                    GCHandle hBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                    try
                    {
                        // Add moves the pinned base address forward by offset bytes, so the native
                        // write starts at buffer[offset].
                        resultCode = WriteFile_(hFile, Add(hBuffer.AddrOfPinnedObject(), offset), count, out numberOfBytesWritten, IntPtr.Zero);
                    }
                    finally
                    {
                        // Freed in finally so the pin is dropped even if the write throws; a
                        // handle left alive would keep the array fixed in memory.
                        hBuffer.Free();
                    }
                }
            }
            return resultCode;
        }

        /// <summary>
        /// Pointer variant for overlapped writes. The caller owns the memory and must keep count
        /// bytes from hBuffer plus offset valid, since no length is known to check against. The
        /// overlapped struct is passed by ref so the native call sees the caller's instance.
        /// </summary>
        private static bool TryWriteFile(IntPtr hFile, IntPtr hBuffer, int offset, int count, out int numberOfBytesWritten, ref System.Threading.NativeOverlapped overlapped)
        {
            bool resultCode = false;
            numberOfBytesWritten = 0;
            if (hFile != IntPtr.Zero && hBuffer != IntPtr.Zero && offset > -1 && count > -1)
            {
                // A zero count succeeds at once without touching the file.
                if (count == 0)
                {
                    numberOfBytesWritten = 0;
                    resultCode = true;
                }
                else if (offset == 0)
                {
                    resultCode = WriteFile_(hFile, hBuffer, count, out numberOfBytesWritten, ref overlapped);
                }
                else
                {
                    // The offset is applied to the pointer itself, because the memory is already
                    // unmanaged and needs no pinning.
                    IntPtr tempBuffer = Add(hBuffer, offset);
                    resultCode = WriteFile_(hFile, tempBuffer, count, out numberOfBytesWritten, ref overlapped);
                }
            }
            return resultCode;
        }

        /// <summary>
        /// DangerousGetHandle adds no reference to the SafeHandle, so the caller must keep it open
        /// until the call returns. A null or invalid handle yields false with zero bytes written.
        /// </summary>
        public static bool TryWriteFile(System.Runtime.InteropServices.SafeHandle hFile, IntPtr hBuffer, int offset, int count, out int numberOfBytesWritten, ref System.Threading.NativeOverlapped overlapped)
        {
            numberOfBytesWritten = 0;
            return (hFile != null && !hFile.IsInvalid) ? TryWriteFile(hFile.DangerousGetHandle(), hBuffer, offset, count, out numberOfBytesWritten, ref overlapped) : false;
        }

        /// <summary>
        /// Same as the overload above, with the byte count discarded.
        /// </summary>
        public static bool TryWriteFile(System.Runtime.InteropServices.SafeHandle hFile, IntPtr hBuffer, int offset, int count, ref System.Threading.NativeOverlapped overlapped)
        {
            return TryWriteFile(hFile, hBuffer, offset, count, out int dummy, ref overlapped);
        }

        /// <summary>
        /// Throwing counterpart of TryWriteFile: argument problems become exceptions, and the
        /// native result goes to MustEqual against true before the written byte count is returned.
        /// Offset and count are not checked here; out-of-range values make TryWriteFile return
        /// false, and that false then reaches MustEqual.
        /// </summary>
        public static int WriteFile(System.Runtime.InteropServices.SafeHandle hFile, byte[] buffer, int offset, int count)
        {
            bool resultCode;
            if (hFile == null)
            {
                throw new ArgumentNullException("hFile");
            }
            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hFile");
            }
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            resultCode = TryWriteFile(hFile.DangerousGetHandle(), buffer, offset, count, out int numberOfBytesWritten);
            MustEqual<bool>(resultCode, true);
            return numberOfBytesWritten;
        }

        /// <summary>
        /// Reads the casing from the first child window of the up-down control, as found by
        /// GetWindow with GW.CHILD, and handles that child as an edit control.
        /// </summary>
        public static System.Windows.Forms.CharacterCasing UpDown_GetCharacterCasing(IntPtr hwndCtl)
            => Edit_GetCharacterCasing(GetWindow(hwndCtl, GW.CHILD));

        /// <summary>
        /// Applies the casing to that same first child window.
        /// </summary>
        public static void UpDown_SetCharacterCasing(IntPtr hwndCtl, System.Windows.Forms.CharacterCasing value)
            => Edit_SetCharacterCasing(GetWindow(hwndCtl, GW.CHILD), value);

        /// <summary>
        /// cbSize must hold the struct size before the call, and fMask picks which fields the
        /// native call fills; fields outside the mask keep their zero defaults. The call's result
        /// goes to MustEqual against true rather than being returned.
        /// </summary>
        public static SCROLLINFO GetScrollInfo(IntPtr hwnd, SB fnBar, SIF flags)
        {
            SCROLLINFO si = new SCROLLINFO
            {
                cbSize = Marshal.SizeOf(typeof(SCROLLINFO)),
                fMask = flags
            };
            MustEqual<bool>(GetScrollInfo(hwnd, fnBar, ref si), true);
            return si;
        }

        /// <summary>
        /// Sends message 228 with the arrow flags in wParam and turns the returned value into a
        /// bool through BooleanIntPtrConverter.
        /// </summary>
        public static bool ScrollBar_EnableArrows(IntPtr handle, ESB value)
            => BooleanIntPtrConverter.From(SendMessage(handle, 228u, (IntPtr)(int)value, IntPtr.Zero));

        /// <summary>
        /// Sends message 225 with both message parameters zero and returns the result as an int.
        /// </summary>
        public static int ScrollBar_GetPos(IntPtr handle, int value, bool redraw)
            => IntPtrToInt32(SendMessage(handle, 225u, IntPtr.Zero, IntPtr.Zero));

        /// <summary>
        /// Both outputs are zeroed first so they hold defined values before SendMessage passes them
        /// by reference for message 227 to fill.
        /// </summary>
        public static void ScrollBar_GetRange(IntPtr handle, out int min, out int max)
        {
            min = 0;
            max = 0;
            SendMessage<int, int>(handle, 227u, ref min, ref max);
        }

        /// <summary>
        /// Asks only for the tracking position through the SIF.TRACKPOS mask; GetScrollInfo reports
        /// failure through MustEqual rather than a return value.
        /// </summary>
        public static int ScrollBar_GetThumbPos(IntPtr handle, SB fnBar)
            => GetScrollInfo(handle, fnBar, SIF.TRACKPOS).nTrackPos;

        /// <summary>
        /// Sends message 224 with the new position in wParam and the redraw flag, converted to an
        /// IntPtr, in lParam; the message result is returned as an int.
        /// </summary>
        public static int ScrollBar_SetPos(IntPtr handle, int value, bool redraw)
            => IntPtrToInt32(SendMessage(handle, 224u, (IntPtr)value, BooleanIntPtrConverter.To(redraw)));

        /// <summary>
        /// The minimum goes in wParam and the maximum in lParam; message 230 in
        /// ScrollBar_SetRangeRedraw takes the same layout.
        /// </summary>
        public static int ScrollBar_SetRange(IntPtr handle, int min, int max)
            => IntPtrToInt32(SendMessage(handle, 226u, (IntPtr)min, (IntPtr)max));

        public static int ScrollBar_SetRangeRedraw(IntPtr handle, int min, int max)
            => IntPtrToInt32(SendMessage(handle, 230u, (IntPtr)min, (IntPtr)max));

        /// <summary>
        /// Converts the bool to 1 or 0 for the native overload that takes an int.
        /// </summary>
        public static bool ShowScrollBar(IntPtr hWnd, SB bar, bool bShow)
            => ShowScrollBar(hWnd, bar, (bShow ? 1 : 0));

        public static bool TryEnableScrollBar(IntPtr hWnd, SB wSBflags, ESB wArrows)
            => EnableScrollBar(hWnd, wSBflags, wArrows);

        /// <summary>
        /// Only cbSize is set before the call, so the native side knows which struct size it is
        /// filling; result is assigned even when the call fails.
        /// </summary>
        public static bool TryGetScrollBarInfo(IntPtr hWnd, OBJID objectId, out SCROLLBARINFO result)
        {
            result = new SCROLLBARINFO
            {
                cbSize = Marshal.SizeOf(typeof(SCROLLBARINFO))
            };
            return GetScrollBarInfo(hWnd, objectId, ref result);
        }

        /// <summary>
        /// Unlike GetScrollInfo, failure comes back as false instead of going through MustEqual;
        /// result still holds the initialized struct in that case.
        /// </summary>
        public static bool TryGetScrollInfo(IntPtr hwnd, SB fnBar, SIF flags, out SCROLLINFO result)
        {
            result = new SCROLLINFO
            {
                cbSize = Marshal.SizeOf(typeof(SCROLLINFO)),
                fMask = flags
            };
            return GetScrollInfo(hwnd, fnBar, ref result);
        }

        /// <summary>
        /// Asks only for SIF.POS. On failure result is 0, which can only be told apart from a real
        /// position of 0 by checking the return value.
        /// </summary>
        public static bool TryGetScrollPos(IntPtr hwnd, SB fnBar, out int result)
        {
            bool resultCode = TryGetScrollInfo(hwnd, fnBar, SIF.POS, out var si);
            result = resultCode ? si.nPos : 0;
            return resultCode;
        }

        /// <summary>
        /// Creates the instance with no aggregating outer object (IntPtr.Zero). The status must
        /// equal zero (S_OK) through MustEqual before the created object is returned.
        /// </summary>
        public static object CoCreateInstance(Guid classId, CLSCTX classContext, Guid interfaceId)
        {
            uint resultCode = CoCreateInstance(ref classId, IntPtr.Zero, classContext, ref interfaceId,
                                               out var result);
            MustEqual<uint>(resultCode, 0u);
            return result;
        }

        /// <summary>
        /// The direct cast throws InvalidCastException when the created object is not a T;
        /// TryCoCreateInstance returns false in that case instead.
        /// </summary>
        public static T CoCreateInstance<T>(Guid classId, CLSCTX classContext, Guid interfaceId)
            => (T)CoCreateInstance(classId, classContext, interfaceId);

        public static void CoTaskMemFree(IntPtr hMem) => _CoTaskMemFree(hMem);

        /// <summary>
        /// Passes 0 as the reserved first argument of the native CreateBindCtx and returns its
        /// status unchanged.
        /// </summary>
        public static int CreateBindCtx(out System.Runtime.InteropServices.ComTypes.IBindCtx ppbc)
            => CreateBindCtx(0, out ppbc);

        /// <summary>
        /// Judges registration by whether ProgIDFromCLSID succeeds for the class id. Any nonzero
        /// status gives false, and the ProgID it looks up is discarded.
        /// </summary>
        public static bool IsComComponentRegistered(Guid classId)
        {
            uint resultCode;
            resultCode = ProgIDFromCLSID(ref classId, out string results);
            return resultCode == 0u;
        }

        /// <summary>
        /// Resolves a managed COM type to a class id and checks that id. The type must carry
        /// ComImportAttribute directly, because inherited attributes are not searched. An interface
        /// is mapped to its CoClassAttribute target and checked again as that class, which then
        /// must also be ComImport and carry a Guid. A class is checked by its own GuidAttribute.
        /// </summary>
        public static bool IsComComponentRegistered(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (type.GetCustomAttributes(typeof(System.Runtime.InteropServices.ComImportAttribute), false).Length == 0)
            {
                throw new ArgumentException("Type is not a COM type");
            }
            bool result;
            if (type.IsInterface)
            {
                // Only the first CoClassAttribute declared on the interface is used; an interface
                // without one names no creatable class and is rejected.
                var coClass = type.GetCustomAttributes(typeof(System.Runtime.InteropServices.CoClassAttribute), false).Cast<System.Runtime.InteropServices.CoClassAttribute>().FirstOrDefault();
                if (coClass == null)
                {
                    throw new ArgumentException("Type is a COM interface");
                }
                result = IsComComponentRegistered(coClass.CoClass);
            }
            else if (TryGetClassId(type, out var classId))
            {
                result = IsComComponentRegistered(classId);
            }
            else
            {
                throw new ArgumentException("Guid not specified for COM type");
            }
            return result;
        }

        /// <summary>
        /// Returns the ProgID for a class id, with a nonzero status handed to MustEqual.
        /// </summary>
        public static string ProgIDFromCLSID(Guid classId)
        {
            uint resultCode;
            resultCode = ProgIDFromCLSID(ref classId, out string result);
            MustEqual<uint>(resultCode, 0u);
            return result;
        }

        /// <summary>
        /// Asks a COM object for the interface T. T must be a ComImport interface whose
        /// GuidAttribute supplies the interface id, and classId here holds that interface id. The
        /// IUnknown pointer taken from the object is released in finally whether or not
        /// QueryInterface succeeds. MarshalIntPtr.ToStruct turns the resulting interface pointer
        /// into T.
        /// </summary>
        internal static T QueryInterface<T>(object unknown)
        {
            if (unknown == null)
            {
                throw new ArgumentNullException("unknown");
            }
            if (!typeof(T).IsInterface)
            {
                throw new InvalidOperationException("Target type is not an interface");
            }
            if (typeof(T).GetCustomAttributes(typeof(System.Runtime.InteropServices.ComImportAttribute), false).Length == 0)
            {
                throw new InvalidOperationException("Target interface is not a COM interface");
            }
            if (!TryGetClassId(typeof(T), out var classId))
            {
                throw new InvalidOperationException("Target interface does not define Class Id");
            }
            // GetIUnknownForObject returns a pointer with an added reference, which is why Release
            // runs in the finally block below.
            IntPtr ptr, ptrIfc = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(unknown);
            if (ptrIfc == IntPtr.Zero)
            {
                throw new ArgumentException("Value does not support IUnknown", "unknown");
            }
            try
            {
                // A nonzero HRESULT means the object does not expose T.
                if (System.Runtime.InteropServices.Marshal.QueryInterface(ptrIfc, ref classId, out ptr) != 0)
                {
                    throw new ArgumentException("Interface cannot be created from value", "unknown");
                }
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.Release(ptrIfc);
            }
            return MarshalIntPtr.ToStruct<T>(ptr);
        }

        /// <summary>
        /// Non-throwing creation: result stays null and false is returned when the status is
        /// nonzero or the created object is not a T.
        /// </summary>
        public static bool TryCoCreateInstance<T>(Guid classId, CLSCTX classContext, Guid interfaceId, out T result)
            where T : class
        {
            bool resultCode = false;
            result = null;
            var comObject = default(object);
            if (CoCreateInstance(ref classId, IntPtr.Zero, classContext, ref interfaceId, out comObject) == 0u)
            {
                if (comObject is T subject)
                {
                    result = subject;
                    resultCode = true;
                }
            }
            return resultCode;
        }

        /// <summary>
        /// Reads the GuidAttribute declared on the type itself, not inherited ones. new Guid parses
        /// the attribute's string, so a malformed value throws FormatException rather than
        /// returning false. A null type, or a type without the attribute, returns false with result
        /// set to Guid.Empty.
        /// </summary>
        public static bool TryGetClassId(Type type, out Guid result)
        {
            bool found = false;
            result = Guid.Empty;
            if (type != null)
            {
                var comAttribute = type.GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false).Cast<System.Runtime.InteropServices.GuidAttribute>().FirstOrDefault();
                if (comAttribute != null)
                {
                    result = new Guid(comAttribute.Value);
                    found = true;
                }
            }
            return found;
        }

        public static bool TryGetClassId<T>(out Guid result) => TryGetClassId(typeof(T), out result);

        /// <summary>
        /// Status zero means the driver closed; any other code is reported as false rather than
        /// thrown.
        /// </summary>
        internal static bool AcmDriverClose(IntPtr hDriver)
        {
            int resultCode;
            resultCode = acmDriverClose(hDriver, 0);
            return (resultCode == 0);
        }

        /// <summary>
        /// Size must be set to the struct size before the call so the driver knows how much to
        /// fill; a nonzero status goes to MustEqual.
        /// </summary>
        internal static ACMDRIVERDETAILS AcmDriverDetails(IntPtr hDriverId)
        {
            ACMDRIVERDETAILS result = new ACMDRIVERDETAILS { Size = Marshal.SizeOf(typeof(ACMDRIVERDETAILS)) };
            int resultCode;
            resultCode = acmDriverDetails(hDriverId, ref result, 0);
            MustEqual<int>(resultCode, 0);
            return result;
        }

        /// <summary>
        /// Forwards the caller's callback directly; the native enumeration calls it per driver, and
        /// the status is checked afterwards.
        /// </summary>
        internal static void AcmDriverEnum(ACMDRIVERENUMCB callback, int instance, ACM_DRIVERENUMF flags)
        {
            int resultCode;
            resultCode = acmDriverEnum(callback, instance, flags);
            MustEqual<int>(resultCode, 0);
        }

        /// <summary>
        /// Collects details for each enumerated driver. The callback runs during acmDriverEnum,
        /// fetches ACMDRIVERDETAILS for each driver id and returns true to keep enumeration going.
        /// list is shared with the lambda and is read only after the call returns.
        /// </summary>
        internal static ACMDRIVERDETAILS[] AcmDriverEnum(int instance, ACM_DRIVERENUMF flags)
        {
            var list = new List<ACMDRIVERDETAILS>();
            var resultCode = acmDriverEnum((hid, ins, fdwSupport) =>
            {
                ACMDRIVERDETAILS test = AcmDriverDetails(hid);
                list.Add(test);
                return true;
            }, instance, flags);
            MustEqual<int>(resultCode, 0);
            return list.ToArray();
        }

        /// <summary>
        /// Maps an open driver handle back to its driver id; the last argument is passed as 0.
        /// </summary>
        internal static IntPtr AcmDriverId(IntPtr hDriver)
        {
            int resultCode;
            resultCode = acmDriverID(hDriver, out IntPtr result, 0);
            MustEqual<int>(resultCode, 0);
            return result;
        }

        /// <summary>
        /// Like the details-collecting AcmDriverEnum, but keeps only the driver ids, so no extra
        /// native call is made per driver.
        /// </summary>
        internal static IntPtr[] AcmDriverIdEnum(int instance, ACM_DRIVERENUMF flags)
        {
            var ids = new List<IntPtr>();
            int resultCode = acmDriverEnum((hadid, dwInstance, fdwSupport) =>
            {
                ids.Add(hadid);
                return true;
            }, instance, flags);
            MustEqual<int>(resultCode, 0);
            return ids.ToArray();
        }

        /// <summary>
        /// Opens the driver and wraps the raw handle in a SafeAcmDriverHandle created with true;
        /// the caller disposes the returned handle to close the driver.
        /// </summary>
        internal static SafeHandle AcmDriverOpen(IntPtr hDriverId)
        {
            int resultCode;
            resultCode = acmDriverOpen(out IntPtr result, hDriverId, 0);
            MustEqual<int>(resultCode, 0);
            return new SafeAcmDriverHandle(result, true);
        }

        /// <summary>
        /// Fetches each standard format of one format tag. For each index from 0 to StandardFormats
        /// minus 1, it builds a WAVEFORMATEX for the tag and copies it into a native block of
        /// FormatSize bytes. The driver then fills that block by index, and the block is copied
        /// back into the managed struct. StandardFormats of 0 yields an empty array.
        /// </summary>
        internal static WAVEFORMATEX[] AcmDriverStandardFormats(SafeHandle hDriver, ref ACMFORMATTAGDETAILS formatTagDetails)
        {
            WAVEFORMATEX[] results = new WAVEFORMATEX[formatTagDetails.StandardFormats];
            for (int i = 0; i < formatTagDetails.StandardFormats; i++)
            {
                // Size of the trailing extra bytes: a 16-byte format has none; otherwise the
                // 18-byte fixed part is subtracted. FormatSize 20 gives 2, and 50 gives 32.
                short extraSize = (short)(formatTagDetails.FormatSize == 16 ? 0 : formatTagDetails.FormatSize - 18);
                var format = new WAVEFORMATEX
                {
                    FormatTag = (WAVE_FORMAT)(ushort)(short)formatTagDetails.FormatTag,
                    ExtraSize = extraSize,
                    Extra = new byte[extraSize]
                };
                // The native block lives only for this iteration; using frees it after its
                // contents are copied back.
                using (SafeHandle hFormat = Alloc(format, formatTagDetails.FormatSize))
                {
                    var formatDetails = new ACMFORMATDETAILS
                    {
                        Size = Marshal.SizeOf(typeof(ACMFORMATDETAILS)),
                        FormatSize = formatTagDetails.FormatSize,
                        Format = hFormat.DangerousGetHandle(),
                        FormatIndex = i,
                        FormatTag = formatTagDetails.FormatTag
                    };
                    // The driver writes the format for index i into the native block that
                    // formatDetails.Format points to; a nonzero status goes to MustEqual inside
                    // AcmFormatDetails.
                    AcmFormatDetails(hDriver, ref formatDetails, ACM_FORMATDETAILSF.UNKNOWN);
                    // Copies the filled native block back into format before it is stored.
                    MarshalSafe.ToStruct(hFormat, format);
                    results[i] = format;
                }
            }
            return results;
        }

        /// <summary>
        /// Combines the standard formats of each format tag the driver reports, tag by tag in
        /// enumeration order.
        /// </summary>
        internal static WAVEFORMATEX[] AcmDriverStandardFormats(SafeHandle hDriver)
        {
            List<WAVEFORMATEX> list = new List<WAVEFORMATEX>();
            var formatTags = AcmFormatTagEnum(hDriver, 0);
            for (int i = 0; i < formatTags.Length; i++)
            {
                // The tag details are passed by ref straight from the array element.
                list.AddRange(AcmDriverStandardFormats(hDriver, ref formatTags[i]));
            }
            return list.ToArray();
        }

        /// <summary>
        /// The driver writes its results into formatDetails and the buffer it points to; a nonzero
        /// status goes to MustEqual.
        /// </summary>
        internal static void AcmFormatDetails(IntPtr hDriver, ref ACMFORMATDETAILS formatDetails, ACM_FORMATDETAILSF flags)
        {
            int resultCode;
            resultCode = acmFormatDetails(hDriver, ref formatDetails, flags);
            MustEqual<int>(resultCode, 0);
        }

        internal static void AcmFormatDetails(SafeHandle hDriver, ref ACMFORMATDETAILS formatDetails, ACM_FORMATDETAILSF flags)
            => AcmFormatDetails(hDriver.DangerousGetHandle(), ref formatDetails, flags);

        /// <summary>
        /// Passes the caller's details struct and callback straight through; the status is checked
        /// after enumeration ends.
        /// </summary>
        internal static void AcmFormatEnum(IntPtr hDriver, ref ACMFORMATDETAILS formatDetails, ACMFORMATENUMCB callback, int instance, ACM_FORMATENUMF flags)
        {
            int resultCode;
            resultCode = acmFormatEnum(hDriver, ref formatDetails, callback, instance, flags);
            MustEqual<int>(resultCode, 0);
        }

        /// <summary>
        /// The destination size passed is the marshaled size of destinationFormat, which limits how
        /// much the driver may write into it.
        /// </summary>
        internal static void AcmFormatSuggest(IntPtr hDriver, ref WAVEFORMATEX sourceFormat, ref WAVEFORMATEX destinationFormat, ACM_FORMATSUGGESTF flags)
        {
            int resultCode;
            resultCode = acmFormatSuggest(hDriver, ref sourceFormat, ref destinationFormat, Marshal.SizeOf(destinationFormat), flags);
            MustEqual<int>(resultCode, 0);

        }
        /// <summary>
        /// Copies a details struct with only Size set into native memory, which the enumeration
        /// uses as its working buffer and passes to each callback as a pointer. The using block
        /// frees that memory once enumeration has finished, so callbacks must copy out what they
        /// need before returning.
        /// </summary>
        internal static void AcmFormatTagEnum(IntPtr hDriver, ACMFORMATTAGENUMCB callback, int instance)
        {
            ACMFORMATTAGDETAILS details = new ACMFORMATTAGDETAILS
            {
                Size = Marshal.SizeOf(typeof(ACMFORMATTAGDETAILS))
            };
            using (SafeHandle hDetails = Alloc(details))
            {
                int resultCode;
                resultCode = acmFormatTagEnum(hDriver, hDetails.DangerousGetHandle(), callback, instance, 0);
                MustEqual<int>(resultCode, 0);
            }
        }

        internal static void AcmFormatTagEnum(SafeHandle hDriver, ACMFORMATTAGENUMCB callback, int instance)
            => AcmFormatTagEnum(hDriver.DangerousGetHandle(), callback, instance);

        /// <summary>
        /// Collects a managed copy of each tag's details. Copies are made inside the callback
        /// because the native buffer is freed once enumeration ends. Null detail pointers are
        /// skipped, and returning true asks for the next tag.
        /// </summary>
        internal static ACMFORMATTAGDETAILS[] AcmFormatTagEnum(SafeHandle hDriver, int instance)
        {
            var list = new List<ACMFORMATTAGDETAILS>();
            AcmFormatTagEnum(hDriver, (hadid, detailsPtr, dwInstance, fdwSupport) =>
            {
                if (detailsPtr != IntPtr.Zero)
                {
                    ACMFORMATTAGDETAILS details = new ACMFORMATTAGDETAILS();
                    detailsPtr.ToStruct(details);
                    list.Add(details);
                }
                return true;
            }, instance);
            return list.ToArray();
        }

        /// <summary>
        /// Reads one ACM metric into a native 4-byte block and returns it. The switch first checks
        /// the handle against the metric. System-wide counts require a zero handle, while the
        /// driver priority, driver support and hardware wave metrics require a nonzero one.
        /// COUNT_LOCAL_DISABLED, MAX_SIZE_FILTER and MAX_SIZE_FORMAT pass without a check. For
        /// example, DRIVER_PRIORITY with IntPtr.Zero throws ArgumentException before any native
        /// call.
        /// </summary>
        internal static uint AcmMetrics(IntPtr hAcmObject, ACM_METRIC metricIndex)
        {
            uint result;
            int resultCode;

            switch (metricIndex)
            {
                case ACM_METRIC.COUNT_CODECS:
                    if (hAcmObject != IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.COUNT_CONVERTERS:
                    if (hAcmObject != IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.COUNT_DISABLED:
                    if (hAcmObject != IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.COUNT_DRIVERS:
                    if (hAcmObject != IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.COUNT_FILTERS:
                    if (hAcmObject != IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.COUNT_HARDWARE:
                    if (hAcmObject != IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.COUNT_LOCAL_CODECS:
                    if (hAcmObject != IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.COUNT_LOCAL_CONVERTERS:
                    if (hAcmObject != IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.COUNT_LOCAL_DISABLED:
                    break;
                case ACM_METRIC.COUNT_LOCAL_DRIVERS:
                    if (hAcmObject != IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.COUNT_LOCAL_FILTERS:
                    if (hAcmObject != IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.DRIVER_PRIORITY:
                    if (hAcmObject == IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must not be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.DRIVER_SUPPORT:
                    if (hAcmObject == IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must not be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.HARDWARE_WAVE_INPUT:
                    if (hAcmObject == IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must not be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.HARDWARE_WAVE_OUTPUT:
                    if (hAcmObject == IntPtr.Zero)
                    {
                        throw new ArgumentException("Value must not be null for this metric", "hAcmObject");
                    }
                    break;
                case ACM_METRIC.MAX_SIZE_FILTER:
                    break;
                case ACM_METRIC.MAX_SIZE_FORMAT:
                    break;
                // Any value outside the listed metrics is rejected before native memory is
                // allocated.
                default:
                    {
                        throw new ArgumentOutOfRangeException("metricIndex");
                    }
            }

            // The native call writes the metric into this uint-sized block, which is read back
            // after the status passes MustEqual; the block is freed when using ends.
            using (SafeHandle hMetric = Alloc<uint>())
            {
                resultCode = acmMetrics(hAcmObject, metricIndex, hMetric.DangerousGetHandle());
                MustEqual<int>(resultCode, 0);
                result = MarshalSafe.ReadUInt32(hMetric);
            }
            return result;
        }

        /// <summary>
        /// Handle-free form: metrics that work without a handle are forwarded with IntPtr.Zero. The
        /// four that need a driver or device handle throw InvalidOperationException, which points
        /// callers to the two-argument overload.
        /// </summary>
        internal static uint AcmMetrics(ACM_METRIC metricIndex)
        {
            switch (metricIndex)
            {
                case ACM_METRIC.COUNT_CODECS:
                    return AcmMetrics(IntPtr.Zero, metricIndex);
                case ACM_METRIC.COUNT_CONVERTERS:
                    return AcmMetrics(IntPtr.Zero, metricIndex);
                case ACM_METRIC.COUNT_DISABLED:
                    return AcmMetrics(IntPtr.Zero, metricIndex);
                case ACM_METRIC.COUNT_DRIVERS:
                    return AcmMetrics(IntPtr.Zero, metricIndex);
                case ACM_METRIC.COUNT_FILTERS:
                    return AcmMetrics(IntPtr.Zero, metricIndex);
                case ACM_METRIC.COUNT_HARDWARE:
                    return AcmMetrics(IntPtr.Zero, metricIndex);
                case ACM_METRIC.COUNT_LOCAL_CODECS:
                    return AcmMetrics(IntPtr.Zero, metricIndex);
                case ACM_METRIC.COUNT_LOCAL_CONVERTERS:
                    return AcmMetrics(IntPtr.Zero, metricIndex);
                case ACM_METRIC.COUNT_LOCAL_DISABLED:
                    return AcmMetrics(IntPtr.Zero, metricIndex);
                case ACM_METRIC.COUNT_LOCAL_DRIVERS:
                    return AcmMetrics(IntPtr.Zero, metricIndex);
                case ACM_METRIC.COUNT_LOCAL_FILTERS:
                    return AcmMetrics(IntPtr.Zero, metricIndex);
                case ACM_METRIC.DRIVER_PRIORITY:
                    throw new InvalidOperationException("You must supply the hAcmObject parameter for this metric");
                case ACM_METRIC.DRIVER_SUPPORT:
                    throw new InvalidOperationException("You must supply the hAcmObject parameter for this metric");
                case ACM_METRIC.HARDWARE_WAVE_INPUT:
                    throw new InvalidOperationException("You must supply the hAcmObject parameter for this metric");
                case ACM_METRIC.HARDWARE_WAVE_OUTPUT:
                    throw new InvalidOperationException("You must supply the hAcmObject parameter for this metric");
                case ACM_METRIC.MAX_SIZE_FILTER:
                    return AcmMetrics(IntPtr.Zero, metricIndex);
                case ACM_METRIC.MAX_SIZE_FORMAT:
                    return AcmMetrics(IntPtr.Zero, metricIndex);
                default:
                    throw new ArgumentOutOfRangeException("metricIndex");
            }
        }

        /// <summary>
        /// Like AcmDriverClose, reports a nonzero status as false rather than throwing.
        /// </summary>
        internal static bool AcmStreamClose(IntPtr hStream)
        {
            int resultCode;
            resultCode = acmStreamClose(hStream, 0);
            return (resultCode == 0);
        }

        /// <summary>
        /// The header is passed by ref so fields the conversion updates come back to the caller; a
        /// nonzero status goes to MustEqual.
        /// </summary>
        internal static void AcmStreamConvert(IntPtr hStream, ref ACMSTREAMHEADER streamHeader, ACM_STREAMCONVERTF flags)
        {
            int resultCode;
            resultCode = acmStreamConvert(hStream, ref streamHeader, flags);
            MustEqual<int>(resultCode, 0);
        }

        internal static void AcmStreamConvert(SafeHandle hStream, ref ACMSTREAMHEADER streamHeader, ACM_STREAMCONVERTF flags)
            => AcmStreamConvert(hStream.DangerousGetHandle(), ref streamHeader, flags);

        /// <summary>
        /// Opens a filter stream: the one format is passed as both source and destination, with
        /// waveFilter describing the filtering. The raw stream handle is wrapped in a
        /// SafeAcmStreamHandle created with true.
        /// </summary>
        internal static SafeHandle AcmStreamOpen(IntPtr hDriver, ref WAVEFORMATEX format, ref WAVEFILTER waveFilter, IntPtr callback, int instance, ACM_STREAMOPENF flags)
        {
            int resultCode;
            resultCode = acmStreamOpen(out IntPtr result, hDriver, ref format, ref format, ref waveFilter, callback, instance, flags);
            MustEqual<int>(resultCode, 0);
            return new SafeAcmStreamHandle(result, true);
        }

        /// <summary>
        /// Takes the driver handle through GetHandleOrZero, whereas the other SafeHandle overloads
        /// here call DangerousGetHandle directly.
        /// </summary>
        internal static SafeHandle AcmStreamOpen(SafeHandle hDriver, ref WAVEFORMATEX format, ref WAVEFILTER waveFilter, IntPtr callback, int instance, ACM_STREAMOPENF flags)
            => AcmStreamOpen(GetHandleOrZero(hDriver), ref format, ref waveFilter, callback, instance, flags);

        /// <summary>
        /// Conversion stream between two formats, with the filter argument passed as IntPtr.Zero.
        /// </summary>
        internal static SafeHandle AcmStreamOpen(IntPtr hDriver, ref WAVEFORMATEX sourceFormat, ref WAVEFORMATEX destinationFormat, IntPtr callback, int instance, ACM_STREAMOPENF flags)
        {
            int resultCode;
            resultCode = acmStreamOpen(out IntPtr result, hDriver, ref sourceFormat, ref destinationFormat, IntPtr.Zero, callback, instance, flags);
            MustEqual<int>(resultCode, 0);
            return new SafeAcmStreamHandle(result, true);
        }

        internal static SafeHandle AcmStreamOpen(SafeHandle hDriver, ref WAVEFORMATEX sourceFormat, ref WAVEFORMATEX destinationFormat, IntPtr callback, int instance, ACM_STREAMOPENF flags)
            => AcmStreamOpen(GetHandleOrZero(hDriver), ref sourceFormat, ref destinationFormat, callback, instance, flags);

        /// <summary>
        /// A header is prepared on the stream before it is used in AcmStreamConvert, and unprepared
        /// afterwards with AcmStreamUnprepareHeader.
        /// </summary>
        internal static void AcmStreamPrepareHeader(IntPtr hStream, ref ACMSTREAMHEADER streamHeader)
        {
            int resultCode;
            resultCode = acmStreamPrepareHeader(hStream, ref streamHeader, 0);
            MustEqual<int>(resultCode, 0);
        }

        internal static void AcmStreamPrepareHeader(SafeHandle hStream, ref ACMSTREAMHEADER streamHeader)
            => AcmStreamPrepareHeader(hStream.DangerousGetHandle(), ref streamHeader);

        /// <summary>
        /// Returns the size the stream reports for inputSize bytes, with its meaning set by flags;
        /// a nonzero status goes to MustEqual.
        /// </summary>
        internal static int AcmStreamSize(IntPtr hStream, int inputSize, ACM_STREAMSIZEF flags)
        {
            int resultCode;
            resultCode = acmStreamSize(hStream, inputSize, out int result, flags);
            MustEqual<int>(resultCode, 0);
            return result;
        }

        internal static int AcmStreamSize(SafeHandle hStream, int inputSize, ACM_STREAMSIZEF flags)
            => AcmStreamSize(hStream.DangerousGetHandle(), inputSize, flags);

        /// <summary>
        /// Counterpart of AcmStreamPrepareHeader for the same header once conversion is done; a
        /// nonzero status goes to MustEqual.
        /// </summary>
        internal static void AcmStreamUnprepareHeader(IntPtr hStream, ref ACMSTREAMHEADER streamHeader)
        {
            int resultCode;
            resultCode = acmStreamUnprepareHeader(hStream, ref streamHeader, 0);
            MustEqual<int>(resultCode, 0);
        }

        internal static void AcmStreamUnprepareHeader(SafeHandle hStream, ref ACMSTREAMHEADER streamHeader)
            => AcmStreamUnprepareHeader(hStream.DangerousGetHandle(), ref streamHeader);
    }
}
