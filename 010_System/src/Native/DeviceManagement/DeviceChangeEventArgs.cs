using System;

namespace System.Native.DeviceManagement
{
    /// <summary>
    /// Represents a device change event.
    /// </summary>
    public class DeviceChangeEventArgs : EventArgs
    {
        /// <summary>
        /// The delegate runs only when DeviceInst is first read.
        /// </summary>
        private OnDemand<DEVINST> _DeviceInst;

        /// <summary>
        /// Gets the device inst.
        /// </summary>
        public DEVINST DeviceInst { get { return this._DeviceInst.Value; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceChangeEventArgs"/> class.
        /// </summary>
        public DeviceChangeEventArgs()
            : this(() => new DEVINST())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceChangeEventArgs"/> class.
        /// </summary>
        /// <param name="getDeviceInstDelegate">A delegate to get the device inst.</param>
        internal DeviceChangeEventArgs(Func<DEVINST> getDeviceInstDelegate)
        {
            if (getDeviceInstDelegate == null)
            {
                throw new ArgumentNullException("getDeviceInstDelegate");
            }

            this._DeviceInst = new OnDemand<DEVINST>(getDeviceInstDelegate);
        }
    }
}
