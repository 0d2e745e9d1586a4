/*
 * Wraps one HID device interface. Its attributes and top-level collection are obtained through
 * delegates that each open and use a handle of their own, and every report descriptor comes from
 * that collection. Input reports are read on a background thread that owns its own stream. That
 * thread keeps only reports whose first byte matches the chosen provider's report id and raises
 * InputReportReceived for each one, or raises it once with the exception that ended reading.
 * Writes open a fresh stream per report and keep it in a single slot, shared by BeginWriteReport,
 * EndWriteReport and CancelWriteReport under _SyncRoot.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Native.DeviceManagement.Hid.Headers;
using System.Native.DeviceManagement.Hid.HidCollections;
using System.Native.DeviceManagement.Hid.Reports;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.Native.DeviceManagement.Hid
{
    /// <summary>
    /// A HID device interface: its report descriptors come from the top-level collection of its
    /// preparsed data; input reports are read on a background thread and handed to the report
    /// provider that fits them; output reports are written to the device file.
    /// </summary>
    internal class HidDevice : DeviceInterfaceElement, IHidDevice
    {
        private readonly OnDemand<HIDD_ATTRIBUTES> _Attributes;
        private readonly OnDemand<TopLevelCollection> _Collection;
        private readonly object _SyncRoot = new object();
        private Thread _ReadThread;
        private volatile bool _Receiving;
        private Stream _WriteStream;
        private int _WriteLength;

        internal HidDevice(DeviceInterfaceElementContext context) : base(context)
        {
            ReportProviderStore = new DefaultReportProviderStore();
            _Attributes = new OnDemand<HIDD_ATTRIBUTES>(() =>
            {
                HIDD_ATTRIBUTES result;
                // If reading fails, the attributes stay all zero, so VendorId, ProductId and
                // Version read 0 rather than throwing.
                if (!this.TryRead(HidDeviceManager.TryGetAttributes, out result))
                    result = default(HIDD_ATTRIBUTES);
                return result;
            });
            _Collection = new OnDemand<TopLevelCollection>(() =>
            {
                SafeHandle handle;
                // Opened with desired access 0, unlike the ReadWrite opens used for reading and
                // writing. A failed open gives TopLevelCollection.Empty instead of an exception.
                if (!TryOpen(0, FILE_SHARE.READ_WRITE, FILE_FLAGS_AND_ATTRIBUTES.DEVICE, out handle))
                    return TopLevelCollection.Empty;
                using (handle)
                    return new TopLevelCollection(handle);
            });
        }

        public event EventHandler<HidReportEventArgs> InputReportReceived;

        public IReportProviderStore ReportProviderStore { get; private set; }
        /// <summary>
        /// Flattens the collection's groups of descriptors and drops duplicates; the query reruns
        /// on each enumeration.
        /// </summary>
        public IEnumerable<IHidReportDescriptor> Reports { get { return _Collection.Value.SelectMany(x => x).Distinct(); } }
        public IEnumerable<IHidReportDescriptor> FeatureReports { get { return Reports.Where(x => x.ReportType == HIDP_REPORT_TYPE.Feature); } }
        public IEnumerable<IHidReportDescriptor> InputReports { get { return Reports.Where(x => x.ReportType == HIDP_REPORT_TYPE.Input); } }
        public IEnumerable<IHidReportDescriptor> OutputReports { get { return Reports.Where(x => x.ReportType == HIDP_REPORT_TYPE.Output); } }
        public Usage Usage { get { return _Collection.Value.Usage; } }
        public ushort VendorId { get { return _Attributes.Value.VendorID; } }
        public ushort ProductId { get { return _Attributes.Value.ProductID; } }
        public ushort Version { get { return _Attributes.Value.VersionNumber; } }
        public string Manufacturer { get { return ReadString(hidsdi.HidD_GetManufacturerString); } }
        public string Product { get { return ReadString(hidsdi.HidD_GetProductString); } }
        public string SerialNumber { get { return ReadString(hidsdi.HidD_GetSerialNumberString); } }
        public bool IsReceivingInputReports { get { return _Receiving; } }

        private string ReadString(Func<SafeHandle, char[], int, bool> read)
        {
            string result;
            // The strings are at most 126 characters plus the terminator (USB string descriptor limit).
            var buffer = new char[127];
            // Passes 254 bytes (127 chars × 2) because the hid.dll calls count bytes, and TrimEnd
            // strips the terminator and the unused zeros. A failed call and a failed TryRead both
            // give null.
            return this.TryRead(h => read(h, buffer, buffer.Length * 2) ? new string(buffer).TrimEnd('\0') : null, out result) ? result : null;
        }

        public bool TryGetFeatureReport(Usage usage, out IHidReportDescriptor reportDescriptor) { return TryGetReport(FeatureReports, usage, out reportDescriptor); }
        public bool TryGetInputReport(Usage usage, out IHidReportDescriptor reportDescriptor) { return TryGetReport(InputReports, usage, out reportDescriptor); }
        public bool TryGetOutputReport(Usage usage, out IHidReportDescriptor reportDescriptor) { return TryGetReport(OutputReports, usage, out reportDescriptor); }

        private static bool TryGetReport(IEnumerable<IHidReportDescriptor> reports, Usage usage, out IHidReportDescriptor result)
        {
            // When several reports share a usage, the first one in Reports wins; if none matches,
            // the result is false with a null descriptor.
            result = reports.FirstOrDefault(x => usage.Equals(x.Usage));
            return result != null;
        }

        public void BeginReceivingInputReportsAsync(IHidReportDescriptor reportDescriptor)
        {
            IReportProvider provider;
            if (!ReportProviderStore.TryGetReportProvider(reportDescriptor, out provider))
                throw new ArgumentException("No report provider handles this report", "reportDescriptor");
            // Binds the provider to this descriptor so that the read loop compares incoming
            // reports against its ReportId.
            provider.ReportDescriptor = reportDescriptor;
            BeginReceivingInputReportsAsync(provider);
        }

        public void BeginReceivingInputReportsAsync(IReportProvider reportProvider)
        {
            if (reportProvider == null)
                throw new ArgumentNullException("reportProvider");
            lock (_SyncRoot)
            {
                // Checked under the lock so two callers cannot both start a reader.
                if (_Receiving)
                    throw new InvalidOperationException("Input reports are already being received.");
                // The stream is opened before _Receiving is set, so an Open failure leaves the
                // device not receiving. The 500 ms ReadTimeout bounds how long the loop waits
                // before it notices that _Receiving has been cleared.
                var stream = new HidStream(Open(FILE_DESIRED_ACCESS.ReadWrite, FILE_SHARE.READ_WRITE, FILE_FLAGS_AND_ATTRIBUTES.DEVICE), FileAccess.Read, _Collection.Value) { ReadTimeout = 500 };
                _Receiving = true;
                // A background thread does not keep the process alive; the thread owns the stream
                // and disposes it.
                _ReadThread = new Thread(() => ReceiveInputReports(stream, reportProvider)) { IsBackground = true, Name = "HID input reports" };
                _ReadThread.Start();
            }
        }

        private void ReceiveInputReports(Stream stream, IReportProvider provider)
        {
            using (stream)
            {
                // One reused buffer of the full input report length, with the report id byte
                // included.
                var data = new byte[_Collection.Value.InputReportByteLength];
                while (_Receiving)
                {
                    // Reports whose first byte is another id are dropped. The buffer is cloned
                    // before CreateReport because the next read overwrites it.
                    try
                    {
                        // A read that times out returns 0 and the loop checks again whether to go on.
                        if (stream.Read(data, 0, data.Length) > 0 && data[0] == provider.ReportDescriptor.ReportId)
                            OnInputReportReceived(new HidReportEventArgs(provider.CreateReport((byte[])data.Clone()), null));
                    }
                    catch (Exception ex)
                    {
                        // Any read or provider error stops the loop. Handlers then get one event
                        // with a null report and the exception, raised on the reader thread like
                        // the other events.
                        _Receiving = false;
                        OnInputReportReceived(new HidReportEventArgs(null, ex));
                    }
                }
            }
        }

        private void OnInputReportReceived(HidReportEventArgs e)
        {
            // Copied to a local so that an unsubscribe between the null check and the call cannot
            // cause a NullReferenceException.
            var handler = InputReportReceived;
            if (handler != null)
                handler(this, e);
        }

        public void EndReceivingInputReports()
        {
            Thread thread;
            lock (_SyncRoot)
            {
                // Clears the flag and the thread slot under the lock so that a new
                // BeginReceivingInputReportsAsync can start afterward.
                _Receiving = false;
                thread = _ReadThread;
                _ReadThread = null;
            }
            // The join runs outside the lock, since the read thread never takes it, and can last
            // up to one read timeout. It is skipped when called from an InputReportReceived
            // handler on the read thread, where joining itself would never return.
            if (thread != null && thread != Thread.CurrentThread)
                thread.Join();
        }

        /// <summary>The output report is the report id followed by the input stream's bytes, padded to the report length.</summary>
        private byte[] GetReportBytes(IHidReportDescriptor reportDescriptor, Stream inputStream)
        {
            // Example: with OutputReportByteLength 8, report id 3 and a 2-byte input stream, the
            // report is [3, a, b, 0, 0, 0, 0, 0]. Bytes that Read leaves unfilled stay zero, and
            // input beyond 7 bytes is not read.
            var report = new byte[_Collection.Value.OutputReportByteLength];
            report[0] = reportDescriptor.ReportId;
            inputStream.Read(report, 1, report.Length - 1);
            return report;
        }

        public int WriteReport(IHidReportDescriptor reportDescriptor, Stream inputStream, TimeSpan timeout)
        {
            var ar = BeginWriteReport(reportDescriptor, inputStream, null, null);
            // On timeout, the pending write's stream is disposed and TimeoutException is thrown;
            // otherwise EndWriteReport finishes the write.
            if (!ar.AsyncWaitHandle.WaitOne(timeout))
            {
                CancelWriteReport();
                throw new TimeoutException();
            }
            return EndWriteReport(ar);
        }

        public IAsyncResult BeginWriteReport(IReportProvider reportProvider, Stream inputStream, AsyncCallback callback, object state)
        {
            return BeginWriteReport(reportProvider.ReportDescriptor, inputStream, callback, state);
        }

        public IAsyncResult BeginWriteReport(IHidReportDescriptor reportDescriptor, Stream inputStream, AsyncCallback callback, object state)
        {
            if (reportDescriptor == null)
                throw new ArgumentNullException("reportDescriptor");
            // Built before the lock, so the input stream is read even if opening the device then
            // fails.
            var report = GetReportBytes(reportDescriptor, inputStream);
            lock (_SyncRoot)
            {
                // Each write opens its own handle. _WriteStream and _WriteLength hold one pending
                // write, which EndWriteReport and CancelWriteReport take from this slot.
                _WriteStream = new HidStream(Open(FILE_DESIRED_ACCESS.ReadWrite, FILE_SHARE.READ_WRITE, FILE_FLAGS_AND_ATTRIBUTES.DEVICE), FileAccess.Write, _Collection.Value);
                _WriteLength = report.Length;
                return _WriteStream.BeginWrite(report, 0, report.Length, callback, state);
            }
        }

        public int EndWriteReport(IAsyncResult ar)
        {
            Stream stream;
            lock (_SyncRoot)
            {
                stream = _WriteStream;
                _WriteStream = null;
            }
            // The stream is disposed whether EndWrite succeeds or throws.
            using (stream)
                stream.EndWrite(ar);
            // Returns the padded report length, not the number of bytes taken from the input
            // stream.
            return _WriteLength;
        }

        public void CancelWriteReport()
        {
            lock (_SyncRoot)
            {
                // Disposing the stream closes the device handle under the pending write, and
                // clearing the slot lets a later BeginWriteReport start fresh.
                if (_WriteStream != null)
                    _WriteStream.Dispose();
                _WriteStream = null;
            }
        }

        /// <summary>The device file, read and written one whole report at a time.</summary>
        private sealed class HidStream : InterfaceStream
        {
            /// <summary>
            /// The buffer sizes follow the report lengths, so each read or write moves one whole
            /// report.
            /// </summary>
            private readonly int _ReadBufferSize, _WriteBufferSize;

            public HidStream(SafeHandle handle, FileAccess fileAccess, TopLevelCollection collection) : base(handle, fileAccess)
            {
                // Math.Max keeps each size at least 1 when the collection gives a report length of
                // 0.
                _ReadBufferSize = Math.Max(1, (int)collection.InputReportByteLength);
                _WriteBufferSize = Math.Max(1, (int)collection.OutputReportByteLength);
            }

            protected override int ReadBufferSize { get { return _ReadBufferSize; } }
            protected override int WriteBufferSize { get { return _WriteBufferSize; } }
        }
    }
}
