/*
 * Carries a role-switch notification; Role and BluetoothAddress both read from a
 * BT_ROLE_SWITCH_EVENT decoded from the stored bytes the first time either is accessed.
 */
namespace System.Net.Bluetooth
{
    using System.Native;

    public class BluetoothRoleSwitchEventArgs : BluetoothDeviceEventArgs
    {
        BT_ROLE_SWITCH_EVENT _Event;
        bool _EventSet = false;

        /// <summary>
        /// Raw uint from the decoded struct, passed through without mapping to an enum.
        /// </summary>
        public uint Role
        {
            get
            {
                return Event.Role;
            }
        }

        private BT_ROLE_SWITCH_EVENT Event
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

        internal BluetoothRoleSwitchEventArgs(byte[] eventData)
            : base(eventData)
        {
        }

        /// <summary>
        /// Sets _EventSet after decoding so every later read reuses _Event.
        /// </summary>
        private void EnsureEvent()
        {
            if ( !_EventSet )
            {
                _Event = MarshalBinary.ToStruct<BT_ROLE_SWITCH_EVENT>(EventData);
                _EventSet = true;
            }
        }
    }
}
