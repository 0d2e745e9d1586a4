/*
 * Names DirectShow success codes as int values, so a PreserveSig method's returned int can be
 * compared with a member directly.
 */
namespace System.Native.DirectShow
{
    /// <summary>
    /// Success codes for COM methods,
    /// see http://msdn.microsoft.com/en-us/library/cc390994.aspx4
    /// </summary>
    internal enum VFW_S : int
    {
        /// <summary>
        /// Each value is positive, so the usual HRESULT sign test treats it as success; only
        /// comparison with a member tells these apart.
        /// </summary>
        NO_MORE_ITEMS = 262403,
        DUPLICATE_NAME = 262701,
        STATE_INTERMEDIATE = 262711,
        PARTIAL_RENDER = 262722,
        SOME_DATA_IGNORED = 262725,
        CONNECTIONS_DEFERRED = 262726,
        RESOURCE_NOT_NEEDED = 262736,
        MEDIA_TYPE_IGNORED = 262740,
        VIDEO_NOT_RENDERED = 262743,
        AUDIO_NOT_RENDERED = 262744,
        RPZA = 262746,
        ESTIMATED = 262752,
        RESERVED = 262755,
        STREAM_OFF = 262759,
        CANT_CUE = 262760,
        NO_STOP_TIME = 262768,
        NOPREVIEWPIN = 262782,
        DVD_NON_ONE_SEQUENTIAL = 262784,
        DVD_NOT_ACCURATE = 262797,
        /// <summary>
        /// Its value is one less than the member above it, so the list is not in value order.
        /// </summary>
        DVD_CHANNEL_CONTENTS_NOT_AVAILABLE = 262796
    };
}
