/*
 * Wraps one WMI Win32_Printer instance and adds that class's own properties on top of the
 * CIM_Printer ones. These are read the same way, with false, zero, an empty string or an empty
 * array as defaults, or through the date helper. GetDevices queries WMI for every printer and
 * wraps each result. The WMI method wrappers declared here all throw NotSupportedException, so
 * only property reads and enumeration work through this class.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Vellalor.digiTICKET.Controls.Hardware.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Wmi
{
    internal class Win32_Printer : CIM_Printer
    {
        public UInt32 Attributes => GetPropertyOrDefault(ManagementObject, "Attributes", 0U);
        public UInt32 AveragePagesPerMinute => GetPropertyOrDefault(ManagementObject, "AveragePagesPerMinute", 0U);
        public string Comment => GetPropertyOrDefault(ManagementObject, "Comment", string.Empty);
        public Boolean Default => GetPropertyOrDefault(ManagementObject, "Default", false);
        public UInt32 DefaultPriority => GetPropertyOrDefault(ManagementObject, "DefaultPriority", 0U);
        public Boolean Direct => GetPropertyOrDefault(ManagementObject, "Direct", false);
        public Boolean DoCompleteFirst => GetPropertyOrDefault(ManagementObject, "DoCompleteFirst", false);
        public string DriverName => GetPropertyOrDefault(ManagementObject, "DriverName", string.Empty);
        public Boolean EnableBIDI => GetPropertyOrDefault(ManagementObject, "EnableBIDI", false);
        public Boolean EnableDevQueryPrint => GetPropertyOrDefault(ManagementObject, "EnableDevQueryPrint", false);
        public UInt16 ExtendedDetectedErrorState => GetPropertyOrDefault(ManagementObject, "ExtendedDetectedErrorState", (UInt16)0);
        public UInt16 ExtendedPrinterStatus => GetPropertyOrDefault(ManagementObject, "ExtendedPrinterStatus", (UInt16)0);
        public Boolean Hidden => GetPropertyOrDefault(ManagementObject, "Hidden", false);
        public Boolean KeepPrintedJobs => GetPropertyOrDefault(ManagementObject, "KeepPrintedJobs", false);
        public Boolean Local => GetPropertyOrDefault(ManagementObject, "Local", false);
        public string Location => GetPropertyOrDefault(ManagementObject, "Location", string.Empty);
        public Boolean Network => GetPropertyOrDefault(ManagementObject, "Network", false);
        public string Parameters => GetPropertyOrDefault(ManagementObject, "Parameters", string.Empty);
        public string PortName => GetPropertyOrDefault(ManagementObject, "PortName", string.Empty);
        public string[] PrinterPaperNames => GetPropertyOrDefault(ManagementObject, "PrinterPaperNames", new string[0]);
        public UInt32 PrinterState => GetPropertyOrDefault(ManagementObject, "PrinterState", 0U);
        public string PrintJobDataType => GetPropertyOrDefault(ManagementObject, "PrintJobDataType", string.Empty);
        public string PrintProcessor => GetPropertyOrDefault(ManagementObject, "PrintProcessor", string.Empty);
        public UInt32 Priority => GetPropertyOrDefault(ManagementObject, "Priority", 0U);
        public Boolean Published => GetPropertyOrDefault(ManagementObject, "Published", false);
        public Boolean Queued => GetPropertyOrDefault(ManagementObject, "Queued", false);
        public Boolean RawOnly => GetPropertyOrDefault(ManagementObject, "RawOnly", false);
        public string SeparatorFile => GetPropertyOrDefault(ManagementObject, "SeparatorFile", string.Empty);
        public string ServerName => GetPropertyOrDefault(ManagementObject, "ServerName", string.Empty);
        public Boolean Shared => GetPropertyOrDefault(ManagementObject, "Shared", false);
        public string ShareName => GetPropertyOrDefault(ManagementObject, "ShareName", string.Empty);
        public Boolean SpoolEnabled => GetPropertyOrDefault(ManagementObject, "SpoolEnabled", false);
        /// <summary>
        /// StartTime and UntilTime go through the date helper, like TimeOfLastReset in the base
        /// class.
        /// </summary>
        public DateTime StartTime => GetDateTimeOrMinValue(ManagementObject, "StartTime");
        public DateTime UntilTime => GetDateTimeOrMinValue(ManagementObject, "UntilTime");
        public Boolean WorkOffline => GetPropertyOrDefault(ManagementObject, "WorkOffline", false);

        /// <summary>
        /// Unlike the base constructor, this one is public, so any caller holding a management
        /// object can wrap it; GetDevices is the caller shown here.
        /// </summary>
        public Win32_Printer([NotNull]ManagementObject managementObject)
            : base(managementObject)
        {
        }

        /// <summary>
        /// This method and the eight after it throw NotSupportedException for any argument, so none
        /// of them ever returns its UInt32 result.
        /// </summary>
        public UInt32 AddPrinterConnection(string name)
        {
            throw new System.NotSupportedException();
        }

        public UInt32 CancelAllJobs()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// The out parameter is never assigned, which C# allows because the body always throws.
        /// </summary>
        public UInt32 GetSecurityDescriptor(out Win32_SecurityDescriptor Descriptor)
        {
            throw new System.NotSupportedException();
        }

        public UInt32 Pause()
        {
            throw new System.NotSupportedException();
        }

        public UInt32 PrintTestPage()
        {
            throw new System.NotSupportedException();
        }

        public UInt32 RenamePrinter(string newPrinterName)
        {
            throw new System.NotSupportedException();
        }

        public UInt32 Resume()
        {
            throw new System.NotSupportedException();
        }

        public UInt32 SetDefaultPrinter()
        {
            throw new System.NotSupportedException();
        }

        public UInt32 SetSecurityDescriptor(Win32_SecurityDescriptor descriptor)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// This is an iterator, so the WMI query runs only when enumeration starts, and each new
        /// enumeration runs the query again.
        /// </summary>
        public static IEnumerable<Win32_Printer> GetDevices()
        {
            // Given just a class name, SelectQuery selects every instance of that class. The
            // searcher is disposed when enumeration finishes or when the enumerator is disposed
            // early.
            using (var searcher = new ManagementObjectSearcher(new SelectQuery("Win32_Printer")))
            {
                // Each result is wrapped as it arrives, so a caller that stops early never wraps
                // the remaining printers.
                foreach (ManagementObject x in searcher.Get())
                    yield return new Win32_Printer(x);
            }
        }
    }
}
