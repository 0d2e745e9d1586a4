/*
 * Property IDs for pin category and medium, with implicit values 0 and 1.
 */
namespace System.Native.DirectShow
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum AMPropertyPin
    {
        Category,
        Medium
    }
}
