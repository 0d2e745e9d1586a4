/*
 * Opens a Bluetooth connection to a device and exposes it as a Stream whose members all forward to
 * the NetworkStream of the connected client. The constructors turn a textual or parsed address, a
 * service and an optional port into an end point, then retry connecting until it succeeds or a
 * failure is judged final. Only after that is the inner stream taken from the client. Disposal
 * closes both the inner stream and the client.
 */
using System;
using System.IO;
using System.Net.Bluetooth;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Net {
	public class BluetoothStream : Stream {

		/// <summary>
		/// Socket error code for a refused connection; only this code lets TryConnect keep
		/// retrying.
		/// </summary>
		private const Int32 CONNECTION_REFUSED_NATIVE_ERROR_CODE = 10061;

		private NetworkStream _Stream;
		private IBluetoothClient _Client;

		public Boolean DataAvailable {
			get {
				return _Stream.DataAvailable;
			}
		}

		public override Boolean CanTimeout {
			get {
				return _Stream.CanTimeout;
			}
		}

		public override Int32 ReadTimeout {
			get {
				return _Stream.ReadTimeout;
			}
			set {
				_Stream.ReadTimeout = value;
			}
		}

		public override Int32 WriteTimeout {
			get {
				return _Stream.WriteTimeout;
			}
			set {
				_Stream.WriteTimeout = value;
			}
		}

		public override Boolean CanRead {
			get {
				return _Stream.CanRead;
			}
		}

		public override Boolean CanSeek {
			get {
				return _Stream.CanSeek;
			}
		}

		public override Boolean CanWrite {
			get {
				return _Stream.CanWrite;
			}
		}

		public override Int64 Length {
			get {
				return _Stream.Length;
			}
		}

		public override Int64 Position {
			get {
				return _Stream.Position;
			}
			set {
				_Stream.Position = value;
			}
		}

		#region Constructors
		/// <summary>
		/// A port of -1 means no port, so the end point is built from the service alone.
		/// </summary>
		public BluetoothStream(String bluetoothAddress, BluetoothService bluetoothService) : this(ToAddress(bluetoothAddress), bluetoothService, -1) {
			// Empty
		}

		public BluetoothStream(BluetoothAddress bluetoothAddress, BluetoothService bluetoothService) : this(bluetoothAddress, bluetoothService, -1) {
			// Empty
		}

		public BluetoothStream(String bluetoothAddress, BluetoothService bluetoothService, Int32 port) : this(ToAddress(bluetoothAddress), bluetoothService, port) {
			// Empty
		}

		/// <summary>
		/// Any failure ends construction with an exception, so a constructed instance holds a
		/// client that reported itself connected, along with its stream.
		/// </summary>
		public BluetoothStream(BluetoothAddress bluetoothAddress, BluetoothService bluetoothService, Int32 port) {
			if (bluetoothAddress == null) throw new ArgumentNullException("bluetoothAddress");

			var endPoint = CreateEndPoint(bluetoothAddress, bluetoothService, port);

			// Connection failures surface as IOException naming the end point, while address and
			// end-point problems are raised earlier.
			if (!TryConnect(endPoint, out _Client)) throw new IOException(String.Format("Unable to connect to device \"{0}\"", endPoint));

			_Stream = _Client.Stream;
		}
		#endregion

		public override void Flush() {
			_Stream.Flush();
		}

		public override Int64 Seek(Int64 offset, SeekOrigin origin) {
			return _Stream.Seek(offset, origin);
		}

		public override void SetLength(Int64 value) {
			_Stream.SetLength(value);
		}

		public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count) {
			return _Stream.Read(buffer, offset, count);
		}

		public override void Write(Byte[] buffer, Int32 offset, Int32 count) {
			_Stream.Write(buffer, offset, count);
		}

		public override IAsyncResult BeginRead(Byte[] buffer, Int32 offset, Int32 count, AsyncCallback callback, Object state) {
			return _Stream.BeginRead(buffer, offset, count, callback, state);
		}

		public override IAsyncResult BeginWrite(Byte[] buffer, Int32 offset, Int32 count, AsyncCallback callback, Object state) {
			return _Stream.BeginWrite(buffer, offset, count, callback, state);
		}

		public override ObjRef CreateObjRef(Type requestedType) {
			return _Stream.CreateObjRef(requestedType);
		}

		protected override void Dispose(Boolean disposing) {
			// The inner stream and the client are disposed on every call, whatever the value of
			// disposing.
			base.Dispose(disposing);
			_Stream.Dispose();
			_Client.Dispose();
		}

		public override Int32 EndRead(IAsyncResult asyncResult) {
			return _Stream.EndRead(asyncResult);
		}

		public override void EndWrite(IAsyncResult asyncResult) {
			_Stream.EndWrite(asyncResult);
		}

		public override Object InitializeLifetimeService() {
			return _Stream.InitializeLifetimeService();
		}

		public override Int32 ReadByte() {
			return _Stream.ReadByte();
		}

		public override void WriteByte(Byte value) {
			_Stream.WriteByte(value);
		}

		private static BluetoothAddress ToAddress(String value) {
			if (value == null) throw new ArgumentNullException("value");

			BluetoothAddress result;
			// An address that does not parse is reported as InvalidOperationException rather than
			// FormatException.
			if (!BluetoothAddress.TryParse(value, out result)) throw new InvalidOperationException(String.Format("Unable to parse Bluetooth address \"{0}\"", value));
			return result;
		}

		private static BluetoothEndPoint CreateEndPoint(BluetoothAddress address, BluetoothService bluetoothService, Int32 port) {
			BluetoothEndPoint endPoint;
			try {
				// Any port of zero or above is used explicitly; only negative values fall back to
				// the service.
				if (port > -1) {
					endPoint = new BluetoothEndPoint(address, bluetoothService, port);
				} else {
					endPoint = new BluetoothEndPoint(address, bluetoothService);
				}
			} catch (Exception err) {
				// The message names the address with the port, or with the service UUID in the "N"
				// format (32 hex digits without hyphens), and keeps the original error as the
				// inner exception.
				var identifier = (port > -1 ? String.Format("{0}:{1}", address, port) : String.Format("{0}:{1}", address, bluetoothService.Uuid.ToString("N")));
				throw new InvalidOperationException(String.Format("Unable to create Bluetooth EndPoint \"{0}\"", identifier), err);
			}
			return endPoint;
		}

		private static Boolean TryConnect(BluetoothEndPoint endPoint, out IBluetoothClient result) {
			var isConnected = false;
			var isRecoverable = true;
			var count = 0;

			result = null;

			do {
				try {
					// The check comes before the increment, so attempts one to three (count 0 to
					// 2) are recoverable and the fourth (count 3) is final: at most four attempts,
					// with three waits of 2000 ms between them.
					isRecoverable = (count++ < 3);
					result = BluetoothClient.Create();
					result.Connect(endPoint);

					// A Connect that returns without throwing but leaves the client unconnected is
					// retried while attempts remain.
					isConnected = result.Connected;
				} catch (SocketException ex) {
					// Only a refused connection may be retried; any other socket error or other
					// exception stops the loop after this attempt.
					if (ex.NativeErrorCode != CONNECTION_REFUSED_NATIVE_ERROR_CODE) isRecoverable = false;
				} catch (Exception) {
					isRecoverable = false;
				}

				// A failed client is disposed before the next attempt, so only a connected client
				// leaves this method; result is still null here when Create itself threw.
				if (!isConnected && result != null) {
					result.Dispose();
					result = null;

					if (isRecoverable) Thread.Sleep(2000);
				}
			} while (!isConnected && isRecoverable);

			return isConnected;
		}

	}

}
