/*
 * Owns a SetupAPI device information list handle and destroys it with
 * SetupDiDestroyDeviceInfoList. A reference count lets several holders share one list. Each
 * instance gets a numbered id that is written to debug output when the handle is opened and
 * closed.
 */
using Microsoft.Win32.SafeHandles;
using System.Diagnostics;
using System.Threading;
using System.Native.DeviceManagement.Headers;

namespace System.Native.DeviceManagement
{
    internal class SafeDeviceInfoSetHandle : SafeHandleMinusOneIsInvalid
    {
        #region Init
        private static volatile uint _IdCounter;

        /// <summary>
        /// Assigned by a field initialiser, so the id exists before the constructor body logs it.
        /// Ids start at 1 and are shown in hex.
        /// </summary>
        private uint _Id = GetId();

        public SafeDeviceInfoSetHandle(IntPtr handle)
            : base(true)
        {

            Debug.WriteLine("Opening: DeviceInfoSet " + _Id.ToString("x"));
            SetHandle(handle);
        }
        #endregion

        #region Overrides
        private int _References;

        /// <summary>Each AddRef makes one more Dispose needed before the list is destroyed.</summary>
        internal void AddRef()
        {
            Interlocked.Increment(ref _References);
        }

        protected override void Dispose(bool disposing)
        {
            // Explicit disposal releases the handle only once the count drops below 0. After two
            // AddRef calls the count is 2, and the third Dispose takes it to -1 and destroys the
            // list. The finalizer path, with disposing false, releases at once.
            if (!disposing || Interlocked.Decrement(ref _References) < 0)
                base.Dispose(disposing);
        }

        protected override bool ReleaseHandle()
        {
            Debug.WriteLine("Closing: DeviceInfoSet " + _Id.ToString("x"));
            return SetupAPI.SetupDiDestroyDeviceInfoList(handle);
        }
        #endregion Overrides
        
        #region Methods
        private static uint GetId()
        {
            uint result;
            // The lock makes the increment and the read a single step, so instances built at the
            // same time on different threads do not get the same id.
            lock (_SycnRoot)
            {
                _IdCounter++;
                result = _IdCounter;
            }
            return result;
        }
        #endregion Methods

        #region Fields
        private static object _SycnRoot = new object();
        #endregion Fields
    }
}
