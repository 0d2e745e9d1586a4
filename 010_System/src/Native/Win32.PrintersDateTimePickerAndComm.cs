namespace System.Native
{
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using static Runtime.InteropServices.Marshal;

    public static partial class Win32
    {
        private static T[] EnumForms<T>(Runtime.InteropServices.SafeHandle hPrinter, FORM_INFO_LEVEL formType)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            T[] result;

            var bytes = 0;
            var returned = 0;
            // The first call passes no buffer, only to learn the size needed in bytes. Its
            // return value is ignored, because it fails by design when forms exist.
            EnumForms(hPrinter.DangerousGetHandle(), formType, IntPtr.Zero, 0, ref bytes, ref returned);
            using (var pFormInfo = Alloc(bytes))
            {
                // The second call fills a buffer of exactly the size reported, and returned gives
                // the number of entries that ToArray reads.
                MustEqual(EnumForms(hPrinter.DangerousGetHandle(), formType, pFormInfo.DangerousGetHandle(), bytes, ref bytes, ref returned), true);
                result = MarshalSafe.ToArray<T>(pFormInfo, returned);
            }

            return result;
        }

        public static FORM_INFO_1[] EnumForms1(Runtime.InteropServices.SafeHandle hPrinter) => EnumForms<FORM_INFO_1>(hPrinter, FORM_INFO_LEVEL.FORM_INFO_1);

        public static FORM_INFO_2[] EnumForms2(Runtime.InteropServices.SafeHandle hPrinter) => EnumForms<FORM_INFO_2>(hPrinter, FORM_INFO_LEVEL.FORM_INFO_2);

        [Obsolete("Not fully implemented", true)]
        public static System.Collections.Generic.IEnumerable<string> EnumInstalledPrinterNames()
        {
            yield break;
        }

        private static T[] EnumJobs<T>(Runtime.InteropServices.SafeHandle hPrinter, int firstJob, int numJobs, JOB_INFO_LEVEL jobType)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            T[] result;

            // The first call with no buffer reports the bytes needed for the jobs in the
            // firstJob..numJobs range.
            EnumJobs(hPrinter.DangerousGetHandle(), firstJob, numJobs, jobType, IntPtr.Zero, 0, out int bytes, out int returned);
            using (var pJob = Alloc(bytes))
            {
                MustEqual(EnumJobs(hPrinter.DangerousGetHandle(), firstJob, numJobs, jobType, pJob.DangerousGetHandle(), bytes, out bytes, out returned), true);
                result = MarshalSafe.ToArray<T>(pJob, returned);
            }

            return result;
        }

        public static JOB_INFO_1[] EnumJobs1(Runtime.InteropServices.SafeHandle hPrinter, int firstJob, int numJobs) => EnumJobs<JOB_INFO_1>(hPrinter, firstJob, numJobs, JOB_INFO_LEVEL.JOB_INFO_1);

        public static JOB_INFO_2[] EnumJobs2(Runtime.InteropServices.SafeHandle hPrinter, int firstJob, int numJobs) => EnumJobs<JOB_INFO_2>(hPrinter, firstJob, numJobs, JOB_INFO_LEVEL.JOB_INFO_2);

        public static JOB_INFO_3[] EnumJobs3(Runtime.InteropServices.SafeHandle hPrinter, int firstJob, int numJobs) => EnumJobs<JOB_INFO_3>(hPrinter, firstJob, numJobs, JOB_INFO_LEVEL.JOB_INFO_3);

        /// <summary>
        /// Discards all data remaining in a printer driver's internal buffer.
        /// Sends the data immediately after preparing the rendered page for printing.
        /// There is no guarantee that the printer will physically print the output.
        /// </summary>
        public static int FlushPrinter(Runtime.InteropServices.SafeHandle hPrinter, Runtime.InteropServices.SafeHandle hBuffer, int bufferSize, TimeSpan sleep)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            if (hBuffer == null)
            {
                throw new ArgumentNullException(nameof(hBuffer));
            }

            if (hBuffer.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hBuffer));
            }

            MustEqual(FlushPrinter(hPrinter.DangerousGetHandle(), hBuffer.DangerousGetHandle(), bufferSize, out int written, (int)sleep.TotalMilliseconds), true);
            return written;
        }

        public static string GetDefaultPrinter()
        {
            var charCount = 0;
            // Called with a null buffer, charCount receives the required length, including the
            // terminator. Zero means the call failed, so the last Win32 error is thrown.
            GetDefaultPrinter((StringBuilder)null, ref charCount);
            if (charCount == 0)
            {
                throw new System.ComponentModel.Win32Exception();
            }

            var printer = new StringBuilder(charCount);
            MustEqual(GetDefaultPrinter(printer, ref charCount), true);
            return printer.ToString();
        }

        private static int GetDocumentPropertiesSize(IntPtr hWnd, Runtime.InteropServices.SafeHandle hPrinter, string deviceName)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            if (deviceName == null)
            {
                throw new ArgumentNullException(nameof(deviceName));
            }

            if (deviceName == string.Empty)
            {
                throw new ArgumentException("Value is empty", nameof(deviceName));
            }

            // Passing null buffers with mode 0 makes DocumentProperties return the size a DEVMODE
            // for this device needs. The result must be positive.
            return MustBeGreaterThan(DocumentProperties(hWnd, hPrinter.DangerousGetHandle(), deviceName, IntPtr.Zero, IntPtr.Zero, 0), 0);
        }

        public static FORM_INFO_1 GetForm1(Runtime.InteropServices.SafeHandle hPrinter, string formName)
        {
            // The sizing call is expected to fail and set bytes. Only a zero byte count is treated
            // as an error, so its return value is ignored.
            GetForm(hPrinter.DangerousGetHandle(), formName, 1, IntPtr.Zero, 0, out int bytes);
            if (bytes == 0)
            {
                throw new System.ComponentModel.Win32Exception();
            }

            FORM_INFO_1 result;

            using (var pForm = Alloc(bytes))
            {
                MustEqual(GetForm(hPrinter.DangerousGetHandle(), formName, 1, pForm.DangerousGetHandle(), bytes, out bytes), true);
                result = MarshalSafe.ToStruct<FORM_INFO_1>(pForm);
            }

            return result;
        }

        public static FORM_INFO_2 GetForm2(Runtime.InteropServices.SafeHandle hPrinter, string formName)
        {
            GetForm(hPrinter.DangerousGetHandle(), formName, 2, IntPtr.Zero, 0, out int bytes);
            if (bytes == 0)
            {
                throw new System.ComponentModel.Win32Exception();
            }

            FORM_INFO_2 result;

            using (var pForm = Alloc(bytes))
            {
                MustEqual(GetForm(hPrinter.DangerousGetHandle(), formName, 2, pForm.DangerousGetHandle(), bytes, out bytes), true);
                result = MarshalSafe.ToStruct<FORM_INFO_2>(pForm);
            }

            return result;
        }

        public static JOB_INFO_1 GetJob1(Runtime.InteropServices.SafeHandle hPrinter, uint jobId)
        {
            // Same sizing pattern as GetForm1. Zero bytes means the job could not be queried.
            GetJob(hPrinter.DangerousGetHandle(), jobId, 1, IntPtr.Zero, 0, out int bytes);
            if (bytes == 0)
            {
                throw new System.ComponentModel.Win32Exception();
            }

            JOB_INFO_1 result;

            using (var pJob = Alloc(bytes))
            {
                MustEqual(GetJob(hPrinter.DangerousGetHandle(), jobId, 1, pJob.DangerousGetHandle(), bytes, out bytes), true);
                result = MarshalSafe.ToStruct<JOB_INFO_1>(pJob);
            }

            return result;
        }

        public static JOB_INFO_2 GetJob2(Runtime.InteropServices.SafeHandle hPrinter, uint jobId)
        {
            GetJob(hPrinter.DangerousGetHandle(), jobId, 2, IntPtr.Zero, 0, out int bytes);
            if (bytes == 0)
            {
                throw new System.ComponentModel.Win32Exception();
            }

            JOB_INFO_2 result;

            using (var pJob = Alloc(bytes))
            {
                MustEqual(GetJob(hPrinter.DangerousGetHandle(), jobId, 2, pJob.DangerousGetHandle(), bytes, out bytes), true);
                result = MarshalSafe.ToStruct<JOB_INFO_2>(pJob);
            }

            return result;
        }

        private static T GetPrinterInfo<T>(Runtime.InteropServices.SafeHandle hPrinter, PRINTER_INFO_LEVEL level)
            where T : struct
        {
            GetPrinter(hPrinter, level, null, 0, out int bytes);
            // This buffer comes from the CoTaskMem allocator, unlike the Alloc buffers used in the
            // other query methods.
            using (var pPrinterEnum = AllocImpl(bytes, MemoryAllocationType.CoMemTask))
            {
                MustEqual(GetPrinter(hPrinter, level, pPrinterEnum, bytes, out bytes), true);
                return MarshalSafe.ToStruct<T>(pPrinterEnum);
            }
        }

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dd162691.aspx
        /// Retrieves data about a specified printer.
        /// </summary>
        public static PRINTER_INFO_1 GetPrinterInfo1(Runtime.InteropServices.SafeHandle hPrinter) => GetPrinterInfo<PRINTER_INFO_1>(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_1);

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dd162692.aspx
        /// Retrieves data about a specified printer.
        /// </summary>
        public static PRINTER_INFO_2 GetPrinterInfo2(Runtime.InteropServices.SafeHandle hPrinter) => GetPrinterInfo<PRINTER_INFO_2>(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_2);

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dd162750(v=vs.85).aspx
        /// Retrieves a printer's printer-share security information.
        /// </summary>
        public static PRINTER_INFO_3 GetPrinterInfo3(Runtime.InteropServices.SafeHandle hPrinter) => GetPrinterInfo<PRINTER_INFO_3>(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_3);

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dd162694(v=vs.85).aspx
        /// Retrieves printer registration information.
        /// </summary>
        public static PRINTER_INFO_4 GetPrinterInfo4(Runtime.InteropServices.SafeHandle hPrinter) => GetPrinterInfo<PRINTER_INFO_4>(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_4);

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dd162695(v=vs.85).aspx
        /// Retrieves control and device settings for a printer.
        /// </summary>
        public static PRINTER_INFO_5 GetPrinterInfo5(Runtime.InteropServices.SafeHandle hPrinter) => GetPrinterInfo<PRINTER_INFO_5>(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_5);

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dd162696(v=vs.85).aspx
        /// Retrieves status information for a printer.
        /// </summary>
        public static PRINTER_INFO_6 GetPrinterInfo6(Runtime.InteropServices.SafeHandle hPrinter) => GetPrinterInfo<PRINTER_INFO_6>(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_6);

        public static PRINTER_INFO_7 GetPrinterInfo7(Runtime.InteropServices.SafeHandle hPrinter) => GetPrinterInfo<PRINTER_INFO_7>(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_7);

        public static PRINTER_INFO_8 GetPrinterInfo8(Runtime.InteropServices.SafeHandle hPrinter) => GetPrinterInfo<PRINTER_INFO_8>(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_8);

        public static PRINTER_INFO_9 GetPrinterInfo9(Runtime.InteropServices.SafeHandle hPrinter) => GetPrinterInfo<PRINTER_INFO_9>(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_9);

        public static IntPtr GetSpoolFileHandle(Runtime.InteropServices.SafeHandle hPrinter)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            return MustNotEqual(GetSpoolFileHandle(hPrinter.DangerousGetHandle()), InvalidHandle);
        }

        public static bool IsValidDevmode(ref DEVMODE devMode) => IsValidDevmode(ref devMode, Marshal.SizeOf(devMode));

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dd162754(v=vs.85).aspx
        /// Pauses a printer.
        /// </summary>
        public static void PausePrinter(Runtime.InteropServices.SafeHandle hPrinter) => SetPrinter(hPrinter, 0, null, PRINTER_CONTROL.PAUSE);

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dd162757(v=vs.85).aspx
        /// Deletes all print jobs in the print queue for a specified printer.
        /// </summary>
        public static void PurgePrinter(Runtime.InteropServices.SafeHandle hPrinter) => SetPrinter(hPrinter, 0, null, PRINTER_CONTROL.PURGE);

        /// <summary>
        /// Retrieves data from the specified printer's internal buffer.
        /// </summary>
        public static int ReadPrinter(Runtime.InteropServices.SafeHandle hPrinter, Runtime.InteropServices.SafeHandle hBuffer, int bufferSize)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            if (hBuffer == null)
            {
                throw new ArgumentNullException(nameof(hBuffer));
            }

            if (hBuffer.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hBuffer));
            }

            MustEqual(ReadPrinter(hPrinter.DangerousGetHandle(), hBuffer.DangerousGetHandle(), bufferSize, out int read), true);
            return read;
        }

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dd162770(v=vs.85).aspx
        /// Resets the printer's default data type, device mode, and environmental variables.
        /// </summary>
        public static void ResetPrinter(Runtime.InteropServices.SafeHandle hPrinter, ref PRINTER_DEFAULTS defaults)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            MustEqual(ResetPrinter(hPrinter.DangerousGetHandle(), ref defaults), true);
        }

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dd162775(v=vs.85).aspx
        /// Resumes a printer and restarts printing.
        /// </summary>
        public static void ResumePrinter(Runtime.InteropServices.SafeHandle hPrinter) => SetPrinter(hPrinter, 0, null, PRINTER_CONTROL.RESUME);

        public static void SetDefaultPrinter(string printer)
        {
            if (printer == null)
            {
                throw new ArgumentNullException(nameof(printer));
            }

            MustEqual(SetDefaultPrinter_(printer), true);
        }

        /// <summary>
        /// Sets the data for a printer object.
        /// </summary>
        public static void SetPrinter(Runtime.InteropServices.SafeHandle hPrinter, PRINTER_INFO_LEVEL level, Runtime.InteropServices.SafeHandle hPrinterInfo, PRINTER_CONTROL command)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            if (hPrinterInfo != null && hPrinterInfo.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinterInfo));
            }

            MustEqual(SetPrinter(hPrinter.DangerousGetHandle(), level, hPrinterInfo == null ? IntPtr.Zero : hPrinterInfo.DangerousGetHandle(), command), true);
        }

        /// <summary>
        /// Sets the printer status to the specified state.
        /// </summary>
        public static void SetPrinterStatus(Runtime.InteropServices.SafeHandle hPrinter, PRINTER_STATUS value)
        {
            // The buffer holds the full 32-bit status value.
            using (var pBuffer = Alloc<int>((int)value))
            {
                SetPrinter(hPrinter, 0, pBuffer, PRINTER_CONTROL.SET_STATUS);
            }
        }

        /// <summary>
        /// Notifies the print spooler that a print job is beginning.
        /// </summary>
        public static void StartDocPrinter(Runtime.InteropServices.SafeHandle hPrinter, ref DOC_INFO_1 docInfo1)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            // ref DOC_INFO_1 Provides information about the spool file
            MustEqual(StartDocPrinter(hPrinter.DangerousGetHandle(), 1, ref docInfo1), true);
        }

        /// <summary>
        /// Notifies an GDI printer driver that the application is about to begin sending data to a page of the specified print job.
        /// </summary>
        public static void StartPagePrinter(Runtime.InteropServices.SafeHandle hPrinter)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            MustEqual(StartPagePrinter(hPrinter.DangerousGetHandle()), true);
        }

        public static bool TryOpenPrinter(string printerName, ref PRINTER_DEFAULTS printerDefaults, out Runtime.InteropServices.SafeHandle hPrinter)
        {
            hPrinter = null;
            // A null or empty name returns false without calling OpenPrinter.
            if (!string.IsNullOrEmpty(printerName))
            {
                // The raw handle is wrapped with ownsHandle true, so disposing the returned handle
                // closes the printer.
                hPrinter = OpenPrinter(printerName, out IntPtr phPrinter, ref printerDefaults) ? new SafePrinterHandle(phPrinter, true) : null;
            }

            return hPrinter != null;
        }

        /// <summary>
        /// Writes data to the internal buffer of a specified printer.
        /// </summary>
        public static int WritePrinter(Runtime.InteropServices.SafeHandle hPrinter, Runtime.InteropServices.SafeHandle hBuffer, int bufferSize)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException(nameof(hPrinter));
            }

            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hPrinter));
            }

            if (hBuffer == null)
            {
                throw new ArgumentNullException(nameof(hBuffer));
            }

            if (hBuffer.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hBuffer));
            }

            MustEqual(WritePrinter(hPrinter.DangerousGetHandle(), hBuffer.DangerousGetHandle(), bufferSize, out int written), true);
            return written;
        }

        #region NetApi32 Library

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/ms738524
        /// </summary>
        public static IPAddress NetGetIpAddress(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            var ip = default(IPAddress);
            // Dotted IPv4 text, including the octal and hex forms, is parsed locally without a
            // lookup. Any other host goes to DNS, and the first address returned is used.
            if (!TryParseIpv4(uri.Host, out ip))
            {
                ip = Dns.GetHostEntry(uri.Host).AddressList.FirstOrDefault();
            }

            if (ip == null)
            {
                throw new InvalidOperationException("Unable to determine IP address");
            }

            return ip;
        }

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/ms738526(v=vs.85).aspx
        /// </summary>
        public static IPAddress NetGetIpAddress(Uri uri, TimeSpan timeout)
        {
            // The lookup is started asynchronously so that the wait can be bounded by the timeout.
            // On timeout it throws, and the pending lookup is not ended.
            var iar = Dns.BeginGetHostEntry(uri.Host, null, null);
            // TotalMilliseconds is cast to int, so a timeout longer than int.MaxValue milliseconds
            // does not fit the wait call.
            var connected = iar.AsyncWaitHandle.WaitOne((int)timeout.TotalMilliseconds, false);
            if (!connected)
            {
                throw new TimeoutException("Timeout getting host entry");
            }

            IPAddress ip;
            try
            {
                var entry = Dns.EndGetHostEntry(iar);
                if (entry == null || entry.AddressList == null || entry.AddressList.Length == 0)
                {
                    throw new InvalidOperationException("Invalid host");
                }

                ip = entry.AddressList[0];
            }
            catch (Exception ex)
            {
                // Every lookup failure, including the empty-list case above, is rethrown as
                // InvalidOperationException with the original as the inner exception.
                throw new InvalidOperationException("Invalid host", ex);
            }

            return ip;
        }

        public static bool NetInternetCheckConnection(Uri uri) => NetInternetCheckConnection(uri, TimeSpan.FromSeconds(60));

        public static bool NetInternetCheckConnection(Uri uri, TimeSpan timeout)
        {
            if (uri == null)
            {
                throw new ArgumentNullException(nameof(uri));
            }

            var canConnect = default(bool);
            try
            {
                // Both the lookup and the connect use the same timeout, so the worst-case total
                // wait is about twice the timeout.
                var ip = NetGetIpAddress(uri, timeout);
                using (var connection = new System.Net.Sockets.Socket(ip.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp))
                {
                    // uri.Port is the scheme's default port when the URI gives none.
                    var endpoint = new IPEndPoint(ip, uri.Port);
                    SocketConnect(connection, endpoint, timeout);
                    canConnect = connection.Connected;
                }
            }
            catch
            {
                canConnect = false;
            }

            return canConnect;
        }

        private static bool TryParseIpv4(string ip, out IPAddress value)
        {
            var isValid = false;
            value = null;
            if (!string.IsNullOrEmpty(ip))
            {
                try
                {
                    isValid = true;
                    var n = ip.IndexOf(' ');
                    if (n != -1)
                    {
                        // Stop at the first space
                        ip = ip.Substring(0, n);
                    }

                    // A trailing dot, or an input that began with a space and is now empty, is
                    // never parsed and leaves value null, so the parse reports failure.
                    if (ip.Length > 0 && ip[ip.Length - 1] != '.')
                    {
                        var octets = ip.Split('.');
                        // At most four dotted parts are accepted. A trailing dot was ruled out
                        // above, and an empty part fails TryParseSubnet.
                        if (octets.Length < 5)
                        {
                            // https://msdn.microsoft.com/en-us/library/windows/desktop/ms738545(v=vs.85).aspx
                            // An IPv4 binary address is a 32-bit value.
                            // Using the standard Internet notation, each octet in the address is represented by a decimal number
                            // and the octets are separated by periods; hence the term "dotted decimal notation."
                            // The first octet is the most significant or left-most octet in the address.
                            // The last octet is the least significant or right-most octet in the address.
                            var lValue = 0L;
                            // Each dotted part is folded into a 64-bit value; a part that fails to
                            // parse or is out of range clears isValid and ends the loop, so value
                            // stays null.
                            for (var i = 0; i < octets.Length; i++)
                            {
                                var subnet = 0L;
                                if (!TryParseSubnet(octets[i], out subnet))
                                {
                                    isValid = false;
                                    break;
                                }
                                else if (i == (octets.Length - 1))
                                {
                                    // Check the last part:
                                    // 1. In the case of 1.2.3, BSD will assume that the third octet is 16-bits wide and take
                                    // that to mean that the address is intended to be 1.2.0.3. This is consistent with the
                                    // Class A/B/C rules, as the last octet is always assumed to be the "host" portion.
                                    // If the last octet is > 16 bits wide, BSD will pack it into the highest 16 bits octets.
                                    // 2. In the case of 1.2.65536, BSD will suppose that the address is illegal and give the
                                    // value as 1.2.0.0 with a return code of 0; this is arguably "wrong" behavior.
                                    if (i != 0 && subnet >= (256 << ((3 - i) * 8)))
                                    {
                                        isValid = false;
                                        break;
                                    }
                                    else if (subnet > 0x3FFFFFFFE)
                                    {
                                        // 3. On the other hand, given
                                        // 1.2.3.4294967295
                                        // BSD will say the address is 255.255.255.255. This is arguably "right," but seems
                                        // unlikely to have been the intention at time of coding.
                                        isValid = false;
                                        break;
                                    }

                                    // Forcing i to 3 makes the byte-packing loop below place the
                                    // last part's low byte in the lowest octet. For "1.2.3" the 3
                                    // goes into the fourth octet, giving 1.2.0.3.
                                    i = 3;
                                }
                                else if (subnet >= 256)
                                {
                                    isValid = false;
                                    break;
                                }

                                var k = 0;
                                while (subnet > 0)
                                {
                                    // The shift is (i - k) * 8 bits, so part i lands in byte i and
                                    // any higher bytes of a wide last part go into the bytes to
                                    // its left. Example: a last part of 0x0102 at i = 3 puts 0x02
                                    // in byte 3 and 0x01 in byte 2.
                                    lValue |= ((subnet & 0xFF) << (i - k << 3));
                                    k++;
                                    subnet = subnet >> 8;
                                }
                            }

                            if (isValid)
                            {
                                // IPAddress(long) takes the value in network byte order, so byte 0
                                // of lValue, the low byte, becomes the first octet of the address.
                                value = new System.Net.IPAddress(lValue);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    isValid = false;
                }
            }

            return isValid && value != null;
        }

        private static bool TryParseSubnet(string subnet, out long value)
        {
            var isHex = false;
            value = 0L;
            // An empty part, or one that does not start with a digit, returns false with value 0.
            if (!string.IsNullOrEmpty(subnet) && char.IsDigit(subnet[0]))
            {
                // Octal: 010 = 8
                // Hex: 0X1 = 1
                if (subnet[0] == '0')
                {
                    // Only one or two hex digits are read after "0x", so a hex part is at most
                    // 0xFF. Longer hex text falls through to the octal branch and fails on the
                    // 'x'.
                    if ((subnet.Length == 3 || subnet.Length == 4) && char.ToUpper(subnet[1], System.Globalization.CultureInfo.InvariantCulture) == 'X')
                    {
                        value = subnet.Length == 3 ? Uri.FromHex(subnet[2]) : (Uri.FromHex(subnet[2]) << 4) | Uri.FromHex(subnet[3]);
                        isHex = true;
                    }
                    else
                    {
                        isHex = true;

                        // Parse the octal value
                        value = 0L;
                        for (var i = 1; i < subnet.Length; i++)
                        {
                            if (subnet[i] < '0' || subnet[i] > '7')
                            {
                                isHex = false;
                                break;
                            }

                            // Octal digits accumulate from the second character. "010" gives 8,
                            // and a lone "0" skips the loop and gives 0.
                            value = value * 8 + (long)subnet[i] - (long)'0';
                        }
                    }
                }
                else
                {
                    // Parse the regular value using the decimal system
                    isHex = long.TryParse(subnet, System.Globalization.NumberStyles.None, null, out value);
                }
            }

            return isHex;
        }

        #endregion

        #region User32 Library

        public static ICONINFO GetIconInfo(System.Drawing.Icon icon)
        {
            if (icon == null)
            {
                throw new ArgumentNullException(nameof(icon));
            }

            ICONINFO result;
            MustEqual(GetIconInfo(icon.Handle, out result), true);
            return result;
        }

        public static ICONINFO GetIconInfo(IDC standardIcon)
        {
            ICONINFO result;
            // A standard IDC or IDI identifier is passed as the icon handle value itself.
            MustEqual(GetIconInfo((System.IntPtr)(int)standardIcon, out result), true);
            return result;
        }

        public static ICONINFO GetIconInfo(IDI standardIcon)
        {
            ICONINFO result;
            MustEqual(GetIconInfo((System.IntPtr)(int)standardIcon, out result), true);
            return result;
        }

        public static System.Drawing.Bitmap CreateBitmap(System.Drawing.Icon icon)
        {
            if (icon == null)
            {
                throw new ArgumentNullException(nameof(icon));
            }

            var iconInfo = GetIconInfo(icon);
            // An icon without a colour bitmap is rejected before GetBitmap is called.
            MustNotEqual(iconInfo.hBitmapColor, IntPtr.Zero);
            return GetBitmap(iconInfo.hBitmapColor);
        }

        #endregion

        #region Date and Time Picker

        /// <summary>
        /// Closes the calendar control.
        /// </summary>
        public static void DateTime_CloseMonthCal(IntPtr hDateTimePicker)
        {
            SendMessage(hDateTimePicker, DTM_CLOSEMONTHCAL, IntPtr.Zero, IntPtr.Zero);
        }

        public static DATETIMEPICKERINFO DateTime_GetDateTimePickerInfo(System.Windows.Forms.DateTimePicker value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            return DateTime_GetDateTimePickerInfo(value.Handle);
        }

        /// <summary>
        /// Retrieves information about the specified date and time picker.
        /// </summary>
        public static DATETIMEPICKERINFO DateTime_GetDateTimePickerInfo(IntPtr hDateTimePicker)
        {
            var dtpInfo = default(DATETIMEPICKERINFO);
            // The size field must be set before sending, or the control does not fill the
            // structure.
            dtpInfo.Size = SizeOf(typeof(DATETIMEPICKERINFO));
            SendMessage(hDateTimePicker, DTM_GETDATETIMEPICKERINFO, IntPtr.Zero, ref dtpInfo);
            return dtpInfo;
        }

        /// <summary>
        /// Retrieves the current calendar control associated with a date and time picker control.
        /// </summary>
        /// <param name="hdp">Handle</param>
        public static IntPtr DateTime_GetMonthCal(IntPtr hdp) => SendMessage_(hdp, DTM_GETMONTHCAL, IntPtr.Zero, IntPtr.Zero);

        /// <summary>
        /// Returns the color for the corresponding part of the calendar control contained in a date and time picker (DTP) control.
        /// </summary>
        public static int DateTime_GetMonthCalColor(IntPtr hdp, MCSC iColor) => IntPtrToInt32(SendMessage(hdp, DTM_GETMCCOLOR, (IntPtr)(int)iColor, IntPtr.Zero));

        /// <summary>
        /// Retrieves the date and time picker’s minimum and maximum allowable system times.
        /// </summary>
        public static GDTR DateTime_GetRange(IntPtr hdp, ref SYSTEMTIME[] rgst)
        {
            var result = default(GDTR);

            // Allocate the memory.
            var pList = AllocHGlobal(SizeOf(typeof(SYSTEMTIME)) * rgst.Length);
            try
            {
                // Initialize the array.
                for (var i = 0; i < rgst.Length; i++)
                {
                    // fDeleteOld is false because the unmanaged block is freshly allocated and
                    // holds no earlier structures to release.
                    StructureToPtr(rgst[i], pList + i * SizeOf(typeof(SYSTEMTIME)), false);
                }

                // Get the range of the date and time picker control.
                result = (GDTR)(int)SendMessage(hdp, DTM_GETRANGE, IntPtr.Zero, pList);

                for (var i = 0; i < rgst.Length; i++)
                {
                    rgst[i] = (SYSTEMTIME)PtrToStructure(pList + i * SizeOf(typeof(SYSTEMTIME)), typeof(SYSTEMTIME));
                }
            }
            finally
            {

                // Free the memory.
                FreeHGlobal(pList);
            }

            return result;
        }

        /// <summary>
        /// Retrieves the time currently selected in a date and time picker (DTP) control.
        /// </summary>
        public static GDT DateTime_GetSystemtime(IntPtr hdp, out SYSTEMTIME pst)
        {
            var dwReturn = default(GDT);
            pst = default(SYSTEMTIME);
            dwReturn = (GDT)(int)SendMessage(hdp, DTM_GETSYSTEMTIME, IntPtr.Zero, ref pst);
            return dwReturn;
        }

        /// <summary>
        /// Opens the calendar control.
        /// </summary>
        public static void DateTime_OpenMonthCal(IntPtr hDateTimePicker)
        {
            // WM_SYSKEYDOWN with VK_DOWN (Alt+Down)
            SendMessage(hDateTimePicker, 260u, (IntPtr)40L, IntPtr.Zero);
        }

        /// <summary>
        /// Sets the date and time format.
        /// </summary>
        public static bool DateTime_SetFormat(IntPtr hdp, string sz) => SendMessage(hdp, 4176u, IntPtr.Zero, sz) != IntPtr.Zero;

        /// <summary>
        /// Sets the color for a portion of the calendar control.
        /// </summary>
        public static void DateTime_SetMonthCalColor(IntPtr hdp, MCSC iColor, RGBTRIPLE clr) => SendMessage(hdp, DTM_SETMCCOLOR, (IntPtr)(int)iColor, ref clr);

        /// <summary>
        /// Sets the font for the calendar control.
        /// </summary>
        public static void DateTime_SetMonthCalFont(IntPtr hdp, IntPtr hfont, bool fRedraw) => SendMessage(hdp, DTM_SETMCFONT, hfont, fRedraw ? (IntPtr)(-1) : IntPtr.Zero);

        /// <summary>
        /// Sets the minimum and maximum allowable system times for a date and time picker control.
        /// </summary>
        public static bool DateTime_SetRange(IntPtr hdp, GDTR gdtr, SYSTEMTIME[] rgst)
        {
            var fResult = false;

            // Allocate the memory.
            var pList = AllocHGlobal(SizeOf(typeof(SYSTEMTIME)) * rgst.Length);
            try
            {
                // Initialize the array.
                for (var i = 0; i < rgst.Length; i++)
                {
                    StructureToPtr(rgst[i], pList + i * SizeOf(typeof(SYSTEMTIME)), false);
                }

                // Set the range for the date and time picker control.
                fResult = SendMessage(hdp, DTM_SETRANGE, (IntPtr)(int)gdtr, pList) != IntPtr.Zero;
            }
            finally
            {
                // Free the memory.
                FreeHGlobal(pList);
            }

            return fResult;
        }

        /// <summary>
        /// Sets the date and time currently selected in a DTP control to the specified time.
        /// </summary>
        public static bool DateTime_SetSystemtime(IntPtr hdp, GDT gd, ref SYSTEMTIME pst) => BooleanIntPtrConverter.From(SendMessage(hdp, DTM_SETSYSTEMTIME, (IntPtr)(int)gd, ref pst));

        #endregion

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa363175(v=vs.85).aspx
        /// Restores character-transmission on a specified communications device.
        /// In addition, it clears the output buffer if this is the case.
        /// </summary>
        public static bool ClearCommBreak(Runtime.InteropServices.SafeHandle hFile)
        {
            if (hFile == null)
            {
                throw new ArgumentNullException(nameof(hFile));
            }

            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hFile));
            }

            return ClearCommBreak(hFile.DangerousGetHandle());
        }

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa363180(v=vs.85).aspx
        /// Retrieves information about a communications error and reports the current status of a communications device.
        /// </summary>
        public static bool ClearCommError(Runtime.InteropServices.SafeHandle hFile, ref CE errors, ref COMSTAT stat)
        {
            if (hFile == null)
            {
                throw new ArgumentNullException(nameof(hFile));
            }

            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hFile));
            }

            return ClearCommError(hFile.DangerousGetHandle(), ref errors, ref stat);
        }

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa363180(v=vs.85).aspx
        /// Retrieves information about a communications error and reports the current status of a communications device.
        /// </summary>
        public static bool ClearCommError(Runtime.InteropServices.SafeHandle hFile, ref CE errors, IntPtr stat)
        {
            if (hFile == null)
            {
                throw new ArgumentNullException(nameof(hFile));
            }

            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hFile));
            }

            return ClearCommError(hFile.DangerousGetHandle(), ref errors, stat);
        }

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa363180(v=vs.85).aspx
        /// Retrieves information about a communications error and reports the current status of a communications device.
        /// </summary>
        public static bool ClearCommError(Runtime.InteropServices.SafeHandle hFile)
        {
            if (hFile == null)
            {
                throw new ArgumentNullException(nameof(hFile));
            }

            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hFile));
            }

            CE errors;
            // This overload reads only the error flags. The status structure is skipped by passing
            // a null pointer.
            return ClearCommError(hFile, out errors);
        }

        /// <summary>
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa363180(v=vs.85).aspx
        /// Retrieves information about a communications error and reports the current status of a communications device.
        /// </summary>
        public static bool ClearCommError(Runtime.InteropServices.SafeHandle hFile, out CE errors)
        {
            if (hFile == null)
            {
                throw new ArgumentNullException(nameof(hFile));
            }

            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hFile));
            }

            // errors is set before the call so the out parameter is assigned even when the native
            // call fails.
            errors = 0;
            return ClearCommError(hFile.DangerousGetHandle(), ref errors, IntPtr.Zero);
        }

        /// <summary>
        /// Disables the default behavior of aborting asynchronous read and write operations upon an error for a serial port.
        /// </summary>
        public static bool CommDisableAbortOnError(string portName)
        {
            if (portName == null)
            {
                throw new ArgumentNullException(nameof(portName));
            }

            if (portName == string.Empty)
            {
                throw new ArgumentException("Value is empty", nameof(portName));
            }

            // Clear Abort on Error Flag
            var res = false;

            // Retry every 2 seconds up to 10 seconds...
            var c = 5;
            // Up to 5 attempts are made 2 seconds apart. Each attempt itself passes 10 retries to
            // the per-call state reads and writes. The loop stops at the first success.
            while (c-- > 0 && !(res = CommDisableAbortOnError(portName, 10)))
            {
                Thread.Sleep(2000);
            }

            if (res)
            {
                // After a successful change there is a short fixed pause before returning.
                // FW_MEDIUM supplies its length in milliseconds.
                Thread.Sleep(FW_MEDIUM);
            }

            return res;
        }

        /// <summary>
        /// Disables the default behavior of aborting asynchronous read and write operations upon an error for a serial port.
        /// </summary>
        public static bool CommDisableAbortOnError(string portName, int retries)
        {
            if (portName == null)
            {
                throw new ArgumentNullException(nameof(portName));
            }

            if (portName == string.Empty)
            {
                throw new ArgumentException("Value is empty", nameof(portName));
            }

            var res = false;
            var port = GetSerialPortPath(portName);
            // The port is opened exclusively, so this fails with an invalid handle, and false is
            // returned, while another handle holds the port.
            using (var hFile = CreateFile(port, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) {
                if (hFile.IsInvalid)
                {
                    return res;
                }

                // Pending errors are cleared before the state is read and again before it is
                // written, so a latched error does not make the state calls fail.
                if (!ClearCommError(hFile))
                {
                    return res;
                }

                var dcb = default(DCB);
                if (!GetCommState(hFile, retries, out dcb))
                {
                    return res;
                }

                if (dcb.AbortOnError)
                {
                    dcb.AbortOnError = false;
                    if (ClearCommError(hFile))
                    {
                        if (SetCommState(hFile, retries, dcb))
                        {
                            res = true;
                        }
                    }
                }
                else
                {
                    // If the flag is already clear, nothing is written and the result is success.
                    res = true;
                }
            }

            return res;
        }

        /// <summary>
        /// Retrieves control-register values.
        /// </summary>
        public static MS GetCommModemStatus(Runtime.InteropServices.SafeHandle hFile)
        {
            if (hFile == null)
            {
                throw new ArgumentNullException(nameof(hFile));
            }

            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hFile));
            }

            MS modemStatus;
            MustEqual(GetCommModemStatus(hFile.DangerousGetHandle(), out modemStatus), true);
            return modemStatus;
        }

        /// <summary>
        /// Retrieves information about a communications resource's properties.
        /// </summary>
        /// <param name="hFile">The opened serial port</param>
        public static COMMPROP GetCommProperties(Runtime.InteropServices.SafeHandle hFile)
        {
            if (hFile == null)
            {
                throw new ArgumentNullException(nameof(hFile));
            }

            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hFile));
            }

            var commProperties = default(COMMPROP);
            MustEqual(GetCommProperties(hFile.DangerousGetHandle(), ref commProperties), true);
            return commProperties;
        }

        /// <summary>
        /// Retrieves the current control settings for a specified communications device.
        /// </summary>
        public static DCB GetCommState(Runtime.InteropServices.SafeHandle hFile)
        {
            if (hFile == null)
            {
                throw new ArgumentNullException(nameof(hFile));
            }

            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", nameof(hFile));
            }

            // Size must hold the structure size before GetCommState fills the DCB.
            var dcb = new DCB { Size = SizeOf(typeof(DCB)) };
            MustEqual(GetCommState(hFile.DangerousGetHandle(), ref dcb), true);
            return dcb;
        }
    }
}
