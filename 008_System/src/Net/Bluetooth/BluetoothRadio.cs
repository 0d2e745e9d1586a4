/*
 * Presents the device's local Bluetooth radio as one object. The primary radio is created lazily
 * from a radio-info value read once, and address, manufacturer, subversion and class of device
 * come from that stored copy. Hardware status, mode and name call Win32 on every access. AllRadios
 * and PrimaryRadio both check IsSupported first, so without a radio they give an empty array or
 * null.
 */
using System.Native;

namespace System.Net.Bluetooth
{
    public sealed class BluetoothRadio
    {
        /// <summary>
        /// Set only by the constructor; the snapshot-based properties read this instead of querying
        /// the stack again.
        /// </summary>
        private BLUETOOTH_RADIO_INFO _RadioInfo;

        public ClassOfDevice ClassOfDevice
        {
            get { return System.Net.Bluetooth.ClassOfDevice.Parse(_RadioInfo.ClassOfDevice); }
        }

        public IntPtr Handle
        {
            // Always zero; no native radio handle is exposed.
            get { return IntPtr.Zero; }
        }

        public HCI_HARDWARE HardwareStatus
        {
            get { return Win32.BthGetHardwareStatus(); }
        }

        public int LmpSubversion
        {
            get { return _RadioInfo.Subversion; }
        }

        public BT_ADDR LocalAddress
        {
            get { return new BT_ADDR(_RadioInfo.Address); }
        }

        public BTH_MANUFACTURER Manufacturer
        {
            get { return _RadioInfo.Manufacturer; }
        }

        public BTH_RADIO_MODE Mode
        {
            get { return Win32.BthGetMode(); }
            set { Win32.BthSetMode(value); }
        }

        public string Name
        {
            get { return Win32.BthGetRadioName(); }
            set { Win32.BthSetRadioName(value); }
        }

        public BTH_MANUFACTURER SoftwareManufacturer
        {
            // only support Microsoft for Windows CE bluetooth stack.
            get { return BTH_MANUFACTURER.Microsoft; }
        }

        internal BluetoothRadio(ref BLUETOOTH_RADIO_INFO radioInfo)
        {
            _RadioInfo = radioInfo;
        }

        /// <summary>
        /// Holds at most one radio, the cached primary one.
        /// </summary>
        public static BluetoothRadio[] AllRadios
        {
            get
            {
                if (!IsSupported)
                {
                    return new BluetoothRadio[] { };
                }
                else
                {
                    return new BluetoothRadio[] { PrimaryRadio };
                }
            }
        }

        public static bool IsSupported
        {
            get
            {
                try
                {
                    // Any exception from the status call also counts as not supported.
                    return Win32.BthGetHardwareStatus() != HCI_HARDWARE.NOT_PRESENT;
                }
                catch
                {
                    return false;
                }
            }
        }

        private static BluetoothRadio _PrimaryRadio;
        public static BluetoothRadio PrimaryRadio
        {
            get
            {
                // Caches only once supported; until then this returns null and rechecks
                // IsSupported on every call.
                if (_PrimaryRadio == null && IsSupported)
                {
                    var radioInfo = Win32.BluetoothPrimaryRadio;
                    _PrimaryRadio = new BluetoothRadio(ref radioInfo);
                }

                return _PrimaryRadio;
            }
        }
    }
}
