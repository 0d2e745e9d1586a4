/*
 * Wraps native Bluetooth stack calls in managed methods that return results directly instead of
 * through out parameters and status codes. Each plain wrapper calls an overload of the same name,
 * or one ending in an underscore, and passes the ERROR code it gets to MustEqual with
 * ERROR.SUCCESS as the expected value. Each Try variant instead returns whether that code was
 * SUCCESS. BluetoothGetRadioInfo gathers local radio details from several Try reads of the
 * hardware plus a radio name kept in the current user's registry. The timed local-version reads
 * retry every 500 ms, and BthSetMode re-reads the mode every second for up to 10 seconds.
 */
using System.Runtime.InteropServices;

namespace System.Native
{
    public static partial class Win32
    {
        public static BT_ADDR BthGetAddress(ushort handle)
        {
            BT_ADDR result;

            MustEqual(BthGetAddress(handle, out result), ERROR.SUCCESS);

            return result;
        }

        public static BASEBAND_CONNECTION[] BthGetBasebandConnections()
        {
            int actualCount;

            // A fixed buffer of 10 entries is passed along with its length, and the array is then
            // resized to the count the call reports; for example, 3 open connections give a
            // 3-element array.
            var result = new BASEBAND_CONNECTION[10];

            MustEqual(BthGetBasebandConnections(result.Length, result, out actualCount), ERROR.SUCCESS);

            Array.Resize(ref result, actualCount);

            return result;
        }

        public static ushort[] BthGetBasebandHandles()
        {
            int actualCount;

            // Same pattern as the connection list: a 10-slot buffer is resized to the count
            // reported by the native call.
            var result = new ushort[10];

            MustEqual(BthGetBasebandHandles(result.Length, result, out actualCount), ERROR.SUCCESS);

            Array.Resize(ref result, actualCount);

            return result;
        }

        public static BTH_MODE BthGetCurrentMode(ref BT_ADDR bluetoothAddress)
        {
            BTH_MODE result;

            MustEqual(BthGetCurrentMode(ref bluetoothAddress, out result), ERROR.SUCCESS);

            return result;
        }

        public static HCI_HARDWARE BthGetHardwareStatus()
        {
            HCI_HARDWARE result;

            MustEqual(BthGetHardwareStatus(out result), ERROR.SUCCESS);

            return result;
        }

        public static System.Guid BthGetLinkKey(ref BT_ADDR bluetoothAddress)
        {
            // The link key comes back in a Guid, which is a 16-byte value. It is initialized first
            // because it is passed by ref rather than out.
            Guid result = default(Guid);

            MustEqual(BthGetLinkKey(ref bluetoothAddress, ref result), ERROR.SUCCESS);

            return result;
        }

        public static BTH_RADIO_MODE BthGetMode()
        {
            BTH_RADIO_MODE result;

            MustEqual(BthGetMode(out result), ERROR.SUCCESS);

            return result;
        }

        public static void BthGetPINRequest(ref BT_ADDR bluetoothAddress)
        {
            MustEqual(BthGetPINRequest_(ref bluetoothAddress), ERROR.SUCCESS);
        }

        /// <summary>
        /// None of the four reads can fail this method. The class of device falls back to 0x1F00,
        /// the version and address fall back to their defaults, and the name falls back to an empty
        /// string, so a structure is always returned.
        /// </summary>
        internal static BLUETOOTH_RADIO_INFO BluetoothGetRadioInfo()
        {
            uint cod;
            if (!BthTryReadCOD(out cod))
            {
                cod = 0x1F00;
            }

            BTH_LOCAL_VERSION localVersion;
            if (!BthTryReadLocalVersion(out localVersion))
            {
                localVersion = default(BTH_LOCAL_VERSION);
            }

            BT_ADDR localAddr;
            if (!BthTryReadLocalAddr(out localAddr))
            {
                localAddr = default(BT_ADDR);
            }

            string localName;
            if (!BthTryGetRadioName(out localName))
            {
                localName = string.Empty;
            }

            // Size carries the marshaled byte size of the structure and the address is flattened
            // with ToInt64. Only the LMP subversion and manufacturer are taken from the version
            // read.
            return new BLUETOOTH_RADIO_INFO
            {
                Size = Marshal.SizeOf(typeof(BLUETOOTH_RADIO_INFO)),

                Address = localAddr.ToInt64(),
                Name = localName,
                ClassOfDevice = cod,
                Subversion = localVersion.LmpSubVersion,
                Manufacturer = localVersion.Manufacturer,
            };
        }

