using System.Collections.Generic;

namespace System.Net.Bluetooth.Stacks
{
    /// <summary>
    /// One Bluetooth stack: it makes the clients and lists the radios.
    /// </summary>
    public interface IBluetoothFactory
    {
        IBluetoothClient GetBluetoothClient();

        IBluetoothClient GetBluetoothClient(BluetoothEndPoint localEP);

        IBluetoothRadio GetPrimaryRadio();

        IBluetoothRadio[] GetAllRadios();
    }

    /// <summary>
    /// The stacks in use. By default the Windows socket stack (AF_BTH), the only one the desktop
    /// has; with no such stack, reading the factories throws PlatformNotSupportedException.
    /// Setting <see cref="Factory"/> puts another stack in its place (a test's stand-in).
    /// </summary>
    public static class BluetoothFactory
    {
        private static IList<IBluetoothFactory> _Factories;

        public static IList<IBluetoothFactory> Factories
        {
            get
            {
                var result = _Factories;
                if (result == null)
                {
                    if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                        throw new PlatformNotSupportedException("No Bluetooth stack on this platform.");
                    _Factories = result = new IBluetoothFactory[] { new Msft.SocketBluetoothFactory() };
                }
                return result;
            }
        }

        public static IBluetoothFactory Factory
        {
            get { return Factories[0]; }
            set { _Factories = value != null ? new[] { value } : null; }
        }
    }
}
