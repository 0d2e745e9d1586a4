/*
 * Reports a PAN connection-count notification by decoding the stored bytes into a
 * BT_PAN_NUM_CONNECTIONS once, on the first NumConnections read.
 */
namespace System.Net.Bluetooth
{
    using System;
    using System.Native;

    /// <summary>
    /// Like the disconnection arguments, it derives from EventArgs and keeps its own byte array, so
    /// no device address is offered.
    /// </summary>
    public class BluetoothPANNumConnectionsEventArgs : EventArgs
    {
        BT_PAN_NUM_CONNECTIONS _Event;
        bool _EventSet = false;
        byte[] _EventData;

        public uint NumConnections
        {
            get
            {
                return Event.NumConnections;
            }
        }

        private BT_PAN_NUM_CONNECTIONS Event
        {
            get
            {
                EnsureEvent();
                return _Event;
            }
        }

        internal BluetoothPANNumConnectionsEventArgs(byte[] eventData)
        {
            _EventData = eventData;
        }

        private void EnsureEvent()
        {
            if ( !_EventSet )
            {
                _Event = MarshalBinary.ToStruct<BT_PAN_NUM_CONNECTIONS>(_EventData);
                _EventSet = true;
            }
        }
    }
}