        internal static string BthGetRadioName()
        {
            // A missing key gives null from OpenSubKey and maps to an empty string, as does a
            // missing value through the GetValue default. A value stored with a non-string type
            // makes the cast throw InvalidCastException.
            using (var rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(BLUETOOTH_SETTINGS_PATH))
            {
                return rk != null
                    ? (string)rk.GetValue(BLUETOOTH_SETTINGS_LOCAL_NAME, string.Empty)
                    : string.Empty;
            }
        }

        internal static bool BthTryGetRadioName(out string result)
        {
            result = null;

            using (var rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(BLUETOOTH_SETTINGS_PATH))
            {
                if (rk != null)
                {
                    result = (string)rk.GetValue(BLUETOOTH_SETTINGS_LOCAL_NAME);
                }
            }

            // Returns false for a missing key, a missing value or an empty name, so
            // BluetoothGetRadioInfo treats an empty stored name the same as none.
            return !string.IsNullOrEmpty(result);
        }

        internal static void BthSetRadioName(string value)
        {
            // CreateSubKey opens the key or creates it, so the first call also creates the
            // settings path.
            using (var rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(BLUETOOTH_SETTINGS_PATH))
            {
                if (rk != null)
                {
                    rk.SetValue(BLUETOOTH_SETTINGS_LOCAL_NAME, value);
                }
            }
        }

        public static uint BthGetRemoteCOD(ref BT_ADDR bluetoothAddress)
        {
            // cod starts at 0 because it is passed by ref, and a ref argument must be assigned
            // before the call.
            uint cod = 0;

            MustEqual(BthGetRemoteCOD(ref bluetoothAddress, ref cod), ERROR.SUCCESS);

            return cod;
        }

        public static void BthPairRequest(ref BT_ADDR bluetoothAddress, string pin)
        {
            // The PIN is sent as ASCII bytes together with their byte count. The ASCII encoder
            // replaces characters outside that range with '?' instead of failing.
            var pinBuffer = Text.Encoding.ASCII.GetBytes(pin);

            MustEqual(BthPairRequest(ref bluetoothAddress, pinBuffer.Length, pinBuffer), ERROR.SUCCESS);
        }

        public static bool BthTryPairRequest(ref BT_ADDR bluetoothAddress, string pin)
        {
            var pinBuffer = Text.Encoding.ASCII.GetBytes(pin);

            // Unlike BthPairRequest, a failing status here is returned as false rather than passed
            // to MustEqual.
            var result = BthPairRequest(ref bluetoothAddress, pinBuffer.Length, pinBuffer);

            return result == ERROR.SUCCESS;
        }

        public static bool BthReadAuthenticationEnable()
        {
            byte result;

            MustEqual(BthReadAuthenticationEnable(out result), ERROR.SUCCESS);

            // Only a byte of exactly 1 counts as enabled; 0 and every other value read as false.
            return result == 1;
        }

        /// <summary>
        /// Gets the Class of Device (aka Class of Service) of the Bluetooth device.
        /// </summary>
        public static uint BthReadCOD()
        {
            uint result;

            MustEqual(BthReadCOD(out result), ERROR.SUCCESS);

            return result;
        }

        public static bool BthTryReadCOD(out uint result)
        {
            // result holds whatever the native overload wrote, even on failure. Callers such as
            // BluetoothGetRadioInfo replace it when this returns false.
            var ret = BthReadCOD(out result);

            return ret == ERROR.SUCCESS;
        }

        public static BT_ADDR BthReadLocalAddr()
        {
            BT_ADDR result = default(BT_ADDR);

            BthReadLocalAddr(ref result);

            return result;
        }

