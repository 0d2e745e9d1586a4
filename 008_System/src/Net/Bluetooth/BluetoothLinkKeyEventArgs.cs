/*
 * Exposes a link-key notification: LinkKey, KeyType and BluetoothAddress all come from one
 * BT_LINK_KEY_EVENT decoded from the stored bytes on first access and cached afterwards.
 */
namespace System.Net.Bluetooth
{
    using System.Native;

    public class BluetoothLinkKeyEventArgs : BluetoothDeviceEventArgs
    {
        BT_LINK_KEY_EVENT _Event;
        bool _EventSet = false;

        /// <summary>
        /// Returns the array field of the cached struct directly, rather than going through
        /// ToByteArray as BluetoothAddress does.
        /// </summary>
        public byte[] LinkKey
        {
            get
            {
                return Event.LinkKey;
            }
        }

        public byte KeyType
        {
            get
            {
                return Event.KeyType;
            }
        }

        private BT_LINK_KEY_EVENT Event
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

        internal BluetoothLinkKeyEventArgs(byte[] eventData)
            : base(eventData)
        {
        }

        /// <summary>
        /// Runs the conversion once; later calls find _EventSet true.
        /// </summary>
        private void EnsureEvent()
        {
            if ( !_EventSet )
            {
                _Event = MarshalBinary.ToStruct<BT_LINK_KEY_EVENT>(EventData);
                _EventSet = true;
            }
        }
    }
}
