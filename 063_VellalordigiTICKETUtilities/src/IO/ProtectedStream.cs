/*
 * Forwards every overridden Stream member to a wrapped stream after checking that this wrapper is
 * not disposed. Disposing the wrapper only drops its reference, so it never flushes or closes the
 * inner stream, which stays usable through other references. Afterwards every overridden member of
 * the wrapper throws ObjectDisposedException.
 */
namespace Vellalor.digiTICKET.Utilities.IO
{
    using Vellalor.digiTICKET.Utilities.Annotations;

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed.")]
	public class ProtectedStream : Stream
	{
		private Stream _Stream;

		/// <summary>
		/// These capability checks throw once the wrapper is disposed, instead of reporting false
		/// as streams usually do after disposal.
		/// </summary>
		public override bool CanRead
		{
			get
			{
				EnsureNotDisposed();
				return _Stream.CanRead;
			}
		}

		public override bool CanSeek
		{
			get
			{
				EnsureNotDisposed();
				return _Stream.CanSeek;
			}
		}

		public override bool CanTimeout
		{
			get
			{
				EnsureNotDisposed();
				return _Stream.CanTimeout;
			}
		}

		public override bool CanWrite
		{
			get
			{
				EnsureNotDisposed();
				return _Stream.CanWrite;
			}
		}

		public override long Length
		{
			get
			{
				EnsureNotDisposed();
				return _Stream.Length;
			}
		}

		public override long Position
		{
			get
			{
				EnsureNotDisposed();
				return _Stream.Position;
			}
			set
			{
				EnsureNotDisposed();
				_Stream.Position = value;
			}
		}

		public override int ReadTimeout
		{
			get
			{
				EnsureNotDisposed();
				return _Stream.ReadTimeout;
			}
			set
			{
				EnsureNotDisposed();
				_Stream.ReadTimeout = value;
			}
		}

		public override int WriteTimeout
		{
			get
			{
				EnsureNotDisposed();
				return _Stream.WriteTimeout;
			}
			set
			{
				EnsureNotDisposed();
				_Stream.WriteTimeout = value;
			}
		}

		public ProtectedStream([NotNull] Stream stream)
		{
			// The field is set before the null check, but a null argument still throws
			// ArgumentNullException from the constructor. So no instance holds a null stream
			// before disposal.
			_Stream = stream;
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}
		}

		public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
		{
			EnsureNotDisposed();
			return _Stream.BeginRead(buffer, offset, count, callback, state);
		}

		public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
		{
			EnsureNotDisposed();
			return _Stream.BeginWrite(buffer, offset, count, callback, state);
		}

		/// <summary>
		/// Ending an operation that began before disposal also throws if the wrapper was disposed
		/// in between.
		/// </summary>
		public override int EndRead(IAsyncResult asyncResult)
		{
			EnsureNotDisposed();
			return _Stream.EndRead(asyncResult);
		}

		public override void EndWrite(IAsyncResult asyncResult)
		{
			EnsureNotDisposed();
			_Stream.EndWrite(asyncResult);
		}

		public override void Flush()
		{
			EnsureNotDisposed();
			_Stream.Flush();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			EnsureNotDisposed();
			return _Stream.Read(buffer, offset, count);
		}

		public override int ReadByte()
		{
			EnsureNotDisposed();
			return _Stream.ReadByte();
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			EnsureNotDisposed();
			return _Stream.Seek(offset, origin);
		}

		public override void SetLength(long value)
		{
			EnsureNotDisposed();
			_Stream.SetLength(value);
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			EnsureNotDisposed();
			_Stream.Write(buffer, offset, count);
		}

		public override void WriteByte(byte value)
		{
			EnsureNotDisposed();
			_Stream.WriteByte(value);
		}

		protected override void Dispose(bool disposing)
		{
			// Only this wrapper's reference is cleared, so whoever owns the inner stream must
			// dispose it separately.
			_Stream = null;
			base.Dispose(disposing);
		}

		private void EnsureNotDisposed()
		{
			// A null field marks disposal, since the constructor rejects null. The exception
			// reports the type name Stream.
			if (_Stream == null)
			{
				throw new ObjectDisposedException(typeof(Stream).Name);
			}
		}
	}
}
