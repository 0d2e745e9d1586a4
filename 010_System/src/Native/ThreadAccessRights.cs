/*
 * Access-mask bits for opening or using a Windows thread handle; members OR together into a single
 * mask.
 */
namespace System.Native
{
    public enum ThreadAccessRights : int
    {
        DELETE = 0x010000,
        READ_CONTROL = 0x020000,
        SYNCHRONIZE = 0x100000,
        WRITE_DAC = 0x040000,
        WRITE_OWNER = 0x080000,
        /// <summary>
        /// Same value as SYNCHRONIZE (0x100000), so the two names are aliases and ToString may
        /// report either one.
        /// </summary>
        THREAD_SYNCHRONIZE = 0x100000,
        /// <summary>
        /// 0x1FFFFF sets every bit from 0 through 20, so it includes each other member of this
        /// enum.
        /// </summary>
        THREAD_ALL_ACCESS = 0x1FFFFF,
        THREAD_DIRECT_IMPERSONATION = 0x0200,
        THREAD_GET_CONTEXT = 0x0008,
        THREAD_IMPERSONATE = 0x0100,
        THREAD_QUERY_INFORMATION = 0x0040,
        THREAD_QUERY_LIMITED_INFORMATION = 0x0800,
        THREAD_SET_CONTEXT = 0x0010,
        THREAD_SET_INFORMATION = 0x0020,
        THREAD_SET_LIMITED_INFORMATION = 0x0400,
        THREAD_SET_THREAD_TOKEN = 0x0080,
        THREAD_SUSPEND_RESUME = 0x0002,
        THREAD_TERMINATE = 0x0001
    }
}
