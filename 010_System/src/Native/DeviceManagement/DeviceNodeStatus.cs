using System.Native.DeviceManagement.Headers;

namespace System.Native.DeviceManagement
{
    /// <summary>
    ///     <para>
    ///         Contains the status of a device node, which is an instance of a device
    ///         in the system's device tree. If the device has a problem, this class
    ///         includes a <see cref="Problem"/> property that indicates the error.
    ///     </para>
    /// </summary>
    public class DeviceNodeStatus
    {
        #region Auto-Properties

        /// <summary>
        ///     <para>
        ///         Gets the current status of the device node.
        ///     </para>
        /// </summary>
        public DeviceNodeState State
        {
            get;
            private set;
        }

        /// <summary>
        ///     <para>
        ///         Gets the problem, if any, that the device has.
        ///     </para>
        /// </summary>
        public Exception Problem
        {
            get;
            private set;
        }

        #endregion


        #region Construction

        /// <summary>
        ///     <para>
        ///         Creates a new instance of a <see cref="DeviceNodeStatus"/> class.
        ///     </para>
        /// </summary>
        /// <param name="status">
        ///     <para>
        ///         Specifies currect status of the device node bitmask.
        ///     </para>
        /// </param>
        /// <param name="problem">
        ///     <para>
        ///         Specifies problem this device has if any <paramref name="status"/>
        ///         contains <see cref="DN.HAS_PROBLEM"/> flag.
        ///     </para>
        /// </param>
        internal DeviceNodeStatus( DN status, CM_PROB problem )
        {
            // The DN bitmask is cast unchanged, so DeviceNodeState values must use the same bits
            // as DN.
            State = ( DeviceNodeState )status;

            // Problem stays null unless HAS_PROBLEM is set; otherwise the problem code is ignored.
            if ( ( status & DN.HAS_PROBLEM ) == DN.HAS_PROBLEM )
            {
                Problem = problem.AsException();
            }
        }

        /// <summary>
        ///     <para>
        ///         Creates a new instance of a <see cref="DeviceNodeStatus"/> class.
        ///     </para>
        /// </summary>
        /// <param name="error">
        ///     <para>
        ///         Specifies the internal exception that occurred
        ///         during retrieval of the device node status.
        ///     </para>
        /// </param>
        internal DeviceNodeStatus( Exception error )
        {
            // A null error would leave no problem to report, so it is rejected.
            if ( error == null )
            {
                // Specified 'error' parameter is null.
                throw new ArgumentNullException( "error" );
            }

            // When the status could not be read, the node is reported as needing an installer, and
            // the failure becomes the problem.
            State = DeviceNodeState.NeedsDeviceInstaller;
            Problem = error;
        }

        #endregion
    }
}
