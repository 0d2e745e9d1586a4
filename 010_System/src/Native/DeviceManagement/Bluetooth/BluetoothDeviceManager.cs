using System.Net.Bluetooth;

namespace System.Native.DeviceManagement.Bluetooth
{

  /// <summary>
  /// Wrappers over the primary Bluetooth radio.
  /// </summary>
  public static class BluetoothDeviceManager
  {
    
    /// <summary>
    /// Gets a value indicating whether the system radio is available and enabled.
    /// </summary>
    /// <value><c>true</c> if this instance is radio enabled; otherwise, <c>false</c>.</value>
    public static bool IsRadioEnabled { get { return BluetoothRadio.PrimaryRadio != null && BluetoothRadio.PrimaryRadio.Mode != RadioMode.PowerOff; } }

    /// <summary>
    /// Gets a value indicating whether bluetooth connectivity is supported.
    /// </summary>
    /// <value><c>true</c> if supported; otherwise, <c>false</c>.</value>
    public static bool IsSupported { get { return BluetoothRadio.IsSupported; } }
    
  }

}
