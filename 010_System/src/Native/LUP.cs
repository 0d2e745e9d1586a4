/*
 * Lookup control flags, declared internal with no access modifier.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

[Flags] enum LUP : uint
{
  /// <summary>
  /// NONE is zero and combines with any other bit without changing it.
  /// </summary>
  NONE              = 0x0000,
  DEEP              = 0x0001,
  CONTAINERS        = 0x0002,
  NOCONTAINERS      = 0x0004,
  NEAREST           = 0x0008,
  RETURN_NAME       = 0x0010,
  RETURN_TYPE       = 0x0020,
  RETURN_VERSION    = 0x0040,
  RETURN_COMMENT    = 0x0080,
  RETURN_ADDR       = 0x0100,
  RETURN_BLOB       = 0x0200,
  RETURN_ALIASES    = 0x0400,
  RETURN_QUERY_STRING = 0x0800,
  /// <summary>
  /// 0x0FF0 is the OR of every RETURN_ bit from RETURN_NAME (0x10) through RETURN_QUERY_STRING
  /// (0x800).
  /// </summary>
  RETURN_ALL        = 0x0FF0,
  FLUSHPREVIOUS     = 0x2000,
  /// <summary>
  /// FLUSHCACHE (0x1000) is listed after FLUSHPREVIOUS (0x2000), but each is its own separate bit.
  /// </summary>
  FLUSHCACHE        = 0x1000,
  RES_SERVICE       = 0x8000,
}
