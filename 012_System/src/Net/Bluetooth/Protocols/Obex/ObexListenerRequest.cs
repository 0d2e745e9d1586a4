using System;
using System.IO;
using System.Net;
using System.Net.Bluetooth;
using System.Net.Bluetooth.Protocols.IrDA;

namespace System.Net.Bluetooth.Protocols.Obex
{
    /// <summary> 
    /// Describes an incoming request to a System.Net.Bluetooth.Protocols.Obex.ObexListener object.
    /// </summary>
    public class ObexListenerRequest
    {
        private byte[] _Input;
        private Uri _Uri;

        /// <summary>
        /// Gets the length, in bytes, of the request input stream.
        /// </summary>
        public long ContentLength64
        {
            get
            {
                // A missing or empty LENGTH header gives -1; a non-numeric value makes long.Parse
                // throw FormatException.
                string length = Headers["LENGTH"];
                return !string.IsNullOrEmpty(length) ? long.Parse(length) : -1L;
            }
        }

        /// <summary>
        /// Gets the MIME type of the request input stream.
        /// </summary>
        public string ContentType { get { return Headers["TYPE"]; } }

        /// <summary>
        /// Gets the collection of header name/value pairs sent in the request.<br/>
        /// Possible values:
        /// <list type="bullet">
        ///     <item>TYPE</item>
        ///     <item>TIME</item>
        ///     <item>NAME</item>
        ///     <item>LENGTH</item>
        ///     <item>DESCRIPTION</item>
        ///     <item>TARGET</item>
        ///     <item>HTTP</item>
        ///     <item>BODY</item>
        ///     <item>BYTES</item>
        /// </list>
        /// </summary>
        public WebHeaderCollection Headers { get; private set; }

        /// <summary>
        /// Gets a System.IO.Stream object that contains the body data sent by the request.
        /// </summary>
        public Stream InputStream
        {
            get
            {
                // Each call returns a new stream positioned at zero, so readers of separate calls
                // do not share a position.
                return new MemoryStream(_Input);
            }
        }

        /// <summary>
        /// Gets the server endpoint for a client ObexSessionform.
        /// </summary>
        public EndPoint LocalEndPoint { get; private set; }

        /// <summary>
        /// Gets the obex method used to request the resource.<br/>
        /// 1.0 always returns PUT.
        /// </summary>
        public string ObexMethod { get { return "PUT"; } }

        /// <summary>
        /// Gets the version of the obex method that the client used to request the form or resource.<br/>
        /// 1.0 always returns 1.0.
        /// </summary>
        public Version ProtocolVersion { get { return new Version(1, 0); } }

        /// <summary>
        /// Gets the resource requested by the client.
        /// </summary>
        public string RawUrl { get { return Url.PathAndQuery; } }

        /// <summary>
        /// Gets the client endpoint of the obex session.
        /// </summary>
        public EndPoint RemoteEndPoint { get; private set; }

        /// <summary>
        /// Gets a formated Uri object that specifies the resource to two the obex method.
        /// </summary>
        public Uri Url
        {
            get
            {
                // The Uri is built once and cached, so the NAME header and endpoint are read only
                // on first access.
                if (_Uri == null)
                {
                    string addr;
                    // Any endpoint that is neither a BluetoothEndPoint nor an IPEndPoint is cast to
                    // IrDAEndPoint, so LocalEndPoint must be one of those three here.
                    if (LocalEndPoint is BluetoothEndPoint)
                        addr = ((BluetoothEndPoint)LocalEndPoint).Address.ToString();
                    else if (LocalEndPoint is IPEndPoint)
                        addr = ((IPEndPoint)LocalEndPoint).ToString();
                    else
                        addr = ((IrDAEndPoint)LocalEndPoint).Address.ToString();
                    _Uri = new Uri(string.Format("obex-push://{0}/{1}", addr, Headers["NAME"]));
                }
                return _Uri;
            }
        }

        /// <summary>
        /// Gets client device information.
        /// </summary>
        public string UserHostAddress
        {
            get
            {
                // Null or any other endpoint type falls through to an empty string.
                if (LocalEndPoint is BluetoothEndPoint)
                {
                    BluetoothEndPoint bep = LocalEndPoint as BluetoothEndPoint;
                    return bep.Address.ToString("P");
                }
                else if (LocalEndPoint is IrDAEndPoint)
                {
                    IrDAEndPoint bep = LocalEndPoint as IrDAEndPoint;
                    return bep.Address.ToString("P");
                }
                else if (LocalEndPoint is IPEndPoint)
                {
                    IPEndPoint bep = LocalEndPoint as IPEndPoint;
                    return bep.Address + ":" + bep.Port;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// The byte array and header collection are stored as passed, and every accessor reads them
        /// later.
        /// </summary>
        internal ObexListenerRequest(byte[] input, WebHeaderCollection headers, EndPoint localEndPoint, EndPoint remoteEndPoint)
        {
            _Input = input;
            Headers = headers;
            LocalEndPoint = localEndPoint;
            RemoteEndPoint = remoteEndPoint;
        }

        /// <summary>
        /// Copies in 1024-byte chunks, writing at the current position of fs; fs is neither flushed
        /// nor closed here, so the caller keeps ownership.
        /// </summary>
        internal void WriteFile(Stream fs)
        {
            using (MemoryStream ms = new MemoryStream(_Input))
            {
                byte[] buffer = new byte[1024];
                int rl;
                while ((rl = ms.Read(buffer, 0, buffer.Length)) > 0)
                {
                    fs.Write(buffer, 0, rl);
                }
            }
        }

        /// <summary>
        /// Write the body data sent by the request to a file.
        /// </summary>
        /// <param name="fileName">File name</param>
        public void WriteFile(string fileName)
        {
            // File.Create overwrites any existing file of that name.
            using (FileStream fs = File.Create(fileName))
            {
                WriteFile(fs);
            }
        }
    }
}
