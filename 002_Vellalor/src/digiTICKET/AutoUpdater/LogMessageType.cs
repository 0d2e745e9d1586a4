/*
 * Log message levels, numbered from Debug 0 up to Error 2.
 */
namespace Vellalor.digiTICKET.AutoUpdater
{
  public enum LogMessageType
  {
    Debug = 0,
    Normal = 1,
    Error = 2,
  }
}
