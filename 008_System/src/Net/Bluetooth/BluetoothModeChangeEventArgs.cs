/*
 * Decodes a mode-change notification into a BT_MODE_CHANGE_EVENT on first access to Mode, Interval
 * or BluetoothAddress, and serves all three from that cached struct.
 */
namespace System.Net.Bluetooth
{
    using System.Native;

    public class BluetoothModeChangeEventArgs : BluetoothDeviceEventArgs
    {
        BT_MODE_CHANGE_EVENT _Event;
        bool _EventSet = false;

        public BTH_MODE Mode
        {
            get
            {
                return Event.Mode;
            }
        }

        /// <summary>
        /// Returned as the raw 16-bit value from the struct; no unit conversion is applied here.
        /// </summary>
        public UInt16 Interval
        {
            get
            {
                return Event.Interval;
            }
        }

        private BT_MODE_CHANGE_EVENT Event
        {
            get
            {
                EnsureEvent();
                return _Event;
            }
        }

        public override byte[] BluetoothAddress
        {
            get
            {
                return Event.Address.ToByteArray();
            }
        }

        internal BluetoothModeChangeEventArgs(byte[] eventData)
            : base(eventData)
        {
        }

        /// <summary>
        /// Guarded by _EventSet so the stored bytes are converted once per instance.
        /// </summary>
        private void EnsureEvent()
        {
            if ( !_EventSet )
            {
                _Event = MarshalBinary.ToStruct<BT_MODE_CHANGE_EVENT>(EventData);
                _EventSet = true;
            }
        }
    }
}
