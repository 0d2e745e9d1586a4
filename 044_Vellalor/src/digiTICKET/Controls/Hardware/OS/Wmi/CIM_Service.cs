/*
 * Adds the CIM service properties to the managed-element base, each read by name from the wrapped
 * WMI object. String properties fall back to an empty string, and Started falls back to false,
 * when the value is missing or null. Any read after disposal throws ObjectDisposedException.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.OS.Wmi
{
    using System;
    using System.Management;

    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <summary>
    /// http://msdn.microsoft.com/en-us/library/windows/desktop/hh968170(v=vs.85).aspx
    /// </summary>
    internal abstract class CIM_Service : CIM_LogicalElement
    {
        public string CreationClassName
        {
            get { return GetPropertyOrDefault(this.ManagementObject, "CreationClassName", String.Empty); }
        }

        public bool Started
        {
            // A null or unreadable Started value reads as false, so it cannot be told apart from a
            // stopped service.
            get { return GetPropertyOrDefault(this.ManagementObject, "Started", false); }
        }

        public string StartMode
        {
            get { return GetPropertyOrDefault(this.ManagementObject, "StartMode", String.Empty); }
        }

        /// <remarks>
        /// The CreationClassName property value of the hosting CIM_System system
        /// </remarks>
        public string SystemCreationClassName
        {
            get { return GetPropertyOrDefault(this.ManagementObject, "SystemCreationClassName", String.Empty); }
        }

        /// <remarks>
        /// The Name property value of the hosting CIM_System system
        /// </remarks>
        public string SystemName
        {
            get { return GetPropertyOrDefault(this.ManagementObject, "SystemName", String.Empty); }
        }

        protected CIM_Service([NotNull] ManagementObject managementObject)
            : base(managementObject) { }
    }
}
