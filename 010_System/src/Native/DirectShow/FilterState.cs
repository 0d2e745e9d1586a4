/*
 * Filter states; Stopped, Paused and Running take the implicit values 0 to 2, and NotOpened is 3.
 */
namespace System.Native.DirectShow
{
    using System.Runtime.InteropServices;
    
    [ComVisible(false)]
    public enum FilterState
    {
        Stopped,
        Paused,
        Running,
        NotOpened = 3
    }
}
