/*
 * Wraps Win32 calls for GDI drawing, code-page conversion, Bluetooth radio, device and service
 * queries, file and system time, time zones and message retrieval in managed methods of the
 * partial Win32 class. Many wrappers reject a null or invalid SafeHandle, unwrap it to a raw
 * pointer and call a native overload of the same or underscore-suffixed name. Results then pass
 * through MustEqual or MustNotEqual, while the Try variants hand the raw success back to the
 * caller. Enumerations use find-first/find-next loops or a two-call pattern: ask for a size, then
 * fill. Unmanaged buffers from Alloc or StringToPtr are held in using blocks or a disposal list so
 * their pointers stay live through the native call. Time setters broadcast change messages, and
 * the time-zone setter also clears managed caches.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Checks both handles for null and invalidity before selecting, then wraps the object that
        /// was selected before so the caller can select it back later.
        /// </summary>
        public static Runtime.InteropServices.SafeHandle SelectObject(Runtime.InteropServices.SafeHandle hDC, Runtime.InteropServices.SafeHandle hObject)
        {
            var dc = hDC;

            if (dc == null)
                throw new ArgumentNullException("hDC");

            if (dc.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            var obj = hObject;

            if (obj == null)
                throw new ArgumentNullException("hObject");

            if (obj.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hObject");

            var hObjOld = SelectObject(GetHandleOrZero(dc), GetHandleOrZero(obj));

            return new Runtime.InteropServices.SafeNoCleanupNecessaryHandle(hObjOld);
        }

        public static LAYOUT SetLayout(IntPtr hDC, LAYOUT layout)
        {
            // SetLayout_ reports failure with a value that has all bits set, so that value is
            // compared as LAYOUT rather than as a plain number.
            return MustNotEqual(SetLayout_(hDC, layout), (LAYOUT)uint.MaxValue);           
        }

        public static LAYOUT SetLayout(Runtime.InteropServices.SafeHandle hDC, LAYOUT layout)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            // Validation happens here, and the IntPtr overload then performs the failure check on
            // the native result.
            return SetLayout(GetHandleOrZero(hDC), layout);
        }

        public static int GetSystemMetrics(SM index)
        {
            return GetSystemMetrics_(index);
        }

        public static void LineTo(Runtime.InteropServices.SafeHandle hDC, int x, int y)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            // The native LineTo must return true; the result is not passed back to the caller.
            MustEqual(Win32.LineTo(GetHandleOrZero(hDC), x, y), true);
        }

        public static void MoveToEx(Runtime.InteropServices.SafeHandle hDC, int x, int y, out Drawing.Point prevPoint)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            POINT lpPoint;

            // The native call writes the pen position that was current before the move into
            // lpPoint, which is then converted to a Drawing.Point.
            MustEqual(MoveToEx(GetHandleOrZero(hDC), x, y, out lpPoint), true);

            prevPoint = (Drawing.Point)lpPoint;
        }

        public static void MoveToEx(Runtime.InteropServices.SafeHandle hDC, int x, int y)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            Drawing.Point prevPoint;

            // Delegates to the overload with an out parameter and discards the previous position
            // it reports.
            Win32.MoveToEx(hDC, x, y, out prevPoint);
        }

        public static void Polyline(Runtime.InteropServices.SafeHandle hDC, Drawing.Point[] points)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            // The converted array's own length is passed as the point count, so the count always
            // matches the buffer handed to the native call.
            var lppt = PointsToPOINTs(points);

            MustEqual(Win32.Polyline(GetHandleOrZero(hDC), lppt, lppt.Length), true);
        }

        public static IntPtr GetControlHandle(Windows.Forms.Control value) 
        {
            if(value == null)
                throw new ArgumentNullException("value");
            
            // Obtains the window handle by giving the control mouse capture and asking which
            // window holds it. Capture is cleared afterwards whether or not the control held it
            // before.
            value.Capture = true;
            var c = GetCapture();
            value.Capture = false;

            return c;
        }

        public static bool IsDBCSLeadByte(byte value)
        {
            // The native result is only returned if the last Win32 error read right after the call
            // is 0.
            var b = IsDBCSLeadByte_(value);

            MustEqual(Runtime.InteropServices.Marshal.GetLastWin32Error(), 0);

            return b;
        }

        public static bool IsDBCSLeadByteEx(uint codePage, byte value)
        {
            // Same rule as IsDBCSLeadByte: the last Win32 error must read 0 after the call, and
            // the code page is passed through unchanged.
            var b = IsDBCSLeadByteEx_(codePage, value);

            MustEqual(Runtime.InteropServices.Marshal.GetLastWin32Error(), 0);

            return b;
        }

        public static string MultiByteToWideChar(uint codePage, byte[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // Converts the whole array with flags set to 0.
            return MultiByteToWideChar(codePage, 0, value, value.Length);
        }


        /// <summary>
        /// Two-call conversion: a size query, then a fill into a StringBuilder of exactly that
        /// capacity. Both calls are checked by MustNotEqual against 0.
        /// </summary>
        private static string MultiByteToWideChar(uint codePage, uint flags, byte[] value, int valueLength)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // Passing a null buffer asks only for the size needed to convert valueLength bytes.
            var i = MustNotEqual(MultiByteToWideChar(codePage, flags, value, valueLength, null, 0), 0);

            var s = new Text.StringBuilder(i);

            // Same code page, flags and length as the size query, so the reported size fits the
            // buffer.
            MustNotEqual(MultiByteToWideChar(codePage, flags, value, valueLength, s, i), 0);

            return s.ToString();
        }

        public static bool TranslateCharsetInfo(ref uint src, out CHARSETINFO characterSetInfo, TCI flags)
        {
            return TranslateCharsetInfo_(ref src, out characterSetInfo, flags);
        }

        public static int WideCharToMultiByte(int codePage, int flags, string value, int valueLength, byte[] result, int resultSize, Runtime.InteropServices.SafeHandle defaultChar, Runtime.InteropServices.SafeHandle defaultUsed)
        {
            if (result == null)
                throw new ArgumentNullException("result");

            // Only the output array is null-checked; both SafeHandle arguments are converted
            // through GetHandleOrZero.
            return WideCharToMultiByte(codePage, flags, value, valueLength, result, resultSize, GetHandleOrZero(defaultChar), GetHandleOrZero(defaultUsed));
        }

        /// <summary>
        /// Guesses the encoding of a byte array. Arrays that are empty, one byte long or of odd
        /// length give false. For an even length above 1, any byte with the high bit set gives true
        /// at once. Otherwise the result is true only when every odd-index byte is 0. Example:
        /// {0x41,0x00,0x42,0x00} has no high bits and zeros at indices 1 and 3, so true.
        /// {0x41,0x42} has 0x42 at index 1, so false.
        /// </summary>
        internal static bool IsUnicode(byte[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if ((value.Length > 1) && ((value.Length % 2) == 0))
            {
                if (value.Any(x => (x & 128) == 128))
                    return true;    //ASCII Extended-Characters

                else {
                    var b = true;

                    // Starts at index 1 and steps by 2, so only the second byte of each pair is
                    // tested.
                    for (int i = 1; i < value.Length; i += 2)
                    {
                        if (value[i] != 0)
                        {
                            b = false;
                            break;
                        }
                    }
                    return b;	//CP_WINUNICODE
                }
            }
            else
                return false;	//CP_WINANSI
        }


        /// <summary>
        /// Opens the first radio found and returns only its handle. The find handle goes into an
        /// empty using block, so it is disposed at once.
        /// </summary>
        internal static System.Runtime.InteropServices.SafeHandle BluetoothPrimaryRadioHandle
        {
            get
            {
                var p = new BLUETOOTH_FIND_RADIO_PARAMS() { Size = 4 };
                SafeHandle hRadio;
                
                using (BluetoothFindFirstRadio(ref p, out hRadio)) { }

                // The find result itself is not checked; only the radio handle decides whether a
                // radio exists.
                if (hRadio.IsInvalid)
                    throw new PlatformNotSupportedException("No Radio.");
                
                return hRadio;
            }
        }


        /// <summary>
        /// Collects info for every radio the find-first/find-next loop reports. If the find handle
        /// is invalid, the result is an empty array.
        /// </summary>
        internal static BLUETOOTH_RADIO_INFO[] BluetoothAllRadios
        {
            get
            {
                var p = new BLUETOOTH_FIND_RADIO_PARAMS() { Size = 4 };
                var a = new List<BLUETOOTH_RADIO_INFO>();

                using (var hFindFirst = BluetoothFindFirstRadio(ref p, out SafeHandle hRadio))
                {
                    if (!hFindFirst.IsInvalid)
                    {
                        do
                        {
                            // Runs once for the radio from find-first, then once for each handle
                            // that BluetoothFindNextRadio writes into hRadio.
                            a.Add(BluetoothGetRadioInfo(hRadio));

                        } while (BluetoothFindNextRadio(hFindFirst, out hRadio));
                    }
                }

                return a.ToArray();
            }
        }

        internal static void BluetoothRegisterForAuthentication(ref BLUETOOTH_DEVICE_INFO deviceInfo, out HBLUETOOTH_AUTHENTICATION_REGISTRATION hRegHandle, PFN_AUTHENTICATION_CALLBACK callback, IntPtr param)
        {
            MustEqual(BluetoothRegisterForAuthentication_(ref deviceInfo, out hRegHandle, callback, param), ERROR.SUCCESS);
        }

        internal static void BluetoothRegisterForAuthenticationEx(ref BLUETOOTH_DEVICE_INFO deviceInfo, out HBLUETOOTH_AUTHENTICATION_REGISTRATION hRegHandle, PFN_AUTHENTICATION_CALLBACK_EX callback, IntPtr param)
        {
            MustEqual(BluetoothRegisterForAuthenticationEx_(ref deviceInfo, out hRegHandle, callback, param), ERROR.SUCCESS);
        }

        internal static void BluetoothRemoveDevice(ref BT_ADDR address)
        {
            MustEqual(BluetoothRemoveDevice_(ref address), ERROR.SUCCESS);
        }

        internal static bool BluetoothTryRemoveDevice(ref BT_ADDR address)
        {
            var e = BluetoothRemoveDevice_(ref address);

            return (e == ERROR.SUCCESS);
        }

        internal static void BluetoothUpdateDeviceRecord(ref BLUETOOTH_DEVICE_INFO deviceInfo)
        {
            MustEqual(BluetoothUpdateDeviceRecord_(ref deviceInfo), 0);
        }


        internal static bool BluetoothDisplayDeviceProperties(IntPtr hwndParent, ref BLUETOOTH_DEVICE_INFO deviceInfo)
        {
            return BluetoothDisplayDeviceProperties_(hwndParent, ref deviceInfo);
        }

        /// <summary>
        /// Queries a device's SDP records for one service class through a Winsock namespace lookup,
        /// returning each record's raw bytes.
        /// </summary>
        internal static byte[][] BluetoothGetRawServiceRecords(BT_ADDR deviceAddress, Guid service)
        {
            var a = new List<byte[]>();

            // The GUID and the context string live in unmanaged memory until these using blocks
            // end, so the raw pointers stored in wsa stay valid for the whole lookup.
            using (var guid = Alloc(service))
            using (var context = StringToPtr(String.Format("({0:C})", deviceAddress), Text.Encoding.Unicode))
            {
                var wsa = new WSAQUERYSET()
                {
                    Size = WSAQUERYSET.Offsets.StructSize,
                    NameSpace = NS.BTH,
                    ServiceClassId = guid.DangerousGetHandle(),
                    Context = context.DangerousGetHandle()
                };

                using (SafeWSALookupHandle hLookup = WSALookupServiceBegin(ref wsa, LUP.RETURN_NAME | LUP.RETURN_BLOB | LUP.FLUSHCACHE))
                {
                    var q = new WSAQUERYSET()
                    {
                        Size = WSAQUERYSET.Offsets.StructSize,
                        NameSpace = NS.BTH
                    };

                    // A single reusable output buffer for every WSALookupServiceNext call in the
                    // loop below.
                    var buffer = Alloc(q, 6000);

                    while (true)
                    {
                        // Reset on every pass because the length is passed by ref and the native
                        // call may overwrite it.
                        var bufferLength = 6000;

                        // The loop ends only when WSALookupServiceNext returns false.
                        if (!WSALookupServiceNext(hLookup, LUP.RETURN_BLOB | LUP.FLUSHCACHE, ref bufferLength, buffer))
                            break;

                        var item = PtrToStruct<WSAQUERYSET>(buffer);

                        // sdp service record
                        var blob = item.Blob;

                        if (blob != IntPtr.Zero)
                        {
                            var blobInfo = PtrToStruct<BLOB>(item.Blob); // sdp service record

                            // Records whose blob is no larger than 2 bytes are skipped, as are
                            // results with no blob pointer at all.
                            if (blobInfo.Size > 0x2)
                            {
                                var bytes = new byte[blobInfo.Size];
                                // The bytes are copied out of the shared buffer before the next
                                // iteration overwrites it.
                                Runtime.InteropServices.Marshal.Copy(blobInfo.BlobData, bytes, 0x0, blobInfo.Size);
                                a.Add(bytes);
                            }
                        }
                    }
                }
            }

            return a.ToArray();
        }

        /// <summary>
        /// Uses GAC as the lap and a query duration of ten seconds.
        /// </summary>
        internal static IEnumerable<BT_ADDR> BthEnumerateAddresses(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly)
        {
            return BthEnumerateAddresses(GAC, TimeSpan.FromSeconds(10), maxDevices, authenticated, remembered, unknown, discoverableOnly);
        }

        /// <remarks>http://msdn.microsoft.com/en-us/library/ff560859(v=VS.85).aspx</remarks>
        internal static IEnumerable<BT_ADDR> BthEnumerateAddresses(int lap, TimeSpan queryDuration, int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly)
        {
            var w = Stopwatch.StartNew();

            using (var hQuery = FindFirstDevice(lap, queryDuration, maxDevices, authenticated, remembered, unknown, discoverableOnly))
            {
                if (!hQuery.IsInvalid)
                {
                    do
                    {
                        BLUETOOTH_DEVICE_INFO info;

                        // Yields one address per successful TryFindNextDevice and stops at the
                        // first failure.
                        if (TryFindNextDevice(hQuery, out info))
                            yield return info.Address;
                        else 
                            break;

                    } while (w.Elapsed < queryDuration);
                }
            }
        }

        /// <summary>
        /// Opens the primary radio, which throws PlatformNotSupportedException when none is found,
        /// and sends the address as a 64-bit value through the BTH_GET_RADIO_INFO control code.
        /// </summary>
        internal static BTH_RADIO_INFO GetBluetoothRadioInfo(ref BT_ADDR bluetoothAddress)
        {
            var hRadio = BluetoothPrimaryRadioHandle;

            using (var hHexAddress = Alloc<long>(bluetoothAddress.ToInt64()))
            using (var hBTHRadioInfo = Alloc<BTH_RADIO_INFO>(default(BTH_RADIO_INFO)))
            {
                uint bytesReturned;

                DeviceIoControl(hRadio, IOCTL.BTH_GET_RADIO_INFO, hHexAddress, (uint)Runtime.InteropServices.Marshal.SizeOf(typeof(long)), hBTHRadioInfo, (uint)Runtime.InteropServices.Marshal.SizeOf(typeof(BTH_RADIO_INFO)), out bytesReturned, null);
                // The struct is read back from the unmanaged output block while the using blocks
                // still hold it.
                return PtrToStruct<BTH_RADIO_INFO>(hBTHRadioInfo);
            }
        }

        internal static int BluetoothAuthenticateDevice(IntPtr hwndParent, SafeHandle hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo, string passkey, int passkeyLength)
        {
            // Converts the radio handle through GetHandleOrZero and returns the native status code
            // unchecked.
            return BluetoothAuthenticateDevice(hwndParent, GetHandleOrZero(hRadio), ref deviceInfo, passkey, passkeyLength);
        }

        internal static int BluetoothAuthenticateDeviceEx(IntPtr hwndParent, SafeHandle hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo, byte[] oobData, BLUETOOTH_AUTHENTICATION_REQUIREMENTS authenticationRequirement)
        {
            return BluetoothAuthenticateDeviceEx(hwndParent, GetHandleOrZero(hRadio), ref deviceInfo, oobData, authenticationRequirement);
        }

        internal static bool BluetoothEnableIncomingConnections(SafeHandle hRadio, bool enabled)
        {
            if (hRadio == null)
                throw new ArgumentNullException("hRadio");

            // This wrapper and the ones like it below check only for null, not IsInvalid, before
            // passing the raw handle.
            return BluetoothEnableIncomingConnections(hRadio.DangerousGetHandle(), enabled);
        }

        /// <summary>
        /// Two-call enumeration of service GUIDs. The first call, with a null buffer, sets
        /// cServices. The second fills cServices * 16 bytes, one 16-byte slice per GUID. Example:
        /// cServices = 3 gives a 48-byte buffer, and GUID i is built from bytes i*16 to i*16+15. If
        /// either call fails its check, an empty array is returned.
        /// </summary>
        internal static Guid[] BluetoothEnumerateInstalledServices(ref BLUETOOTH_DEVICE_INFO deviceInfo)
        {
            int cServices = 0x0;
            byte[] buffer;

            if ((BluetoothEnumerateInstalledServices(IntPtr.Zero, ref deviceInfo, ref cServices, null) == 0) // get cServices.
                &&
                (BluetoothEnumerateInstalledServices(IntPtr.Zero, ref deviceInfo, ref cServices, buffer = new byte[cServices * 0x10]) == ERROR.SUCCESS)
               )
            {
                var pguidServices = new Guid[cServices];

                for (int i = 0x0; i < cServices; i++)
                {
                    var rgBytes = new byte[0x10];
                    Buffer.BlockCopy(buffer, i * 0x10, rgBytes, 0x0, 0x10);
                    pguidServices[i] = new Guid(rgBytes);
                }
                return pguidServices;
            }

            return new Guid[0];
        }

        internal static bool TryGetBluetoothDeviceInfo(SafeHandle hRadio, ref BT_ADDR address, out BLUETOOTH_DEVICE_INFO result)
        {
            // The struct is built from the address before the call, which is what identifies the
            // device to BluetoothGetDeviceInfo.
            result = new BLUETOOTH_DEVICE_INFO(address);

            return (BluetoothGetDeviceInfo(GetHandleOrZero(hRadio), ref result) == 0x0);
        }

        internal static BLUETOOTH_DEVICE_INFO GetBluetoothDeviceInfo(SafeHandle hRadio, ref BT_ADDR address)
        {
            var r = new BLUETOOTH_DEVICE_INFO(address);

            // Throwing counterpart of TryGetBluetoothDeviceInfo: the native result must be 0.
            MustEqual(BluetoothGetDeviceInfo(GetHandleOrZero(hRadio), ref r), 0);

            return r;
        }

        internal static BLUETOOTH_RADIO_INFO BluetoothGetRadioInfo(SafeHandle hRadio)
        {
            if (hRadio == null)
                throw new ArgumentNullException("hRadio");

            // Size is set before the call because the struct goes to the native side by ref with
            // that field filled.
            var r = new BLUETOOTH_RADIO_INFO() { Size = 520 };

            MustEqual(BluetoothGetRadioInfo(hRadio.DangerousGetHandle(), ref r), 0);

            return r;
        }

        internal static bool BluetoothTryGetRadioInfo(SafeHandle hRadio, out BLUETOOTH_RADIO_INFO result)
        {
            if (hRadio == null)
                throw new ArgumentNullException("hRadio");

            // result is assigned before the call, so the out parameter is set even when the call
            // fails and the method returns false.
            result = new BLUETOOTH_RADIO_INFO() { Size = 520 };

            var e = BluetoothGetRadioInfo(hRadio.DangerousGetHandle(), ref result);

            return (e == 0);
        }

        internal static bool BluetoothIsConnectable(SafeHandle hRadio)
        {
            if (hRadio == null)
                throw new ArgumentNullException("hRadio");

            return BluetoothIsConnectable(hRadio.DangerousGetHandle());
        }

        internal static bool BluetoothIsDiscoverable(SafeHandle hRadio)
        {
            if (hRadio == null)
                throw new ArgumentNullException("hRadio");

            return BluetoothIsDiscoverable(hRadio.DangerousGetHandle());
        }

        internal static bool BluetoothEnableDiscovery(SafeHandle hRadio, bool enabled)
        {
            if (hRadio == null)
                throw new ArgumentNullException("hRadio");

            return BluetoothEnableDiscovery(hRadio.DangerousGetHandle(), enabled);
        }

        /// <summary>
        /// Wraps both raw handles in owning SafeHandles. The radio wrapper is created even when the
        /// search fails, so callers must check IsInvalid on the returned handles.
        /// </summary>
        internal static SafeHandle BluetoothFindFirstRadio(ref BLUETOOTH_FIND_RADIO_PARAMS findRadioParams, out SafeHandle hRadio)
        {
            IntPtr h;
            h = new IntPtr();
            // h starts as zero and is only replaced if the native call writes a radio handle.
            var hFind = BluetoothFindFirstRadio(ref findRadioParams, ref h);

            hRadio = new SafeBluetoothRadioHandle(h, true);
            return new SafeBluetoothFindRadioHandle(hFind, true);
        }

        /// <summary>
        /// On success, hRadio is a new owning wrapper for the next radio. When no radio is left,
        /// hRadio is null and the result is false, which ends the do/while loop in
        /// BluetoothAllRadios.
        /// </summary>
        internal static bool BluetoothFindNextRadio(SafeHandle hFind, out SafeHandle hRadio)
        {
            var r = false;
            var h = new IntPtr();

            if (BluetoothFindNextRadio(hFind.DangerousGetHandle(), ref h))
            {
                r = true;
                hRadio = new SafeBluetoothRadioHandle(h, true);
            }
            else
                hRadio = null;

            return r;
        }

        internal static bool BluetoothSdpEnumAttributes(SafeHandle sdpStream, int streamSize, PFN_BLUETOOTH_ENUM_ATTRIBUTES_CALLBACK callback, IntPtr param)
        {
            if (sdpStream == null)
                throw new ArgumentNullException("sdpStream");

            return BluetoothSdpEnumAttributes(sdpStream.DangerousGetHandle(), streamSize, callback, param);
        }

        internal static int BluetoothSendAuthenticationResponse(SafeHandle hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo, string passkey)
        {
            if (hRadio == null)
                throw new ArgumentNullException("hRadio");

            return BluetoothSendAuthenticationResponse(hRadio.DangerousGetHandle(), ref deviceInfo, passkey);
        }

        internal static int BluetoothSendAuthenticationResponseEx(SafeHandle hRadio, ref BLUETOOTH_AUTHENTICATE_RESPONSE__NUMERIC_COMPARISON_PASSKEY_INFO authResponse)
        {
            // Three Ex overloads differ only in the response struct passed by ref. Each returns
            // the native status without a check.
            return BluetoothSendAuthenticationResponseEx(GetHandleOrZero(hRadio), ref authResponse);
        }

        internal static int BluetoothSendAuthenticationResponseEx(SafeHandle hRadio, ref BLUETOOTH_AUTHENTICATE_RESPONSE__OOB_DATA_INFO authResponse)
        {
            return BluetoothSendAuthenticationResponseEx(GetHandleOrZero(hRadio), ref authResponse);
        }

        internal static int BluetoothSendAuthenticationResponseEx(SafeHandle hRadio, ref BLUETOOTH_AUTHENTICATE_RESPONSE__PIN_INFO authResponse)
        {
            return BluetoothSendAuthenticationResponseEx(GetHandleOrZero(hRadio), ref authResponse);
        }

        internal static void BluetoothSetServiceState(SafeHandle hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo, ref Guid serviceGuid, int serviceFlags)
        {
            MustEqual(BluetoothSetServiceState(GetHandleOrZero(hRadio), ref deviceInfo, ref serviceGuid, serviceFlags), 0);
        }

        /// <summary>
        /// Looks up the full device record from the address first, so an unknown device fails in
        /// GetBluetoothDeviceInfo before any service state changes.
        /// </summary>
        internal static void BluetoothSetServiceState(SafeHandle hRadio, ref BT_ADDR deviceAddress, ref Guid serviceGuid, int serviceFlags)
        {
            var deviceInfo = GetBluetoothDeviceInfo(hRadio, ref deviceAddress);

            BluetoothSetServiceState(hRadio, ref deviceInfo, ref serviceGuid, serviceFlags);
        }

        public static DateTime ConvertToDateTimeLocal(Runtime.InteropServices.ComTypes.FILETIME fileTime)
        {
            // MAKEQWORD joins the two halves into 100-ns intervals, and the uint casts keep the
            // bit pattern of negative ints. Example: high 1 and low 0 give 4294967296 intervals,
            // about 429.5 seconds after the FILETIME epoch, shown in local time.
            return DateTime.FromFileTime((long)MAKEQWORD((uint)fileTime.dwLowDateTime, (uint)fileTime.dwHighDateTime));
        }

        internal static DateTime ConvertToDateTimeLocal(byte[] time)
        {
            if (time == null)
                throw new ArgumentNullException("time");

            DateTime r;

            switch (time.Length)
            {
                // Only arrays of exactly eight bytes are accepted; any other length throws
                // NotSupportedException.
                case 8:
                    // The eight bytes are reinterpreted as a FILETIME, low half first, then high
                    // half, and converted to local time.
                    r = ConvertToDateTimeLocal(BinaryToStruct<Runtime.InteropServices.ComTypes.FILETIME>(time));
                    break;

                default:
                    throw new NotSupportedException();
            }

            return r;
        }

        public static DateTime ConvertToDateTimeUtc(Runtime.InteropServices.ComTypes.FILETIME fileTime)
        {
            return DateTime.FromFileTimeUtc((long)MAKEQWORD((uint)fileTime.dwLowDateTime, (uint)fileTime.dwHighDateTime));
        }

        internal static DateTime ConvertToDateTimeUtc(byte[] time)
        {
            if (time == null)
                throw new ArgumentNullException("time");

            DateTime r;

            switch (time.Length)
            {
                case 8:
                    // Same eight-byte rule as the local variant; the result is UTC.
                    r = ConvertToDateTimeUtc(BinaryToStruct<Runtime.InteropServices.ComTypes.FILETIME>(time));
                    break;

                default:
                    throw new NotSupportedException();
            }

            return r;
        }

        internal static Runtime.InteropServices.ComTypes.FILETIME ToFileTime(DateTime value)
        {
            // DateTime.ToFileTime treats an Unspecified value as local and produces a UTC-based
            // file time.
            var l = value.ToFileTime();

            // The unchecked casts keep the 32-bit halves as raw bits, so a low half above
            // int.MaxValue becomes a negative int without an overflow exception.
            return new Runtime.InteropServices.ComTypes.FILETIME() { dwHighDateTime = unchecked((int)HIDWORD(l)), dwLowDateTime = unchecked((int)LODWORD(l)) };
        }

        public static void GetFileTime(Runtime.InteropServices.SafeHandle hFile, out DateTime creationTime, out DateTime lastAccessTime, out DateTime lastWriteTime)
        {
            if (hFile == null)
                throw new ArgumentNullException("hFile");

            if (hFile.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hFile");

            Runtime.InteropServices.ComTypes.FILETIME c, a, w;

            // All three times are converted to local time after the native call succeeds.
            MustEqual(GetFileTime(GetHandleOrZero(hFile), out c, out a, out w), true);

            creationTime = ConvertToDateTimeLocal(c);
            lastAccessTime = ConvertToDateTimeLocal(a);
            lastWriteTime = ConvertToDateTimeLocal(w);
        }

        public static DateTime GetLocalTime()
        {
            SYSTEMTIME r;

            GetLocalTime(out r);

            // SYSTEMTIME from GetLocalTime is tagged as Local, while GetSystemTime below tags its
            // value as Utc.
            return r.ToDateTime(DateTimeKind.Local);
        }

        public static DateTime GetSystemTime()
        {
            SYSTEMTIME r;

            Win32.GetSystemTime(out r);

            return r.ToDateTime(DateTimeKind.Utc);
        }

        internal static TIME_ZONE_ID GetCurrentTimeZoneId()
        {
            TIME_ZONE_INFORMATION unused;
            // Keeps only the returned id and discards the zone details.
            return GetTimeZoneInformation(out unused);
        }

        internal static TIME_ZONE_ID GetTimeZoneInformation(out TIME_ZONE_INFORMATION timeZoneInformation)
        {
            // TIME_ZONE_ID.Invalid is the only result rejected; Unknown, Standard and Daylight
            // pass through.
            return MustNotEqual(GetTimeZoneInformation_(out timeZoneInformation), TIME_ZONE_ID.Invalid);
        }

        internal static TIME_ZONE_ID GetTimeZoneInformation(out TimeZoneInfo timeZoneInfo)
        {
            TIME_ZONE_INFORMATION timeZone;

            var result = GetTimeZoneInformation(out timeZone);

            // The zone is matched by its StandardName, so a name missing from the system zone list
            // makes First throw InvalidOperationException.
            timeZoneInfo = ConvertToTimeZoneInfo(ref timeZone);

            return result;
        }

        public static bool IsCurrentTimeZoneDaylight()
        {
            // Only Daylight gives true; every other id gives false.
            return Win32.GetCurrentTimeZoneId() == TIME_ZONE_ID.Daylight;
        }

        /// <summary>
        /// A null time is passed as a null pointer, so that time is left out of the native call.
        /// </summary>
        public static void SetFileTime(Runtime.InteropServices.SafeHandle hFile, DateTime? creationTime, DateTime? lastAccessTime, DateTime? lastWriteTime)
        {
            if (hFile == null)
                throw new ArgumentNullException("hFile");

            if (hFile.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hFile");

            // Every unmanaged FILETIME allocated below is recorded here and disposed in the
            // finally block, whether SetFileTime succeeds or throws.
            var disposables = new List<Runtime.InteropServices.SafeHandle>();

            try
            {
                IntPtr c;

                if (creationTime.HasValue)
                {
                    var tmp = ToFileTime(creationTime.Value);

                    var unused = Alloc(tmp);
                    // The raw pointer stays valid because the owning handle is not disposed until
                    // after the native call.
                    c = unused.DangerousGetHandle();
                    disposables.Add(unused);
                }
                else
                    c = IntPtr.Zero;


                IntPtr a;

                if (lastAccessTime.HasValue)
                {
                    var tmp = ToFileTime(lastAccessTime.Value);

                    var unused = Alloc(tmp);
                    a = unused.DangerousGetHandle();
                    disposables.Add(unused);
                }
                else
                    a = IntPtr.Zero;


                IntPtr w;

                if (lastWriteTime.HasValue)
                {
                    var tmp = ToFileTime(lastWriteTime.Value);

                    var unused = Alloc(tmp);
                    w = unused.DangerousGetHandle();
                    disposables.Add(unused);
                }
                else
                    w = IntPtr.Zero;


                // Called only after all three pointers are ready, before any allocation is
                // disposed.
                MustEqual(SetFileTime(hFile.DangerousGetHandle(), c, a, w), true);
            }
            finally
            {
                foreach (var d in disposables)
                {
                    d.Dispose();
                }
            }
        }

        /// <summary>
        /// When the first set succeeds, TIMECHANGE and WININICHANGE are broadcast, the same time is
        /// set again, and both messages are broadcast again only if that second call succeeds. The
        /// value returned comes from the last call made.
        /// </summary>
        public static bool SetLocalTime(DateTime dateTime)
        {
            var st = (SYSTEMTIME)dateTime;
            var r = SetLocalTime(ref st);

            if (r)
            {
                SendBroadcastMessage(WM.TIMECHANGE);
                SendBroadcastMessage(WM.WININICHANGE);

                r = SetLocalTime(ref st);

                if (r)
                {
                    SendBroadcastMessage(WM.TIMECHANGE);
                    SendBroadcastMessage(WM.WININICHANGE);
                }
            }

            return r;
        }

        /// <summary>
        /// Same repeat pattern as SetLocalTime, but only TIMECHANGE is broadcast.
        /// </summary>
        public static bool SetSystemTime(DateTime value)
        {
            var st = (SYSTEMTIME)value;

            var r = SetSystemTime(ref st);

            if (r)
            {
                SendBroadcastMessage(WM.TIMECHANGE);

                r = SetSystemTime(ref st);

                if (r)
                    SendBroadcastMessage(WM.TIMECHANGE);
            }

            return r;
        }

        public static void SetTimeZoneInformation(TimeZoneInfo timeZoneInfo)
        {
            if (timeZoneInfo == null)
                throw new ArgumentNullException("timeZoneInfo");

            var tzi = ConvertToTIME_ZONE_INFORMATION(timeZoneInfo);

            // Conversion happens first, so an unsupported zone throws before any system setting
            // changes.
            SetTimeZoneInformation(ref tzi);
        }

        private static TIME_ZONE_INFORMATION ConvertToTIME_ZONE_INFORMATION(TimeZoneInfo timeZone)
        {
            // Ordinal, case-sensitive match on the seven zone ids listed; any other id throws
            // ArgumentOutOfRangeException.
            switch (timeZone.Id)
            {
                case "Hawaiian Standard Time":
                    return TIME_ZONE_INFORMATION.HAWAII;

                case "Pacific Standard Time":
                    return TIME_ZONE_INFORMATION.PACIFIC;

                case "Mountain Standard Time":
                    return TIME_ZONE_INFORMATION.MOUNTAIN;

                case "US Mountain Standard Time":
                    return TIME_ZONE_INFORMATION.MOUNTAIN_NO_DST;

                case "Central Standard Time":
                    return TIME_ZONE_INFORMATION.CENTRAL;

                case "Eastern Standard Time":
                    return TIME_ZONE_INFORMATION.EASTERN;

                case "UTC":
                    return TIME_ZONE_INFORMATION.UTC;

                default:
                    throw new ArgumentOutOfRangeException("timeZone");
            }
        }

        private static TimeZoneInfo ConvertToTimeZoneInfo(ref TIME_ZONE_INFORMATION timeZone)
        {
            var id = timeZone.StandardName;

            // The TIME_ZONE_INFORMATION standard name must equal a system zone's Id exactly.
            return TimeZoneInfo.GetSystemTimeZones().First(si => si.Id == id);
        }

        internal static void SetTimeZoneInformation(ref TIME_ZONE_INFORMATION tzi)
        {
            MustEqual(SetTimeZoneInformation_(ref tzi), true);

            // Other windows are told about the change before the managed caches are cleared.
            SendBroadcastMessage(WM.WININICHANGE);

            // Clearing these caches makes later TimeZoneInfo and culture lookups in this process
            // read the new setting instead of values loaded before the change.
            TimeZoneInfo.ClearCachedData();
            Globalization.CultureInfo.CurrentCulture.ClearCachedData();
            Globalization.CultureInfo.CurrentCulture.ClearCachedData();
        }

        public static Runtime.InteropServices.SafeHandle CreateRectRgnIndirect(Drawing.Rectangle bounds)
        {
            var rect = (RECT)bounds;

            var result = MustNotEqual(CreateRectRgnIndirect(ref rect), IntPtr.Zero);

            // The SafeRegionHandle is marked as owning the handle, so disposing it ends the
            // caller's use of the region.
            return new SafeRegionHandle(result, /*ownsHandle*/true);
        }

        public static void FillRgn(Runtime.InteropServices.SafeHandle hDC, IntPtr hRegion, IntPtr hBrush)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            // Only the device context is validated; the region and brush are raw pointers passed
            // as given.
            MustEqual(FillRgn(GetHandleOrZero(hDC), hRegion, hBrush), true);
        }

        public static Windows.Forms.Message GetMessage(IntPtr hWnd, uint min, uint max)
        {
            Windows.Forms.Message result;

            // The native result must be true for a message to be returned; the Try variant below
            // returns the result instead.
            MustEqual(GetMessage(out result, hWnd, min, max), true);

            return result;
        }

        public static bool TryGetMessage(IntPtr hWnd, uint min, uint max, out Windows.Forms.Message result)
        {
            return GetMessage(out result, hWnd, min, max);
        }

        public static Windows.Forms.Message GetMessage(IntPtr hWnd)
        {
            // A min and max of 0 apply no message-range filter.
            return Win32.GetMessage(hWnd, 0x0, 0x0);
        }

        public static bool TryGetMessage(IntPtr hWnd, out Windows.Forms.Message result)
        {
            return TryGetMessage(hWnd, 0x0, 0x0, out result);
        }

        public static Drawing.Point GetMessagePos()
        {
            var pos = GetMessagePos_();

            // The low word becomes x and the high word y. Example: 0x00C80064 gives x = 100, y =
            // 200.
            return new Drawing.Point((int)LOWORD(pos), (int)HIWORD(pos));
        }

        public static Windows.Forms.Message PeekMessage(IntPtr hWnd, uint min, uint max, PM removeMsg)
        {
            Windows.Forms.Message result;

            // The native result must be true for the message to be returned; removeMsg is passed
            // through unchanged.
            MustEqual(PeekMessage(out result, hWnd, min, max, removeMsg), true);

            return result;
        }
    }
}
