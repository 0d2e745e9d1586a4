/*
 * Native callback shape: a context pointer, a notification code and two pointer-sized parameters,
 * returning an unsigned result.
 */
namespace System.Native.DeviceManagement.Headers
{
    internal delegate uint SP_FILE_CALLBACK(nint context, uint notification, nint param1, nint param2);
}
