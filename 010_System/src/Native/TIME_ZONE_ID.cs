/*
 * Time zone results: -1 for invalid, then unknown, standard and daylight as 0 to 2.
 */
namespace System.Native {
  public enum TIME_ZONE_ID : int {
    Invalid = -1,
    Unknown = 0,
    Standard = 1,
    Daylight = 2
  }
}
