/*
 * Holds shared fields of the Win32 partial class and adds managed wrappers around native calls for
 * hardware identifiers, code-page text conversion, DBCS lead-byte tests and Bluetooth radio,
 * device, authentication and service-discovery work. Most wrappers turn SafeHandle arguments into
 * raw handles, call a native counterpart, and then either return its status or check it with
 * MustEqual or MustNotEqual; the Try variants return a bool instead. Radio access starts from
 * BluetoothFindFirstRadio: BluetoothPrimaryRadioHandle keeps only the first radio and releases the
 * find handle, while BluetoothAllRadios walks every radio with BluetoothFindNextRadio. Text
 * conversion and installed-service enumeration use two calls: one to learn a size, then one to
 * fill a buffer of that size.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace System.Native
{
    public static partial class Win32
    {
        #region Fields

        // locks and TLS collection for handles, one collection for each thread as each thread has
        // its own value in a TLS slot
        private static object _SyncRoot = new object();
        /// <summary>
        /// The factory lambda runs once per thread, on that thread's first access, so each thread
        /// gets its own empty dictionary keyed by uint, and handles stored by one thread are not
        /// visible to another.
        /// </summary>
        private static System.Threading.ThreadLocal<IDictionary<uint, SafeHandle>> _TlsSafeHandles = new System.Threading.ThreadLocal<IDictionary<uint, SafeHandle>>(() => new Dictionary<uint, SafeHandle>());

        #region Values

        /// <summary>
        /// These are the predefined registry root handles. They are passed where an opened key
        /// handle would go, so they must never be closed like ordinary handles.
        /// </summary>
        internal static readonly IntPtr HKEY_CLASSES_ROOT_PTR = new IntPtr(-2147483648);
        internal static readonly IntPtr HKEY_CURRENT_CONFIG_PTR = new IntPtr(-2147483643);
        internal static readonly IntPtr HKEY_CURRENT_USER_PTR = new IntPtr(-2147483647);
        internal static readonly IntPtr HKEY_DYN_DATA_PTR = new IntPtr(-2147483642);
        internal static readonly IntPtr HKEY_LOCAL_MACHINE_PTR = new IntPtr(-2147483646);
        internal static readonly IntPtr HKEY_PERFORMANCE_DATA_PTR = new IntPtr(-2147483644);
        internal static readonly IntPtr HKEY_USERS_PTR = new IntPtr(-2147483645);
        /// <summary>
        /// A value of -1 is the conventional invalid handle returned by many native calls on
        /// failure.
        /// </summary>
        internal static readonly IntPtr InvalidHandle = new IntPtr(-1);

        /// <summary>
        /// These are special window-handle values that native window calls accept in place of a
        /// real window handle.
        /// </summary>
        private static readonly IntPtr HWND_BOTTOM = new IntPtr(1);
        private static readonly IntPtr HWND_BROADCAST = new IntPtr(65535);
        private static readonly IntPtr HWND_MESSAGE = new IntPtr(-3);
        private static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);
        private static readonly IntPtr HWND_TOP = new IntPtr(0);
        private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

        /// <summary>Represents infinity for use with various operations that support timespans.</summary>
        public static readonly TimeSpan INFINITE_TIMESPAN = TimeSpan.FromMilliseconds(-1);

        #endregion Values

        #region Version

        /// <summary>
        /// Version 6.0 is the threshold used when comparing the running OS version.
        /// </summary>
        private static readonly Version VistaOSVersion = new Version(6, 0);

        /// <summary>
        /// The OS_VERSION value is obtained from GetOS_VERSION through OnDemand.
        /// </summary>
        private static OnDemand<OS_VERSION> _OSVERSION = new OnDemand<OS_VERSION>(GetOS_VERSION);

        #endregion Version

        #region References

        // using reflection to avoid hard-coding control library internals
        private static readonly PropertyInfo _ToolTipHandleProperty = typeof(ToolTip).GetProperty("Handle", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// This is a static non-public property, so it uses BindingFlags.Static. GetProperty
        /// returns null if the member does not exist, so this field may be null.
        /// </summary>
        private static readonly PropertyInfo _UseVisualStylesProperty = typeof(Application).GetProperty("UseVisualStyles", BindingFlags.Static | BindingFlags.NonPublic);

        #endregion References

        #region Windows Messages

        private static int wmGetControlName = -1;

        private static int wmGetControlType = -1;

        private static int _WmUnSubclass = -1;

        private static int wmMouseEnterMessage = -1;

        #endregion Windows Messages

        #region DEVCLASS_GUID

        /// <summary>
        /// This is the device setup class GUID for Bluetooth devices.
        /// </summary>
        internal static readonly Guid GUID_DEVCLASS_BLUETOOTH = new Guid("e0cbf06c-cd8b-4647-bb8a-263b43f0f974");

        #endregion DEVCLASS_GUID

        #region Keyboard

        private static object _HotKeyIdLock = new object();        // used to ensure this is thread safe

        #endregion Keyboard

        #endregion Fields

        #region Hardware

        /// <summary>
        /// Reads one property from every instance of a WMI class. It returns true only when at
        /// least one instance has a non-null value whose string form is not empty. Any exception,
        /// including an unknown class, yields false with a null result.
        /// </summary>
        private static bool TryGetManagementObjectValue<T>(string wmiClass, string wmiProperty, out T[] result)
        {
            result = null;
            try
            {
                using (ManagementClass key = new ManagementClass(wmiClass))
                {
                    // The property name is checked against the class schema first, so that
                    // indexing instances with a missing property never happens.
                    if (key.Properties.Cast<PropertyData>().Any(p => (p.Name == wmiProperty)))
                    {
                        using (ManagementObjectCollection instances = key.GetInstances())
                        {
                            var resultObjects = new List<object>();
                            foreach (ManagementBaseObject current in instances)
                            {
                                // A null value, or one whose string form is empty, is skipped
                                // rather than stored.
                                object resultObject = current[wmiProperty];
                                if ((resultObject != null) && !string.IsNullOrEmpty(resultObject.ToString()))
                                {
                                    // The string form is stored, not the raw value, so the cast to
                                    // T later only succeeds for T types a string converts to by
                                    // reference, such as string or object.
                                    resultObjects.Add(resultObject.ToString());
                                }
                                // Each instance is disposed as soon as its value has been read.
                                current.Dispose();
                            }
                            if (resultObjects.Count > 0)
                            {
                                // The array is allocated only when something was collected, so an
                                // empty collection leaves result null and the method returns
                                // false.
                                result = new T[resultObjects.Count];
                                int resultObjectsIndex = 0;
                                foreach (object value in resultObjects)
                                {
                                    result[resultObjectsIndex++] = (T)value;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = null;
            }
            return (result != null);
        }

        /// <summary>
        /// Runs a small native routine held as bytes and reads an 8-byte value it writes into an
        /// output buffer. It returns true only if that value is non-zero.
        /// </summary>
        private static bool TryGetProcessorId(out ulong result)
        {
            byte[] bytes;
            // IntPtr.Size is 8 in a 64-bit process, so the byte table is chosen to match the
            // process bitness.
            if (IntPtr.Size == 8)
            {
                byte[] bytesX64 = new byte[] {
                    0x53, 0x48, 0xc7, 0xc0, 1, 0, 0, 0, 15, 0xa2, 0x41, 0x89, 0, 0x41, 0x89, 80,
                    4, 0x5b, 0xc3
                 };
                bytes = bytesX64;
            }
            else
            {
                byte[] bytesX86 = new byte[] {
                    0x55, 0x89, 0xe5, 0x57, 0x8b, 0x7d, 0x10, 0x6a, 1, 0x58, 0x53, 15, 0xa2, 0x89, 7, 0x89,
                    0x57, 4, 0x5b, 0x89, 0xec, 0x5d, 0xc2, 0x10, 0
                 };
                bytes = bytesX86;
            }
            result = 0UL;
            // The bytes are copied into unmanaged memory, because managed arrays cannot be given
            // page protection or be called.
            using (SafeHandle buffer = Alloc(bytes.Length))
            {
                MarshalSafe.Copy(bytes, 0, buffer, 0, bytes.Length);
                int lpflOldProtect;
                // The buffer's page protection is changed with flag 0x40 before it is invoked as a
                // procedure; failure raises the exception for the last Win32 error.
                if (!VirtualProtect(buffer.DangerousGetHandle(), bytes.Length, 0x40, out lpflOldProtect))
                {
                    Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                }
                // This 8-byte buffer receives the routine's output; its address is passed as the
                // fourth argument.
                using (SafeHandle lpProcedure = Alloc(8))
                {
                    // CallWindowProc is used to call the buffer's address as a function pointer.
                    // The result is read only when the call returns non-zero; otherwise result
                    // stays 0 and the method returns false.
                    if (CallWindowProc(buffer.DangerousGetHandle(), IntPtr.Zero, 0, lpProcedure.DangerousGetHandle(), (IntPtr)8) != IntPtr.Zero)
                    {
                        result = BitConverter.ToUInt64(MarshalSafe.ToArray<byte>(lpProcedure, 8), 0);
                    }
                }
            }
            return (result != 0UL);
        }

        #endregion Hardware

        #region Charset

        #region Unicode

        /// <summary>
        ///         Determines whether a sequence of bytes may contain unicode text.
        ///     </summary>
        /// <param name="value">The array of bytes to check.</param>
        /// <returns>Whether or not the specified array of bytes may contain unicode text.</returns>
        /// <remarks>
        ///         An array of bytes may contain unicode text when it has an even length and either:
        ///         <list type="bullet">
        ///             <item>
        ///                 contains any bytes with values greater than <see cref="LANG_INVARIANT"/>; or
        ///             </item>
        ///             <item>
        ///                 contains all byte-pairs with right-hand values equal to zero.
        ///             </item>
        ///         </list>
        ///     </remarks>
        internal static bool IsUnicode(byte[] value)
        {
            // Only a null array throws; an empty or odd-length array simply returns false.
            if (value == null)
                throw new ArgumentNullException("value");

            // Length 0, length 1 and any odd length fail here, because text with two bytes per
            // character always has an even byte count.
            if (value.Length > 1 && value.Length % 2 == 0)
            {
                // Any single byte above LANG_INVARIANT is enough to return true, before the pair
                // check runs.
                if (value.Any(x => (x > LANG_INVARIANT)))
                {
                    return true;
                }

                bool result = true;
                // Only the odd indices (1, 3, 5, …) are checked. For example, if no byte exceeds
                // LANG_INVARIANT, {0x41,0,0x42,0} passes because indices 1 and 3 are zero, while
                // {0x41,0x42} fails at index 1.
                for (int i = 1; i < value.Length; i += 2)
                {
                    if (value[i] != 0)
                    {
                        result = false;
                        break;
                    }
                }

                return result;
            }

            return false;
        }

        #endregion Unicode

        #region WideCharToMultiByte

        /// <summary>
        /// Converts the whole array from the given code page with the Default conversion flags.
        /// </summary>
        public static string MultiByteToWideChar(CP codePage, byte[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return MultiByteToWideChar(codePage, WideCharToMultiByteConversionType.Default, value, value.Length);
        }

        public static string MultiByteToWideChar(CP codePage, WideCharToMultiByteConversionType flags, byte[] value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            return MultiByteToWideChar(codePage, flags, value, value.Length);
        }

        /// <summary>
        /// Converts only the first valueLength bytes of value, using two native calls: one to size
        /// the output and one to fill it.
        /// </summary>
        private static string MultiByteToWideChar(CP codePage, WideCharToMultiByteConversionType flags, byte[] value, int valueLength)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // Returns early, because a zero-length input would make the sizing call report 0,
            // which MustNotEqual rejects.
            if (valueLength == 0)
                return string.Empty;

            // With a null buffer, the call only reports the size the output of valueLength bytes
            // needs. MustNotEqual throws when that size is 0.
            int requiredStringLength = MustNotEqual<int>(MultiByteToWideChar(codePage, flags, value, valueLength, null, 0), 0);
            // The builder's capacity is set to the reported size, so the second call can write
            // exactly that many characters.
            StringBuilder result = new StringBuilder(requiredStringLength);
            // A second result of 0 means the fill failed, and MustNotEqual throws.
            MustNotEqual<int>(MultiByteToWideChar(codePage, flags, value, valueLength, result, requiredStringLength), 0);
            return result.ToString();
        }

        public static bool TranslateCharsetInfo(ref uint src, out CHARSETINFO characterSetInfo, TCI flags)
        { return TranslateCharsetInfo_(ref src, out characterSetInfo, flags); }

        /// <summary>
        /// Only result is null-checked. The optional defaultChar and defaultUsed handles are passed
        /// through GetHandleOrZero before the native call.
        /// </summary>
        public static int WideCharToMultiByte(CP codePage, WideCharToMultiByteConversionType flags, string value, int valueLength, byte[] result, int resultSize, SafeHandle defaultChar, SafeHandle defaultUsed)
        {
            if (result == null)
                throw new ArgumentNullException("result");

            return WideCharToMultiByte(codePage, flags, value, valueLength, result, resultSize, GetHandleOrZero(defaultChar), GetHandleOrZero(defaultUsed));
        }

        #endregion

        #endregion Charset

        #region DBCS

        /// <summary>Determines whether a byte is the lead byte of a DBCS/DBCS-EUC character, using the 'default real OEM codepage'.</summary>
        /// <remarks>Also known as a <i>multi-byte character set (MBCS)</i>.</remarks>
        public static bool IsDBCSLeadByte(byte value)
        {
            // The Win32 last-error value is read right after the native call, before any other
            // call can overwrite it. It must equal 0, so a failed lookup is not mistaken for a
            // false answer.
            bool result = IsDBCSLeadByte_(value);
            MustEqual(Marshal.GetLastWin32Error(), 0);
            return result;
        }

        ///<summary>Determines whether a byte is the lead byte of a DBCS/DBCS-EUC character, in the specified code page.</summary>
        /// <remarks>Also known as a <i>multi-byte character set (MBCS)</i>.</remarks>
        public static bool IsDBCSLeadByteEx(uint codePage, byte value)
        {
            // Same check as IsDBCSLeadByte, but the code page is given explicitly instead of using
            // the default OEM code page.
            bool result = IsDBCSLeadByteEx_(codePage, value);
            MustEqual(Marshal.GetLastWin32Error(), 0);
            return result;
        }

        #endregion DBCS

        #region Bluetooth

        #region BT_ADDR

        /// <summary>
        /// The structure is seeded with the address to look up, and the native call fills in the
        /// rest. Any status other than 0 is passed to MustEqual as a mismatch.
        /// </summary>
        internal static BLUETOOTH_DEVICE_INFO GetBluetoothDeviceInfo(SafeHandle hRadio, ref BT_ADDR address)
        {
            BLUETOOTH_DEVICE_INFO result = new BLUETOOTH_DEVICE_INFO(address);
            MustEqual<int>(BluetoothGetDeviceInfo(GetHandleOrZero(hRadio), ref result), 0);
            return result;
        }

        /// <summary>
        /// This is the non-throwing form of GetBluetoothDeviceInfo. result is always assigned, but
        /// it holds only the seeded address when the call returns non-zero.
        /// </summary>
        internal static bool TryGetBluetoothDeviceInfo(SafeHandle hRadio, ref BT_ADDR address, out BLUETOOTH_DEVICE_INFO result)
        {
            result = new BLUETOOTH_DEVICE_INFO(address);
            return (BluetoothGetDeviceInfo(GetHandleOrZero(hRadio), ref result) == 0);
        }

        /// <summary>
        /// Delegates with GAC and a 10-second timeout. Only the count and filter flags are chosen
        /// by the caller.
        /// </summary>
        internal static IEnumerable<BT_ADDR> BthEnumerateAddresses(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly)
        { return BthEnumerateAddresses(GAC, TimeSpan.FromSeconds(10), maxDevices, authenticated, remembered, unknown, discoverableOnly); }

        #endregion BT_ADDR

        #region BTH_INFO

        /// <summary>
        /// Queries radio information for an address through a device I/O control on the primary
        /// radio. Getting that radio throws PlatformNotSupportedException when none is found.
        /// </summary>
        internal static BTH_RADIO_INFO GetBluetoothRadioInfo(ref BT_ADDR bluetoothAddress)
        {
            SafeHandle hRadio = BluetoothPrimaryRadioHandle;
            // The input buffer holds the address packed into an Int64, and the output buffer
            // starts as a default BTH_RADIO_INFO; the sizes passed below match these two types.
            using (SafeHandle inBuffer = Alloc<Int64>(bluetoothAddress.ToInt64()))
            using (SafeHandle outBuffer = Alloc<BTH_RADIO_INFO>(default(BTH_RADIO_INFO)))
            {
                int bytesReturned;
                DeviceIoControl(hRadio,
                                IOCTL.BTH_GET_RADIO_INFO,
                                inBuffer,
                                Marshal.SizeOf(typeof(Int64)),
                                outBuffer,
                                Marshal.SizeOf(typeof(BTH_RADIO_INFO)),
                                out bytesReturned,
                                null);
                // The structure is read back from the output buffer after the control call
                // returns.
                return MarshalSafe.ToStruct<BTH_RADIO_INFO>(outBuffer);
            }
        }

        #endregion BTH_INFO

        #region Bluetooth Device Properties

        /// <summary>
        /// ERROR.SUCCESS is the only accepted status; use BluetoothTryRemoveDevice to get a bool
        /// instead.
        /// </summary>
        internal static void BluetoothRemoveDevice(ref BT_ADDR address)
        { MustEqual(BluetoothRemoveDevice_(ref address), ERROR.SUCCESS); }

        internal static bool BluetoothTryRemoveDevice(ref BT_ADDR address)
        {
            ERROR result = BluetoothRemoveDevice_(ref address);
            return (result == ERROR.SUCCESS);
        }

        #endregion

        #region HBLUETOOTH_AUTHENTICATION_REGISTRATION

        /// <summary>
        /// The callback and param are handed straight to the native registration. The registration
        /// handle comes back through hRegHandle only on a successful status.
        /// </summary>
        internal static void BluetoothRegisterForAuthentication(ref BLUETOOTH_DEVICE_INFO deviceInfo, out HBLUETOOTH_AUTHENTICATION_REGISTRATION hRegHandle, PFN_AUTHENTICATION_CALLBACK callback, IntPtr param)
        { MustEqual(BluetoothRegisterForAuthentication_(ref deviceInfo, out hRegHandle, callback, param), ERROR.SUCCESS); }

        internal static void BluetoothRegisterForAuthenticationEx(ref BLUETOOTH_DEVICE_INFO deviceInfo, out HBLUETOOTH_AUTHENTICATION_REGISTRATION hRegHandle, PFN_AUTHENTICATION_CALLBACK_EX callback, IntPtr param)
        { MustEqual(BluetoothRegisterForAuthenticationEx_(ref deviceInfo, out hRegHandle, callback, param), ERROR.SUCCESS); }

        #endregion

        #region Service Extensions

        /// <summary>
        /// The raw handle comes from GetHandleOrZero, and status 0 is the expected result.
        /// </summary>
        internal static void BluetoothSetServiceState(SafeHandle hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo, ref Guid serviceGuid, int serviceFlags)
        { MustEqual(BluetoothSetServiceState(GetHandleOrZero(hRadio), ref deviceInfo, ref serviceGuid, serviceFlags), 0); }

        internal static void BluetoothSetServiceState(SafeHandle hRadio, ref BT_ADDR deviceAddress, ref Guid serviceGuid, int serviceFlags)
        {
            // The device record is looked up first; GetBluetoothDeviceInfo checks its status with
            // MustEqual, before any service state is changed.
            BLUETOOTH_DEVICE_INFO deviceInfo = GetBluetoothDeviceInfo(hRadio, ref deviceAddress);
            BluetoothSetServiceState(hRadio, ref deviceInfo, ref serviceGuid, serviceFlags);
        }

        #endregion

        #region Authentication

        /// <summary>
        /// This overload and the following ones take a SafeHandle radio and forward to the native
        /// form with the raw handle from GetHandleOrZero, returning its status unchanged.
        /// </summary>
        internal static int BluetoothAuthenticateDevice(IntPtr hwndParent, SafeHandle hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo, string passkey, int passkeyLength)
        { return BluetoothAuthenticateDevice(hwndParent, GetHandleOrZero(hRadio), ref deviceInfo, passkey, passkeyLength); }

        internal static int BluetoothAuthenticateDeviceEx(IntPtr hwndParent, SafeHandle hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo, byte[] oobData, BLUETOOTH_AUTHENTICATION_REQUIREMENTS authenticationRequirement)
        { return BluetoothAuthenticateDeviceEx(hwndParent, GetHandleOrZero(hRadio), ref deviceInfo, oobData, authenticationRequirement); }

        internal static int BluetoothSendAuthenticationResponse(SafeHandle hRadio, ref BLUETOOTH_DEVICE_INFO deviceInfo, string passkey)
        {
            // Unlike the Ex overloads below, this one rejects a null radio handle explicitly,
            // before DangerousGetHandle is called on it.
            if (hRadio == null)
                throw new ArgumentNullException("hRadio");

            return BluetoothSendAuthenticationResponse(hRadio.DangerousGetHandle(), ref deviceInfo, passkey);
        }

        /// <summary>
        /// The three Ex overloads differ only in the response structure type passed by reference.
        /// </summary>
        internal static int BluetoothSendAuthenticationResponseEx(SafeHandle hRadio, ref BLUETOOTH_AUTHENTICATE_RESPONSE__NUMERIC_COMPARISON_PASSKEY_INFO authResponse)
        { return BluetoothSendAuthenticationResponseEx(GetHandleOrZero(hRadio), ref authResponse); }

        internal static int BluetoothSendAuthenticationResponseEx(SafeHandle hRadio, ref BLUETOOTH_AUTHENTICATE_RESPONSE__OOB_DATA_INFO authResponse)
        { return BluetoothSendAuthenticationResponseEx(GetHandleOrZero(hRadio), ref authResponse); }

        internal static int BluetoothSendAuthenticationResponseEx(SafeHandle hRadio, ref BLUETOOTH_AUTHENTICATE_RESPONSE__PIN_INFO authResponse)
        { return BluetoothSendAuthenticationResponseEx(GetHandleOrZero(hRadio), ref authResponse); }

        #endregion Authentication

        #region Radio

        /// <summary>Initiates the searching for Bluetooth radios within the system, or in the context of the caller’s session.</summary>
        /// <param name="findRadioParams">
        /// A pointer to a <see cref="BLUETOOTH_FIND_RADIO_PARAMS">BLUETOOTH_FIND_RADIO_PARAMS</see> structure that contains
        /// the input parameters used to narrow the search for Bluetooth radios.
        /// </param>
        /// <param name="hRadio">
        /// A pointer to a HANDLE variable that receives the handle to the first Bluetooth radio that the search found.
        /// </param>
        /// <returns>A find handle wrapped in a <see cref="SafeBluetoothFindRadioHandle">SafeBluetoothFindRadioHandle</see>.</returns>
        internal static SafeHandle BluetoothFindFirstRadio(ref BLUETOOTH_FIND_RADIO_PARAMS findRadioParams, out SafeHandle hRadio)
        {
            // The radio out-parameter starts at zero, so an unsuccessful search leaves a zero
            // handle inside the returned wrapper.
            IntPtr hRadio_ = IntPtr.Zero;
            IntPtr hFind = BluetoothFindFirstRadio(ref findRadioParams, ref hRadio_);
            // Both handles are wrapped with ownership, even when the search found nothing. Callers
            // test IsInvalid on the wrappers rather than checking for null.
            hRadio = new SafeBluetoothRadioHandle(hRadio_, true);
            return new SafeBluetoothFindRadioHandle(hFind, true);
        }

        /// <summary>Locates the next qualifying Bluetooth radio that has been enumerated by <see cref="BluetoothFindFirstRadio">BluetoothFindFirstRadio</see> and then obtains a handle that can be used in subsequent Bluetooth function calls or as the owner of other objects.</summary>
        /// <param name="hFind">
        /// The handle to a Bluetooth radio that has been obtained by calling <see cref="BluetoothFindFirstRadio">BluetoothFindFirstRadio</see>.
        /// </param>
        /// <param name="hRadio">A pointer to a HANDLE variable that receives the handle to the next Bluetooth radio that the search found.</param>
        /// <returns>
        /// If the function succeeds, it returns <b>true</b>.<br />
        /// If there are no more Bluetooth radios to enumerate, or the caller does not have permissions to access any enumerated Bluetooth radio, it returns <b>false</b>.
        /// </returns>
        internal static bool BluetoothFindNextRadio(SafeHandle hFind, out SafeHandle hRadio)
        {
            bool result = false;
            IntPtr hRadio_ = IntPtr.Zero;
            // On false, hRadio is set to null rather than to an invalid wrapper, so callers must
            // check the return value before using it.
            if (BluetoothFindNextRadio(hFind.DangerousGetHandle(), ref hRadio_))
            {
                result = true;
                hRadio = new SafeBluetoothRadioHandle(hRadio_, true);
            }
            else
            { hRadio = null; }
            return result;
        }

        /// <summary>Returns information about the given Bluetooth radio.</summary>
        /// <param name="hRadio">
        /// Radio handle to Bluetooth radio from which to obtain information. This must have been acquired from
        /// <see cref="BluetoothFindFirstRadio">BluetoothFindFirstRadio</see>.
        /// </param>
        /// <returns>
        /// A reference to a <see cref="BLUETOOTH_RADIO_INFO">BLUETOOTH_RADIO_INFO</see> structure that receives information about
        /// the given radio (if successful or else will throw an exception).
        /// </returns>
        internal static BLUETOOTH_RADIO_INFO BluetoothGetRadioInfo(SafeHandle hRadio)
        {
            if (hRadio == null)
                throw new ArgumentNullException("hRadio");

            // The native call reads the Size field of the structure it fills, so Size is set
            // before the call; BluetoothTryGetRadioInfo uses the same value.
            BLUETOOTH_RADIO_INFO result = new BLUETOOTH_RADIO_INFO { Size = 520 };
            // Status 0 means success; any other status is passed to MustEqual as a mismatch.
            MustEqual(BluetoothGetRadioInfo(hRadio.DangerousGetHandle(), ref result), 0);
            return result;
        }

        internal static bool BluetoothIsConnectable(SafeHandle hRadio)
        {
            if (hRadio == null)
                throw new ArgumentNullException("hRadio");

            // The remaining radio wrappers follow the same pattern: reject a null SafeHandle, then
            // pass its raw handle to the native call and return its bool.
            return BluetoothIsConnectable(hRadio.DangerousGetHandle());
        }

        /// <summary>Retrieves a value indicating whether the system's Bluetooth adapter is set to be discoverable.</summary>
        /// <param name="hRadio">
        /// Handle to an open Bluetooth radio. This handle must have been acquired through a call to
        /// <see cref="BluetoothFindFirstRadio">BluetoothFindFirstRadio</see>.
        /// </param>
        /// <returns>
        /// A value that is <b>true</b> if the client is discoverable or <b>false</b> if the client is not discoverable.
        /// </returns>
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

        internal static bool BluetoothEnableIncomingConnections(SafeHandle hRadio, bool enabled)
        {
            if (hRadio == null)
                throw new ArgumentNullException("hRadio");

            return BluetoothEnableIncomingConnections(hRadio.DangerousGetHandle(), enabled);
        }

        internal static bool BluetoothTryGetRadioInfo(SafeHandle hRadio, out BLUETOOTH_RADIO_INFO result)
        {
            if (hRadio == null)
                throw new ArgumentNullException("hRadio");

            // result is always assigned, but its contents are meaningful only when the method
            // returns true.
            result = new BLUETOOTH_RADIO_INFO { Size = 520 };
            int operationResult = BluetoothGetRadioInfo(hRadio.DangerousGetHandle(), ref result);
            return (operationResult == 0);
        }

        #endregion Radio

        #region Service Discovery Protocol (SDP)

        /// <summary>
        /// Returns the raw service-discovery record bytes that a device publishes for one service
        /// class. It returns an empty array when the lookup yields no usable records.
        /// </summary>
        internal static byte[][] BluetoothGetRawServiceRecords(BT_ADDR deviceAddress, Guid service)
        {
            var result = new List<byte[]>();
            // The service GUID and the address string are placed in unmanaged memory, because the
            // query structure refers to them by pointer; both must outlive the whole lookup.
            using (SafeHandle serviceGuid = Alloc(service))
            using (SafeHandle addressString = MarshalSafe.StringToPtr("(" + string.Format(CultureInfo.InvariantCulture, "{0:C}", deviceAddress) + ")", Encoding.Unicode))
            {
                // Query Bluetooth for the SDP records pertaining to the specified Bluetooth service.
                var queryData = new WSAQUERYSET
                {
                    Size = WSAQUERYSET.Offsets.StructSize,
                    NameSpace = NS.BTH,
                    ServiceClassId = serviceGuid.DangerousGetHandle(),
                    Context = addressString.DangerousGetHandle()
                };

                // FLUSHCACHE asks for a fresh query of the device rather than cached results.
                using (SafeWSALookupHandle lookupHandle = WSALookupServiceBegin(ref queryData, LUP.RETURN_NAME | LUP.RETURN_BLOB | LUP.FLUSHCACHE))
                {
                    var response = new WSAQUERYSET { Size = WSAQUERYSET.Offsets.StructSize, NameSpace = NS.BTH };
                    // One response buffer of 6000 bytes is reused for every record.
                    SafeHandle responseData = Alloc(response, 6000);
                    int responseDataLength;
                    while (true)
                    {
                        // The length is reset on each pass because WSALookupServiceNext takes it
                        // by reference and may change it.
                        responseDataLength = 6000;
                        // A false result ends the loop, whether there are no more records or the
                        // call failed.
                        if (!WSALookupServiceNext(lookupHandle, LUP.RETURN_BLOB | LUP.FLUSHCACHE, ref responseDataLength, responseData))
                            break;
                        else
                        {
                            var rr = MarshalSafe.ToStruct<WSAQUERYSET>(responseData);
                            IntPtr blobData = rr.Blob;
                            // Entries without a blob pointer are skipped.
                            if (blobData == IntPtr.Zero) continue;
                            var blob = MarshalIntPtr.ToStruct<BLOB>(blobData);
                            // Extract the BLOB data
                            if (blob.Size <= 2) continue;
                            // The blob bytes are copied into a new managed array because the
                            // response buffer is overwritten on the next pass.
                            var data = new byte[blob.Size];
                            Marshal.Copy(blob.BlobData, data, 0, blob.Size);
                            result.Add(data);
                        }
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Rejects a null stream, then passes its raw pointer and the caller's byte count straight
        /// through; the count is not checked against the buffer.
        /// </summary>
        internal static bool BluetoothSdpEnumAttributes(SafeHandle sdpStream, int streamSize, PFN_BLUETOOTH_ENUM_ATTRIBUTES_CALLBACK callback, IntPtr param)
        {
            if (sdpStream == null)
                throw new ArgumentNullException("sdpStream");

            return BluetoothSdpEnumAttributes(sdpStream.DangerousGetHandle(), streamSize, callback, param);
        }

        #endregion Service Discovery Protocol (SDP)

        #region Appearance

        internal static bool BluetoothDisplayDeviceProperties(IntPtr hwndParent, ref BLUETOOTH_DEVICE_INFO deviceInfo)
        { return BluetoothDisplayDeviceProperties_(hwndParent, ref deviceInfo); }

        #endregion Appearance

        #region Lookup

        internal static void BluetoothUpdateDeviceRecord(ref BLUETOOTH_DEVICE_INFO deviceInfo)
        { MustEqual(BluetoothUpdateDeviceRecord_(ref deviceInfo), 0); }

        /// <summary>
        /// Uses two calls: the first, with a null buffer, fills count; the second fills count × 16
        /// bytes of GUID data. Both failure paths return an empty array rather than throwing.
        /// </summary>
        internal static Guid[] BluetoothEnumerateInstalledServices(ref BLUETOOTH_DEVICE_INFO deviceInfo)
        {
            Guid[] result;
            int count = 0;
            if (BluetoothEnumerateInstalledServices(IntPtr.Zero, ref deviceInfo, ref count, null) == 0)
            {
                // Each GUID is 16 bytes, so a count of 3 allocates 48 bytes.
                var guidArr = new byte[count * 0x10];
                if (BluetoothEnumerateInstalledServices(IntPtr.Zero, ref deviceInfo, ref count, guidArr) == ERROR.SUCCESS)
                {
                    result = new Guid[count];
                    for (int i = 0; i < count; i++)
                    {
                        byte[] guidByte = new byte[0x10];
                        // Slice i starts at i × 16, so for i = 2 it copies bytes 32 to 47 into a
                        // new Guid.
                        Buffer.BlockCopy(guidArr, (i * 0x10), guidByte, 0, 0x10);
                        result[i] = new Guid(guidByte);
                    }
                }
                else
                    result = new Guid[0];
            }
            else
                result = new Guid[0];
            return result;
        }

        #endregion Lookup

        #region Properties

        /// <summary>
        /// The radio handle is disposed as soon as its information has been read.
        /// </summary>
        internal static BLUETOOTH_RADIO_INFO BluetoothPrimaryRadio
        { get { using (SafeHandle hRadio = BluetoothPrimaryRadioHandle) { return BluetoothGetRadioInfo(hRadio); } } }

        /// <summary>
        /// Each read runs a new search and returns a new handle that the caller owns and must
        /// dispose.
        /// </summary>
        internal static SafeHandle BluetoothPrimaryRadioHandle
        {
            get
            {
                // Size is preset to 4 before the search.
                BLUETOOTH_FIND_RADIO_PARAMS pbtfrp = new BLUETOOTH_FIND_RADIO_PARAMS { Size = 4 }; // sizeof(BLUETOOTH_FIND_RADIO_PARAMS)
                SafeHandle foundRadio;
                // The empty using block disposes the find handle at once: only the first radio is
                // needed, and the radio handle is a separate object that stays open.
                using (SafeHandle hFind = BluetoothFindFirstRadio(ref pbtfrp, out foundRadio))
                { }
                // An invalid first radio means no radio was found, which is reported as
                // PlatformNotSupportedException.
                if (foundRadio.IsInvalid)
                    throw new PlatformNotSupportedException("No Radio.");
                return foundRadio;
            }
        }

        /// <summary>Gets information about all enumerable Bluetooth radios.</summary>
        /// <returns>An array of <see cref="BLUETOOTH_RADIO_INFO">BLUETOOTH_RADIO_INFO</see> values.</returns>
        internal static BLUETOOTH_RADIO_INFO[] BluetoothAllRadios
        {
            get
            {
                SafeHandle phRadio;
                BLUETOOTH_FIND_RADIO_PARAMS pbtfrp = new BLUETOOTH_FIND_RADIO_PARAMS { Size = 4 }; // sizeof(BLUETOOTH_FIND_RADIO_PARAMS)
                var result = new List<BLUETOOTH_RADIO_INFO>();
                using (SafeHandle hFind = BluetoothFindFirstRadio(ref pbtfrp, out phRadio))
                {
                    // An invalid find handle means no radios, so the empty list is returned as a
                    // zero-length array.
                    if (!hFind.IsInvalid)
                    {
                        // A do-while is used because the first radio comes from
                        // BluetoothFindFirstRadio and must be read before any
                        // BluetoothFindNextRadio call; the loop stops when that call returns
                        // false.
                        do
                        {
                            result.Add(BluetoothGetRadioInfo(phRadio));
                        }
                        while (BluetoothFindNextRadio(hFind, out phRadio));
                    }
                }
                return result.ToArray();
            }
        }

        #endregion Properties

        #endregion Bluetooth
    }
}
