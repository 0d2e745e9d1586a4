/*
 * Render options with a single bit for rendering only to renderers already present.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [Flags()]
    public enum AMRenderExFlags
    {
        None = 0,
        RenderToExistingRenderers = 0x00000001,
    }
}
