/*
 * Exposes an AVDTP state-change notification by decoding its raw event bytes into a
 * BT_AVDTP_STATE_CHANGE struct the first time State or BluetoothAddress is read, then reusing that
 * struct.
 */
namespace System.Net.Bluetooth
{
    using System.Native;

    public class BluetoothAVDTPStateChangeEventArgs : BluetoothDeviceEventArgs
    {
        BT_AVDTP_STATE_CHANGE _Event;
        /// <summary>
        /// Stays false until EnsureEvent decodes, so later reads skip the conversion.
        /// </summary>
        bool _EventSet = false;

        public BT_AVDTP_STATE State
        {
            get
            {
                return Event.State;
            }
        }

        /// <summary>
        /// Every public property reads through here, so the decode happens before any value is
        /// returned.
        /// </summary>
        private BT_AVDTP_STATE_CHANGE Event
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

        internal BluetoothAVDTPStateChangeEventArgs(byte[] eventData)
            : base(eventData)
        {
        }

        private void EnsureEvent()
        {
            if ( !_EventSet )
            {
                _Event = MarshalBinary.ToStruct<BT_AVDTP_STATE_CHANGE>(EventData);
                _EventSet = true;
            }
        }
    }
}
