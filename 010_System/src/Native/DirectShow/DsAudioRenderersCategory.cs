/*
 * Passes the audio renderer filter category to the DsCategory base and adds nothing else.
 */
namespace System.Native.DirectShow
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DsAudioRenderersCategory : DsCategory
    {
        public DsAudioRenderersCategory()
            : base( FilterCategory.AudioRendererCategory )
        {
        }
    }
}
