/*
 * Selects the DirectShow audio renderer filter category by passing its GUID to DsCategory_.
 */
#region Using directives

using System.Runtime.InteropServices;

#endregion

namespace System.Native.DirectShow;

[ComVisible(false)]
public class DsAudioRenderersCategory_ : DsCategory_
{
    public DsAudioRenderersCategory_() : base(FilterCategory.AudioRendererCategory)
    {
    }
}
