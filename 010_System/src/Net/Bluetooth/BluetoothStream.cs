/*
 * Stream over a Bluetooth connection. A constructor builds an endpoint from an address, a service
 * and an optional port, and CreateClient connects with a short retry loop. The client's
 * NetworkStream becomes the inner stream that every read, write, seek, timeout and async member
 * forwards to. The wrapper owns both the client and that stream; Dispose releases both and nulls
 * them, so no member may be used afterwards.
 */
namespace System.Net.Bluetooth
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Threading;

	public class BluetoothStream : Stream
	{
		/// <summary>
		/// The socket native error code treated as a refused connection; only this code lets
		/// CreateClient try again.
		/// </summary>
		private const int CONNECTION_REFUSED_NATIVE_ERROR_CODE = 10061;

		private IBluetoothClient _Client = null;
		private NetworkStream _Stream = null;

		public override bool CanRead
		{
			get { return _Stream.CanRead; }
		}

		public override bool CanSeek
		{
			get { return _Stream.CanSeek; }
		}

		public override bool CanTimeout
		{
			get { return _Stream.CanTimeout; }
		}

		public override bool CanWrite
		{
			get { return _Stream.CanWrite; }
		}

		public bool DataAvailable
		{
			get { return _Stream.DataAvailable; }
		}

		public override long Length
		{
			get { return _Stream.Length; }
		}

		public override long Position
		{
			get { return _Stream.Position; }
			set { _Stream.Position = value; }
		}

		public override int ReadTimeout
		{
			get { return _Stream.ReadTimeout; }
			set { _Stream.ReadTimeout = value; }
		}

		public override int WriteTimeout
		{
			get { return _Stream.WriteTimeout; }
			set { _Stream.WriteTimeout = value; }
		}

		/// <summary>
		/// The text address is parsed before the null check in the main constructor runs; a port of
		/// -1 means no explicit port.
		/// </summary>
		public BluetoothStream(String bluetoothAddress, BluetoothService bluetoothService)
			: this(BluetoothAddress.Parse(bluetoothAddress), bluetoothService, -1)
		{
		}

		public BluetoothStream(BluetoothAddress bluetoothAddress, BluetoothService bluetoothService)
			: this(bluetoothAddress, bluetoothService, -1)
		{
		}

		public BluetoothStream(String bluetoothAddress, BluetoothService bluetoothService, Int32 port)
			: this(BluetoothAddress.Parse(bluetoothAddress), bluetoothService, port)
		{
		}

		public BluetoothStream(BluetoothAddress bluetoothAddress, BluetoothService bluetoothService, Int32 port)
		{
			if (bluetoothAddress == null)
			{
				throw new ArgumentNullException("bluetoothAddress");
			}

			this._Client = CreateClient(bluetoothAddress, bluetoothService, port);
			this._Stream = this._Client.Stream;
		}

		public override IAsyncResult BeginRead(Byte[] buffer, Int32 offset, Int32 count, AsyncCallback callback, Object state)
		{
			return this._Stream.BeginRead(buffer, offset, count, callback, state);
		}

		public override IAsyncResult BeginWrite(Byte[] buffer, Int32 offset, Int32 count, AsyncCallback callback, Object state)
		{
			return this._Stream.BeginWrite(buffer, offset, count, callback, state);
		}

		/// <summary>
		/// Stream.Close calls Dispose(true), so closing also releases the inner stream and the
		/// client.
		/// </summary>
		public override void Close()
		{
			base.Close();
		}

		public override int EndRead(IAsyncResult asyncResult)
		{
			return this._Stream.EndRead(asyncResult);
		}

		public override void EndWrite(IAsyncResult asyncResult)
		{
			this._Stream.EndWrite(asyncResult);
		}

		public override void Flush()
		{
			this._Stream.Flush();
		}

		public override Object InitializeLifetimeService()
		{
			return this._Stream.InitializeLifetimeService();
		}

		public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count)
		{
			return this._Stream.Read(buffer, offset, count);
		}

		public override Int32 ReadByte()
		{
			return this._Stream.ReadByte();
		}

		public override Int64 Seek(Int64 offset, SeekOrigin origin)
		{
			return this._Stream.Seek(offset, origin);
		}

		public override void SetLength(Int64 value)
		{
			this._Stream.SetLength(value);
		}

		public override void Write(Byte[] buffer, Int32 offset, Int32 count)
		{
			this._Stream.Write(buffer, offset, count);
		}

		public override void WriteByte(Byte value)
		{
			this._Stream.WriteByte(value);
		}

		/// <summary>
		/// The base is disposed first, then the inner stream, then the client that produced it.
		/// Nulling both fields makes a second call do nothing.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			base.Dispose(disposing);

			if (this._Stream != null)
			{
				this._Stream.Dispose();
				this._Stream = null;
			}

			if (this._Client != null)
			{
				this._Client.Dispose();
				this._Client = null;
			}
		}
		#region Private Helpers

		private static IBluetoothClient CreateClient(BluetoothAddress address, BluetoothService bluetoothService, Int32 port)
		{
			BluetoothEndPoint endPoint;
			try
			{
				if (port > -1)
				{
					endPoint = new BluetoothEndPoint(address, bluetoothService, port);
				}
				else
				{
					endPoint = new BluetoothEndPoint(address, bluetoothService);
				}
			}
			catch (Exception exception)
			{
				// The message shows the port when one was given, otherwise the service UUID in N
				// format (32 hex digits without hyphens). The caught exception is kept as the
				// inner exception.
				String addressText = port <= -1
					? String.Format(CultureInfo.InvariantCulture, "{0}:{1}", address, bluetoothService.Uuid.ToString("N"))
					: String.Format(CultureInfo.InvariantCulture, "{0}:{1}", address, port);
				String exceptionMessage = String.Format(CultureInfo.InvariantCulture, "Unable to create Bluetooth EndPoint '{0}'", addressText);
				throw new InvalidOperationException(exceptionMessage, exception);
			}

			Boolean waiting = true;
			Int32 connectionAttempt = 0;
			IBluetoothClient client = null;
			while (waiting)
			{
				IBluetoothClient newClient = null;
				try
				{
					// Decides before this attempt whether another may follow. With
					// connectionAttempt at 0, 1 and 2, waiting stays true; at 3 it turns false. At
					// most four Connect calls are therefore made.
					waiting = connectionAttempt++ < 3;

					newClient = BluetoothClient.Create();
					newClient.Connect(endPoint);
					if (newClient.Connected)
					{
						// The break skips the disposal below, so the connected client is kept and
						// returned.
						client = newClient;
						break;
					}
				}
				catch (SocketException exception)
				{
					// A refused connection leaves waiting as set at the top of this attempt, so
					// the loop retries while attempts remain; any other socket error ends it.
					if (exception.NativeErrorCode != CONNECTION_REFUSED_NATIVE_ERROR_CODE)
					{
						waiting = false;
					}
				}
				catch (Exception)
				{
					// Any non-socket failure, including one from BluetoothClient.Create, ends the
					// loop without a retry.
					waiting = false;
				}

				// A client that was created but did not connect, or that threw, is disposed. The
				// 2000 ms pause happens only when another attempt follows.
				if (newClient != null)
				{
					newClient.Dispose();
					if (waiting)
					{
						Thread.Sleep(2000);
					}
				}
			}

			// Reached when every attempt failed or a non-retryable error stopped the loop.
			if (client == null)
			{
				throw new IOException(String.Format(CultureInfo.InvariantCulture, "Unable to connect to device '{0}'", endPoint));
			}

			return client;
		}

		#endregion
	}
}
