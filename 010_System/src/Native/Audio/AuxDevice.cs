/*
 * Wraps one auxiliary audio device, identified by the id given at construction. The capability
 * properties share one AUXCAPS snapshot, which EnsureAuxCaps fetches on first access and reuses
 * afterwards. The volume properties and SendMessage go to the device on every call. Left and right
 * volume share one 32-bit value: the low word is left and the high word is right.
 */
namespace System.Native.Audio
{
    public class AuxDevice
    {
        private AUXCAPS _AuxCaps;

        /// <summary>
        /// AUXCAPS is a struct, so this flag, not a null check, tells whether _AuxCaps holds
        /// fetched data.
        /// </summary>
        private bool _GotAuxCaps;

        private readonly PRODUCT_ID _Id;

        internal MMVERSION DriverVersion
        {
            get
            {
                EnsureAuxCaps();

                return _AuxCaps.DriverVersion;
            }
        }

        public ushort ManufacturerId
        {
            get
            {
                EnsureAuxCaps();

                return _AuxCaps.Mid;
            }
        }

        public string Product
        {
            get
            {
                EnsureAuxCaps();

                return _AuxCaps.Product;
            }
        }

        public ushort ProductId
        {
            get
            {
                EnsureAuxCaps();

                return _AuxCaps.Pid;
            }
        }

        internal AUXCAPS_SUPPORT Support
        {
            get
            {
                EnsureAuxCaps();

                return _AuxCaps.Support;
            }
        }

        internal AUXCAPS_TECH Technology
        {
            get
            {
                EnsureAuxCaps();

                return _AuxCaps.Technology;
            }
        }

        internal AuxDevice(PRODUCT_ID id)
        {
            _Id = id;
        }

        /// <summary>
        /// If AuxGetDevCaps throws, the flag stays false and the next property access tries the
        /// fetch again.
        /// </summary>
        private void EnsureAuxCaps()
        {
            if (!_GotAuxCaps)
            {
                _AuxCaps = Win32.AuxGetDevCaps((uint)_Id);

                _GotAuxCaps = true;
            }
        }

        /// <summary>
        /// Forwards to the static overload with this device's id.
        /// </summary>
        public uint SendMessage(uint msg, IntPtr param1, IntPtr param2)
        {
            return SendMessage(_Id, msg, param1, param2);
        }

        #region Static Members

        /// <summary>
        /// Queried on every access and not cached.
        /// </summary>
        public static int DeviceCount => Win32.AuxGetNumDevs();

        internal static uint SendMessage(PRODUCT_ID deviceId, uint msg, IntPtr param1, IntPtr param2)
        {
            // Messages are sent through the auxiliary output message call using the aux device id.
            return Win32.AuxOutMessage((uint)deviceId, msg, param1, param2);
        }

        public ushort VolumeLeft
        {
            // For a combined value of 0xC0004000, LOWORD gives a left volume of 0x4000.
            get { return Win32.LOWORD(Win32.AuxGetVolume((uint)_Id)); }

            // Reads the current combined value and keeps its high word, so only the left channel
            // changes.
            set { Win32.AuxSetVolume((uint)_Id, Win32.MAKEDWORD(value, Win32.HIWORD(Win32.AuxGetVolume((uint)_Id)))); }
        }

        public ushort VolumeRight
        {
            get { return Win32.HIWORD(Win32.AuxGetVolume((uint)_Id)); }
            // Mirrors the left setter: it keeps the current low word so the left channel is
            // unchanged.
            set { Win32.AuxSetVolume((uint)_Id, Win32.MAKEDWORD(Win32.LOWORD(Win32.AuxGetVolume((uint)_Id)), value)); }
        }

        #endregion
    }
}
