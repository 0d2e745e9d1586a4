/*
 * Selects the DirectShow video compressor filter category for the DsCategory enumerator.
 */
#region Using directives

using System.Runtime.InteropServices;

#endregion

namespace System.Native.DirectShow;

[ComVisible(false)]
public class DsVideoCompressorsCategory : DsCategory
{
    public DsVideoCompressorsCategory() : base(FilterCategory.VideoCompressorCategory)
    {
    }
}
