/*
 * Decodes a disconnection notification's bytes into a BT_DISCONNECT_EVENT on the first Reason read
 * and caches the result.
 */
namespace System.Net.Bluetooth
{
    using System.Native;

    /// <summary>
    /// Derives from EventArgs rather than BluetoothDeviceEventArgs, so it stores its own bytes and
    /// exposes no BluetoothAddress.
    /// </summary>
    public class BluetoothDisconnectionEventArgs : EventArgs
    {
        BT_DISCONNECT_EVENT _Event;
        bool _EventSet = false;
        byte[] _EventData;

        public BT_DISCONNECT_REASON Reason
        {
            get
            {
                return Event.Reason;
            }
        }

        private BT_DISCONNECT_EVENT Event
        {
            get
            {
                EnsureEvent();
                return _Event;
            }
        }

        internal BluetoothDisconnectionEventArgs(byte[] eventData)
        {
            _EventData = eventData;
        }

        /// <summary>
        /// Same once-only decode as the other event argument classes.
        /// </summary>
        private void EnsureEvent()
        {
            if ( !_EventSet )
            {
                _Event = MarshalBinary.ToStruct<BT_DISCONNECT_EVENT>(_EventData);
                _EventSet = true;
            }
        }
    }
}
