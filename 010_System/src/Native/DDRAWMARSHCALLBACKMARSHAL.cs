/*
 * Callback signature that returns an int status and writes a reference through ppDDrawRef.
 */
using System.Native;
namespace System.Native
{
    public delegate int DDRAWMARSHCALLBACKMARSHAL(IntPtr hGdiObj, IntPtr pGdiRef, out IntPtr ppDDrawRef);
}
