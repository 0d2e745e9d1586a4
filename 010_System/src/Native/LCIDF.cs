/*
 * Flags that pick which locale identifiers are listed; uses a block-scoped namespace.
 */
namespace System.Native
{
  [Flags]
  public enum LCIDF : uint
  {
    LCID_INSTALLED = 0x1U,
    LCID_SUPPORTED = 0x2U,
    LCID_ALTERNATE_SORTS = 0x4U,
  }
}
