namespace Vellalor.digiTICKET.AutoUpdater
{
  /// <summary>
  /// Where the running updater was started from.
  /// </summary>
  internal enum ExecutionLocation
  {
    /// <summary>The installed updater, in the application's folder.</summary>
    Install,
    /// <summary>The '_'-named copy in the downloads folder, which installs the update.</summary>
    Downloads,
  }
}
