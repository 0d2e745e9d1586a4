/*
 * Power states numbered 0 to 7 as unsigned values, running from Unspecified to Maximum.
 */
namespace System.Native {
  internal enum SYSTEM_POWER_STATE : uint {
    Unspecified = 0,
    Working = 1,
    Sleeping1 = 2,
    Sleeping2 = 3,
    Sleeping3 = 4,
    Hibernate = 5,
    Shutdown = 6,
    Maximum = 7
  }
}
