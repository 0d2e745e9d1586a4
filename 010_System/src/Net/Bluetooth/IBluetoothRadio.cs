namespace System.Net.Bluetooth
{
    /// <summary>
    /// A local Bluetooth radio, as <see cref="BluetoothRadio"/> lists them.
    /// </summary>
    public interface IBluetoothRadio
    {
        BluetoothAddress LocalAddress { get; }

        RadioMode Mode { get; }
    }

    /// <summary>
    /// Whether a radio is off, accepts connections, or also answers inquiries.
    /// </summary>
    public enum RadioMode
    {
        PowerOff,
        Connectable,
        Discoverable,
    }
}
