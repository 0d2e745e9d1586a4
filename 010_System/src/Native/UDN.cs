/*
 * Notification code sent by up-down controls; negative, as Win32 notification codes are.
 */
namespace System.Native
{
    public enum UDN : int
    {
        DELTAPOS = -722
    }
}
