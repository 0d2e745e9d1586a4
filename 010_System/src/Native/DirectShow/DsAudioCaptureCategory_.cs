/*
 * Selects the DirectShow audio input device category for the DsCategory enumerator.
 */
#region Using directives

using System.Runtime.InteropServices;

#endregion

namespace System.Native.DirectShow;

[ComVisible(false)]
public class DsAudioCaptureCategory : DsCategory
{
    public DsAudioCaptureCategory() : base(FilterCategory.AudioInputDevice)
    {
    }
}
