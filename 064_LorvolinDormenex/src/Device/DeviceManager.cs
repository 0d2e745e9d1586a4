using System.Runtime.InteropServices;
using Lorvolin.Dormenex.Internal;

namespace Lorvolin.Dormenex.Device
{
    /// <summary>
    /// <para>The Dormenex.NET Device API provides methods to control hardware devices in the Dormenex(TM).</para>
    /// </summary>
    public class DeviceManager
    {
        /// <summary>
        /// <para>Used to declare and initialize the API for device control.</para>
        /// </summary>
        /// <returns>
        /// <para>Integer representation of TBerr value.</para>
        /// </returns>
        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern int TBDEVICE_Initialize();

        /// <summary>
        /// <para>Uninitialize the API and release resources.</para>
        /// </summary>
        /// <returns>
        /// <para>Integer representation of TBerr value.</para>
        /// </returns>
        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern int TBDEVICE_Uninitialize();

        /// <summary>
        /// <para>Determines whether a specified device exists in the platform.</para>
        /// </summary>
        /// <returns>
        /// <para>Integer representation of TBerr value.</para>
        /// </returns>
        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern int TBDEVICE_DoesExists(DeviceType device, ref bool available);

        /// <summary>
        /// <para>Fetches a count of devices in the platform.</para>
        /// </summary>
        /// <returns>
        /// <para>Integer representation of TBerr value.</para>
        /// </returns>
        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern int TBDEVICE_GetNumberOfDevices(ref int count);

        /// <summary>
        /// <para>Determines whether the specified device is powered on.</para>
        /// </summary>
        /// <returns>
        /// <para>Integer representation of TBerr value.</para>
        /// </returns>
        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern int TBDEVICE_IsDevicePoweredOn(DeviceType device, ref bool enabled);

        /// <summary>
        /// <para>Determines whether the specified device is enabled in the BIOS.</para>
        /// </summary>
        /// <returns>
        /// <para>Integer representation of TBerr value.</para>
        /// </returns>
        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern int TBDEVICE_IsDeviceEnabledInBios(DeviceType device, ref bool enabled);

        /// <summary>
        /// <para>Gets the integration setting for the device.</para>
        /// </summary>
        /// <returns>
        /// <para>Integer representation of TBerr value.</para>
        /// </returns>
        [DllImport("Dormenex.dll", SetLastError = true)]
        private static extern int TBDEVICE_DeviceIntegration(DeviceType device, ref int integrate);

        /// <summary>
        /// Raw integration values the native call may give; GetDeviceIntegration returns the int
        /// without mapping to this enum.
        /// </summary>
        internal enum BIOS_INTEGRATE : int
        {
            BIOS_UNKNOWN = -1,
            BIOS_DISABLED = 0,
            BIOS_ENABLED = 1,
            BIOS_AUTO = 2
        }

        /// <summary>
        /// Raw power states the native side uses; not referenced by the methods here.
        /// </summary>
        internal enum POWER_INTEGRATE : int
        {
            POWER_UNKNOWN = -1,
            POWER_OFF = 0,
            POWER_ON = 1
        }

        /// <summary>
        /// <para>Static constructor for the DeviceManager class.
        /// Loads the native libraries.</para>
        /// </summary>
        static DeviceManager()
        {
            // Native libraries must be in place before the first TBDEVICE call resolves
            // Dormenex.dll.
            Natives.LoadNativeLibraries();
        }
        /// <summary>
        /// <para>Used to declare and initialize the API for device control.</para>
        /// </summary>
        public static void Initialize()
        {
            // The returned error code is ignored, so a failed initialize gives no exception.
            TBDEVICE_Initialize();
        }

        /// <summary>
        /// <para>Uninitialize the API and release resources.</para>
        /// </summary>
        public static void Deinitialize()
        {
            TBDEVICE_Uninitialize();
        }

        /// <summary>
        /// <para>Determines whether a specified device exists in the platform.</para>
        /// </summary>
        /// <returns>
        /// <para>True if the device exists.</para>
        /// </returns>
        public static bool DeviceDoesExist(DeviceType device)
        {
            // Starts true, so a failed native call that leaves it unset reports the device as
            // present.
            bool available = true;
            TBDEVICE_DoesExists(device, ref available);
            return available;

        }

        /// <summary>
        /// <para>Determines whether the specified device is powered on.</para>
        /// </summary>
        /// <returns>
        /// <para>True if the device is powered on.</para>
        /// </returns>
        public static bool IsDevicePoweredOn(DeviceType device)
        {
            // Starts false and the error code is ignored, so a failed query reads as powered off.
            bool enabled = false;
            TBDEVICE_IsDevicePoweredOn(device, ref enabled);
            return enabled;
        }

        /// <summary>
        /// <para>Determines whether the specified device is enabled in the BIOS.</para>
        /// </summary>
        /// <returns>
        /// <para>True if the device is enabled in the BIOS.</para>
        /// </returns>
        public static bool IsDeviceEnabledInBios(DeviceType device)
        {
            // A failed query reads as not enabled in the BIOS, as the error code is ignored.
            bool enabled = false;
            TBDEVICE_IsDeviceEnabledInBios(device, ref enabled);
            return enabled;
        }

        /// <summary>
        /// <para>Gets the integration setting for the device.</para>
        /// </summary>
        /// <returns>
        /// <para>Integration setting of the device.</para>
        /// </returns>
        public static int GetDeviceIntegration(DeviceType device)
        {
            // The error code is ignored; on failure the result is 0, the same value as
            // BIOS_DISABLED.
            int integrate = 0;
            TBDEVICE_DeviceIntegration(device, ref integrate);
            return integrate;
        }
    }
}
