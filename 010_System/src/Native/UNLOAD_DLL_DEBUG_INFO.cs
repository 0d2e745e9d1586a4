/*
 * Debug-event payload holding the base address of a DLL being unloaded from the debugged process.
 */
namespace System.Native
{
    public struct UNLOAD_DLL_DEBUG_INFO
    {
        public IntPtr lpBaseOfDll;
    }
}
