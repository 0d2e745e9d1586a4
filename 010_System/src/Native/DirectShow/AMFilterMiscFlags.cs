/*
 * Filter kind bits; a filter may report IsRenderer, IsSource, both (3) or neither.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Runtime.InteropServices;

    [Flags()]
    [ComVisible(false)]
    public enum AMFilterMiscFlags
    {
        None = 0,
        IsRenderer = 1,
        IsSource = 2
    }
}
