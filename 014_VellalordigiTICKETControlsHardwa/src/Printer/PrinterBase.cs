using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Printer {
	/// <summary>
	/// Base class for printing devices.
	/// </summary>
	public abstract class PrinterBase : HardwareDeviceWithExistsBase, IPrinter {

		private const string PRINTER_DISCONNECTED_MESSAGE = "The Printer has become disconnected. Please reconnect your printer.";

		private bool _isDisposing;

		/// <summary>
		/// Occurs when an unhandled internal error occurs in the printer device but the device has not had an outside component attempt to
		/// close the connection, which would otherwise stimulate an exception.
		/// </summary>
		public event EventHandler<Utilities.Events.ExceptionEventArgs> PrinterError;

		/// <summary>
		/// Gets the name of the current printer device.
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// Gets the text encoding that should be utilized by this device for encoding and decoding data written, and read, respectively, to the printer device.
		/// </summary>
		public abstract System.Text.Encoding Encoding { get; }

		/// <summary>
		/// Gets the printer name for the device.
		/// </summary>
		/// <remarks>
		/// If a value is not set in the test settings, the name of the device on the system is returned instead.
		/// </remarks>
		public abstract string PrinterName { get; }

		/// <summary>
		/// Gets whether or not the device is open and receiving print data.
		/// </summary>
		public virtual bool IsOpen {
			get {
				return !((DeviceState & HardwareStates.InUse) == 0);
			}
		}

		/// <summary>
		/// Gets the maximum number of allocations that may be active against this object.
		/// </summary>
		protected sealed override int MaxAllocationCount {
			get {
				return 1;
			}
		}

		/// <summary>
		/// Gets whether or not the device is being disposed.
		/// </summary>
		protected bool IsDisposing {
			get {
				return _isDisposing;
			}
			private set {
				_isDisposing = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PrinterBase"/> class.
		/// </summary>
		/// <param name="initialState">The device state to initialize within this instance.</param>
		protected PrinterBase(HardwareStates initialState)
			: base(initialState) {
		}

		/// <summary>
		/// Opens the printer device.
		/// </summary>
		protected abstract void Open();

		/// <summary>
		/// Closes the printer device.
		/// </summary>
		protected abstract void Close();

		/// <summary>
		/// Reads data from the printer.
		/// </summary>
		/// <param name="buffer">The buffer that should be filled with the data from the printer.</param>
		/// <param name="offset">The offset within the <paramref name="buffer" /> to begin writing the data.</param>
		/// <param name="count">The number of bytes to read.</param>
		/// <returns>
		/// The number of bytes actually read from the printer.
		/// </returns>
		/// <exception cref="PrinterException">The Printer has become disconnected. Please reconnect your printer.</exception>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="buffer"/> is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// Thrown if <paramref name="offset"/> and <paramref name="count"/> do not specify a valid range within <paramref name="buffer"/>.
		/// </exception>
		protected abstract int Read(byte[] buffer, int offset, int count);

		/// <summary>
		/// Writes data to the printer.
		/// </summary>
		/// <param name="buffer">The buffer that holds the data to write to the printer.</param>
		/// <param name="offset">The offset within the <paramref name="buffer" /> to begin writing data.</param>
		/// <param name="count">The number of bytes to write.</param>
		/// <exception cref="PrinterException">The Printer has become disconnected. Please reconnect your printer.</exception>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="buffer" /> is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">
		///   Thrown if <paramref name="offset"/> and <paramref name="count"/> do not specify a valid range within <paramref name="buffer"/>.
		/// </exception>
		protected abstract void Write(byte[] buffer, int offset, int count);

		/// <summary>
		/// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance
		/// precedes, follows, or occurs in the same position in the sort order as the other object.
		/// </summary>
		/// <param name="other">An object to compare with this instance.</param>
		/// <returns>
		/// A value that indicates the relative order of the objects being compared. The return value has these meanings:
		/// Value 
		/// Meaning 
		/// Less than zero 
		/// This instance precedes <paramref name="other"/> in the sort order. 
		/// Zero 
		/// This instance occurs in the same position in the sort order as <paramref name="other"/>. 
		/// Greater than zero 
		/// This instance follows <paramref name="other"/> in the sort order. 
		/// </returns>
		protected abstract int CompareTo(IPrinter other);

		/// <summary>
		/// The public interface members are explicit and forward to the protected abstract ones, so
		/// callers only reach a subclass through these checked wrappers.
		/// </summary>
		int IComparable<IPrinter>.CompareTo(IPrinter other) {
			return CompareTo(other);
		}

		/// <summary>
		/// Closing a device that is not open is a caller error rather than a disconnection, hence
		/// InvalidOperationException instead of PrinterException.
		/// </summary>
		void IPrinter.Close() {
			if (!IsOpen) {
				throw new InvalidOperationException("Device is not open");
			}

			// Any failure in Close is rethrown as a ValidationException, but the finally block
			// still clears InUse, so the device always reads as closed afterwards even when
			// closing failed.
			try {
				Close();
			} catch (Exception ex) {
				throw GetPrinterError(ex);
			} finally {
				DeviceState = (HardwareStates)(DeviceState & ~HardwareStates.InUse);
			}
		}

		/// <summary>
		/// Opening twice is rejected because MaxAllocationCount allows only one active allocation
		/// against this object.
		/// </summary>
		void IPrinter.Open() {
			if (IsOpen) {
				throw new InvalidOperationException("Device already open");
			}

			try {
				Open();
				// InUse is set only after Open returns, so a failed open never leaves the device
				// marked as open.
				DeviceState |= HardwareStates.InUse;
			} catch (Exception ex) {
				// After a failed open the state is refreshed before rethrowing so that DeviceState
				// reflects the hardware, not the attempt.
				RefreshDeviceState();

				// A PrinterException from the subclass passes through unchanged; any other error
				// is converted by GetPrinterError.
				if (ex is PrinterException) {
					throw;
				} else {
					throw GetPrinterError(ex);
				}
			}
		}

		/// <summary>
		/// The checks run in a fixed order: a closed device reports a disconnection before any
		/// argument is looked at, even when buffer is null.
		/// </summary>
		int IPrinter.Read(byte[] buffer, int offset, int count) {
			if (!IsOpen) {
				throw GetPrinterDisconnectedError();
			} else if (buffer == null) {
				throw new ArgumentNullException("buffer");
			} else if (offset < 0 || offset > buffer.Length) {
				throw new ArgumentOutOfRangeException("offset");
			} else if (count < 0 || (offset + count) > buffer.Length) {
				throw new ArgumentOutOfRangeException("count");
			}

			// A zero count returns 0 without calling the subclass, so Read implementations never
			// see an empty request.
			return (count > 0 ? Read(buffer, offset, count) : 0);
		}

		void IPrinter.Write(byte[] buffer, int offset, int count) {
			if (!IsOpen) {
				throw GetPrinterDisconnectedError();
			} else if (buffer == null) {
				throw new ArgumentNullException("buffer");
			} else if (offset < 0 || offset > buffer.Length) {
				throw new ArgumentOutOfRangeException("offset");
			} else if (count < 0 || (offset + count) > buffer.Length) {
				throw new ArgumentOutOfRangeException("count");
			}

			// Unlike Read, a zero count is still passed on to the subclass Write.
			Write(buffer, offset, count);
		}

		/// <summary>
		/// Ensures that the device is open and reading and writing data.
		/// </summary>
		/// <exception cref="System.IO.IOException">The connection is not open.</exception>
		protected virtual void EnsureIsOpen() {
			if (!IsOpen) {
				throw new IOException("Connection is not open");
			}
		}

		/// <summary>
		/// Raises the <see cref="PrinterError"/> event.
		/// </summary>
		/// <param name="error">The error that triggered the event.</param>
		protected virtual void OnPrinterError(Exception error) {
			EventHandler<Utilities.Events.ExceptionEventArgs> handler = PrinterError;
			if (handler != null) {
				handler(this, new Utilities.Events.ExceptionEventArgs(error));
			}
		}

		/// <summary>
		/// Releases all unmanaged and the specified managed resources used by this instance.
		/// </summary>
		/// <param name="disposing">If true, then the managed resources should be disposed of; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			// IsDisposing is set first so that a Close override can tell it is running during
			// disposal.
			IsDisposing = true;

			// The protected Close is called directly, which skips the interface wrapper: InUse is
			// not cleared here and exceptions are not wrapped.
			if (IsOpen) {
				Close();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets an exception indicating that the printer became disconnected.
		/// </summary>
		/// <returns>An exception indicating that the printer became disconnected.</returns>
		protected static Exception GetPrinterDisconnectedError() {
			return new PrinterException(PRINTER_DISCONNECTED_MESSAGE);
		}

		/// <summary>
		/// Gets a validation exception indicating the printer became disconnected.
		/// </summary>
		/// <param name="error">Underlying exception that needs to be wrapped or returned.</param>
		/// <returns>A validation exception indicating the printer became disconnected.</returns>
		public static Exception GetPrinterError(Exception error) {
			// An existing ValidationException is returned as is, so wrapping twice never nests the
			// disconnection message.
			return (error is ValidationException ? error : new ValidationException(PRINTER_DISCONNECTED_MESSAGE, error));
		}
	}
}
