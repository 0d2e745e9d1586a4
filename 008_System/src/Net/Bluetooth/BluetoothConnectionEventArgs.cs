/*
 * Wraps a connection notification, decoding its stored bytes into a BT_CONNECT_EVENT on first
 * property access; LinkType, EncryptionMode and BluetoothAddress all read from that one cached
 * struct.
 */
namespace System.Net.Bluetooth
{
    using System.Native;

    public class BluetoothConnectionEventArgs : BluetoothDeviceEventArgs
    {
        BT_CONNECT_EVENT _Event;
        bool _EventSet = false;

        public byte LinkType
        {
            get
            {
                return Event.LinkType;
            }
        }

        public byte EncryptionMode
        {
            get
            {
                return Event.EncryptMode;
            }
        }

        private BT_CONNECT_EVENT Event
        {
            get
            {
                EnsureEvent();
                return _Event;
            }
        }

        public override byte[] BluetoothAddress
        {
            get { return Event.Address.ToByteArray(); }
        }

        internal BluetoothConnectionEventArgs(byte[] eventData)
            : base(eventData)
        { 
        }

        /// <summary>
        /// Decodes at most once per instance; the flag records that _Event holds decoded data,
        /// since a struct field has no null state to test.
        /// </summary>
        private void EnsureEvent()
        {
            if ( !_EventSet )
            {
                _Event = MarshalBinary.ToStruct<BT_CONNECT_EVENT>(EventData);
                _EventSet = true;
            }
        }
    }
}
