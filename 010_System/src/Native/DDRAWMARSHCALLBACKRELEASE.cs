/*
 * Callback signature that takes one native reference and returns an int status.
 */
using System.Native;
namespace System.Native
{
    public delegate int DDRAWMARSHCALLBACKRELEASE(IntPtr pDDrawRef);
}
