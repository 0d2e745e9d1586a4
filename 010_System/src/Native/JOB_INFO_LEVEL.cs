/*
 * Levels of print-job information, where 1, 2 and 3 pick the matching JOB_INFO structure.
 */
namespace System.Native;

public enum JOB_INFO_LEVEL : uint
{
  JOB_INFO_1 = 1,
  JOB_INFO_2 = 2,
  JOB_INFO_3 = 3,
}
