/*
 * Decides whether the Lorvolin provider may be used by reading the computer system manufacturer
 * through WMI and comparing it with Lorvolin Corporation. The value is queried once and cached in
 * a static field shared by every instance, so later IsValid checks do not repeat the WMI query.
 * GetManagementPropertyValue requires exactly one Win32_ComputerSystem instance and throws
 * otherwise.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Lorvolin {
    using System;
    using System.Linq;
    using System.Management;
    using Vellalor.digiTICKET.Utilities.Attributes;

    /// <summary>
    /// Validity check for classes that use the Lorvolin Dormenex API.
    /// </summary>
    /// <remarks>
    /// The Lorvolin Dormenex API requires binaries from the manufaturer.
    /// This is a wrapper which prevents a program from trying to even load the lorvolin.
    /// </remarks>
    internal class IsLorvolin : IIsValidProvider {
        /// <summary>
        /// Static caches where null or empty counts as not yet read, so an empty reported value
        /// triggers a new query on each access.
        /// </summary>
        private static string _Manufacturer;
        private static string _Model;

        #region IIsValidProvider Members

        public bool IsValid {
            get { return IsApplicableForLorvolin; }
        }

        #endregion

        public static bool IsApplicableForLorvolin {
            // Case is ignored, so LORVOLIN CORPORATION also passes; any other text, including
            // extra spaces, fails.
            get { return Manufacturer.Equals("Lorvolin Corporation", StringComparison.OrdinalIgnoreCase); }
        }

        private static string Manufacturer {
            get {
                if (String.IsNullOrEmpty(_Manufacturer)) {
                    _Manufacturer = GetManagementPropertyValue("Win32_ComputerSystem", "MANUFACTURER").ToString();
                }
                return _Manufacturer;
            }
        }

        private static string Model {
            get {
                if (String.IsNullOrEmpty(_Model)) {
                    _Model = GetManagementPropertyValue("Win32_ComputerSystem", "MODEL").ToString();
                }
                return _Model;
            }
        }

        /// <summary>
        /// The InvalidOperationException for zero or several instances propagates through
        /// Manufacturer to IsValid rather than becoming false.
        /// </summary>
        private static object GetManagementPropertyValue(string path, string propertyName) {
            object result;
            using (var manufacturer = new ManagementClass(path))
            using (var manufacturers = manufacturer.GetInstances()) {
                if (manufacturers.Count == 0) {
                    throw new InvalidOperationException("Unable to find Manangement Class");
                }
                if (manufacturers.Count > 1) {
                    throw new InvalidOperationException("More than one Instance of Manangement Class found");
                }
                // The single instance is disposed once its property has been read, and the
                // property value itself is returned.
                using (var instanceCollection = manufacturers.Cast<ManagementObject>().First()) {
                    result = instanceCollection[propertyName];
                }
            }
            return result;
        }
    }
}
