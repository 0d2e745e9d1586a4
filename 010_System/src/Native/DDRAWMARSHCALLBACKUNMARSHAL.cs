/*
 * Callback signature that returns an int status and writes a device context handle and a reference
 * through out parameters.
 */
using System.Native;
namespace System.Native
{
    public delegate int DDRAWMARSHCALLBACKUNMARSHAL(IntPtr pData, out IntPtr phdc, out IntPtr ppDDrawRef);
}
