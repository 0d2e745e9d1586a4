namespace Vellalor.digiTICKET.AutoUpdater
{
  /// <summary>
  /// The files the updater keeps on the installed and the downloads side.
  /// </summary>
  internal enum UpdaterFileType
  {
    UpdaterSettings,
    AutoUpdater,
    UpdatesConfiguration,
    AutoUpdaterService,
  }
}