        public static bool BthTryReadLocalAddr(out BT_ADDR result)
        {
            // Reset to default before the call because the native overload takes the address by
            // ref.
            result = default(BT_ADDR);

            var ret = BthReadLocalAddr(ref result);

            return ret == ERROR.SUCCESS;
        }

        public static BTH_LINK_POLICY BthReadLinkPolicySettings(ref BT_ADDR bluetoothAddress)
        {
            BTH_LINK_POLICY result;

            MustEqual(BthReadLinkPolicySettings(ref bluetoothAddress, out result), ERROR.SUCCESS);

            return result;
        }

        public static BTH_LOCAL_VERSION BthReadLocalVersion()
        {
            byte hciVersion;
            ushort hciRevision;
            LMP_VERSION lmpVersion;
            ushort lmpSubVersion;
            BTH_MANUFACTURER manufacturer;
            LMP_FEATURES lmpSupportedFeatures;

            // All six values come from one native call and are copied into a BTH_LOCAL_VERSION
            // only after the status check.
            MustEqual(BthReadLocalVersion(
                out hciVersion,
                out hciRevision,
                out lmpVersion,
                out lmpSubVersion,
                out manufacturer,
                out lmpSupportedFeatures),
                ERROR.SUCCESS);

            return new BTH_LOCAL_VERSION
            {
                HciVersion = hciVersion,
                HciRevision = hciRevision,
                LmpVersion = lmpVersion,
                LmpSubVersion = lmpSubVersion,
                Manufacturer = manufacturer,
                LmpSupportedFeatures = lmpSupportedFeatures,
            };
        }

        public static bool BthTryReadLocalVersion(out BTH_LOCAL_VERSION result)
        {
            var ret = false;

            // Setting result up front means a failed read returns false together with a default
            // structure.
            result = default(BTH_LOCAL_VERSION);

            byte hciVersion;
            ushort hciRevision;
            LMP_VERSION lmpVersion;
            ushort lmpSubVersion;
            BTH_MANUFACTURER manufacturer;
            LMP_FEATURES lmpSupportedFeatures;

            if (BthReadLocalVersion(
                out hciVersion,
                out hciRevision,
                out lmpVersion,
                out lmpSubVersion,
                out manufacturer,
                out lmpSupportedFeatures) == ERROR.SUCCESS)
            {
                result = new BTH_LOCAL_VERSION
                {
                    HciVersion = hciVersion,
                    HciRevision = hciRevision,
                    LmpVersion = lmpVersion,
                    LmpSubVersion = lmpSubVersion,
                    Manufacturer = manufacturer,
                    LmpSupportedFeatures = lmpSupportedFeatures,
                };

                ret = true;
            }

            return ret;
        }

        public static BTH_LOCAL_VERSION BthReadLocalVersion(TimeSpan timeout)
        {
            byte hciVersion;
            ushort hciRevision;
            LMP_VERSION lmpVersion;
            ushort lmpSubVersion;
            BTH_MANUFACTURER manufacturer;
            LMP_FEATURES lmpSupportedFeatures;

            var expire = DateTime.UtcNow.Add(timeout);

            ERROR error;

            // The native call runs before the expiry test, so even a zero timeout makes one
            // attempt. While the call fails and time remains, the loop sleeps 500 ms. With a
            // 2-second timeout and a radio that never answers, about five attempts run before the
            // last error reaches MustEqual.
            while ((error = BthReadLocalVersion(
                out hciVersion,
                out hciRevision,
                out lmpVersion,
                out lmpSubVersion,
                out manufacturer,
                out lmpSupportedFeatures))
                != ERROR.SUCCESS && expire > DateTime.UtcNow)
            {
                Threading.Thread.Sleep(500);
            }

            // Only the status of the final attempt is checked; earlier failures are discarded.
            MustEqual(error, ERROR.SUCCESS);

            return new BTH_LOCAL_VERSION
            {
                HciVersion = hciVersion,
                HciRevision = hciRevision,
                LmpVersion = lmpVersion,
                LmpSubVersion = lmpSubVersion,
                Manufacturer = manufacturer,
                LmpSupportedFeatures = lmpSupportedFeatures,
            };
        }

