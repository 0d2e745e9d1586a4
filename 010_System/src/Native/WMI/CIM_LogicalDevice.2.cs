#region Using Directitves

using System.Management;
using System.Runtime.InteropServices;

#endregion

namespace System.Native.WMI
{
    /// <summary>
    /// Typed accessors over a WMI object. Each getter calls GetValue with the property name on
    /// every access, and the name must match the WMI property.
    /// </summary>
    [Abstract]
    [AMENDMENT]
    [Guid("8502C521-5FBB-11D2-AAC1-006008C78BC7")]
    internal class CIM_LogicalDevice : CIM_LogicalElement
    {
        /// <summary>
        /// Additional availability(ies) of the LogicalDevice.
        /// </summary>
        public ushort[] additionalAvailability
        {
            get
            {
                return ManagementObject.GetValue<ushort[]>("additionalAvailability");
            }
        }

        /// <summary>
        /// Availability and status of the device.
        /// </summary>
        public ushort Availability
        {
            get
            {
                return ManagementObject.GetValue<ushort>("Availability");
            }
        }

        /// <summary>
        /// Description of any error state or alternate availability for the device.
        /// </summary>
        public string[] ErrorDescription
        {
            get
            {
                return ManagementObject.GetValue<string[]>("ErrorDescription");
            }
        }

        /// <summary>
        /// Indicates the method for attempting to cleanup errors.
        /// </summary>
        public ErcType ErrorCleared
        {
            get
            {
                // The WMI value is read as ushort and widened to uint. A code with no named
                // instance below is still kept as it is.
                return new ErcType(
                    ManagementObject.GetValue<ushort>("ErrorCleared")
                );
            }
        }

        /// <summary>
        /// Wraps the ErrorCleared code. Equality is by reference and each read creates a new
        /// instance, so compare Value against the static members' Value, not the instances
        /// themselves. No member has code 2.
        /// </summary>
        public class ErcType
        {
            public uint Value
            {
                get;
                private set;
            }

            public ErcType(uint value)
            {
                Value = value;
            }

            /// <c>Not Applicable</c> indicates that error recovery is not applicable; <c>Unknown</c> indicates that error recovery procedures are unknown.
            public static readonly ErcType NotApplicableOrUnknown = new ErcType(0);

            /// <c>Other</c> indicates that a vendor-specific error recovery procedure is required. Additional information might be specified in the <see cref="CIM_LogicalDevice.OtherErrorRecoveryDescription"/> property.
            public static readonly ErcType Other = new ErcType(1);

            /// <c>Save Data and Reboot</c> indicates that data has been saved and a reboot has occurred.
            public static readonly ErcType SaveDataAndReboot = new ErcType(3);

            /// <c>Save Data and No Reboot</c> indicates that data has been saved with no system reboot.
            public static readonly ErcType SaveDataAndNoReboot = new ErcType(4);

            /// <c>No Save Data and Reboot</c> indicates that data has not been saved with a reboot.
            public static readonly ErcType NotSaveDataButReboot = new ErcType(5);

            /// <c>Not Save Data and No Reboot</c> indicates that data has not been saved with no system reboot.
            public static readonly ErcType NotSaveDataNorReboot = new ErcType(6);

            /// <c>Power Cycle</c> indicates that if the device has been disconnected or powered off, it will be powered up or reconnected, returning it to its original status. Either script, user intervention, or automatic failover methods are allowed. If power cycling does not work, then the <see cref="TryPowerCycle"/> value cannot be used.
            public static readonly ErcType TryPowerCycle = new ErcType(7);
        }

        /// <summary>
        /// Array of vendor-specific recovery actions, in case the <see cref="CIM_LogicalDevice.ErrorCleared"/> property value is 1, "Other".
        /// </summary>
        public string OtherErrorRecoveryDescription
        {
            get
            {
                return ManagementObject.GetValue<string>("OtherErrorRecoveryDescription");
            }
        }

        /// <summary>
        /// Timespan of the <see cref="LastErrorCode"/>.
        /// </summary>
        public Timestamp LastErrorTime
        {
            get
            {
                // The TimeSpan's ticks become a DateTime counted from DateTime.MinValue. For
                // example, 864000000000 ticks (one day) gives MinValue plus one day.
                return new Timestamp(ManagementObject.GetValue<TimeSpan>("LastErrorTime"));
            }
        }

        /// <summary>
        /// Last error recorded by the device.
        /// </summary>
        public uint LastErrorCode
        {
            get
            {
                return ManagementObject.GetValue<uint>("LastErrorCode");
            }
        }

        /// <summary>
        /// Maximum time the device can be quiesced.
        /// </summary>
        public uint MaxQuiesceTime
        {
            get
            {
                return ManagementObject.GetValue<uint>("MaxQuiesceTime");
            }
        }

        /// <summary>
        /// The device's characteristics for power management.
        /// </summary>
        public ushort[] PowerManagementCapabilities
        {
            get
            {
                return ManagementObject.GetValue<ushort[]>("PowerManagementCapabilities");
            }
        }

        /// <summary>
        /// Indicates whether the device can be power managed - that is, can be put into a power save state. This might include putting devices in suspend or hibernate states or partially or completely turning off power.
        /// </summary>
        public bool PowerManagementSupported
        {
            get
            {
                return ManagementObject.GetValue<bool>("PowerManagementSupported");
            }
        }

        /// <summary>
        /// A coded string that specifies the state of the device with relation to operational status and power management.
        /// </summary>
        public string PowerManagementSupportedState
        {
            get
            {
                return ManagementObject.GetValue<string>("PowerManagementSupportedState");
            }
        }

        /// <summary>
        /// Time of the last change of the device's state, status, or availability.
        /// </summary>
        public Timestamp TimeOfLastStatusChange
        {
            get
            {
                // Uses the same tick conversion as LastErrorTime.
                return new Timestamp(ManagementObject.GetValue<TimeSpan>("TimeOfLastStatusChange"));
            }
        }

        public CIM_LogicalDevice(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        {
        }
    }
}
