namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning
{
  using System;
  using Vellalor.digiTICKET.Data.DataFramework;
  using Vellalor.digiTICKET.Utilities.Attributes;

  /// <summary>
  /// Provides an attribute to compare against MotoScannerCom's setting.
  /// </summary>
  /// <!-- Community:Class -->
  /// <!-- Motorola:Class -->
  [AttributeUsage(AttributeTargets.Class, Inherited = false)]
  public class IsMotoScannerComAttribute : IsValidAttribute
  {
    /// <summary>
    /// Gets a value indicating whether this attribute is valid.
    /// </summary>
    /// <value>Returns true when valid; otherwise, false.</value>
    public override bool IsValid
    {
      get
      {
        // The provider carrying this attribute counts as valid only when a port name is
        // configured, so no scanner is offered without one.
        return !string.IsNullOrEmpty(ConfiguredPortName);
      }
    }


    /// <summary>
    /// Gets the configuration setting for the port name.
    /// </summary>
    internal static string ConfiguredPortName
    {
      get
      {
        // A missing setting gives null rather than throwing, which IsValid treats the same as an
        // empty name.
        var setting = ParameterCache.Default.Lookup("VIRTUAL", "COMPORT");
        return setting == null ? null : setting.Text;
      }
    }
  }
}
