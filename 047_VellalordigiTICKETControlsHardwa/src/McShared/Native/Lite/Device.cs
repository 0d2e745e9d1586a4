/*
 * Holds a fixed record of one device: its name, friendly name, type and port, set once by the
 * internal constructor and readable from outside.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
    internal class Device
    {

        public string DeviceName
        {
            get;
            private set;
        }

        public DEVICETYPES DeviceType
        {
            get;
            private set;
        }

        public string FriendlyName
        {
            get;
            private set;
        }

        public string PortName
        {
            get;
            private set;
        }

        /// <summary>
        /// The setters are private, so these four values are set only here; arguments are stored
        /// unchanged, nulls included.
        /// </summary>
        internal Device(string deviceName, string friendlyName, DEVICETYPES deviceType, string portName)
        {
            DeviceType = deviceType;

            DeviceName = deviceName;
            FriendlyName = friendlyName;
            PortName = portName;
        }
    } //End of Device
} //End of namespace Zebra.McShared.Native.Lite
