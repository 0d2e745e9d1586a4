namespace Vellalor.digiTICKET.AutoUpdater.Utils
{
  /// <summary>
  /// Receives the progress of a transfer, in bytes.
  /// </summary>
  public interface IProgressTracking
  {
    long TotalSize { get; set; }

    long CurrentPosition { get; set; }
  }
}
