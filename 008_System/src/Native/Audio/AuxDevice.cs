using System;
using System.Native;

#if PocketPC
namespace System.Native.Audio
#elif Smartphone
namespace System.Native.Audio
#elif WindowsCE
namespace System.Native.Audio
#else
namespace System.Native.Audio
#endif
{
    /// <summary>
    /// Audio auxiliary output device access.
    /// </summary>
#if WindowsCE
	[CLSCompliant(false)]
#endif
	
    public class AuxDevice
    {
        private AUXCAPS _AuxCaps;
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

        /// <summary>
        /// Gets the identifier of the device manufacturer.
        /// </summary>
        public ushort ManufacturerId
        {
            get
            {
                EnsureAuxCaps();
                return _AuxCaps.Mid;
            }
        }

        /// <summary>
        /// Gets a <see cref="String"/> containing the device product name.
        /// </summary>
        public string Product
        {
            get
            {
                EnsureAuxCaps();
                return _AuxCaps.Product;
            }
        }

        /// <summary>
        /// Gets the identifier of the device product.
        /// </summary>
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

        private void EnsureAuxCaps()
        {
            if (!_GotAuxCaps)
            {
                _AuxCaps = Win32.AuxGetDevCaps((UInt32)_Id);
                _GotAuxCaps = true;
            }
        }

        /// <summary>
        /// Sends a Win32 message to the device.
        /// </summary>
        /// <param name="msg">Message identifier.</param>
        /// <param name="param1">First message parameter.</param>
        /// <param name="param2">Second message parameter.</param>
        /// <returns>The value returned by the device driver.</returns>
        public uint SendMessage(uint msg, IntPtr param1, IntPtr param2)
        {
            return SendMessage(_Id, msg, param1, param2);
        }

        /// <summary>
        /// Gets the number of auxiliary output devices attached to the system.
        /// </summary>
        public static int DeviceCount
        {
            get
            {
                return Win32.AuxGetNumDevs();
            }
        }

        internal static uint SendMessage(PRODUCT_ID deviceId, uint msg, IntPtr param1, IntPtr param2)
        {
            return Win32.AuxOutMessage((UInt32)deviceId, msg, param1, param2);
        }
    }
}
