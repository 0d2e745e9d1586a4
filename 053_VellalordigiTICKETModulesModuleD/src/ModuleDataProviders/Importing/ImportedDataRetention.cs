using System;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing
{
  /// <summary>
  /// Stored values follow declaration order, so inserting members changes what existing numbers
  /// mean.
  /// </summary>
  public enum ImportedDataRetention
  {
    /// <summary>
    /// Indicates that the imported data should be removed when the data provider closes
    /// </summary>
    RemoveOnDataProviderViewClose,

    /// <summary>
    /// Indicates that the imported data should be removed when the current session logs out
    /// </summary>
    RemoveOnLogout,

    /// <summary>
    /// Indicates that the imported data should be removed when the application is closed
    /// NOTE: Not supported at present
    /// </summary>
    [Obsolete("Not Supported", true)]
    RemoveOnApplicationExit,

    /// <summary> Indicates that the imported data should be always be retained </summary>
    Always
  }
}
