namespace System.Native.WMI
{
    /// <summary>WMI Abstract qualifier: the class cannot have instances of its own.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AbstractAttribute : Attribute { }

    /// <summary>WMI Association qualifier: the class links two other classes.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AssociationAttribute : Attribute { }

    /// <summary>WMI SupportsUpdate qualifier: instances of the class can be changed.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SupportsUpdateAttribute : Attribute { }

    /// <summary>Win32 device Availability values.</summary>
    public enum Win32_DeviceAvailability : ushort { }
    /// <summary>Win32 device ConfigManagerErrorCode values.</summary>
    public enum Win32_ConfigurationManagerErrorCode : uint { }
    /// <summary>Win32 device PowerManagementCapabilities values.</summary>
    public enum Win32_PowerCaps : ushort { }
    /// <summary>Win32_ComputerSystem PowerState values.</summary>
    public enum Win32_PowerState : ushort { }
    /// <summary>Win32_ComputerSystem reset and password status values.</summary>
    public enum Win32_Status : ushort { }
    /// <summary>Win32_ComputerSystem ResetCapability values.</summary>
    public enum Win32_ResetCapibility : ushort { }
    /// <summary>Win32_ComputerSystem DomainRole values.</summary>
    public enum Win32_SystemRole : ushort { }
    /// <summary>Win32_ComputerSystem PCSystemType values.</summary>
    public enum Win32_PCSystemType : ushort { }
    /// <summary>Win32_ComputerSystem PCSystemTypeEx values.</summary>
    public enum Win32_PCSystemTypeEx : ushort { }
    /// <summary>Win32_ComputerSystem password status values.</summary>
    public enum Win32_PasswordStatus : ushort { }
    /// <summary>Win32_ComputerSystem PowerSupplyState values.</summary>
    public enum Win32_PowerSupplyState : ushort { }
    /// <summary>Win32_ComputerSystem ThermalState values.</summary>
    public enum Win32_ThermalState : ushort { }
    /// <summary>Win32_ComputerSystem WakeUpType values.</summary>
    public enum Win32_WakeUpType : ushort { }
    /// <summary>CIM_Battery BatteryStatus values.</summary>
    public enum CIM_BatteryStatus : ushort { }
    /// <summary>CIM_Battery Chemistry values.</summary>
    public enum CIM_BatteryChemestry : ushort { }
    /// <summary>CIM_SoftwareElement TargetOperatingSystem values.</summary>
    public enum CIM_TargetOperatingSystem : ushort { }
}
