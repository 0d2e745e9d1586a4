/*
 * Negative mode numbers that request the current or stored display settings instead of an indexed
 * mode.
 */
namespace System.Native
{
    public enum DEVMODE_ENUM
    {
        CURRENT_SETTINGS = -1,
        REGISTRY_SETTINGS = -2
    }
}
