using System.Management;


namespace System.Native.WMI
{
    /// <summary>
    /// /// RefGuid: UUID_WIN32_PRINTER
    /// RefCategory: NET_PROVIDER
    /// Resource: CIMOM
    /// </summary>
    internal class Win32_Printer
    : CIM_Printer
    {
        /// <summary>
        /// <b>Attributes</b><br/>Specifies the queue-specific information for the printer queue in the MTYPE bitmask. Example: 64
        /// </summary>
        public UInt32 Attributes { get { return ManagementObject.GetValue<UInt32>("Attributes"); } }

        /// <summary>
        /// <b>Availability</b><br/>Enumeration that indicates the availability and status of the device. For example, this property indicates whether the device is running, in a warning state, in test mode, or is not available.
        /// </summary>
        public override Win32_DeviceAvailability Availability { get { return ManagementObject.GetValue<Win32_DeviceAvailability>("Availability"); } }

        /// <summary>
        /// <b>AvailableJobSheets</b><br/>Array of job sheet names that are allowed.
        /// </summary>
        public override String[] AvailableJobSheets { get { return ManagementObject.GetValue<String[]>("AvailableJobSheets"); } }

        /// <summary>
        /// <b>AveragePagesPerMinute</b><br/>Specifies typical printer speed in pages per minute. Example: 45
        /// </summary>
        public UInt32 AveragePagesPerMinute { get { return ManagementObject.GetValue<UInt32>("AveragePagesPerMinute"); } }

        /// <summary>
        /// <b>Capabilities</b><br/>Array of enumerated values indicating the capabilities of the logical device. Valid values are:0 - Unknown1 - Other2 - Color Printing3 - Duplex Printing4 - Copies5 - Collation6 - Stapling7 - Transparency8 - Punch9 - Cover10 - Bind11 - Black and White12 - One Side13 - Two Sided Long Edge14 - Two Sided Short EdgeValue 1, "Other (None of the above)," can only be used if a more specific value cannot be determined. Note that it is possible for the printer to support both Duplex Printing and Two Sided Long Edge and Two Sided Short Edge. This means that the printer supports both single and double-sided modes, and can have finishing for both orientations of two-sided printing.
        /// </summary>
        public override UInt16[] Capabilities { get { return ManagementObject.GetValue<UInt16[]>("Capabilities"); } }

        /// <summary>
        /// <b>CapabilityDescriptions</b><br/>String descriptions for printer capabilities indicated in the Capabilities property. See the Capabilities property for a list of strings.
        /// </summary>
        public override String[] CapabilityDescriptions { get { return ManagementObject.GetValue<String[]>("CapabilityDescriptions"); } }

        /// <summary>
        /// <b>Caption</b><br/>Short description of the object--a one-line string.
        /// </summary>
        public override String Caption { get { return ManagementObject.GetValue<String>("Caption"); } }

        /// <summary>
        /// <b>CharSetsSupported</b><br/>Specifies an array of the character sets the printer supports
        /// </summary>
        public override String[] CharSetsSupported { get { return ManagementObject.GetValue<String[]>("CharSetsSupported"); } }

        /// <summary>
        /// <b>Comment</b><br/>Comment for a print queue. Example: Color printer
        /// </summary>
        public String Comment { get { return ManagementObject.GetValue<String>("Comment"); } }

        /// <summary>
        /// <b>ConfigManagerErrorCode</b><br/>Configuration manager error code.
        /// </summary>
        public override Win32_ConfigurationManagerErrorCode ConfigManagerErrorCode { get { return ManagementObject.GetValue<Win32_ConfigurationManagerErrorCode>("ConfigManagerErrorCode"); } }

        /// <summary>
        /// <b>ConfigManagerUserConfig</b><br/>If true, the device is using a user-defined configuration.
        /// </summary>
        public override Boolean ConfigManagerUserConfig { get { return ManagementObject.GetValue<Boolean>("ConfigManagerUserConfig"); } }

        /// <summary>
        /// <b>CreationClassName</b><br/>Type of object.
        /// </summary>
        public override String CreationClassName { get { return ManagementObject.GetValue<String>("CreationClassName"); } }

        /// <summary>
        /// <b>CurrentCapabilities</b><br/>An array of current printer capabilities.
        /// </summary>
        public override UInt16[] CurrentCapabilities { get { return ManagementObject.GetValue<UInt16[]>("CurrentCapabilities"); } }

        /// <summary>
        /// <b>CurrentCharSet</b><br/>Specifies the current character set of the printer.
        /// </summary>
        public override String CurrentCharSet { get { return ManagementObject.GetValue<String>("CurrentCharSet"); } }

        /// <summary>
        /// <b>CurrentLanguage</b><br/>Enumeration indicating the printer language that is currently set on the printer.
        /// </summary>
        public override UInt16 CurrentLanguage { get { return ManagementObject.GetValue<UInt16>("CurrentLanguage"); } }

        /// <summary>
        /// <b>CurrentMimeType</b><br/>MIME Type the printer is using.
        /// </summary>
        public override String CurrentMimeType { get { return ManagementObject.GetValue<String>("CurrentMimeType"); } }

        /// <summary>
        /// <b>CurrentNaturalLanguage</b><br/>Current language natively supported by the printer, for example, English or French.
        /// </summary>
        public override String CurrentNaturalLanguage { get { return ManagementObject.GetValue<String>("CurrentNaturalLanguage"); } }

        /// <summary>
        /// <b>CurrentPaperType</b><br/>Specifies the current type of form. Example: Letter, Letter+.
        /// </summary>
        public override String CurrentPaperType { get { return ManagementObject.GetValue<String>("CurrentPaperType"); } }

        /// <summary>
        /// <b>Default</b><br/>Specifies whether or not this is the user's local default printer.
        /// </summary>
        public Boolean Default { get { return ManagementObject.GetValue<Boolean>("Default"); } }

        /// <summary>
        /// <b>DefaultCapabilities</b><br/>Specifies the default configuration of the printer.
        /// </summary>
        public override UInt16[] DefaultCapabilities { get { return ManagementObject.GetValue<UInt16[]>("DefaultCapabilities"); } }

        /// <summary>
        /// <b>DefaultCopies</b><br/>Specifies the default number of print copies supported by the printer. Example: 3
        /// </summary>
        public override UInt32 DefaultCopies { get { return ManagementObject.GetValue<UInt32>("DefaultCopies"); } }

        /// <summary>
        /// <b>DefaultLanguage</b><br/>Enumeration indicating the printer language that is set on the printer by default.
        /// </summary>
        public override UInt16 DefaultLanguage { get { return ManagementObject.GetValue<UInt16>("DefaultLanguage"); } }

        /// <summary>
        /// <b>DefaultMimeType</b><br/>Default MIME type supported by the printer.
        /// </summary>
        public override String DefaultMimeType { get { return ManagementObject.GetValue<String>("DefaultMimeType"); } }

        /// <summary>
        /// <b>DefaultNumberUp</b><br/>Printer's default n-up value
        /// </summary>
        public override UInt32 DefaultNumberUp { get { return ManagementObject.GetValue<UInt32>("DefaultNumberUp"); } }

        /// <summary>
        /// <b>DefaultPaperType</b><br/>Type of printer form to be used by default.
        /// </summary>
        public override String DefaultPaperType { get { return ManagementObject.GetValue<String>("DefaultPaperType"); } }

        /// <summary>
        /// <b>DefaultPriority</b><br/>Default priority value assigned to each print job. Example: 1
        /// </summary>
        public UInt32 DefaultPriority { get { return ManagementObject.GetValue<UInt32>("DefaultPriority"); } }

        /// <summary>
        /// <b>Description</b><br/>Description of the object.
        /// </summary>
        public override String Description { get { return ManagementObject.GetValue<String>("Description"); } }

        /// <summary>
        /// <b>DetectedErrorState</b><br/>The most recently detected error or state condition of the printer.
        /// </summary>
        public override UInt16 DetectedErrorState { get { return ManagementObject.GetValue<UInt16>("DetectedErrorState"); } }

        /// <summary>
        /// <b>DeviceId</b><br/>An address or other identifying information to uniquely name the logical device.
        /// </summary>
        public override String DeviceID { get { return ManagementObject.GetValue<String>("DeviceId"); } }

        /// <summary>
        /// <b>Direct</b><br/>If TRUE, print jobs are sent directly to the printer without spooling.
        /// </summary>
        public Boolean Direct { get { return ManagementObject.GetValue<Boolean>("Direct"); } }

        /// <summary>
        /// <b>DoCompleteFirst</b><br/>If TRUE, the spooler starts jobs that finish spooling first.
        /// </summary>
        public Boolean DoCompleteFirst { get { return ManagementObject.GetValue<Boolean>("DoCompleteFirst"); } }

        /// <summary>
        /// <b>DriverName</b><br/>This is the name of the print driver.
        /// </summary>
        public String DriverName { get { return ManagementObject.GetValue<String>("DriverName"); } }

        /// <summary>
        /// <b>EnableBIDI</b><br/>If TRUE, bidirectional communication capability is enabled.
        /// </summary>
        public Boolean EnableBIDI { get { return ManagementObject.GetValue<Boolean>("EnableBIDI"); } }

        /// <summary>
        /// <b>EnableDevQueryPrint</b><br/>If TRUE, print jobs are checked against the printer setup before they are printed.
        /// </summary>
        public Boolean EnableDevQueryPrint { get { return ManagementObject.GetValue<Boolean>("EnableDevQueryPrint"); } }

        /// <summary>
        /// <b>ErrorCleared</b><br/>If TRUE, the error reported in LastErrorCode is now cleared.
        /// </summary>
        public override Boolean ErrorCleared { get { return ManagementObject.GetValue<Boolean>("ErrorCleared"); } }

        /// <summary>
        /// <b>ErrorDescription</b><br/>More information about the error recorded in <b>LastErrorCode</b> and information about any corrective actions that may be taken.
        /// </summary>
        public override String ErrorDescription { get { return ManagementObject.GetValue<String>("ErrorDescription"); } }

        /// <summary>
        /// <b>ErrorInformation</b><br/>An array of information entries about an error condition(s) recorded in LastErrorcode.
        /// </summary>
        public override String[] ErrorInformation { get { return ManagementObject.GetValue<String[]>("ErrorInformation"); } }

        /// <summary>
        /// <b>ExtendedDetectedErrorState</b><br/>An enumerated value that specifies the error state of the printer.
        /// </summary>
        public UInt16 ExtendedDetectedErrorState { get { return ManagementObject.GetValue<UInt16>("ExtendedDetectedErrorState"); } }

        /// <summary>
        /// <b>ExtendedPrinterStatus</b><br/>An enumerated value describing the current printer status.
        /// </summary>
        public UInt16 ExtendedPrinterStatus { get { return ManagementObject.GetValue<UInt16>("ExtendedPrinterStatus"); } }

        /// <summary>
        /// <b>Hidden</b><br/>If TRUE, the printer is hidden from network users.
        /// </summary>
        public Boolean Hidden { get { return ManagementObject.GetValue<Boolean>("Hidden"); } }

        /// <summary>
        /// <b>HorizontalResolution</b><br/>Amount of detail a device can reproduce as defined by the number of pixels on the horizontal plane.
        /// </summary>
        public override UInt32 HorizontalResolution { get { return ManagementObject.GetValue<UInt32>("HorizontalResolution"); } }

        /// <summary>
        /// <b>InstallDate</b><br/>Run-time property that is inherited from CIM_ManagedSystemElement.
        /// </summary>
        public override DateTime InstallDate { get { return ManagementObject.GetValue<DateTime>("InstallDate"); } }

        /// <summary>
        /// <b>JobCountSinceLastReset</b><br/>The number of print jobs processed since the last reset.
        /// </summary>
        public override UInt32 JobCountSinceLastReset { get { return ManagementObject.GetValue<UInt32>("JobCountSinceLastReset"); } }

        /// <summary>
        /// <b>KeepPrintedJobs</b><br/>If TRUE, print jobs are kept in the queue when they have finished printing.
        /// </summary>
        public Boolean KeepPrintedJobs { get { return ManagementObject.GetValue<Boolean>("KeepPrintedJobs"); } }

        /// <summary>
        /// <b>LanguagesSupported</b><br/>This property is an array of the languages supported by the printer.
        /// </summary>
        public override UInt16[] LanguagesSupported { get { return ManagementObject.GetValue<UInt16[]>("LanguagesSupported"); } }

        /// <summary>
        /// <b>LastErrorCode</b><br/>Last-error code reported by the logical device.
        /// </summary>
        public override UInt32 LastErrorCode { get { return ManagementObject.GetValue<UInt32>("LastErrorCode"); } }

        /// <summary>
        /// <b>Local</b><br/>If TRUE, the printer is a local printer.
        /// </summary>
        public Boolean Local { get { return ManagementObject.GetValue<Boolean>("Local"); } }

        /// <summary>
        /// <b>Location</b><br/>Physical location of the printer.
        /// </summary>
        public String Location { get { return ManagementObject.GetValue<String>("Location"); } }

        /// <summary>
        /// <b>MarkingTechnology</b><br/>Indicates the printer's marking technology.
        /// </summary>
        public override UInt16 MarkingTechnology { get { return ManagementObject.GetValue<UInt16>("MarkingTechnology"); } }

        /// <summary>
        /// <b>MaxCopies</b><br/>Maximum number of copies of a document that could be printed at one time on a printer. This property does not include collated copies
        /// </summary>
        public override UInt32 MaxCopies { get { return ManagementObject.GetValue<UInt32>("MaxCopies"); } }

        /// <summary>
        /// <b>MaxNumberUp</b><br/>Maximum n-up value supported by the printer.
        /// </summary>
        public override UInt32 MaxNumberUp { get { return ManagementObject.GetValue<UInt32>("MaxNumberUp"); } }

        /// <summary>
        /// <b>MaxSizeSupported</b><br/>Maximum size of a print job the printer supports.
        /// </summary>
        public override UInt32 MaxSizeSupported { get { return ManagementObject.GetValue<UInt32>("MaxSizeSupported"); } }

        /// <summary>
        /// <b>MimeTypesSupported</b><br/>An array of string values that specify the MIME types the printer supports.
        /// </summary>
        public override String[] MimeTypesSupported { get { return ManagementObject.GetValue<String[]>("MimeTypesSupported"); } }

        /// <summary>
        /// <b>Name</b><br/>Label by which the object is known. When subclassed, the property can be overridden to be a Key property.
        /// </summary>
        public override String Name { get { return ManagementObject.GetValue<String>("Name"); } }

        /// <summary>
        /// <b>NaturalLanguagesSupported</b><br/>Array of natural languages supported by the printer.
        /// </summary>
        public override String[] NaturalLanguagesSupported { get { return ManagementObject.GetValue<String[]>("NaturalLanguagesSupported"); } }

        /// <summary>
        /// <b>Network</b><br/>Indicates whether or not the printer is a network printer.
        /// </summary>
        public Boolean Network { get { return ManagementObject.GetValue<Boolean>("Network"); } }

        /// <summary>
        /// <b>PaperSizesSupported</b><br/>PaperSizesSupported property is an array of the paper sizes supported by the printer.
        /// </summary>
        public override UInt16[] PaperSizesSupported { get { return ManagementObject.GetValue<UInt16[]>("PaperSizesSupported"); } }

        /// <summary>
        /// <b>PaperTypesAvailable</b><br/>Array of paper types that are currently available on the printer.
        /// </summary>
        public override String[] PaperTypesAvailable { get { return ManagementObject.GetValue<String[]>("PaperTypesAvailable"); } }

        /// <summary>
        /// <b>Parameters</b><br/>Optional parameters for the print processor.
        /// </summary>
        public String Parameters { get { return ManagementObject.GetValue<String>("Parameters"); } }

        /// <summary>
        /// <b>PnpDeviceId</b><br/>Specifies a unique identifier of the printer with respect to other devices installed on a computer.
        /// </summary>
        public override String PNPDeviceID { get { return ManagementObject.GetValue<String>("PnpDeviceId"); } }

        /// <summary>
        /// <b>PortName</b><br/>Port the printer is attached to. For example, LPT1.
        /// </summary>
        public String PortName { get { return ManagementObject.GetValue<String>("PortName"); } }

        /// <summary>
        /// <b>PowerManagementCapabilities</b><br/>(Obsolete) Enumerated indicating the power management features currently enabled on the logical device. Valid values are:0 - Unknown1 - Other2 - Power Saving Modes Entered Automatically3 - Power State Settable4 - Power Cycling5 - Timed Power On
        /// </summary>
        public override Win32_PowerCaps[] PowerManagementCapabilities { get { return ManagementObject.GetValue<Win32_PowerCaps[]>("PowerManagementCapabilities"); } }

        /// <summary>
        /// <b>PowerManagementSupported</b><br/>(Obsolete) This property duplicates a property that is inherited from CIM_LogicalDevice. This duplicate property does not conform to the CIM Schema.For information about the supported properties, refer to CIM_LogicalDevice.
        /// </summary>
        public override Boolean PowerManagementSupported { get { return ManagementObject.GetValue<Boolean>("PowerManagementSupported"); } }

        /// <summary>
        /// <b>PrinterPaperNames</b><br/>Array of paper sizes supported by the printer, as names.
        /// </summary>
        public String[] PrinterPaperNames { get { return ManagementObject.GetValue<String[]>("PrinterPaperNames"); } }

        /// <summary>
        /// <b>PrinterState</b><br/>Printing status of the printer.
        /// </summary>
        public UInt32 PrinterState { get { return ManagementObject.GetValue<UInt32>("PrinterState"); } }

        /// <summary>
        /// <b>PrinterStatus</b><br/>Current status of the printer. Valid values are:1 - Other2 - Unknown3 - Idle4 - Printing5 - Warmup6 - Stopped Printing7 - Offline
        /// </summary>
        public override UInt16 PrinterStatus { get { return ManagementObject.GetValue<UInt16>("PrinterStatus"); } }

        /// <summary>
        /// <b>PrintJobDataType</b><br/>Specifies the data type of print jobs waiting for the printer. Example: RAW
        /// </summary>
        public String PrintJobDataType { get { return ManagementObject.GetValue<String>("PrintJobDataType"); } }

        /// <summary>
        /// <b>PrintProcessor</b><br/>Name of the print spooler that handles print jobs.
        /// </summary>
        public String PrintProcessor { get { return ManagementObject.GetValue<String>("PrintProcessor"); } }

        /// <summary>
        /// <b>Priority</b><br/>Priority of the printer queue.
        /// </summary>
        public UInt32 Priority { get { return ManagementObject.GetValue<UInt32>("Priority"); } }

        /// <summary>
        /// <b>Published</b><br/>If TRUE, the printer is published in the network directory service.
        /// </summary>
        public Boolean Published { get { return ManagementObject.GetValue<Boolean>("Published"); } }

        /// <summary>
        /// <b>Queued</b><br/>If TRUE, the printer buffers and queues print jobs.
        /// </summary>
        public Boolean Queued { get { return ManagementObject.GetValue<Boolean>("Queued"); } }

        /// <summary>
        /// <b>RawOnly</b><br/>If TRUE, the printer accepts only raw data to be spooled.
        /// </summary>
        public Boolean RawOnly { get { return ManagementObject.GetValue<Boolean>("RawOnly"); } }

        /// <summary>
        /// <b>SeparatorFile</b><br/>Specifies the name of the file used to create a separator page.
        /// </summary>
        public String SeparatorFile { get { return ManagementObject.GetValue<String>("SeparatorFile"); } }

        /// <summary>
        /// <b>ServerName</b><br/>Name of the server that controls the printer.
        /// </summary>
        public String ServerName { get { return ManagementObject.GetValue<String>("ServerName"); } }

        /// <summary>
        /// <b>Shared</b><br/>If TRUE, the printer is shared.
        /// </summary>
        public Boolean Shared { get { return ManagementObject.GetValue<Boolean>("Shared"); } }

        /// <summary>
        /// <b>ShareName</b><br/>Share name of the printer.
        /// </summary>
        public String ShareName { get { return ManagementObject.GetValue<String>("ShareName"); } }

        /// <summary>
        /// <b>SpoolEnabled</b><br/>If TRUE, spooling is enabled for the printer.
        /// </summary>
        public Boolean SpoolEnabled { get { return ManagementObject.GetValue<Boolean>("SpoolEnabled"); } }

        /// <summary>
        /// <b>StartTime</b><br/>Date and time that the printer can start to print a job.
        /// </summary>
        public DateTime StartTime { get { return ManagementObject.GetValue<DateTime>("StartTime"); } }

        /// <summary>
        /// <b>Status</b><br/>Current status of the object. Various operational and nonoperational statuses can be defined.
        /// </summary>
        public override String Status { get { return ManagementObject.GetValue<String>("Status"); } }

        /// <summary>
        /// <b>StatusInfo</b><br/>State of the logical device. Valid values are:1 - Other2 - Unknown3 - Enabled4 - Disabled5 - Not Applicable
        /// </summary>
        public override UInt16 StatusInfo { get { return ManagementObject.GetValue<UInt16>("StatusInfo"); } }

        /// <summary>
        /// <b>SystemCreationClassName</b><br/>Class name of the system.
        /// </summary>
        public override String SystemCreationClassName { get { return ManagementObject.GetValue<String>("SystemCreationClassName"); } }

        /// <summary>
        /// <b>SystemName</b><br/>System name of the computer.
        /// </summary>
        public override String SystemName { get { return ManagementObject.GetValue<String>("SystemName"); } }

        /// <summary>
        /// <b>TimeOfLastReset</b><br/>Time the printer was last reset.
        /// </summary>
        public override DateTime TimeOfLastReset { get { return ManagementObject.GetValue<DateTime>("TimeOfLastReset"); } }

        /// <summary>
        /// <b>UntilTime</b><br/>Date and time that the printer can print the last job.
        /// </summary>
        public DateTime UntilTime { get { return ManagementObject.GetValue<DateTime>("UntilTime"); } }

        /// <summary>
        /// <b>VerticalResolution</b><br/>Amount of detail a device can reproduce as defined by the number of pixels on the vertical plane.
        /// </summary>
        public override UInt32 VerticalResolution { get { return ManagementObject.GetValue<UInt32>("VerticalResolution"); } }

        /// <summary>
        /// <b>WorkOffline</b><br/>If TRUE, print jobs can be queued on the computer while the printer is offline.
        /// </summary>
        public Boolean WorkOffline { get { return ManagementObject.GetValue<Boolean>("WorkOffline"); } }

        /// <summary>
        /// The wrapped management object is passed to the base constructor unchanged. Every
        /// property in this class reads its value from ManagementObject on each access and keeps no
        /// copy here, so two reads can differ if the underlying object changes. The names passed to
        /// GetValue must match the property names the object carries. Several of those names differ
        /// in case from the C# members (for example "DeviceId" for DeviceID and "PnpDeviceId" for
        /// PNPDeviceID), so renaming a member must leave its string alone.
        /// </summary>
        public Win32_Printer(DisposableValue<ManagementBaseObject> managementObject) : base(managementObject) { }
    }
}
