using System.Collections.Concurrent;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Reusable byte buffers of one size for streaming reads; a released buffer is handed out again.
	/// </summary>
	public class BufferPool
	{
		public const int DEFAULT_BUFFER_SIZE = 4096;

		private readonly ConcurrentBag<byte[]> _Buffers = new ConcurrentBag<byte[]>();
		private readonly int _BufferSize;

		public BufferPool(int bufferSize)
		{
			_BufferSize = bufferSize;
		}

		public static BufferPool Default { get; } = new BufferPool(DEFAULT_BUFFER_SIZE);

		public byte[] Allocate()
		{
			byte[] buffer;
			return _Buffers.TryTake(out buffer) ? buffer : new byte[_BufferSize];
		}

		public void Release(byte[] buffer)
		{
			if (buffer != null && buffer.Length == _BufferSize)
				_Buffers.Add(buffer);
		}
	}
}
