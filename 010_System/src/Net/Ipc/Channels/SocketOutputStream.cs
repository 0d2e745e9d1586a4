/*
 * Adapts a socket to a write-only, forward-only Stream. Each Write goes straight to Socket.Send
 * with no buffering, and Position counts the bytes sent so far. Reading, seeking, Length and
 * setting Position all throw NotSupportedException.
 */
using System.IO;
using System.Net.Sockets;

namespace System.Net.Ipc.Channels
{
	internal class SocketOutputStream : Stream
	{
		private Socket _Socket;
		private long _Position;

		public override bool CanRead
		{
			get
			{
				return false;
			}
		}
		public override bool CanSeek
		{
			get
			{
				return false;
			}
		}
		public override bool CanWrite
		{
			get
			{
				return true;
			}
		}
		public override long Length
		{
			get
			{
				throw new NotSupportedException();
			}
		}
		public override long Position
		{
			get
			{
				return _Position;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public SocketOutputStream(Socket socket)
		{
			_Socket = socket;
		}

		/// <summary>
		/// There is nothing to flush, because Write hands the bytes to the socket at once.
		/// </summary>
		public override void Flush()
		{
			// Do nothing.
		}
		public override int Read(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}
		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}
		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}
		public override void Write(byte[] buffer, int offset, int count)
		{
			var sent = _Socket.Send(buffer, offset, count, SocketFlags.None);

			System.Diagnostics.Debug.Assert(sent == count);

			_Position += sent;
		}

		/// <summary>
		/// Only the reference is dropped; the socket itself is not closed or disposed here, so its
		/// owner still has to do that.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			_Socket = null;

			base.Dispose(disposing);
		}
	}
}
