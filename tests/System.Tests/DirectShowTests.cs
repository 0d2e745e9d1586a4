/*
 * Checks AM_MEDIA_TYPE.Update on a video format block: a 320 by 240 top-down header at 32 bits is
 * resized to 640 by 480 at 24 bits, and a zero bit count is refused.
 */
using System.Drawing;
using System.Native;
using System.Native.DirectShow;
using System.Runtime.InteropServices;
using Xunit;

namespace System.Tests
{
    public class MediaTypeTests
    {
        [Fact]
        public void UpdateResizesTheVideoFormatKeepingTopDownRows()
        {
            var mt = new AM_MEDIA_TYPE(MediaType.Video, Guid.Empty) { formattype = FormatType.VideoInfo };
            // The format block is allocated at the header's marshalled size so the header can be
            // copied into it.
            mt.AllocFormat(Marshal.SizeOf(typeof(VIDEOINFOHEADER)));
            var vih = new VIDEOINFOHEADER();
            vih.bmiHeader.biWidth = 320;
            // A negative height marks rows stored top-down.
            vih.bmiHeader.biHeight = -240;
            vih.bmiHeader.biBitCount = 32;
            Marshal.StructureToPtr(vih, mt.pbFormat, false);
            try
            {
                Assert.True(mt.Update(new Size(640, 480), 24));
                Assert.True(mt.TryGetFormat(out vih));
                Assert.Equal(640, vih.bmiHeader.biWidth);
                // The new height keeps the negative sign, so 480 becomes -480.
                Assert.Equal(-480, vih.bmiHeader.biHeight);
                Assert.Equal(24, vih.bmiHeader.biBitCount);
                // A bit count of 0 makes Update return false.
                Assert.False(mt.Update(new Size(640, 480), 0));
            }
            finally
            {
                // Frees the format block allocated above even when an assert fails.
                mt.Free();
            }
        }
    }
}
