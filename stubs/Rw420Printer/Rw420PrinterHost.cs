// Stand-in for a Zebra RW420 printer on its serial link, reached over a loopback TCP socket in
// place of the Bluetooth serial port. It answers "~HS" with a host status of three STX...ETX
// lines (no paper out, no head open, nothing in error) and keeps every other byte it receives.
// Other printers on a serial link derive from it with their own status request and answer.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.Rw420Printer
{
    public class Rw420PrinterHost : IDisposable
    {
        private const string HOST_STATUS = "\x02" + "030,0,0,1245,000,0,0,0,000,0,0,0\x03\r\n\x02" + "001,0,0,0,1,2,6,0,00000000,1,000\x03\r\n\x02" + "1234,0\x03\r\n";

        private readonly TcpListener _Listener;
        private readonly MemoryStream _Received = new MemoryStream();
        private readonly Thread _Thread;
        private readonly string _Request;
        private readonly byte[] _Answer;

        /// <param name="port">The port on 127.0.0.1; 0 takes a free one.</param>
        public Rw420PrinterHost(int port = 0)
            : this("~HS", Encoding.ASCII.GetBytes(HOST_STATUS), port)
        {
        }

        protected Rw420PrinterHost(string request, byte[] answer, int port = 0)
        {
            _Listener = new TcpListener(IPAddress.Loopback, port);
            _Request = request;
            _Answer = answer;
            _Listener.Start();
            _Thread = new Thread(Serve) { IsBackground = true };
            _Thread.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)_Listener.LocalEndpoint).Port; }
        }

        /// <summary>
        /// Everything received except the status requests, as ASCII.
        /// </summary>
        public string Received
        {
            get { lock (_Received) return Encoding.ASCII.GetString(_Received.ToArray()); }
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (var client = _Listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        var buffer = new byte[4096];
                        int read;
                        while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            var text = Answer(Encoding.ASCII.GetString(buffer, 0, read), stream);
                            lock (_Received)
                            {
                                var bytes = Encoding.ASCII.GetBytes(text);
                                _Received.Write(bytes, 0, bytes.Length);
                            }
                        }
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Answers the request in the text received, if any, and gives back the rest of the text.
        /// </summary>
        protected virtual string Answer(string text, Stream stream)
        {
            if (!text.Contains(_Request))
                return text;
            stream.Write(_Answer, 0, _Answer.Length);
            return text.Replace(_Request, string.Empty);
        }

        public void Dispose()
        {
            _Listener.Stop();
        }
    }
}
