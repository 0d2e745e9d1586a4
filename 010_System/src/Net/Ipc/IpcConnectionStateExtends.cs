/*
 * Holds a ten-second default timeout for waiting on connection states.
 */
namespace System.Net.Ipc
{
    public static class IpcConnectionStateExtends
    {
        static readonly TimeSpan _DefaultWaitForStateTimeout = TimeSpan.FromSeconds(10);
    }
}
