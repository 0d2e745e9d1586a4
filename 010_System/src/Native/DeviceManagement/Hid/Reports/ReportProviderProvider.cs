/*
 * Picks a report provider for a HID report descriptor by comparing usages against a fixed list of
 * prototype providers. On a match it returns a fresh instance of the same type with the descriptor
 * assigned.
 */
using System.Linq;
using System.Native.DeviceManagement.Hid.HidCollections;

namespace System.Native.DeviceManagement.Hid.Reports
{
    internal static class ReportProviderProvider
    {
        /// <summary>
        /// The order of this array matters because the first provider whose usage matches wins.
        /// </summary>
        static readonly IReportProvider[] _CachedProviders = new IReportProvider[]
        {
            new ScannedDataReportProvider(),
            new ValueReportProvider()
        };

        /// <summary>
        /// Throws on null arguments or null usages instead of returning false. A descriptor with a
        /// null Usage therefore makes TryGetReportProcessor throw rather than fail.
        /// </summary>
        static bool CanProcess(IReportProvider provider, IHidReportDescriptor reportDescriptor)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            if (reportDescriptor == null)
            {
                throw new ArgumentNullException("reportDescriptor");
            }

            if (provider.Usage == null)
            {
                throw new ArgumentException("Report processor usage is null", "provider");
            }

            if (reportDescriptor.Usage == null)
            {
                throw new ArgumentException("Report usage is null", "reportDescriptor");
            }

            return provider.Usage.Equals(reportDescriptor.Usage);
        }



        public static bool TryGetReportProcessor(IHidReportDescriptor reportDescriptor, out IReportProvider result)
        {
            var provider = _CachedProviders.FirstOrDefault(x => CanProcess(x, reportDescriptor));
            if (provider != null)
            {
                // Each call builds a new instance through Activator, so the cached prototypes are
                // never handed out. Provider types need a public parameterless constructor for
                // this to work.
                result = (IReportProvider)Activator.CreateInstance(provider.GetType());
                result.ReportDescriptor = reportDescriptor;
            }
            else
            {
                result = null;
            }

            return result != null;
        }
    }
}
