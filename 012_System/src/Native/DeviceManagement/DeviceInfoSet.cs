/*
 * Wraps a native device information set, created from a filter, as a lazily filled read-only list
 * whose items are built on request by index. The public constructor gets the handle through
 * DeviceManager.TryCreateDeviceInformationSet and throws Win32Exception if that fails. Item
 * lookups pass the filter, the handle and the index to DeviceInfoElementProvider. Disposing closes
 * the handle before the base list is disposed.
 */
namespace System.Native.DeviceManagement
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Fixes the element type to DeviceInfoElement and keeps the same filter-based construction.
    /// </summary>
    internal class DeviceInfoSet : DeviceInfoSet<DeviceInfoElement>
    {
        #region Constructors

        public DeviceInfoSet(DeviceInfoSetFilter filter)
            : base(filter)
        {
        }

        #endregion
    }

    internal class DeviceInfoSet<TDeviceInfo> : LazyWeakDisposableReadOnlyList<TDeviceInfo> where TDeviceInfo : DeviceInfoElement
    {
        #region Fields

        private SafeHandle _Handle;
        private DeviceInfoSetFilter _Filter;

        #endregion

        #region Properties

        internal SafeHandle Handle
        {
            get
            {
                EnsureNotDisposed();
                return _Handle;
            }
        }

        internal DeviceInfoSetFilter Filter
        {
            get
            {
                EnsureNotDisposed();
                return _Filter;
            }
        }

        #endregion

        #region Constructors

        public DeviceInfoSet(DeviceInfoSetFilter filter)
            : this(CreateDeviceInformationSet(filter), filter)
        {
        }

        private DeviceInfoSet(SafeHandle handle, DeviceInfoSetFilter filter)
        {
            _Handle = handle;
            _Filter = filter;
        }

        #endregion

        #region WeakDisposableLazyList

        protected override Boolean TryGetItemAt(Int32 index, out TDeviceInfo result)
        {
            // Reads through the Filter and Handle properties, which call EnsureNotDisposed first;
            // the list index is passed on as an unsigned member index.
            return DeviceInfoElementProvider.TryCreateDeviceInfoElement<TDeviceInfo>(Filter, Handle, (UInt32)index, out result);
        }

        protected override void Dispose(Boolean disposing) {

            // The handle is disposed only while it is still open, and the base cleanup runs
            // afterwards.
            if (!Handle.IsClosed) {

                Handle.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        internal static SafeHandle CreateDeviceInformationSet(DeviceInfoSetFilter filter)
        {
            SafeHandle result;

            if (!DeviceManager.TryCreateDeviceInformationSet(filter, out result))
            {
                // The parameterless Win32Exception takes the last Win32 error code, so it has to
                // be thrown straight after the failed call.
                throw new Win32Exception();

            }

            return result;
        }

        #endregion
    }
}
