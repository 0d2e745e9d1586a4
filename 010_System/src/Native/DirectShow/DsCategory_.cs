/*
 * Narrows a DirectShow device enumerator for one filter category so its indexers return filters
 * instead of devices. Each of the three lookups, by position, name or class ID, finds the DsDevice
 * through the base indexer and then returns that device's Filter.
 */
#region Using directives

using System.Runtime.InteropServices;

#endregion

namespace System.Native.DirectShow;

[ComVisible(false)]
public class DsCategory : DsEnumerator<DsDevice>
{
    public DsCategory(Guid category) : base(category)
    {
    }

    public new DsFilter? this[int index]
    {
        get
        {
            DsDevice? device = base[index];
            // A filter comes back only when a device was found and MPUnknown is null; in any other
            // case, for example an index with no device, the result is null.
            return device != null && MPUnknown == null
                ? device.Filter : null;
        }
    }

    public new DsFilter? this[string name]
    {
        get
        {
            DsDevice? device = base[name];
            return device != null && MPUnknown == null
                ? device.Filter : null;
        }
    }

    public new DsFilter? this[Guid clsid]
    {
        get
        {
            DsDevice? device = base[clsid];
            return device != null && MPUnknown == null
                ? device.Filter : null;
        }
    }
}
