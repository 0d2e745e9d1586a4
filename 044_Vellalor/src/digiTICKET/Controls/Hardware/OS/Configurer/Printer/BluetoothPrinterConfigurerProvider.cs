/*
 * Pairs the machine with a Bluetooth printer described by a decoded printer configuration, then
 * makes that printer the default and sets it to portrait. Configure runs fixed steps in order:
 * check for a matching driver, check the radio, remove remembered paired devices, delete installed
 * printers on the same driver, then discover, enable services and pair. While pairing, a registry
 * monitor on the per-user Devices key retries the default-printer setup as Windows adds the
 * printer. The per-user AcceptIncomingRequests setting is also set to zero around the pairing
 * request and restored afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Drawing.Printing;
using System.Linq;
using Microsoft.Win32;
using System.Native;
using System.Threading;

using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

using Microsoft.Win32;

using Vellalor.digiTICKET.Controls.Hardware.Configurer.Printer;
using Vellalor.digiTICKET.Controls.Hardware.OS.Wmi;
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using Vellalor.digiTICKET.Decoding.Configuration.Printer;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Configurer.Printer
{
    public class BluetoothPrinterConfigurerProvider : ExtendedItemProvider<IDecodedPrinterConfiguration, IPrinterConfigurer>
    {
        #region Methods

        /// <summary>
        /// Ignores the configuration: each call returns a new configurer and succeeds.
        /// </summary>
        protected override bool TryCreateItem(IDecodedPrinterConfiguration value, out IPrinterConfigurer result)
        {
            result = new BluetoothPrinterConfigurer();
            return true;
        }

        #endregion
    }

    internal class BluetoothPrinterConfigurer : HardwareDeviceBase, IPrinterConfigurer
    {
        #region Constants

        /// <summary>
        /// Full registry path watched while pairing; each change to it runs OnRegChanged.
        /// </summary>
        private const string DEVICES_DEV_MODES = @"HKEY_CURRENT_USER\Software\Microsoft\Windows NT\CurrentVersion\Devices";

        /// <summary>
        /// Path relative to HKEY_CURRENT_USER whose AcceptIncomingRequests value is set to zero
        /// during pairing and then restored.
        /// </summary>
        private const string INCOMING_REQUEST_SETTING = @"Software\Microsoft\BluetoothAuthenticationAgent";

        public const string NAME = "BluetoothPrinterConfigurer";

        #endregion

        #region Fields

        #endregion

        #region Properties

        protected override int MaxAllocationCount
        {
            get { return int.MaxValue; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Starts as available and enabled. RefreshDeviceState is empty, so this class never
        /// changes these states.
        /// </summary>
        public BluetoothPrinterConfigurer() : base(HardwareStates.None | HardwareStates.Available | HardwareStates.Enabled)
        {
        }

        #endregion

        #region Members: IComparable<IPrinterConfigurer>

        public int CompareTo(IPrinterConfigurer other)
        {
            return HardwareDeviceCompareHelper.DeviceIsFallbackCompareTo(this, other);
        }

        #endregion

        #region Members: IHardwareDevice

        public override void RefreshDeviceState()
        {
        }

        #endregion

        #region Members: IPrinterConfigurer

        /// <summary>
        /// Every exception inside the try block is rethrown as a ValidationException with the
        /// generic pairing message. The specific messages, such as a missing driver, survive only
        /// as the inner exception. The busy handler is disposed before that rethrow.
        /// </summary>
        public void Configure(IDecodedPrinterConfiguration value)
        {
            BluetoothDeviceInfo bluetoothDeviceInfo;

            try
            {
                using (BusyHandler.Default.CreateHandler("Configure Printer"))
                {
                    if (!IsDriverExists(value))
                    {
                        throw new ValidationException("Driver not found for " + value.ModelName);
                    }

                    ValidateBluetoothState();

                    // Removes every remembered, authenticated device, not only printers, so
                    // earlier pairings cannot conflict with the new one.
                    if (!TryRemovePairedDevices())
                    {
                        throw new ValidationException("Unable to unpair with existing paired devices");
                    }

                    // Runs before pairing, so the printer Windows adds for the new pairing is not
                    // among those deleted.
                    DeleteOtherPrintersOfSameType(value);

                    if (!TryPairandSetupDevice(value, out bluetoothDeviceInfo))
                    {
                        throw new ValidationException("Unable to pair to printer.\nVerify that the printer Bluetooth is enabled and in range.");
                    }
                }
            }
            catch (Exception exception)
            {
                throw new ValidationException("Unable to pair to printer.\nVerify that the printer Bluetooth is enabled and in range.", exception);
            }

            // Reached only when pairing succeeded, because every failure above throws.
            if ((object)bluetoothDeviceInfo != null)
            {
                MessageHandler.ShowInfo("Device successfully paired with printer " + bluetoothDeviceInfo.DeviceName, "Device Paired");
            }
        }

        /// <summary>
        /// Matches the driver name exactly, ignoring case, whereas IsDriverExists accepts a
        /// substring. A failed delete is passed to ExceptionHandler.Ignore and the loop moves on to
        /// the next printer. Each printer object is disposed.
        /// </summary>
        private void DeleteOtherPrintersOfSameType(IDecodedPrinterConfiguration printerConfiguration)
        {
            foreach (Win32_Printer printer in Win32_Printer.GetDevices())
            {
                using (printer)
                {
                    try
                    {
                        if (string.Equals(printer.DriverName, printerConfiguration.ModelName, StringComparison.OrdinalIgnoreCase))
                        {
                            printer.Delete();
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.Ignore(new InvalidOperationException(string.Format("Unable to Delete {0} Printer(s)", printerConfiguration.ModelName), ex));
                    }
                }
            }
        }

        private bool IsDriverExists(IDecodedPrinterConfiguration value)
        {
            // Case-insensitive substring test. For example, a driver named "Acme Model X Series"
            // satisfies model name "Model X".
            return Win32_PrinterDriver.GetDevices().Any(x => x.Name.Contains(value.ModelName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Runs an inquiry that lasts the given timeout and asks for up to 100 devices of every
        /// category. It returns an empty sequence instead of throwing.
        /// </summary>
        private static IEnumerable<BluetoothDeviceInfo> DiscoverDevices(TimeSpan timeout)
        {
            IEnumerable<BluetoothDeviceInfo> retval;

            try
            {
                using (BluetoothClient client = new BluetoothClient())
                {
                    client.InquiryLength = timeout;
                    // The arguments are the device limit, then whether to include authenticated,
                    // remembered and unknown devices.
                    retval = client.DiscoverDevices(100, true, true, true);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Ignore(ex); // No devices may throw an exception so ignore and resume code
                retval = Enumerable.Empty<BluetoothDeviceInfo>();
            }

            return retval;
        }

        /// <summary>
        /// Same as the overload above, except the caller chooses the categories. Because exceptions
        /// are swallowed here, callers see failures only as an empty result.
        /// </summary>
        private static IEnumerable<BluetoothDeviceInfo> DiscoverDevices(TimeSpan timeout, bool authenticated, bool remembered, bool unknown)
        {
            IEnumerable<BluetoothDeviceInfo> retval;

            try
            {
                using (BluetoothClient client = new BluetoothClient())
                {
                    client.InquiryLength = timeout;
                    retval = client.DiscoverDevices(100, authenticated, remembered, unknown);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Ignore(ex); // No devices may throw an exception so ignore and resume code
                retval = Enumerable.Empty<BluetoothDeviceInfo>();
            }

            return retval;
        }

        /// <summary>
        /// Blocks the calling thread. It sleeps one second before each attempt, and the task runs
        /// in the loop's increment step. With one minute (60000 ms), msec runs 1000, 2000 … 60000,
        /// so the task runs at most 60 times. A zero timeout never runs the task and returns false.
        /// </summary>
        private static bool RetryUntilSuccessOrTimeout(Func<bool> task, TimeSpan timeSpan)
        {
            bool success = false;

            for (int msec = 0; !success && msec < timeSpan.TotalMilliseconds; success = task())
            {
                Thread.Sleep(1000);
                msec += 1000;
            }

            return success;
        }

        /// <summary>
        /// prefixMatch is the text before the first underscore, or the whole name when there is
        /// none. For "PRN_1234" that is "PRN", so any installed printer whose name contains "PRN"
        /// matches. Every match in turn becomes the default, so the last match enumerated stays
        /// default. An empty device name matches every printer.
        /// </summary>
        private static bool SetPrinterSettings(string deviceName)
        {
            bool printerFound = false;

            string prefixMatch = deviceName.Split('_').FirstOrDefault();

            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                if (printerName.Contains(deviceName) || printerName.Contains(prefixMatch))
                {
                    Win32.SetDefaultPrinter(printerName);
                    Win32.SetOrientation(printerName, DMORIENT.PORTRAIT);
                    printerFound = true;
                }
            }

            return printerFound;
        }

        /// <summary>
        /// May block for about a minute. It logs only on success, and a timeout passes silently. It
        /// is called from registry change events and once more after pairing.
        /// </summary>
        private static void OnRegChanged(string deviceName)
        {
            if (RetryUntilSuccessOrTimeout(() => SetPrinterSettings(deviceName), TimeSpan.FromMinutes(1)))
            {
                Log.Add(string.Format("Printer: {0} has been set as default and orientation set.", deviceName), LogMessageType.Information);
            }
        }

        /// <summary>
        /// Never returns null; it throws ArgumentException instead. When the key is missing and
        /// createIfNotExist is set, it creates the key and reopens it writable whatever writable
        /// says. The message always appends \AcceptIncomingRequests to the name.
        /// </summary>
        private static RegistryKey OpenSubKey(RegistryKey key, string name, bool writable, bool createIfNotExist)
        {
            RegistryKey retval = key.OpenSubKey(name, writable);

            if ((object)retval == null && createIfNotExist)
            {
                key.CreateSubKey(name);
                retval = key.OpenSubKey(name, true);
            }

            if ((object)retval == null)
            {
                throw new ArgumentException(string.Format(@"Could not find registry key: {0}\AcceptIncomingRequests", name));
            }

            return retval;
        }

        /// <summary>
        /// Does not create the key. OpenSubKey already throws when the key is missing, so the null
        /// check below is a second guard.
        /// </summary>
        private static void RestoreUserNotification(int oldValue)
        {
            using (RegistryKey key = OpenSubKey(Registry.CurrentUser, INCOMING_REQUEST_SETTING, true, false))
            {
                if ((object)key == null)
                {
                    throw new ArgumentException(string.Format(@"Could not find registry key: {0}\AcceptIncomingRequests", INCOMING_REQUEST_SETTING));
                }

                key.SetValue("AcceptIncomingRequests", oldValue);
            }
        }

        /// <summary>
        /// Creates the key if needed. It records the old value, or 1 when the value is absent, then
        /// writes 0. The int? cast throws InvalidCastException if the stored value is not an
        /// integer.
        /// </summary>
        private static void SupressUserNotification(out int oldValue)
        {
            using (RegistryKey key = OpenSubKey(Registry.CurrentUser, INCOMING_REQUEST_SETTING, true, true))
            {
                oldValue = (int?)key.GetValue("AcceptIncomingRequests") ?? 1;
                key.SetValue("AcceptIncomingRequests", 0);
            }
        }

        /// <summary>
        /// Throws for an empty PIN, or for an address that fails to parse or parses to zero. It
        /// returns false only when no discovered device has the address. Otherwise it returns true
        /// or throws.
        /// </summary>
        private static bool TryPairandSetupDevice(IDecodedPrinterConfiguration printerConfiguration, out BluetoothDeviceInfo device)
        {
            if (string.IsNullOrEmpty(printerConfiguration.Pin))
            {
                throw new InvalidOperationException("Device pin is empty");
            }

            BT_ADDR printerAddress;

            if (!BT_ADDR.TryParse(printerConfiguration.MacAddress, out printerAddress) ||
                printerAddress.ToInt64() == 0)
            {
                throw new InvalidOperationException("Unable to parse device address");
            }

            bool paired = false;

            // Ten-second inquiry including authenticated, remembered and unknown devices.
            var discoveredDevices = DiscoverDevices(TimeSpan.FromSeconds(10));

            // Matches on the numeric value of the parsed address, so any format that parses is
            // accepted.
            if (discoveredDevices.TryGetFirst(x => x.DeviceAddress.ToInt64() == printerAddress.ToInt64(), out device))
            {
                // Set up pairing event handling.
                EventHandler<BluetoothWin32AuthenticationEventArgs> auth = (s, e) =>
                    {
                        // These two switches have no effect for known values. They throw only for
                        // an enum value outside the listed cases, which aborts the authentication
                        // callback.
                        switch (e.IoCapability)
                        {
                            case BluetoothIoCapability.DisplayOnly:
                                break;
                            case BluetoothIoCapability.DisplayYesNo:
                                break;
                            case BluetoothIoCapability.KeyboardOnly:
                                break;
                            case BluetoothIoCapability.NoInputNoOutput:
                                break;
                            case BluetoothIoCapability.Undefined:
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        switch (e.AuthenticationRequirements)
                        {
                            case BluetoothAuthenticationRequirements.MITMProtectionNotRequired:
                                break;
                            case BluetoothAuthenticationRequirements.MITMProtectionRequired:
                                break;
                            case BluetoothAuthenticationRequirements.MITMProtectionNotRequiredBonding:
                                break;
                            case BluetoothAuthenticationRequirements.MITMProtectionRequiredBonding:
                                break;
                            case BluetoothAuthenticationRequirements.MITMProtectionNotRequiredGeneralBonding:
                                break;
                            case BluetoothAuthenticationRequirements.MITMProtectionRequiredGeneralBonding:
                                break;
                            case BluetoothAuthenticationRequirements.MITMProtectionNotDefined:
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        // Numeric comparison is confirmed automatically by echoing the displayed
                        // number. Every other method is answered with the configured PIN.
                        if (e.AuthenticationMethod == BluetoothAuthenticationMethod.NumericComparison)
                        {
                            // Confirm the displayed number. If not done, pairing will fail
                            e.ResponseNumberOrPasskey = e.NumberOrPasskey;
                            e.Confirm = true;
                        }
                        else
                        {
                            e.Pin = printerConfiguration.Pin; // Set up a pairing pin. If not done, pairing will fail.
                        }
                    };

                // Services are enabled before the notification setting changes, so a throw here
                // leaves no registry value to restore.
                if (!TrySetupServices(printerConfiguration, device))
                {
                    throw new ValidationException("Unable to setup Printing Services for " + printerConfiguration.MacAddress);
                }

                // Stop Windows from displaying a message that the printer wants to authenticate
                int suppressValue;
                SupressUserNotification(out suppressValue);

                // Monitor when the new device is available for opening on COM port.
                using (RegistryMonitor portMonitor = new RegistryMonitor(DEVICES_DEV_MODES))
                {
                    // Copied into a local because a lambda cannot capture the out parameter
                    // device.
                    string deviceName = device.DeviceName;
                    // Every change event runs OnRegChanged, which can block for up to about a
                    // minute retrying.
                    portMonitor.RegChanged += (sender, e) => OnRegChanged(deviceName);

                    portMonitor.Start();

                    try
                    {
                        using (new BluetoothWin32Authentication(auth))
                        {
                            // A false result throws, but the finally block below still stops the
                            // monitor, retries the printer settings and restores the setting.
                            if (BluetoothSecurity.PairRequest(device.DeviceAddress, printerConfiguration.Pin))
                            {
                                paired = true;
                            }
                            else
                            {
                                throw new InvalidOperationException("Unable to pair to: " + device.DeviceAddress);
                            }
                        }
                    }
                    finally
                    {
                        // The finally block always runs OnRegChanged once more, even after a
                        // failed pairing. That can add about a minute of retries before the
                        // notification setting is restored.
                        portMonitor.Stop();

                        OnRegChanged(device.DeviceName);

                        // Allow Windows to show message that the printer wants to authenticate
                        RestoreUserNotification(suppressValue);
                    }
                }
            }

            return paired;
        }

        /// <summary>
        /// Returns false only if RemoveDevice throws, since DiscoverDevices swallows its own
        /// errors. The result of each RemoveDevice call is not checked.
        /// </summary>
        private static bool TryRemovePairedDevices()
        {
            bool retval = true;

            try
            {
                var remembered = DiscoverDevices(TimeSpan.FromSeconds(10), true, true, false);

                foreach (BluetoothDeviceInfo device in remembered)
                {
                    BluetoothSecurity.RemoveDevice(device.DeviceAddress);
                }
            }
            catch
            {
                retval = false;
            }

            return retval;
        }

        /// <summary>
        /// Every service name must map to a GUID. The first unknown name stops the loop and returns
        /// false, leaving earlier services enabled. An empty Services list returns true.
        /// </summary>
        private static bool TrySetupServices(IDecodedPrinterConfiguration printerConfiguration, BluetoothDeviceInfo device)
        {
            Exception exception = null;

            try
            {
                Guid serviceId;

                foreach (string service in printerConfiguration.Services)
                {
                    if (!BluetoothServiceHelper.TryGetBluetoothService(service, out serviceId))
                    {
                        throw new ValidationException(string.Format("Unable to locate Bluetooth Service: {0}", service));
                    }

                    device.SetServiceState(serviceId, true);
                }
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            return (exception == null);
        }

        /// <summary>
        /// Throws if Bluetooth is unsupported or the primary radio is powered off. Any other radio
        /// mode passes.
        /// </summary>
        private static void ValidateBluetoothState()
        {
            if (!BluetoothRadio.IsSupported)
            {
                throw new ValidationException("Bluetooth is not available on this device");
            }

            if (BluetoothRadio.PrimaryRadio.Mode == RadioMode.PowerOff)
            {
                throw new ValidationException("The Bluetooth is currently turned off on your device.  Please turn it on before continuing");
            }
        }


        #endregion
    }
}
