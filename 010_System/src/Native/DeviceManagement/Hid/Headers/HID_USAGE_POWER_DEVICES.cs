namespace System.Native.DeviceManagement.Hid.Headers
{
    /// <summary>
    /// Power device usages, stored as 16-bit codes. Members without a value continue from the
    /// previous member in the source. For example, CURRENT is 0x31, BAD_COUNT is 0x38,
    /// CONFIGHUMIDITY is 0x47, AUDIBLE_ALARM_CONTROL is 0x5A, COMMUNICATION_LOST is 0x73 and
    /// ISERIALNUMBER is 0xFF. Adding a member inside one of these runs shifts every later value in
    /// the run.
    /// </summary>
    internal enum HID_USAGE_POWER_DEVICES : ushort
    {
        /// <summary>
        /// Zero is also the default value of a field of this type.
        /// </summary>
        UNDEFINED = 0x00,
        /// <summary>
        /// [SV] The INAME usage is used to designate an arbitrary descriptive name to an object's primary Report ID. If two or more objects are designated by a single Report ID, they will have to share a common device identifier.
        /// </summary>
        INAME = 0x01,
        /// <summary>
        /// [SF] This Feature usage identifies the status of the object.
        /// </summary>
        PRESENT_STATUS = 0x02,
        /// <summary>
        /// [SF] This Feature usage identifies the change in status of a PowerDevice object with regards to its Present_Status bits.
        /// </summary>
        CHANGED_STATUS = 0x03,
        /// <summary>
        /// [CL] A UPS battery system may contain one or more batteries.  A UPS system may contain one or more of its own internal batteries, one or multiple external battery systems and/or a combination of both. This collection defines the top-level collection of all such systems associated with a UPS.
        /// </summary>
        UPS = 0x04,
        /// <summary>
        /// [CL] These collections define which of possibly multiple power sources are providing power to the UPS.
        /// </summary>
        POWER_SUPPLY = 0x05,
        /// <summary>
        /// [CL] A UPS battery system may contain one or more batteries. A UPS system may contain one or more of its own internal batteries, one or multiple external battery systems and/or a combination of both. This collection defines the top-level collection of all such systems associated with a UPS.
        /// </summary>
        BATTERY_SYSTEM = 0x10,
        /// <summary>
        /// [SF] This Feature usage reports the logical ID for a battery system capable of supplying power to the UPS system. A UPS may be autonomous if it has no physical batteries but relies instead on some other battery system for providing the UPS runtime. This usage defaults to zero (0) for a UPS system using only its internal batteries. This  usage reports the logical ID for a battery within a battery system. To be able to uniquely identify a battery for power capacity and charge/discharge reporting, a Battery Identifier item is used to distinguish the battery up against any others that it may share its report id with. This usage defaults to zero (0) for a UPS system using only its internal batteries.
        /// </summary>
        BATTERY_SYSTEM_ID = 0x11,
        /// <summary>
        /// [CL] Describes a collection of items that defines a power source of the specified battery system. A Battery Identifier item is used as the primary report identifier to define all reports associated with a battery and report its power capacity or charge/discharge capability.
        /// </summary>
        BATTERY = 0x12,
        /// <summary>
        /// [SF] This Feature usage identifies the Battery to which the containing object belongs. It does so by referencing to a logical BatterySystem and Battery defined for each device. These values default to zero (0) to explicitly specify reporting for a UPS system with internal batteries only.
        /// </summary>
        BATTERY_ID = 0x13,
        /// <summary>
        /// [CL] This collection defines a charging source associated with either the UPS system or a battery system.
        /// </summary>
        CHARGER = 0x14,
        /// <summary>
        /// [SF] This Feature usage identifies the Battery System to which this object belongs.
        /// </summary>
        CHARGER_ID = 0x15,
        /// <summary>
        /// [CL] This collection defines a DC/DC or an AC/AC to regulate a power source.
        /// </summary>
        POWER_CONVERTER = 0x16,
        /// <summary>
        /// [SF] This Feature usage identifies the Battery System to which this object belongs.
        /// </summary>
        POWER_CONVERTER_ID = 0x17,
        /// <summary>
        /// [CL] Defines all attributes of a collection for outlet circuits that are supplied from a source derived from the UPS and are controllable by UPS control software. All objects which are part of an outlet collection must declare the same Report ID.
        /// </summary>
        OUTLET_SYSTEM = 0x18,
        /// <summary>
        /// [SF] Reports Outlet System Identifier associated with an Output power source.
        /// </summary>
        OUTLET_SYSTEM_ID = 0x19,
        /// <summary>
        /// [CL] Reports all attributes of the AC input(s) or source(s) that can be used to power the UPS.
        /// </summary>
        INPUT = 0x1A,
        /// <summary>
        /// [SF] Reports Power Supply Identifier associated with the Input power source.
        /// </summary>
        INPUT_ID = 0x1B,
        /// <summary>
        /// [CL] Defines all attributes of the UPS's AC output(s) or source(s).
        /// </summary>
        OUTPUT = 0x1C,
        /// <summary>
        /// [SF] Reports Output Identifier associated with the main power source.
        /// </summary>
        OUTPUT_ID = 0x1D,
        /// <summary>
        /// [CL] Defines all attributes of the power flow between UPS components or sources. A flow is either originating from or ending at: the power supply, the battery pack, the outlet, or the load.
        /// </summary>
        FLOW = 0x1E,
        /// <summary>
        /// [SF] This Feature identifies the flow item with its location in the array. This value must be unique for each flow item.
        /// </summary>
        FLOW_ID_ITEM = 0x1F,
        /// <summary>
        /// [CL] Defines all attributes of a power outlet. The Outlet collection, in addition to the Output sub-collection, defines the Report IDs for all outlet controls and measurements used within the collection.
        /// </summary>
        OUTLET = 0x20,
        /// <summary>
        /// [SF] This usage reports the Outlet Identifier associated with an Output power source.
        /// </summary>
        OUTLET_ID = 0x21,
        /// <summary>
        /// [CL] Identifies which outlets can be managed together. Outlets managed together should be specified in a Gang Collection.
        /// </summary>
        GANG_CL = 0x22,
        /// <summary>
        /// [SF] Specifies which outlets can be managed together.
        /// </summary>
        GANG_ID = 0x23,
        /// <summary>
        /// [CL] Reports all attributes of power consumed by the main load and measured at a single point.
        /// </summary>
        POWER_SUMMARY = 0x24,
        /// <summary>
        /// [SF] This Feature usage reports the Power Summary Identifier referenced by an object within the UPS.
        /// </summary>
        POWER_SUMMARY_ID = 0x25,
        /// <summary>
        /// [DF] This Feature usage indicates the voltage of the power source.
        /// </summary>
        VOLTAGE = 0x30,
        /// <summary>
        /// [DF] This Feature usage indicates the current of the power source.
        /// </summary>
        CURRENT,
        /// <summary>
        /// [DF] This Feature usage indicates the frequency of the power source.
        /// </summary>
        FREQUENCY,
        /// <summary>
        /// [DF] This Feature usage indicates the apparent power of the power source.
        /// </summary>
        APPARENT_POWER,
        /// <summary>
        /// [DF] This Feature usage indicates the active power of the power source.
        /// </summary>
        ACTIVE_POWER,
        /// <summary>
        /// [DF, DV] This Feature usage indicates the percent of load needed by the load.
        /// </summary>
        PERCENT_LOAD,
        /// <summary>
        /// [DF] This Feature usage indicates the temperature of the power source.
        /// </summary>
        TEMPERATURE,
        /// <summary>
        /// [DF] This Feature usage indicates the humidity of the power source.
        /// </summary>
        HUMIDITY,
        /// <summary>
        /// [DF] This Feature usage indicates that a counting mechanism should go to zero in BAD as opposed to the usual GOOD (e.g. RBC).  RBC count to zero by BAD range.
        /// </summary>
        BAD_COUNT,
        /// <summary>
        /// [SF] This Feature usage indicates the configured voltage.
        /// </summary>
        CONFIG_VOLTAGE = 0x40,
        /// <summary>
        /// [SF] This Feature usage indicates the configured current.
        /// </summary>
        CONFIG_CURRENT,
        /// <summary>
        /// [SF] This Feature usage indicates the configured frequency.
        /// </summary>
        CONFIG_FREQUENCY,
        /// <summary>
        /// [SF] This Feature usage indicates the configured apparent power.
        /// </summary>
        CONFIG_APPARENT_POWER,
        /// <summary>
        /// [SF] This Feature usage indicates the configured active power.
        /// </summary>
        CONFIG_ACTIVE_POWER,
        /// <summary>
        /// [SF] This Feature usage indicates the configured percent load.
        /// </summary>
        CONFIG_PERCENT_LOAD,
        /// <summary>
        /// [SF] This Feature usage indicates the configured temperature.
        /// </summary>
        CONFIG_TEMPERATURE,
        /// <summary>
        /// [SF] This Feature usage indicates the configured humidity.
        /// </summary>
        CONFIGHUMIDITY,
        /// <summary>
        /// [DF, DV] This Feature usage indicates a switch on an object.
        /// </summary>
        SWITCH_ON_CONTROL = 0x50,
        /// <summary>
        /// [DF, DV] This Feature usage indicates a switch off on an object.
        /// </summary>
        SWITCH_OFF_CONTROL,
        /// <summary>
        /// [DF, DV] This Feature usage indicates toggle on an object.
        /// </summary>
        TOGGLE_CONTROL,
        /// <summary>
        /// [SF] When the line voltage is such that a flow can maintain its output by transferring to a lower voltage.
        /// </summary>
        LOW_VOLTAGE_TRANSFER,
        /// <summary>
        /// [SF] When the line voltage is such that a flow can maintain its output by transferring to a higher voltage.
        /// </summary>
        HIGHVOLTAGETRANSFER,
        /// <summary>
        /// [DF, DV] This Feature usage indicates the delay before an object re-boots.
        /// </summary>
        DELAY_BEFORE_REBOOT,
        /// <summary>
        /// [DF, DV] This Feature usage indicates the delay before an object starts-up.
        /// </summary>
        DELAY_BEFORE_STARTUP,
        /// <summary>
        /// [DF, DV] This Feature usage indicates the delay before an object shuts-down.
        /// </summary>
        DELAY_BEFORE_SHUTDOWN,
        /// <summary>
        /// [DF, DV] This Feature usage indicates the test mechanism of an object.
        /// </summary>
        TEST,
        /// <summary>
        /// [DF, DV] This Feature usage indicates the device should reset the module.
        /// </summary>
        MODULE_RESET,
        /// <summary>
        /// [DF, DV] This Feature usage indicates whether or not the device should emit alarms.
        /// </summary>
        AUDIBLE_ALARM_CONTROL,
        /// <summary>
        /// [DF] This Feature usage indicates if an object is present.
        /// </summary>
        PRESENT = 0x60,
        /// <summary>
        /// [DF] GOOD indicates the object is operating within the criteria defined by the manufacturer. GOOD can be used to indicate the assigned device's overall operating status.
        /// </summary>
        GOOD,
        /// <summary>
        /// [DF] This Feature usage indicates an internal failure within a given object.
        /// </summary>
        INTERNAL_FAILURE,
        /// <summary>
        /// [DF] This Feature usage indicates the output of an object is outside its tolerances.
        /// </summary>
        VOLTAGE_OUT_OF_RANGE,
        /// <summary>
        /// [DF] This Feature usage indicates the output frequency of a unit is outside its tolerances.
        /// </summary>
        FREQUENCY_OUT_OF_RANGE,
        /// <summary>
        /// [DF] This Feature usage indicates the outlet should be switched off due to an overload condition.
        /// </summary>
        OVERLOAD,
        /// <summary>
        /// [DF] This Feature usage indicates the object should not be operated until restored.
        /// </summary>
        OVERCHARGED,
        /// <summary>
        /// [DF] This Feature usage indicates the device should be switched off due to an over-temperature condition within the object.
        /// </summary>
        OVERTEMPERATURE,
        /// <summary>
        /// [DF] This Feature usage indicates some entity, either within or external to the object, has requested UPS shutdown.
        /// </summary>
        SHUTDOWN_REQUESTED,
        /// <summary>
        /// [DF] This Feature usage indicates the assigned primary report ID defines a shutdown imminent notification.
        /// </summary>
        SHUTDOWN_IMMINENT,
        /// <summary>
        /// [DF] This Feature usage indicates if the object is touch, push, or a flip switch type that can be actuated by humans.
        /// </summary>
        SWITCH_ON_OFF = 0x6B,
        /// <summary>
        /// [DF] This Feature usage indicates if the object can be switched.
        /// </summary>
        SWITCHABLE,
        /// <summary>
        /// [DF] This Feature usage indicates that the device is currently used in some context to power or sense.
        /// </summary>
        USED,
        /// <summary>
        /// [DF] This Feature usage indicates the power source (normally either the mains or the battery during a low battery condition) is providing more power or a higher voltage to supply acceptable output voltage. This is most likely to occur if the output power is of marginal quality and the UPS corrects for high/low input.
        /// </summary>
        BOOST,
        /// <summary>
        /// [DF] This Feature usage indicates the power source (normally either the mains or the battery during a low battery condition) is providing less power or a lower voltage to supply acceptable output voltage. This is most likely to occur if the output power is of marginal quality and the UPS corrects for high/low input.
        /// </summary>
        BUCK,
        /// <summary>
        /// [DF] This Feature usage indicates the assigned primary report ID defines a module that has been initialized.
        /// </summary>
        INITIALIZED,
        /// <summary>
        /// [DF] This Feature usage that the assigned primary report ID defines a subdevice that has been successfully tested.
        /// </summary>
        TESTED,
        /// <summary>
        /// [DF] This Feature usage indicates that the UPS has reverted to a power conserving mode where there is no sufficient power to supply some/all external loads.
        /// </summary>
        AWAITING_POWER,
        /// <summary>
        /// [DF] The reporting device is no longer available to communicate with the operating system.
        /// </summary>
        COMMUNICATION_LOST,
        /// <summary>
        /// [DF] This Feature usage indicates the alarm state of the mechanism due to a manufacturer's string error.
        /// </summary>
        IMANUFACTURER = 0xFD,
        /// <summary>
        /// [DF] This Feature usage indicates the alarm state of the mechanism due to a product's string error.
        /// </summary>
        IPRODUCT,
        /// <summary>
        /// [DF] This Feature usage indicates the alarm state of the mechanism due to a product's serial number string error.
        /// </summary>
        ISERIALNUMBER
    }
}
