/*
 * Print-job status bits; a job can report several at once.
 */
namespace System.Native;

/// <summary>
/// With Flags, a value like 0x11 formats as PAUSED, PRINTING and must be tested bit by bit, not
/// with equality.
/// </summary>
[Flags]
public enum JOB_STATUS /* : int */
{
  PAUSED = 0x00000001,
  ERROR = 0x00000002,
  DELETING = 0x00000004,
  SPOOLING = 0x00000008,
  PRINTING = 0x00000010,
  OFFLINE = 0x00000020,
  PAPEROUT = 0x00000040,
  PRINTED = 0x00000080,
  DELETED = 0x00000100,
  BLOCKED_DEVQ = 0x00000200,
  USER_INTERVENTION = 0x00000400,
  RESTART = 0x00000800,
  COMPLETE = 0x00001000
}
