using System;
using System.Net.Bluetooth.Protocols.IrDA;
using System.IO;
using System.Globalization;
using System.Net.Sockets;

namespace System.Net.Bluetooth.Protocols.Obex
{
	/// <summary>
	/// Defines a Obex <see cref="System.Net.HttpListenerRequest"/> request received by an <see cref="System.Net.HttpListener"/> object.
	/// </summary>
	public class ObexListenerRequest
	{
		/// <summary>
		/// Raw request body. Every InputStream call wraps this same array.
		/// </summary>
		private byte[] _Input;

		/// <summary>
		/// Gets the number of bytes in the request body
		/// </summary>
		public long ContentLength64
		{
			get
			{
				string contentLength = Headers["LENGTH"];
				// Returns -1 when there is no LENGTH header. long.Parse uses the current culture
				// and throws on a non-numeric value.
				return string.IsNullOrEmpty(contentLength) ? -1 : long.Parse(contentLength);
			}
		}

		/// <summary>
		/// Gets the MIME type of the body data included in the request
		/// </summary>
		public string ContentType
		{
			get
			{
				return Headers["TYPE"];
			}
		}

		/// <summary>
		/// Gets the collection of header name/value pairs sent in the get
		/// method by the client
		/// </summary>
		public WebHeaderCollection Headers { get; private set; }

		/// <summary>
		/// Gets a stream that contains the bytes sent by the client
		/// </summary>
		public Stream InputStream
		{
			get
			{
				// Each call returns a new stream at position 0. It is writable and shares the
				// array, so writes change the body seen by later readers.
				return new MemoryStream(_Input);
			}
		}

		/// <summary>
		/// Gets the network address that received the request
		/// </summary>
		public EndPoint LocalEndPoint { get; private set; }

		/// <summary>
		/// Gets the requested OBEX method (usually it will be PUT)
		/// </summary>
		public string ObexMethod
		{
			get
			{
				// This is a fixed value, not read from the request.
				return "PUT";
			}
		}

		/// <summary>
		/// Gets the OBEX version that the client used to make the request
		/// </summary>
		public Version ProtocolVersion
		{
			get
			{
				// This is a fixed value, not read from the request.
				return new Version(1, 0);
			}
		}

		/// <summary>
		/// Gets the raw URL (without the scheme, host, and port) requested by the client
		/// </summary>
		public string RawUrl
		{
			get
			{
				return Url.PathAndQuery;
			}
		}

		/// <summary>
		/// Gets the natwork addres of the client that sent the request
		/// </summary>
		public EndPoint RemoteEndPoint { get; private set; }

		/// <summary>
		/// Gets the URL requested by the client
		/// </summary>
		public Uri Url
		{
			get
			{
				// Built on first use and cached, so later changes to Headers do not change it. The
				// host is the local endpoint's address, not the sender's.
				if (_Uri == null)
				{
					string address;
					if (LocalEndPoint is BluetoothEndPoint)
					{
						address = ((BluetoothEndPoint)LocalEndPoint).Address.ToString();
					}
					else if (LocalEndPoint is IPEndPoint)
					{
						var ipep = (IPEndPoint)LocalEndPoint;
						address = ipep.AddressFamily == AddressFamily.InterNetworkV6 ? "[" + ipep.Address + "]" : ipep.Address.ToString();
					}
					else//IrDA
					{
						address = ((IrDAEndPoint)LocalEndPoint).Address.ToString();
					}
					_Uri = new Uri(string.Format(CultureInfo.InvariantCulture, "obex-push://{0}/{1}", address, Headers["NAME"]));
				}
				return _Uri;
			}
		}

		private Uri _Uri;

		/// <summary>
		/// Gets the client IP address and port number from which the request originated
		/// </summary>
		public string UserHostAddress
		{
			get
			{
				// This reads the local endpoint despite the summary. Unknown endpoint types give
				// an empty string.
				if (LocalEndPoint is BluetoothEndPoint)
				{
					var bep = LocalEndPoint as BluetoothEndPoint;
					return bep.Address.ToString("P");
				}
				else if (LocalEndPoint is IrDAEndPoint)
				{
					var irdaep = LocalEndPoint as IrDAEndPoint;
					return irdaep.Address.ToString("P");
				}
				else if (LocalEndPoint is IPEndPoint)
				{
					var ipep = LocalEndPoint as IPEndPoint;
					return ipep.Address + ":" + ipep.Port;
				}
				return string.Empty;
			}
		}

		internal ObexListenerRequest(byte[] input, WebHeaderCollection headers, EndPoint localEndPoint, EndPoint remoteEndPoint)
		{
			_Input = input;
			this.Headers = headers;
			this.LocalEndPoint = localEndPoint;
			this.RemoteEndPoint = remoteEndPoint;
		}

		/// <summary>
		/// Writes all data received from the client to the given filestream
		/// </summary>
		/// <param name="fs">The filestream</param>
		internal void WriteFile(Stream fs)
		{
			// Copies in 1024-byte chunks; empty input writes nothing. The caller owns fs, and it
			// is left open.
			using (var ms = new MemoryStream(_Input))
			{
				byte[] buffer = new byte[1024];
				int read;
				while ((read = ms.Read(buffer, 0, buffer.Length)) > 0)
				{
					fs.Write(buffer, 0, read);
				}
			}
		}

		/// <summary>
		/// Writes all data received from the client to a file named <paramref name="fileName"/>
		/// </summary>
		public void WriteFile(string fileName)
		{
			// File.Create overwrites any existing file of that name.
			using (var fs = File.Create(fileName))
			{
				WriteFile(fs);
			}
		}
	}
}
