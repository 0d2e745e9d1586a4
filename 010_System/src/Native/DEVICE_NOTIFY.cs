/*
 * WINDOW_HANDLE and SERVICE_HANDLE pick the kind of recipient; ALL_INTERFACE_CLASSES is a separate
 * bit added with OR.
 */
using System.Native;
namespace System.Native
{
    public enum DEVICE_NOTIFY : uint
    {
        WINDOW_HANDLE = 0,
        SERVICE_HANDLE = 1,
        ALL_INTERFACE_CLASSES = 4
    }
}
