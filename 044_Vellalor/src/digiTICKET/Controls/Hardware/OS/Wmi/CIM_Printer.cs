/*
 * Exposes the printer properties of a WMI management object as typed read-only properties. Each
 * property passes its WMI property name and a default of the property's type to an inherited
 * helper. Every access reads ManagementObject again, and nothing is cached. The class is abstract,
 * so only derived classes such as Win32_Printer create instances.
 */
using System;
using System.Management;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Wmi
{
    internal abstract class CIM_Printer : CIM_LogicalDevice
    {
        /// <summary>
        /// Array-typed properties pass a new empty array as their default, so a fresh array is
        /// allocated on every read, even when the value is present.
        /// </summary>
        public string[] AvailableJobSheets => GetPropertyOrDefault(ManagementObject, "AvailableJobSheets", new string[0]);
        public UInt16[] Capabilities => GetPropertyOrDefault(ManagementObject, "Capabilities", new UInt16[0]);
        public string[] CapabilityDescriptions => GetPropertyOrDefault(ManagementObject, "CapabilityDescriptions", new string[0]);
        public string[] CharSetsSupported => GetPropertyOrDefault(ManagementObject, "CharSetsSupported", new string[0]);
        public UInt16[] CurrentCapabilities => GetPropertyOrDefault(ManagementObject, "CurrentCapabilities", new UInt16[0]);
        public string CurrentCharSet => GetPropertyOrDefault(ManagementObject, "CurrentCharSet", string.Empty);
        /// <summary>
        /// The cast gives the default the static type UInt16, whereas a bare 0 would be an int. The
        /// U suffix on 0U does the same for the UInt32 properties.
        /// </summary>
        public UInt16 CurrentLanguage => GetPropertyOrDefault(ManagementObject, "CurrentLanguage", (UInt16)0);
        public string CurrentMimeType => GetPropertyOrDefault(ManagementObject, "CurrentMimeType", string.Empty);
        public string CurrentNaturalLanguage => GetPropertyOrDefault(ManagementObject, "CurrentNaturalLanguage", string.Empty);
        public string CurrentPaperType => GetPropertyOrDefault(ManagementObject, "CurrentPaperType", string.Empty);
        public UInt16[] DefaultCapabilities => GetPropertyOrDefault(ManagementObject, "DefaultCapabilities", new UInt16[0]);
        public UInt32 DefaultCopies => GetPropertyOrDefault(ManagementObject, "DefaultCopies", 0U);
        public UInt16 DefaultLanguage => GetPropertyOrDefault(ManagementObject, "DefaultLanguage", (UInt16)0);
        public string DefaultMimeType => GetPropertyOrDefault(ManagementObject, "DefaultMimeType", string.Empty);
        public UInt32 DefaultNumberUp => GetPropertyOrDefault(ManagementObject, "DefaultNumberUp", 0U);
        public string DefaultPaperType => GetPropertyOrDefault(ManagementObject, "DefaultPaperType", string.Empty);
        public UInt16 DetectedErrorState => GetPropertyOrDefault(ManagementObject, "DetectedErrorState", (UInt16)0);
        public string[] ErrorInformation => GetPropertyOrDefault(ManagementObject, "ErrorInformation", new string[0]);
        public UInt32 HorizontalResolution => GetPropertyOrDefault(ManagementObject, "HorizontalResolution", 0U);
        public UInt32 JobCountSinceLastReset => GetPropertyOrDefault(ManagementObject, "JobCountSinceLastReset", 0U);
        public UInt16[] LanguagesSupported => GetPropertyOrDefault(ManagementObject, "LanguagesSupported", new UInt16[0]);
        public UInt16 MarkingTechnology => GetPropertyOrDefault(ManagementObject, "MarkingTechnology", (UInt16)0);
        public UInt32 MaxCopies => GetPropertyOrDefault(ManagementObject, "MaxCopies", 0U);
        public UInt32 MaxNumberUp => GetPropertyOrDefault(ManagementObject, "MaxNumberUp", 0U);
        public UInt32 MaxSizeSupported => GetPropertyOrDefault(ManagementObject, "MaxSizeSupported", 0U);
        public string[] MimeTypesSupported => GetPropertyOrDefault(ManagementObject, "MimeTypesSupported", new string[0]);
        public string[] NaturalLanguagesSupported => GetPropertyOrDefault(ManagementObject, "NaturalLanguagesSupported", new string[0]);
        public UInt16[] PaperSizesSupported => GetPropertyOrDefault(ManagementObject, "PaperSizesSupported", new UInt16[0]);
        public string[] PaperTypesAvailable => GetPropertyOrDefault(ManagementObject, "PaperTypesAvailable", new string[0]);
        public UInt16 PrinterStatus => GetPropertyOrDefault(ManagementObject, "PrinterStatus", (UInt16)0);
        /// <summary>
        /// This is the only property here read through GetDateTimeOrMinValue instead of
        /// GetPropertyOrDefault, and it passes no default argument.
        /// </summary>
        public DateTime TimeOfLastReset => GetDateTimeOrMinValue(ManagementObject, "TimeOfLastReset");
        public UInt32 VerticalResolution => GetPropertyOrDefault(ManagementObject, "VerticalResolution", 0U);

        /// <summary>
        /// The constructor is protected, so only derived classes can call it. The annotation marks
        /// the management object as not null, and the object is passed straight to the base class.
        /// </summary>
        protected CIM_Printer([NotNull]ManagementObject managementObject) : base(managementObject)
        {
        }
    }
}
