/*
 * Selects the DirectShow video input device category for the DsCategory enumerator.
 */
#region Using directives

using System.Runtime.InteropServices;

#endregion

namespace System.Native.DirectShow;

[ComVisible(false)]
public class DsVideoCaptureCategory : DsCategory
{
    public DsVideoCaptureCategory() : base(FilterCategory.VideoInputDevice)
    {
    }
}