        public static bool BthTryReadLocalVersion(TimeSpan timeout, out BTH_LOCAL_VERSION result)
        {
            var ret = false;

            result = default(BTH_LOCAL_VERSION);

            var expire = DateTime.UtcNow.Add(timeout);

            // Here expiry is tested before reading, so a zero or negative timeout makes no attempt
            // and returns false. Otherwise the read is tried every 500 ms until it succeeds or
            // time runs out.
            while (expire > DateTime.UtcNow)
            {
                if (BthTryReadLocalVersion(out result))
                {
                    ret = true;

                    break;
                }
                else
                {
                    Threading.Thread.Sleep(500);
                }
            }

            return ret;
        }

        public static TimeSpan BthReadPageTimeout()
        {
            ushort result;

            MustEqual(BthReadPageTimeout(out result), ERROR.SUCCESS);

            // The raw value is multiplied by 0.625 to get milliseconds. For example, a reading of
            // 8192 gives 5120 ms.
            return TimeSpan.FromMilliseconds(result * 0.625f);
        }

        public static byte BthReadRSSI(ref BT_ADDR bluetoothAddress)
        {
            byte result;

            // NOT_FOUND is accepted alongside SUCCESS on the first read. In that case the read is
            // repeated once and must then succeed, so a single NOT_FOUND is retried but a second
            // one is not.
            var error = MustEqual(BthReadRSSI(ref bluetoothAddress, out result), ERROR.SUCCESS, ERROR.NOT_FOUND);

            if (error == ERROR.NOT_FOUND)
            {
                MustEqual(BthReadRSSI(ref bluetoothAddress, out result), ERROR.SUCCESS);
            }

            return result;
        }

        public static BTH_REMOTE_VERSION BthReadRemoteVersion(ref BT_ADDR address)
        {
            LMP_VERSION lmpVersion;
            ushort lmpSubVersion;
            BTH_MANUFACTURER manufacturer;
            LMP_FEATURES lmpSupportedFeatures;

            // A remote version carries no HCI fields, so only the four LMP values are returned.
            MustEqual(BthReadRemoteVersion(
                ref address,
                out lmpVersion,
                out lmpSubVersion,
                out manufacturer,
                out lmpSupportedFeatures),
                ERROR.SUCCESS);

            return new BTH_REMOTE_VERSION
            {
                LmpVersion = lmpVersion,
                LmpSubVersion = lmpSubVersion,
                Manufacturer = manufacturer,
                LmpSupportedFeatures = lmpSupportedFeatures,
            };
        }

        public static BTH_SCAN_MODE BthReadScanEnableMask()
        {
            BTH_SCAN_MODE result;

            MustEqual(BthReadScanEnableMask(out result), ERROR.SUCCESS);

            return result;
        }

        public static void BthRefusePINRequest(ref BT_ADDR bluetoothAddress)
        {
            MustEqual(BthRefusePINRequest_(ref bluetoothAddress), ERROR.SUCCESS);
        }

        public static string BthRemoteNameQuery(ref BT_ADDR bluetoothAddress)
        {
            int actualSize;

            // 512 bytes hold 256 UTF-16 characters at 2 bytes each, and 256 is the size passed to
            // the call.
            var name = new byte[512];

            MustEqual(BthRemoteNameQuery(ref bluetoothAddress, 256, out actualSize, name), ERROR.SUCCESS);

            // actualSize counts characters, so it is doubled to get bytes, and trailing NULs are
            // trimmed. For example, a count of 6 for "Phone" plus its terminator decodes 12 bytes
            // and yields "Phone".
            return Text.Encoding.Unicode.GetString(name, 0, actualSize * 2).TrimEnd('\x0000');
        }

        public static bool BthTryRemoteNameQuery(ref BT_ADDR bluetoothAddress, out string result)
        {
            int actualSize;

            var name = new byte[512];

            var ret = BthRemoteNameQuery(ref bluetoothAddress, 256, out actualSize, name);

            // On failure result is null rather than empty, and the returned bool reflects the same
            // status.
            if (ret == ERROR.SUCCESS)
            {
                result = Text.Encoding.Unicode.GetString(name, 0, actualSize * 2).TrimEnd('\x0000');
            }
            else
            {
                result = null;
            }

            return ret == ERROR.SUCCESS;
        }

