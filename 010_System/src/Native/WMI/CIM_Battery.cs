using System;
using System.Management;

namespace System.Native.WMI
{
    /// <summary>
    /// Base class for battery sources of available electrical power.
    /// </summary>
    [AMENDMENT,
    System.Runtime.InteropServices.Guid("8502C548-5FBB-11D2-AAC1-006008C78BC7"),
    Abstract]
    // [requires: Windows XP or later]
    abstract class CIM_Battery : CIM_LogicalDevice
    {
        /// <summary>
        /// Current status of the battery. 
        /// Values are discharging(1), fully charged(2), low(3), critical(4), charging(5), charging and high(6), charging and low(7), charging and critical(8), undefined(9), partially charged(10).
        /// </summary>
        /// <remarks>
        /// [requires: Windows XP or later]
        /// </remarks>
        public abstract Native.WMI.CIM_BatteryStatus BatteryStatus { get; }
        /// <summary>
        /// Chemistry used in the battery. 
        /// Values are other(1), unknown(2), lean acid(3), nickel cadmium(4), nickel metal hydride(5), lithium-ion(6), zinc-air(7), and lithium polymer(8).
        /// </summary>
        /// <remarks>
        /// [requires: Windows XP or later]
        /// </remarks>
        public abstract Native.WMI.CIM_BatteryChemestry Chemistry { get; }
        /// <summary>
        /// Name of the confidence level for the prediction of the battery being fully charged. 
        /// The confidence level can be the number of times the battery has been charged and discharged, or it can be based on the age of the battery. The property is represented in milliwatt-hours.
        /// </summary>
        /// <remarks>
        /// [requires: Windows XP or later]
        /// </remarks>
        public abstract uint DesignCapacity { get; }
        /// <summary>
        /// Design voltage of the battery in millivolts.
        /// </summary>
        /// <remarks>
        /// [requires: Windows XP or later]
        /// </remarks>
        public abstract ulong DesignVoltage { get; }
        /// <summary>
        /// Estimated percentage of full charge remaining.
        /// </summary>
        /// <remarks>
        /// [requires: Windows XP or later]
        /// </remarks>
        public abstract ushort EstimatedChargeRemaining { get; }
        /// <summary>
        /// Estimated time, in minutes, until the battery is empty based on the CurrentCapacity, DischargeRate, and the assumption that the system is completely idle (quiescent). 
        /// If this property is unknown or the battery is currently charging, 71,582,788 (the maximum value of an unsigned four-byte integer divided by 60) is the value returned.
        /// </summary>
        /// <remarks>
        /// [requires: Windows XP or later]
        /// </remarks>
        public abstract uint EstimatedRunTime { get; }
        /// <summary>
        /// Estimated number of hours to continue to operate with degraded performance.
        /// </summary>
        public abstract uint ExpectedLife { get; }
        /// <summary>
        /// Name of the last observed maximum battery capacity, in milliwatt-hours. 
        /// This value varies because the battery driver can only estimate it.
        /// </summary>
        public abstract uint FullChargeCapacity { get; }
        /// <summary>
        /// Estimated time, in seconds, required to recharge the battery. 
        /// 59,000,000 (the maximum value of an unsigned four-byte integer divided by 60) is the value returned.
        /// </summary>
        public abstract uint MaxRechargeTime { get; }
        /// <summary>
        /// Version of the SmartBattery specification implemented by the battery.
        /// </summary>
        public abstract string SmartBatteryVersion { get; }
        /// <summary>
        /// Total discharge time, in seconds, of the battery when operating on its own power. 
        /// 4,294,967,295 is the value returned when the amount of time running on battery power is unknown.
        /// </summary>
        public abstract uint TimeOnBattery { get; }
        /// <summary>
        /// Time remaining, in seconds, until the battery is fully charged. 
        /// -1 is the value returned when the time remaining is unknown or when the battery is currently being discharged.
        /// </summary>
        public abstract uint TimeToFullCharge { get; }

        /// <summary>
        /// Protected because only concrete battery classes such as Win32_Battery supply the
        /// property values.
        /// </summary>
        protected CIM_Battery(DisposableValue<ManagementBaseObject> managementObject)
            : base(managementObject)
        { }
    }
}
