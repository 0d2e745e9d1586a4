using System;
using System.Reflection;

namespace DriverLicense
{
    internal static partial class LicensingModule
    {
        /// <summary>
        /// A card value with surrounding blanks removed; the AAMVA "not available" markers (NONE,
        /// UNAVL) give an empty string and null gives an empty string.
        /// </summary>
        internal static string Sanitize(string Value)
        {
            Value = (Value ?? string.Empty).Trim();
            string upper = Value.ToUpperInvariant();
            return (upper == "NONE" || upper == "UNAVL" || upper == "UNAVAIL") ? string.Empty : Value;
        }

        /// <summary>Sanitize for optional values: null stays null.</summary>
        internal static string SanitizeOptional(string Value)
        {
            return Value == null ? null : Sanitize(Value);
        }

        /// <summary>Name and version of this library, as licence messages show it.</summary>
        internal static string GetEnvironmentName()
        {
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            return name.Name + " " + name.Version.ToString();
        }

        internal static string ProductName()
        {
            return Assembly.GetExecutingAssembly().GetName().Name;
        }

        /// <summary>The hardware-lock messages name a service host apart from a desktop one.</summary>
        internal static bool UseAlternateLabel()
        {
            return License.IsRunningAsService;
        }
    }
}
