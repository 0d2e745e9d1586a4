/*
 * Options for deactivating an activation context; FORCE_EARLY_DEACTIVATION is the only nonzero
 * bit.
 */
namespace System.Native
{
    public enum DEACTIVATE_ACTCTX_FLAG
    {
        NORMAL = 0x00,
        FORCE_EARLY_DEACTIVATION = 0x01
    }
}