        public static void BthRevokeLinkKey(ref BT_ADDR bluetoothAddress)
        {
            MustEqual(BthRevokeLinkKey_(ref bluetoothAddress), ERROR.SUCCESS);
        }

        public static void BthRevokePIN(ref BT_ADDR bluetoothAddress)
        {
            MustEqual(BthRevokePIN_(ref bluetoothAddress), ERROR.SUCCESS);
        }

        public static void BthSetEncryption(ref BT_ADDR bluetoothAddress, bool on)
        {
            MustEqual(BthSetEncryption_(ref bluetoothAddress, on), ERROR.SUCCESS);
        }

        public static void BthSetInquiryFilter(ref BT_ADDR bluetoothAddress)
        {
            MustEqual(BthSetInquiryFilter_(ref bluetoothAddress), ERROR.SUCCESS);
        }

        public static void BthSetLinkKey(ref BT_ADDR bluetoothAddress, Guid key)
        {
            BthSetLinkKey_(ref bluetoothAddress, ref key);
        }

        /// <summary>
        /// Sets the Bluetooth mode.
        /// </summary>
        public static void BthSetMode(BTH_RADIO_MODE mode)
        {
            // After the mode is set, BthGetMode is polled once a second for up to 10 seconds until
            // it succeeds and reports the requested mode. If the last value read still differs,
            // InvalidOperationException is thrown.
            MustEqual(BthSetMode_(mode), ERROR.SUCCESS);

            BTH_RADIO_MODE result;

            var expire = DateTime.UtcNow.AddSeconds(10);

            while ((BthGetMode(out result) != ERROR.SUCCESS || result != mode) && expire > DateTime.UtcNow)
            {
                Threading.Thread.Sleep(1000);
            }

            if (result != mode)
            {
                throw new InvalidOperationException("Unable to set Bluetooth mode");
            }
        }

        /// <summary>
        /// Sets the Personal Identification Number (PIN) for the Bluetooth relative MAC address.
        /// </summary>
        /// <param name="bluetoothAddress">MAC address.</param>
        /// <param name="pin">PIN code.</param>
        public static void BthSetPIN(ref BT_ADDR bluetoothAddress, string pin)
        {
            MustEqual(BthSetPIN(ref bluetoothAddress, pin.Length, Text.Encoding.ASCII.GetBytes(pin)), ERROR.SUCCESS);
        }

        public static void BthTerminateIdleConnections()
        {
            MustEqual(BthTerminateIdleConnections_(), ERROR.SUCCESS);
        }

        public static void BthWriteAuthenticationEnable(bool enable)
        {
            // The flag is sent as byte 1 or 0, the same values BthReadAuthenticationEnable
            // distinguishes.
            MustEqual(BthWriteAuthenticationEnable(enable ? (byte)1 : (byte)0), ERROR.SUCCESS);
        }

        public static void BthWriteCOD(uint cod)
        {
            MustEqual(BthWriteCOD_(cod), ERROR.SUCCESS);
        }

        public static void BthWriteLinkPolicySettings(ref BT_ADDR bluetoothAddress, BTH_LINK_POLICY linkPolicy)
        {
            MustEqual(BthWriteLinkPolicySettings_(ref bluetoothAddress, linkPolicy), ERROR.SUCCESS);
        }

        public static void BthWritePageTimeout(TimeSpan timeout)
        {
            // Milliseconds are divided by 0.625 and truncated to ushort. For example, 10000 ms
            // gives 16000. The factor is the inverse of the one used in BthReadPageTimeout.
            MustEqual(BthWritePageTimeout((ushort)(timeout.TotalMilliseconds / 0.625f)), ERROR.SUCCESS);
        }

        public static void BthWriteScanEnableMask(BTH_SCAN_MODE mask)
        {
            MustEqual(BthWriteScanEnableMask_(mask), ERROR.SUCCESS);
        }
    }
}
