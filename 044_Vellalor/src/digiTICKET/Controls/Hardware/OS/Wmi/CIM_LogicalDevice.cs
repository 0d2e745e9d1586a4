/*
 * Abstract base for WMI logical-device wrappers, adding typed read-only accessors for the standard
 * CIM_LogicalDevice properties on top of CIM_LogicalElement. Each getter asks GetPropertyOrDefault
 * for the named property of the wrapped ManagementObject on every access, and nothing is cached.
 * Each getter supplies its own fallback: zero, false, an empty string or an empty array.
 */
using System.Management;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Wmi
{
    internal abstract class CIM_LogicalDevice : CIM_LogicalElement
    {
        #region Properties

        public ushort Availability
        {
            get { return GetPropertyOrDefault<ushort>(ManagementObject, "Availability", 0); }
        }

        public uint ConfigManagerErrorCode
        {
            // 0 is also the code for a device reported as working, so the fallback cannot be told
            // apart from a real reading.
            get { return GetPropertyOrDefault<uint>(ManagementObject, "ConfigManagerErrorCode", 0u); }
        }

        public bool ConfigManagerUserConfig
        {
            get { return GetPropertyOrDefault<bool>(ManagementObject, "ConfigManagerUserConfig", false); }
        }

        public string CreationClassName
        {
            get { return GetPropertyOrDefault<string>(ManagementObject, "CreationClassName", string.Empty); }
        }

        public string DeviceID
        {
            // The empty-string fallback cannot be told apart from an empty value actually
            // reported.
            get { return GetPropertyOrDefault<string>(ManagementObject, "DeviceID", string.Empty); }
        }

        public bool ErrorCleared
        {
            get { return GetPropertyOrDefault<bool>(ManagementObject, "ErrorCleared", false); }
        }

        public string ErrorDescription
        {
            get { return GetPropertyOrDefault<string>(ManagementObject, "ErrorDescription", string.Empty); }
        }

        public uint LastErrorCode
        {
            get { return GetPropertyOrDefault<uint>(ManagementObject, "LastErrorCode", 0u); }
        }

        public string PNPDeviceID
        {
            get { return GetPropertyOrDefault<string>(ManagementObject, "PNPDeviceID", string.Empty); }
        }

        public ushort[] PowerManagementCapabilities
        {
            // A new empty array is created for the fallback on each access.
            get { return GetPropertyOrDefault<ushort[]>(ManagementObject, "PowerManagementCapabilities", new ushort[0]); }
        }

        public bool PowerManagementSupported
        {
            get { return GetPropertyOrDefault<bool>(ManagementObject, "PowerManagementSupported", false); }
        }

        public ushort StatusInfo
        {
            get { return GetPropertyOrDefault<ushort>(ManagementObject, "StatusInfo", 0); }
        }

        public string SystemCreationClassName
        {
            get { return GetPropertyOrDefault<string>(ManagementObject, "SystemCreationClassName", string.Empty); }
        }

        public string SystemName
        {
            get { return GetPropertyOrDefault<string>(ManagementObject, "SystemName", string.Empty); }
        }

        #endregion Properties

        /// <summary>
        /// Passes the object to CIM_LogicalElement, which supplies the ManagementObject that every
        /// getter reads.
        /// </summary>
        protected CIM_LogicalDevice([NotNull] ManagementObject managementObject)
            : base(managementObject)
        {
        }
    }
}
