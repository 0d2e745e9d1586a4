/*
 * Defines the contract for a HID device: its identity, its report descriptors grouped by type, and
 * reading and writing reports. Input reports arrive through InputReportReceived after
 * BeginReceivingInputReportsAsync starts delivery. Delivery runs until EndReceivingInputReports,
 * and IsReceivingInputReports shows whether it is running. Reports are written either
 * synchronously with a timeout or through the Begin/End async pattern. Each read and write entry
 * point has overloads for a report descriptor or an IReportProvider.
 */
using System.Collections.Generic;
using System.IO;
using System.Native.DeviceManagement.Hid.HidCollections;
using System.Native.DeviceManagement.Hid.Reports;

namespace System.Native.DeviceManagement.Hid
{
    public interface IHidDevice : IDeviceInterfaceElement, IDeviceInfoElement, IDeviceNode
    {
        IReportProviderStore ReportProviderStore { get; }
        IEnumerable<IHidReportDescriptor> FeatureReports { get; }
        IEnumerable<IHidReportDescriptor> InputReports { get; }
        string Manufacturer { get; }
        IEnumerable<IHidReportDescriptor> OutputReports { get; }
        string Product { get; }
        ushort ProductId { get; }
        IEnumerable<IHidReportDescriptor> Reports { get; }
        string SerialNumber { get; }
        Usage Usage { get; }
        ushort VendorId { get; }
        ushort Version { get; }

        /// <summary>
        /// Raised for each received input report while receiving is active. Subscribe before
        /// starting so early reports are not missed.
        /// </summary>
        event EventHandler<HidReportEventArgs> InputReportReceived;

        /// <summary>
        /// Starts delivering input reports for one descriptor or provider. Pair it with
        /// EndReceivingInputReports to stop.
        /// </summary>
        void BeginReceivingInputReportsAsync(IHidReportDescriptor reportDescriptor);
        void BeginReceivingInputReportsAsync(IReportProvider reportProvider);
        void EndReceivingInputReports();
        bool IsReceivingInputReports { get; }

        /// <summary>
        /// Follows the IAsyncResult pattern: pass the returned result to EndWriteReport to finish
        /// the write and get its int result. CancelWriteReport cancels a pending write.
        /// </summary>
        IAsyncResult BeginWriteReport(IHidReportDescriptor reportDescriptor, Stream inputStream, AsyncCallback callback, object state);
        IAsyncResult BeginWriteReport(IReportProvider reportProvider, Stream inputStream, AsyncCallback callback, object state);
        void CancelWriteReport();
        int EndWriteReport(IAsyncResult ar);
        /// <summary>
        /// Each TryGet looks up a report of one type by usage. It returns false when none matches,
        /// leaving the out descriptor unusable.
        /// </summary>
        bool TryGetFeatureReport(Usage usage, out IHidReportDescriptor reportDescriptor);
        bool TryGetInputReport(Usage usage, out IHidReportDescriptor reportDescriptor);
        bool TryGetOutputReport(Usage usage, out IHidReportDescriptor reportDescriptor);
        /// <summary>
        /// Synchronous write of the report read from inputStream, bounded by the given timeout.
        /// </summary>
        int WriteReport(IHidReportDescriptor reportDescriptor, Stream inputStream, TimeSpan timeout);
    }
}
