/*
 * Product-type codes stored in a byte, telling workstation, domain controller and server apart.
 */
namespace System.Native
{
    public enum VER_NT : byte
    {
        NONE = 0,
        WORKSTATION = 1,
        DOMAIN_CONTROLLER = 2,
        SERVER = 3
    }
}
