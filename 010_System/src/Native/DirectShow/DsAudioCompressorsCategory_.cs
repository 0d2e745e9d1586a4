/*
 * Selects the DirectShow audio compressor filter category by passing its GUID to DsCategory_.
 */
#region Using directives

using System.Runtime.InteropServices;

#endregion

namespace System.Native.DirectShow;

[ComVisible(false)]
public class DsAudioCompressorsCategory_ : DsCategory_
{
    public DsAudioCompressorsCategory_() : base(FilterCategory.AudioCompressorCategory)
    {
    }
}
