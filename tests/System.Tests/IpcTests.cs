using System.Net;
using System.Net.Ipc;
using System.Net.Ipc.Clients;
using System.Net.Ipc.Messages;
using System.Net.Ipc.Servers;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace System.Tests
{
    public class IpcTcpTests
    {
        /// <summary>Acknowledges each ping.</summary>
        private class EchoServer : IpcTcpServer
        {
            public EchoServer(IPEndPoint endpoint) : base(endpoint) { }

            protected override void OnClientMessageReceived(IIpcClient client, IIpcMessage message)
            {
                if (message is IpcPingMessage)
                    client.SendMessage(new IpcAcknowledgement(message.MessageId));
            }
        }

        [Fact]
        public void PingGoesToTheListenerAndItsAcknowledgementComesBack()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var endpoint = (IPEndPoint)probe.LocalEndpoint;
            probe.Stop();

            using (var server = new EchoServer(endpoint))
            using (var client = new IpcTcpClient(endpoint))
            using (var received = new ManualResetEvent(false))
            {
                IIpcMessage reply = null;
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
    }
}
