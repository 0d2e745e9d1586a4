/*
 * Implements an IPC channel over a TCP socket. The socket is either created here and later
 * connected to a remote end point, or passed in already connected, as when a listener accepts one.
 * Connect and Disconnect move ConnectionState through Connecting or Disconnecting to Open or
 * Closed, and each step is bounded by a timeout. StartListening queues a pool-thread loop that
 * polls the socket, gathers bytes in memory, decodes whole messages with Protocol and raises them.
 * StopListening cancels that loop and waits until it resets ListenState to None.
 */
using System.IO;
using System.Net.Ipc.Messages;
using System.Net.Ipc.Protocols;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace System.Net.Ipc.Channels
{
    public class IpcTcpChannel : IpcChannelBase
    {
        /// <summary>
        /// Bytes are read in chunks of this size, so a larger message arrives over several reads
        /// that the memory stream joins together.
        /// </summary>
        private const Int32 RECEIVE_BUFFER_SIZE = 4096;

        /// <summary>
        /// Created anew on each StartListening. The worker also signals its token's wait handle
        /// when it finishes, and StopListening waits on that handle.
        /// </summary>
        private CancellationTokenSource _CancellationTokenSource;
        private IPEndPoint _RemoteEndPoint;
        private Socket _Socket;

        public override EndPoint RemoteEndPoint
        {
            get { return _RemoteEndPoint; }
        }

        /// <summary>
        /// Creates an unconnected IPv4 TCP socket, so ConnectionState keeps its initial value until
        /// Connect succeeds. The end point is assigned after the chained constructor runs.
        /// </summary>
        public IpcTcpChannel(IPEndPoint remoteEndpoint)
            : this(new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
        {
            _RemoteEndPoint = remoteEndpoint;
        }

        /// <summary>
        /// Blocking mode lets Receive in the listening loop wait for data. A socket that is already
        /// connected makes the channel Open at once and supplies the remote end point itself.
        /// </summary>
        public IpcTcpChannel(Socket socket)
        {
            if (socket == null)
            {
                throw new ArgumentNullException("socket");
            }
            _Socket = socket;
            socket.Blocking = true;
            if (socket.Connected)
            {
                // Disabling Nagle's algorithm sends small messages immediately instead of holding
                // them back to join them with later data.
                socket.NoDelay = true;
                _RemoteEndPoint = (IPEndPoint)socket.RemoteEndPoint;
                ConnectionState = IpcConnectionState.Open;
            }
        }

        /// <summary>
        /// On success the state goes Connecting, then Open. On timeout the state returns to Closed
        /// and TimeoutException is thrown, after TryConnect has already closed the socket.
        /// </summary>
        public override void Connect(TimeSpan timeout)
        {
            EnsureNotConnected();
            ConnectionState = IpcConnectionState.Connecting;
            if (TryConnect(_Socket, _RemoteEndPoint, timeout))
            {
                _Socket.NoDelay = true;
                ConnectionState = IpcConnectionState.Open;
            }
            else
            {
                ConnectionState = IpcConnectionState.Closed;
                throw new TimeoutException();
            }
        }

        /// <summary>
        /// Both outcomes end Closed; only a timeout also throws.
        /// </summary>
        public override void Disconnect(TimeSpan timeout)
        {
            EnsureConnected();
            ConnectionState = IpcConnectionState.Disconnecting;
            if (TryDisconnect(_Socket, timeout))
            {
                ConnectionState = IpcConnectionState.Closed;
            }
            else
            {
                ConnectionState = IpcConnectionState.Closed;
                throw new TimeoutException();
            }
        }

        private void ListeningThread(Socket socket, Boolean discardExisting, CancellationToken cancelToken)
        {
            // Socket.Poll takes microseconds: 2 s is 2000 ms, and 2000 × 1000 gives 2,000,000 µs.
            // Each poll therefore blocks for at most about 2 seconds before cancellation is
            // checked again.
            Int32 pollDelay = (Int32)TimeSpan.FromSeconds(2).TotalMilliseconds * 1000;

            try
            {
                // A stop requested before the pool thread runs skips the Listening state, yet the
                // finally block still signals and resets to None.
                if (cancelToken.IsCancellationRequested)
                {
                    return;
                }
                ListenState = IpcListenState.Listening;

                Byte[] receiveBuffer = new Byte[RECEIVE_BUFFER_SIZE];
                // Draining stops when nothing is buffered or Receive returns 0. StartListening
                // passes false, so this step is skipped on that path.
                if (discardExisting)
                {
                    while (socket.Available > 0 && socket.Receive(receiveBuffer, 0, receiveBuffer.Length, SocketFlags.None) > 0)
                    {
                    }
                }
                // Holds bytes that have not yet been decoded into whole messages, from one poll to
                // the next.
                using (MemoryStream receivedData = new MemoryStream())
                {
                    while (!cancelToken.IsCancellationRequested)
                    {
                        // When Poll times out and returns false, the outer loop re-checks
                        // cancellation and polls again.
                        while (!cancelToken.IsCancellationRequested && socket.Poll(pollDelay, SelectMode.SelectRead))
                        {
                            // A socket reported readable with nothing available means the peer
                            // closed the connection, so the channel disconnects and stops
                            // listening; polling on would disconnect a closed channel again.
                            if (socket.Available == 0)
                            {
                                // The client is no longer connected
                                Disconnect();
                                return;
                            }
                            // Appends at the end, because a partial message from an earlier poll
                            // may still sit at the start of the buffer.
                            receivedData.Seek(0, SeekOrigin.End);
                            while (socket.Available > 0)
                            {
                                Int32 read = socket.Receive(receiveBuffer, receiveBuffer.Length, SocketFlags.None);
                                receivedData.Write(receiveBuffer, 0, read);
                            }
                            // Decoding starts from the first byte not yet consumed.
                            receivedData.Seek(0, SeekOrigin.Begin);
                            IIpcMessage message;
                            // Each successful TryRead raises MessageReceived. The stream position
                            // left after the loop is taken as the count of bytes consumed.
                            while (Protocol.TryRead(receivedData, out message))
                            {
                                OnMessageReceived(new IpcMessageEventArgs(message));
                            }
                            // Removes the consumed bytes and keeps any incomplete trailing
                            // message. For example, 100 buffered bytes with one 60-byte message
                            // decoded leave Position at 60, and trimming leaves 40 bytes for the
                            // next poll.
                            if (receivedData.Position > 0)
                            {
                                System.IO.StreamUtils.TrimStart(receivedData, receivedData.Position);
                            }
                        }
                    }
                }
            }
            finally
            {
                // ListenState becomes None only after the handle is signalled, and StopListening
                // waits for that None.
                System.Native.Win32.SetEvent(cancelToken.WaitHandle);
                ListenState = IpcListenState.None;
            }
        }

        protected override void SendMessage(IIpcMessage message)
        {
            // The final false leaves the socket open after the stream is disposed, so the channel
            // keeps its connection across sends.
            // The protocol seeks back to fill in the message length, which a socket stream cannot
            // do, so the message is built in memory and then sent as a whole.
            using (var buffer = new MemoryStream())
            using (Stream stream = new NetworkStream(_Socket, FileAccess.Write, false))
            {
                Protocol.Write(message, buffer);
                buffer.WriteTo(stream);
            }
        }

        /// <summary>
        /// Requires an open connection and no active listening. The worker changes Starting to
        /// Listening. If queueing throws, the source is disposed, the state returns to None and the
        /// exception is not rethrown.
        /// </summary>
        protected override void StartListening()
        {
            EnsureConnected();
            EnsureNotListening();
            ListenState = IpcListenState.Starting;

            try
            {
                _CancellationTokenSource = new CancellationTokenSource();
                CancellationToken token = _CancellationTokenSource.Token;
                // The token is captured in a local, so the worker keeps this run's token after
                // StopListening clears the field.
                ThreadPool.QueueUserWorkItem(_ => ListeningThread(_Socket, false, token));
            }
            catch
            {
                if (_CancellationTokenSource != null)
                {
                    _CancellationTokenSource.Dispose();
                    _CancellationTokenSource = null;
                }
                ListenState = IpcListenState.None;
            }
        }

        protected override void StopListening()
        {
            EnsureConnected();
            EnsureListening();
            ListenState = IpcListenState.Stopping;

            // The field is cleared before cancelling. Cancel already signals the handle, so the
            // using block disposes the source only after the wait for None, once the worker's
            // finally block is done with the token.
            using (CancellationTokenSource _ = _CancellationTokenSource)
            {
                _CancellationTokenSource = null;
                if (_ != null)
                {
                    // Passing true makes a throwing cancellation callback stop the remaining
                    // callbacks and propagate.
                    _.Cancel(true);
                    _.Token.WaitHandle.WaitOne();
                }
                WaitForState(IpcListenState.None);
            }
        }

        /// <summary>
        /// Listening is stopped before the socket is disposed, so the worker is not left reading a
        /// disposed socket. The same steps run whatever the value of disposing.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (_Socket != null)
            {
                IfListeningStop();
                _Socket.Dispose();
                _Socket = null;
            }
            if (_CancellationTokenSource != null)
            {
                _CancellationTokenSource.Dispose();
                _CancellationTokenSource = null;
            }
            base.Dispose(disposing);
        }

        // ------------ STATIC HELPERS -------------

        /// <summary>Connects to the end point, retrying until the socket is connected or an attempt times out.</summary>
        private static Boolean TryConnect(Socket socket, IPEndPoint endpoint, TimeSpan timeout)
        {
            // The loop repeats until the socket connects, retrying when the connection is refused.
            // An attempt that times out closes the socket and returns false.
            Boolean wasBlocking = socket.Blocking; socket.Blocking = false;
            // The loop condition is checked after refused attempts and after errors reported in a
            // message box, so both lead to another attempt.
            do
            {
                try
                {
                    // Each attempt starts an asynchronous connect and waits at most the full
                    // timeout for it to complete.
                    IAsyncResult connectionResult = socket.BeginConnect(endpoint, null, null);
                    if (connectionResult.AsyncWaitHandle.WaitOne(timeout))
                    {
                        socket.EndConnect(connectionResult);
                    }
                    else
                    {
                        socket.Close();
                        return false;
                    }
                }
                catch (SocketException socketEx) when (socketEx.ErrorCode == 10061)
                {
                    // No connection could be made - try again
                }
                catch (SocketException socketEx)
                {
                    // Other socket errors are shown to the user, and the loop then tries again.
                    MessageBox.Show(socketEx.Message, socketEx.GetType().Name);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, ex.GetType().Name);
                }
            } while (!socket.Connected);

            // This line is reached only once connected, because a timed-out attempt has already
            // returned.
            socket.Blocking = wasBlocking;
            return socket.Connected;
        }

        /// <summary>Disconnects without waiting indefinitely.</summary>
        private static Boolean TryDisconnect(Socket socket, TimeSpan timeout)
        {
            // The previous blocking mode is restored after the wait.
            Boolean wasBlocking = socket.Blocking; socket.Blocking = false;

            // reuseSocket true allows the same socket to connect again after it disconnects.
            IAsyncResult disconnectResult = socket.BeginDisconnect(reuseSocket: true, null, null);
            if (disconnectResult.AsyncWaitHandle.WaitOne(timeout))
            {
                socket.EndDisconnect(disconnectResult);
            }
            else
            {
                // A disconnect that does not finish in time closes the socket instead.
                socket.Close();
            }

            socket.Blocking = wasBlocking;
            // Returns true whenever the socket is no longer connected, including after the forced
            // close.
            return !socket.Connected;
        }
    }
}
