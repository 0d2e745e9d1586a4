/*
 * Represents a device found through a DirectShow moniker, offering a filter opened from its device
 * path and a readable name.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace System.Native.DirectShow
{
    [ComVisible(false)]
    public class DsDevice
    : DsMoniker
    {
        /// <summary>
        /// Each read creates a new DsFilter, which the caller must dispose. Null comes back when
        /// MPUnknown is null or when the new filter is already released, and in that case the
        /// filter is disposed here first.
        /// </summary>
        public DsFilter Filter
        {
            get
            {
                DsFilter filter = null;
                if (MPUnknown != null)
                {
                    filter = new DsFilter(this.DevicePath);
                    if (filter.IsReleased)
                    {
                        filter.Dispose();
                        filter = null;
                    }
                }
                return filter;
            }
        }

        /// <summary>
        /// Creates a device from the given moniker.
        /// </summary>
        public DsDevice(IMoniker moniker)
        : base(moniker)
        {
        }

        /// <summary>
        /// Return the friendly name or devicepath
        /// </summary>
        public override string ToString()
        {
            string name = this.Name;
            if (!string.IsNullOrEmpty(name))
                return name; // Localized friendly name

            string devicePath = this.DevicePath;
            if (!string.IsNullOrEmpty(devicePath))
                return devicePath; // ProgID-like device path.

            // Falls back to the base moniker text when neither the name nor the path is set.
            return base.ToString();
        }
    }
}
