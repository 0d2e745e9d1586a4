/*
 * Wraps one WMI Win32_PrinterDriver instance and exposes its properties as typed read-only values.
 * Each property passes its own default to GetPropertyOrDefault: an empty string for text, an empty
 * array for DependentFiles and zero for Version. GetDevices queries WMI for every printer driver
 * and yields one wrapper per result.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Wmi {
	internal class Win32_PrinterDriver : CIM_Service {
		public string ConfigFile {
			get {
				return GetPropertyOrDefault(ManagementObject, "ConfigFile", string.Empty);
			}
		}

		public string DataFile {
			get {
				return GetPropertyOrDefault(ManagementObject, "DataFile", string.Empty);
			}
		}

		public string DefaultDataType {
			get {
				return GetPropertyOrDefault(ManagementObject, "DefaultDataType", string.Empty);
			}
		}

		public string[] DependentFiles {
			get {
				// A new empty array is allocated as the default on each read.
				return GetPropertyOrDefault(ManagementObject, "DependentFiles", new string[0]);
			}
		}

		public string DriverPath {
			get {
				return GetPropertyOrDefault(ManagementObject, "DriverPath", string.Empty);
			}
		}

		public string FilePath {
			get {
				return GetPropertyOrDefault(ManagementObject, "FilePath", string.Empty);
			}
		}

		public string HelpFile {
			get {
				return GetPropertyOrDefault(ManagementObject, "HelpFile", string.Empty);
			}
		}

		public string InfName {
			get {
				return GetPropertyOrDefault(ManagementObject, "InfName", string.Empty);
			}
		}

		public string MonitorName {
			get {
				return GetPropertyOrDefault(ManagementObject, "MonitorName", string.Empty);
			}
		}

		public string OEMUrl {
			get {
				return GetPropertyOrDefault(ManagementObject, "OEMUrl", string.Empty);
			}
		}

		public string SupportedPlatform {
			get {
				return GetPropertyOrDefault(ManagementObject, "SupportedPlatform", string.Empty);
			}
		}

		public ushort Version {
			get {
				return GetPropertyOrDefault(ManagementObject, "Version", (ushort)0);
			}
		}

		public Win32_PrinterDriver([NotNull] ManagementObject managementObject)
			: base(managementObject) {
		}

		/// <summary>
		/// None of these three members call into WMI; each one throws NotSupportedException.
		/// </summary>
		public uint AddPrinterDriver(Win32_PrinterDriver driverInfo) {
			throw new NotSupportedException();
		}

		public uint StartService() {
			throw new NotSupportedException();
		}

		public uint StopService() {
			throw new NotSupportedException();
		}

		/// <summary>
		/// Iteration is lazy, so the query runs on the first MoveNext. The using block disposes the
		/// searcher when iteration finishes, or when the enumerator is disposed early, for example
		/// by breaking out of a foreach.
		/// </summary>
		public static IEnumerable<Win32_PrinterDriver> GetDevices() {
			SelectQuery query = new SelectQuery("Win32_PrinterDriver");
			using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query)) {
				foreach (ManagementObject obj in searcher.Get()) {
					yield return new Win32_PrinterDriver(obj);
				}
			}
		}
	}
}
