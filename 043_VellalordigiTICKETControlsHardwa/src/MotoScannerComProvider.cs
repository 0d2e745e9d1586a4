namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning
{
  using System.Collections.Generic;
  using Vellalor.digiTICKET.Controls.Hardware.Providers;
  using Vellalor.digiTICKET.Controls.Hardware.Scanning;
  using Vellalor.digiTICKET.Utilities.Attributes;

  /// <summary>
  /// Provides a scanner device provider for use with the COM-port connected Motorola scanner device.
  /// </summary>
  /// <!-- Community:Class -->
  /// <!-- Motorola:Class -->
  [IsMotoScannerComAttribute]
  public class MotoScannerComProvider : HardwareDeviceProvider<IScanner>
  {
    /// <summary>
    /// Tries to create a COM-port connected Motorola scanner device.
    /// </summary>
    /// <param name="result">The created device, null if not found.</param>
    /// <returns>True if the device was created, false otherwise.</returns>
    protected override bool TryCreateDevices(out IEnumerable<IScanner> result)
    {
      // The port name is read again here, so it can differ from the value checked by the attribute
      // if the setting changes in between.
      result = new IScanner[]
      {
        new MotoScannerCom(IsMotoScannerComAttribute.ConfiguredPortName), 
      };

      // This always reports success; whether the provider is used at all rests on its
      // IsMotoScannerCom attribute.
      return true;
    }
  }
}
