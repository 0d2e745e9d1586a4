namespace System.Native.DeviceManagement
{
    /// <summary>
    /// Provides data for the <see cref="DeviceManager.DeviceArrival"/> and <see cref="DeviceManager.DeviceRemoval"/> event.
    /// </summary>
    public class DeviceChangeEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// Handed to OnDemand; the constructor itself never calls the delegate, so the value is
        /// obtained when DeviceInst is read.
        /// </summary>
        private OnDemand<UInt32> _DeviceInst;

        #endregion

        #region Properties

        /// <summary>
        /// The handle to the device instance.
        /// </summary>
        public UInt32 DeviceInst {
            get { return _DeviceInst.Value; }
        }

        #endregion

        #region Constructors

        internal DeviceChangeEventArgs(Func<UInt32> getDeviceInstDelegate) {

            // Rejecting null here makes a missing delegate fail when the args are built, not later
            // when a handler reads DeviceInst.
            if (getDeviceInstDelegate == null) {
                throw new ArgumentNullException("getDeviceInstDelegate");
            }

            _DeviceInst = new OnDemand<UInt32>(getDeviceInstDelegate);
        }

        #endregion
    }

    /// <summary>
    /// Provides data for the <see cref="DeviceManager.DeviceArrival"/> and <see cref="DeviceManager.DeviceRemoval"/> events that support cancellation.
    /// </summary>
    public class CancelDeviceChangeEventArgs : ComponentModel.CancelEventArgs
    {
        #region Fields

        private OnDemand<UInt32> _DeviceInst;

        #endregion

        #region Properties

        /// <summary>
        /// The handle to the device instance.
        /// </summary>
        public UInt32 DeviceInst
        {
            get { return _DeviceInst.Value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// cancel is the initial Cancel value that handlers see.
        /// </summary>
        public CancelDeviceChangeEventArgs(Func<UInt32> getDeviceInstDelegate, Boolean cancel)
            : base(cancel)
        {
            if (getDeviceInstDelegate == null)
            {
                throw new ArgumentNullException("getDeviceInstDelegate");
            }

            _DeviceInst = new OnDemand<UInt32>(getDeviceInstDelegate);
        }

        #endregion
    }
}
