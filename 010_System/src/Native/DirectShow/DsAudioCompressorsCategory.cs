/*
 * Passes the audio compressor filter category to the DsCategory base and adds nothing else.
 */
namespace System.Native.DirectShow
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DsAudioCompressorsCategory : DsCategory
    {
        public DsAudioCompressorsCategory()
            : base(FilterCategory.AudioCompressorCategory)
        {
        }
    }
}
