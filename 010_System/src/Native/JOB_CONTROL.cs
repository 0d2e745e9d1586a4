/*
 * Commands for a print job, numbered 1 through 7.
 */
namespace System.Native;

public enum JOB_CONTROL /* : int */
{
  PAUSE = 1,
  RESUME = 2,
  CANCEL = 3,
  RESTART = 4,
  DELETE = 5,
  SENT_TO_PRINTER = 6,
  LAST_PAGE_EJECTED = 7,
}
