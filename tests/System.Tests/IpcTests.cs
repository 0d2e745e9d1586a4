/*
 * Runs the TCP IPC client and server over loopback and checks how the streaming protocol frames
 * messages. The ping test needs an order: the server starts listening, the client connects with a
 * timeout, and then the client starts its own listening so the acknowledgement reaches its
 * MessageReceived handler, which sets an event the test waits on. The timeout test fills a
 * listener's backlog so a connect gets no answer. The framing test writes two messages to one
 * stream and reads them back one by one.
 */
using System.Net;
using System.Net.Ipc;
using System.Net.Ipc.Clients;
using System.IO;
using System.Net.Ipc.Messages;
using System.Net.Ipc.Protocols;
using System.Net.Ipc.Servers;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using Xunit;

namespace System.Tests
{
    public class IpcTcpTests
    {
        /// <summary>Acknowledges each ping.</summary>
        private class EchoServer : IpcTcpServer
        {
            public EchoServer(IPEndPoint endpoint) : base(endpoint) { }

            /// <summary>
            /// Any message other than a ping is ignored. The acknowledgement carries the ping's
            /// MessageId, which the client reads back as RepliedMessageId.
            /// </summary>
            protected override void OnClientMessageReceived(IIpcClient client, IIpcMessage message)
            {
                if (message is IpcPingMessage)
                    client.SendMessage(new IpcAcknowledgement(message.MessageId));
            }
        }

        [Fact]
        public void PingGoesToTheListenerAndItsAcknowledgementComesBack()
        {
            // Binding port 0 lets the system pick a free loopback port; the listener is stopped at
            // once so the server can bind that same endpoint.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var endpoint = (IPEndPoint)probe.LocalEndpoint;
            probe.Stop();

            using (var server = new EchoServer(endpoint))
            using (var client = new IpcTcpClient(endpoint))
            using (var received = new ManualResetEvent(false))
            {
                IIpcMessage reply = null;
                // The handler stores the reply before setting the event, so the test reads it only
                // after the wait has returned.
                client.MessageReceived += (s, e) => { reply = e.Message; received.Set(); };
                server.StartListening();
                client.Connect(TimeSpan.FromSeconds(10));
                client.StartListening();

                var sent = new IpcPingMessage();
                client.SendMessage(sent);

                Assert.True(received.WaitOne(TimeSpan.FromSeconds(10)));
                Assert.IsType<IpcAcknowledgement>(reply);
                Assert.Equal(sent.MessageId, reply.RepliedMessageId);
            }
        }

        [Fact]
        public void ConnectToAnEndPointThatNeverAnswersThrowsTimeout()
        {
            // A listener with a full backlog leaves later connection requests unanswered.
            using (var listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                listener.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                listener.Listen(0);
                var endpoint = (IPEndPoint)listener.LocalEndPoint;
                // Non-blocking connects fill the zero-length backlog without waiting; the
                // SocketException a non-blocking connect raises when it cannot finish at once is
                // swallowed.
                var queued = new Socket[8];
                for (int i = 0; i < queued.Length; i++)
                {
                    queued[i] = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { Blocking = false };
                    try { queued[i].Connect(endpoint); } catch (SocketException) { }
                }

                Exception thrown = null;
                // The connect runs on a background thread so a connect that overruns its 500 ms
                // timeout cannot hang the test: Join allows it 20 seconds.
                var connecting = new Thread(() =>
                {
                    try
                    {
                        using (var client = new IpcTcpClient(endpoint))
                            client.Connect(TimeSpan.FromMilliseconds(500));
                    }
                    catch (Exception ex) { thrown = ex; }
                }) { IsBackground = true };
                connecting.Start();

                Assert.True(connecting.Join(TimeSpan.FromSeconds(20)));
                Assert.IsType<TimeoutException>(thrown);
                foreach (var socket in queued)
                    socket.Close();
            }
        }

        /// <summary>Frames each message between the start and end markers as XML.</summary>
        private class XmlStreamingProtocol : StreamingProtocol
        {
            /// <summary>
            /// The serializer knows IpcPingMessage as a type derived from IpcMessage, so a ping
            /// round-trips as its own type.
            /// </summary>
            private readonly XmlSerializer _Serializer = new XmlSerializer(typeof(IpcMessage), new[] { typeof(IpcPingMessage) });

            protected override IIpcMessage DeserializeMessage(Stream stream) => (IIpcMessage)_Serializer.Deserialize(stream);

            protected override void SerializeMessage(IIpcMessage message, Stream outputStream) => _Serializer.Serialize(outputStream, message);
        }

        [Fact]
        public void TwoFramesReadInOneGoAreBothReceived()
        {
            var protocol = new XmlStreamingProtocol();
            var first = new IpcPingMessage();
            var second = new IpcPingMessage();
            using (var stream = new MemoryStream())
            {
                // Both frames are written into one stream before any read, and a separate protocol
                // instance reads them. Its first TryRead may take in bytes of the second frame,
                // and its second TryRead must still find that frame.
                protocol.Write(first, stream);
                protocol.Write(second, stream);
                stream.Position = 0;

                var reader = new XmlStreamingProtocol();
                IIpcMessage message;
                Assert.True(reader.TryRead(stream, out message));
                Assert.Equal(first.MessageId, message.MessageId);
                Assert.True(reader.TryRead(stream, out message));
                Assert.Equal(second.MessageId, message.MessageId);
            }
        }
    }
}
