/*
 * Adds Dispose, Disconnect, BeginDisconnect and EndDisconnect to Socket. Disconnect closes the
 * socket and, when asked to reuse it, rebuilds its native handle and private state through
 * reflection. BeginDisconnect returns a DisconnectAsyncResult that runs Disconnect on the thread
 * pool for a connected socket, or completes at once otherwise. EndDisconnect waits on that result,
 * rejects a second call and rethrows any exception Disconnect raised.
 */
using System.Native;
using System.Reflection;
using System.Threading;

namespace System.Net.Sockets
{
	public static class CompactFrameworkAdaptationExtends
	{
		/// <summary>
		/// Dispatches through the IDisposable cast, so the call reaches the interface method rather
		/// than this extension again.
		/// </summary>
		public static void Dispose(this Socket source)
		{
			((IDisposable)source).Dispose();
		}

		public static IAsyncResult BeginDisconnect(this Socket source, Boolean reuseSocket, AsyncCallback callback, Object state)
		{
			if (source == null) throw new ArgumentNullException("source");

			return new DisconnectAsyncResult(source, reuseSocket, state, callback);
		}

		public static void Disconnect(this Socket source, Boolean reuseSocket)
		{
			// A zero Handle is taken to mean the socket is already closed.
			if (source.Handle == IntPtr.Zero) throw new ObjectDisposedException(source.GetType().FullName);

			source.Close();

			if (reuseSocket) ReviveClosedSocket(source);
		}

		private static void ReviveClosedSocket(Socket socket)
		{
			var type = typeof(Socket);

			// GetField returns null when the runtime's Socket has no field of that name, so each
			// step here depends on those private field names.
			var m_SocketValid = type.GetField("m_socketValid", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
			m_SocketValid.SetValue(socket, true);

			var handleByReflection = type.GetField("handle", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
			var handle = OSSOCK.socket(socket.AddressFamily, socket.SocketType, socket.ProtocolType);
			// A result of -1 means the native socket could not be created.
			if (handle == -1) throw new SocketException();

			handleByReflection.SetValue(socket, handle);

			socket.Blocking = true;

			var m_LocalEndPoint = type.GetField("m_LocalEndPoint", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
			m_LocalEndPoint.SetValue(socket, null);

			var m_RemoteEndPoint = type.GetField("m_RemoteEndPoint", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
			m_RemoteEndPoint.SetValue(socket, null);

			var isConnected = type.GetField("isConnected", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic);
			isConnected.SetValue(socket, false);
		}

		public static void EndDisconnect(this Socket source, IAsyncResult asyncResult)
		{
			if (source == null) throw new ArgumentNullException("source");
			if (asyncResult == null) throw new ArgumentNullException("asyncResult");

			// The handle check is skipped for a DisconnectAsyncResult because its own Disconnect
			// closes the socket.
			if (source.Handle == IntPtr.Zero && !(asyncResult is DisconnectAsyncResult)) throw new ObjectDisposedException(source.GetType().FullName);

			var disconnectAsyncResult = asyncResult as DisconnectAsyncResult;
			if (disconnectAsyncResult == null) throw new SocketException();

			// A second EndDisconnect on the same result throws.
			if (disconnectAsyncResult.EndCalled) throw new SocketException();

			// Blocks until the operation completes. AsyncWaitHandle is null once it has completed.
			var waitHandle = disconnectAsyncResult.AsyncWaitHandle;
			if (waitHandle != null) waitHandle.WaitOne();

			disconnectAsyncResult.EndCalled = true;
			if (disconnectAsyncResult.Error != null) throw disconnectAsyncResult.Error;
		}

		private sealed class DisconnectAsyncResult : IAsyncResult
		{
			private readonly Socket _Socket;
			private readonly Boolean _ReuseSocket;
			private readonly Object _AsyncState;
			private readonly AsyncCallback _Callback;

			private WaitHandle _AsyncWaitHandle;

			public Boolean EndCalled { get; set; }
			public Exception Error { get; private set; }
			public Boolean HasAsyncWaitHandle { get { return _AsyncWaitHandle != null; } }

			public DisconnectAsyncResult(Socket socket, Boolean reuseSocket, Object asyncState, AsyncCallback callback)
			{
				_Socket = socket;
				_ReuseSocket = reuseSocket;
				_AsyncState = asyncState;
				_Callback = callback;

				if (socket == null) throw new ArgumentNullException("socket");

				// A socket that is not connected completes synchronously here, so the callback
				// runs before BeginDisconnect returns.
				if (_Socket.Connected)
				{
					ThreadPool.QueueUserWorkItem(x => DisconnectThread());
				}
				else
				{
					OnSocketDisconnected(true);
				}
			}

			#region IAsyncResult Members

			public Object AsyncState { get { return _AsyncState; } }

			public WaitHandle AsyncWaitHandle
			{
				get
				{
					lock (this)
					{
						// The handle is created lazily and only while the operation is pending.
						// Together with the lock in OnSocketDisconnected, this ensures that a
						// handle made before completion is signalled there and that none is made
						// afterwards.
						if (_AsyncWaitHandle == null && IsCompleted == false)
						{
							_AsyncWaitHandle = new ManualResetEvent(false);
						}

						return _AsyncWaitHandle;
					}
				}
			}

			public Boolean CompletedSynchronously { get; private set; }
			public Boolean IsCompleted { get; private set; }

			#endregion

			private void OnSocketDisconnected(Boolean completedSynchronously)
			{
				WaitHandle asyncWaitHandle;
				lock (this)
				{
					IsCompleted = true;
					CompletedSynchronously = completedSynchronously;

					asyncWaitHandle = _AsyncWaitHandle;
				}
				if (asyncWaitHandle != null)
				{
					Win32.SetEvent(asyncWaitHandle);
				}

				var callback = _Callback;
				if (callback != null)
				{
					callback(this);
				}
			}

			private void DisconnectThread()
			{
				try
				{
					CompactFrameworkAdaptationExtends.Disconnect(_Socket, _ReuseSocket);
				}
				catch (Exception ex)
				{
					Error = ex;
				}
				// Completion runs even when Disconnect threw, and the exception waits in Error for
				// EndDisconnect.
				OnSocketDisconnected(false);
			}
		}
	}
}
