/*
 * Base for device event arguments that keep the raw notification bytes; subclasses decode them
 * lazily and take the device address from the decoded struct.
 */
namespace System.Net.Bluetooth
{
    using System;

    /// <summary>
    /// Provides event arguments for Bluetooth device events.
    /// </summary>
   public abstract class BluetoothDeviceEventArgs : EventArgs
   {
        public abstract byte[] BluetoothAddress { get; }
        private byte[] _EventData;
        /// <summary>
        /// Holds the bytes exactly as passed to the constructor.
        /// </summary>
        protected byte[] EventData
        {
            get { return _EventData; }
            set { _EventData = value; }
        }

        internal BluetoothDeviceEventArgs(byte[] eventData)
        {
            EventData = eventData;
        }
   }
}
