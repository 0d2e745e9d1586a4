/*
 * Wraps an IPrinter as an unbuffered, non-seekable Stream whose reads and writes go straight to
 * the printer. The constructor opens the printer if needed. Begin/End calls run those reads and
 * writes through delegate BeginInvoke and share one auto-reset event, so one asynchronous
 * operation is in progress at a time. A counter of active operations decides when that event is
 * closed. DataAvailable is found by reflection on a NetworkStream field inside the printer. After
 * Dispose, _Printer is null and guarded members throw ObjectDisposedException.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
    internal sealed class PrinterStream : Stream
    {
        /// <summary>
        /// Set to null by Dispose; EnsureNotDisposed treats null as disposed.
        /// </summary>
        private IPrinter _Printer;

        /// <summary>
        /// Begin calls not yet matched by End. It is raised before waiting on the event, so a
        /// waiting caller keeps the event from being closed.
        /// </summary>
        private int _AsyncActiveCount;
        /// <summary>
        /// Found on the first DataAvailable read and cached for later calls.
        /// </summary>
        private Func<IPrinter, bool> _GetDataAvailableMethod;
        /// <summary>
        /// Holds the read in progress; EndRead invokes and clears it, so a second EndRead for the
        /// same call throws.
        /// </summary>
        private ReadDelegate _ReadDelegate;
        /// <summary>
        /// Created lazily; WaitOne in Begin and Set in End pass ownership between asynchronous
        /// operations.
        /// </summary>
        private WaitHandle _AsyncActiveEvent;
        private WriteDelegate _WriteDelegate;

        public bool DataAvailable
        {
            get { return GetDataAvailable(); }
        }

        public IPrinter Printer
        {
            get
            {
                EnsureNotDisposed();
                return _Printer;
            }
        }

        public override long Position
        {
            get
            {
                EnsureNotDisposed();
                throw new NotSupportedException();
            }
            set
            {
                EnsureNotDisposed();
                throw new NotSupportedException();
            }
        }

        public override long Length
        {
            get
            {
                EnsureNotDisposed();
                throw new NotSupportedException();
            }
        }

        public Encoding Encoding
        {
            get { return _Printer.Encoding; }
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanTimeout
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public void Write(string value)
        {
            this.Write(value, Encoding);
        }

        /// <summary>
        /// Polls every 500 ms for up to 5 seconds, about ten checks, for a printer that opens
        /// slowly, then throws IOException. An already open printer is used as it is.
        /// </summary>
        public PrinterStream(IPrinter printer)
        {
            if (!printer.IsOpen)
            {
                printer.Open();
                var timeout = DateTime.UtcNow.Add(TimeSpan.FromSeconds(5));
                while (!printer.IsOpen && DateTime.UtcNow < timeout)
                    Thread.Sleep(500);
                if (!printer.IsOpen)
                    throw new IOException("Unable to open printer");
            }
            _Printer = printer;
        }

        /// <summary>
        /// The reflection lookup runs once; later reads reuse the cached delegate against the
        /// current printer.
        /// </summary>
        private bool GetDataAvailable()
        {
            if (_GetDataAvailableMethod == null)
                if (!TryFindGetDataAvailableDelegate(_Printer, out _GetDataAvailableMethod))
                    throw new InvalidOperationException();
            return _GetDataAvailableMethod(_Printer);
        }

        /// <summary>
        /// The count is incremented first, and the event is created under a double-checked lock so
        /// two first callers share one instance. WaitOne blocks until any earlier asynchronous read
        /// or write has ended, and only then is the delegate slot filled.
        /// </summary>
        public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            Interlocked.Increment(ref _AsyncActiveCount);
            var asyncFunc = new ReadDelegate(Read);
            if (_AsyncActiveEvent == null)
                lock (this)
                    if (_AsyncActiveEvent == null)
                        _AsyncActiveEvent = new EventWaitHandleProvider().GetItem(EventResetMode.AutoReset, true);
            _AsyncActiveEvent.WaitOne();
            _ReadDelegate = asyncFunc;
            return asyncFunc.BeginInvoke(buffer, offset, count, callback, state);
        }

        /// <summary>
        /// Each BeginRead needs exactly one EndRead. The finally block runs even if the read threw:
        /// it clears the slot, releases the event for the next Begin and decrements the count. For
        /// example, with two Begins the count goes 2, then 1 with the event kept, then 0 with the
        /// event closed and nulled. The next Begin then creates a fresh event.
        /// </summary>
        public override int EndRead(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
                throw new ArgumentNullException("asyncResult");
            if (_ReadDelegate == null)
                throw new InvalidOperationException("Incorrect AsyncResult or EndRead invoked more than once");

            try
            {
                return _ReadDelegate.EndInvoke(asyncResult);
            }
            finally
            {
                _ReadDelegate = null;
                _AsyncActiveEvent.Set();
                CloseAsyncActiveEvent(Interlocked.Decrement(ref _AsyncActiveCount));
            }
        }

        /// <summary>
        /// Same pattern as BeginRead, sharing the same event, so reads and writes cannot overlap
        /// asynchronously.
        /// </summary>
        public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            this.EnsureCanWrite();
            Interlocked.Increment(ref _AsyncActiveCount);
            var asyncFunc = new WriteDelegate(Write);
            if (_AsyncActiveEvent == null)
                lock (this)
                    if (_AsyncActiveEvent == null)
                        _AsyncActiveEvent = new EventWaitHandleProvider().GetItem(EventResetMode.AutoReset, true);
            _AsyncActiveEvent.WaitOne();
            _WriteDelegate = asyncFunc;
            return asyncFunc.BeginInvoke(buffer, offset, count, callback, state);
        }

        public override void EndWrite(IAsyncResult asyncResult)
        {
            this.EnsureCanWrite();
            if (asyncResult == null)
                throw new ArgumentNullException("asyncResult");
            if (_WriteDelegate == null)
                throw new InvalidOperationException("Incorrect AsyncResult or EndRead invoked more than once");

            try
            {
                _WriteDelegate.EndInvoke(asyncResult);
            }
            finally
            {
                _WriteDelegate = null;
                _AsyncActiveEvent.Set();
                CloseAsyncActiveEvent(Interlocked.Decrement(ref _AsyncActiveCount));
            }
        }

        private void EnsureNotDisposed()
        {
            if (_Printer == null)
                throw new ObjectDisposedException(GetType().Name);
        }

        /// <summary>
        /// Closes the event only when no Begin is still outstanding, then nulls it so the next
        /// Begin creates a new one.
        /// </summary>
        private void CloseAsyncActiveEvent(int asyncActiveCount)
        {
            if (_AsyncActiveEvent != null && asyncActiveCount == 0)
            {
                _AsyncActiveEvent.Close();
                _AsyncActiveEvent = null;
            }
        }

        /// <summary>
        /// Releases one outstanding count, closing the event if it reaches zero. Then it closes the
        /// printer if open, disposes it and nulls the field. A second call finds _Printer null and
        /// skips the printer steps.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _AsyncActiveEvent != null)
                CloseAsyncActiveEvent(Interlocked.Decrement(ref _AsyncActiveCount));

            if (_Printer != null)
            {
                if (_Printer.IsOpen)
                    _Printer.Close();
                _Printer.Dispose();
                _Printer = null;
            }
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            EnsureNotDisposed();
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            EnsureNotDisposed();
            throw new NotSupportedException();
        }

        /// <summary>
        /// Passes straight to the printer, so the return value is whatever the printer reports.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            EnsureNotDisposed();
            return _Printer.Read(buffer, offset, count);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            EnsureNotDisposed();
            _Printer.Write(buffer, offset, count);
        }


        public override void Flush()
        {
            EnsureNotDisposed();
            //We are unbuffered, so do nothing
        }

        #region GetDataAvailableDelegateMethods

        private static bool TryFindGetDataAvailableDelegate(IPrinter printer, out Func<IPrinter, bool> result)
        {
            return TryGetDataAvailableDelegateFromNetworkStream(printer, out result) || TryGetDataAvailableDelegateFromX(printer, out result);
        }

        /// <summary>
        /// Walks from the printer's runtime type up to object, because GetFields does not return
        /// private fields declared on base types. The first non-public instance field whose type is
        /// NetworkStream or a subclass is used. The delegate reads that field from the printer it
        /// is given on every call, so it sees the current stream, and throws
        /// InvalidOperationException while the field is null.
        /// </summary>
        private static bool TryGetDataAvailableDelegateFromNetworkStream(IPrinter printer, out Func<IPrinter, bool> result)
        {
            result = null;
            var networkStreamType = typeof(NetworkStream);
            for (var type = printer.GetType(); type != typeof(object); type = type.BaseType)
            {
                Func<IPrinter, bool> method = null;
                FieldInfo field;
                if (type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic).TryGetFirst(x => networkStreamType.IsAssignableFrom(x.FieldType), out field))
                {
                    if (method == null)
                        method = x =>
                        {
                            var stream = (NetworkStream)field.GetValue(x);
                            if (stream == null)
                                throw new InvalidOperationException();
                            return stream.DataAvailable;
                        };
                    result = method;
                    break;
                }
            }
            return result != null;
        }

        private static bool TryGetDataAvailableDelegateFromX(IPrinter printer, out Func<IPrinter, bool> result)
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// Matches the Write and Read signatures so those calls can be run through BeginInvoke and
        /// EndInvoke.
        /// </summary>
        private delegate void WriteDelegate(Byte[] bytes, Int32 index, Int32 offset);

        private delegate Int32 ReadDelegate([In] [Out] Byte[] bytes, Int32 index, Int32 offset);
    }
}
