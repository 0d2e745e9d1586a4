/*
 * Copy-protection setting whose only non-zero value is RestrictDuplication.
 */
namespace System.Native.DirectShow
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum AMCopyProtect
    {
        None = 0,
        RestrictDuplication = 0x00000001
    }
}
