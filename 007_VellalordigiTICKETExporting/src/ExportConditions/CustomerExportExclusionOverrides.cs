/*
 * Picks, once per process, the export-condition overrides for the customer named in AppConfig and
 * hands them out per exporter. During static initialization, GetCurrentCustomerExporterOverrides
 * looks for a public static property of this class whose name matches the customer name ignoring
 * case, such as CustomerX, and reads its value. GetCustomerOverride then looks the exporter up in
 * that value's dictionary and returns the condition, or null when there is none.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Exporting.ExportConditions
{
    internal static class CustomerExportExclusionOverrides
    {
        /// <summary>
        /// The current customer overrides, based on the configured customer name
        /// </summary>
        private static readonly CustomerExporterOverrides _CurrentCustomerExporterOverrides = GetCurrentCustomerExporterOverrides();
        private static readonly CustomerExporterOverrides _Empty = new CustomerExporterOverrides(null, new Dictionary<IExporter, ICondition>());

        public class CustomerExporterOverrides
        {
            public string CustomerName { get; private set; }
            public Dictionary<IExporter, ICondition> Overrides { get; private set; }

            public CustomerExporterOverrides(string customerName, IEnumerable<KeyValuePair<IExporter, ICondition>> conditions)
            {
                this.CustomerName = customerName;
                // ToDictionary throws on duplicate keys, so each exporter can carry only one
                // override condition.
                this.Overrides = conditions.ToDictionary(x => x.Key, y => y.Value);
            }

            /// <summary>
            /// Resolves each name through ExporterCache.Default, so two names that resolve to the
            /// same exporter make the chained constructor throw.
            /// </summary>
            public CustomerExporterOverrides(string customerName, IEnumerable<KeyValuePair<string, ICondition>> conditions)
                : this(customerName, conditions.Select(x => new KeyValuePair<IExporter, ICondition>(ExporterCache.Default.Lookup(x.Key), x.Value)))
            {
            }
        }

        /// <summary>
        /// Gets an override condition for the exporter
        /// </summary>
        /// <param name="exporter">The exporter for which to retrieve an override condition (null if none found)</param>
        public static ICondition GetCustomerOverride(IExporter exporter)
        {
            ICondition kludge = null;
            // Guards against both a null exporter and a null current value; a null return tells
            // the caller this exporter has no customer override.
            if (exporter != null && _CurrentCustomerExporterOverrides != null)
            {
                _CurrentCustomerExporterOverrides.Overrides.TryGetValue(exporter, out kludge);
            }
            return kludge;
        }

        /// <summary>
        /// Gets the customer exporter overrides, based upon the customer name from AppConfig and the overridden collection (ie CustomerExportExclusionOverrides.CustomerExporterOverrides.CustomerX)
        /// </summary>
        private static CustomerExporterOverrides GetCurrentCustomerExporterOverrides()
        {
            CustomerExporterOverrides result;
            var customerName = AppConfig.CustomerName;
            // IgnoreCase lets a configured name of customerx select the CustomerX property; a name
            // with no matching property leaves propInfo null.
            var propInfo = typeof(CustomerExportExclusionOverrides).GetProperty(customerName, BindingFlags.Public | BindingFlags.Static | BindingFlags.GetField | BindingFlags.IgnoreCase);
            if (propInfo == null)
            {
                result = _Empty;
            }
            else
            {
                // The target is null because the property is static, and the second null means no
                // index arguments.
                result = (CustomerExporterOverrides)propInfo.GetValue(null, null);
            }
            return result;
        }

        /// <summary>
        /// Each get builds a new instance; the class reads it only once, during static
        /// initialization, and only when the configured name matches.
        /// </summary>
        public static CustomerExporterOverrides CustomerX
        {
            get
            {
                return GetCustomerXOverrides();
            }
        }

        private static CustomerExporterOverrides GetCustomerXOverrides()
        {
            // create the associations
            var overrides = new Dictionary<IExporter, ICondition>
            {
                {  ExporterCache.Default.Lookup("X"), new BinaryCondition() },
            };
            // return
            return new CustomerExporterOverrides("CustomerX", overrides);
        }
    }
}
