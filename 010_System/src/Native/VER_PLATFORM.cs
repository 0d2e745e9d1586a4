/*
 * Platform identifier codes 0 to 2, distinguishing Win32s, Windows 9x-style and NT-based systems.
 */
namespace System.Native
{
    public enum VER_PLATFORM : int
    {
        WIN32s = 0,
        WIN32_WINDOWS = 1,
        WIN32_NT = 2,
    }
}
