namespace Vellalor.digiTICKET.AutoUpdater
{
  /// <summary>
  /// How ExceptionHandler reports an error: Ignore only logs it; the others show it too.
  /// </summary>
  public enum ErrorImportance
  {
    Ignore,
    Normal,
    Critical,
    Fatal,
  }
}
