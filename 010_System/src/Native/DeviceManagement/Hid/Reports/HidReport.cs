/*
 * Sets out how raw HID data becomes report objects. A store, which is itself a list of providers,
 * looks for a provider that can handle a given report descriptor. That provider's CreateReport
 * then turns a byte array into an IHidReport carrying a report ID, a usage and the raw value.
 * CanProcess tests one provider against one descriptor, while TryGetReportProvider searches the
 * store and signals failure through its bool result.
 */
using System;
using System.Collections.Generic;
using System.Native.DeviceManagement.Hid.HidCollections;
using System.Native.DeviceManagement.Hid.HidCollections.ReportFields;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.Reports
{
    public interface IReportProvider
    {
        IHidReportDescriptor ReportDescriptor { get; set; }
        Usage Usage { get; }

        IHidReport CreateReport (byte[] data);
    }

    public interface IReportProviderStore : IList<IReportProvider>
    {
        bool CanProcess (IReportProvider provider, IHidReportDescriptor reportDescriptor);
        bool TryGetReportProvider (IHidReportDescriptor reportDescriptor, out IReportProvider result);
    }

    public interface IHidReport : IFormattable
    {
        bool Continue { get; }
        byte ReportId { get; }
        Usage Usage { get; }
        byte[] Value { get; }
    }
}
