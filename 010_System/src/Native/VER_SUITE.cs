/*
 * Suite-mask bits for installed product suites; each member is a single bit, listed out of numeric
 * order, and the ushort base fits them all since WH_SERVER at 0x8000 is highest.
 */
namespace System.Native
{
    public enum VER_SUITE : ushort
    {
        BACKOFFICE = 0x00000004,
        BLADE = 0x00000400,
        COMPUTE_SERVER = 0x00004000,
        DATACENTER = 0x00000080,
        ENTERPRISE = 0x00000002,
        EMBEDDEDNT = 0x00000040,
        PERSONAL = 0x00000200,
        SINGLEUSERTS = 0x00000100,
        SMALLBUSINESS = 0x00000001,
        SMALLBUSINESS_RESTRICTED = 0x00000020,
        STORAGE_SERVER = 0x00002000,
        TERMINAL = 0x00000010,
        WH_SERVER = 0x00008000
    }
}
