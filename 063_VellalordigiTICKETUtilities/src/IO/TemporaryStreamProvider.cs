using System.IO;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.IO
{
	/// <summary>
	/// Provides in-memory scratch streams: an empty one, or one over a byte array (writable or not).
	/// </summary>
	public class TemporaryStreamProvider : AssociatedItemProviderBase<byte[], bool, Stream>, IItemProvider<Stream>
	{
		public bool TryGetItem(out Stream result)
		{
			result = new MemoryStream();
			return true;
		}

		bool IItemProvider.TryGetItem(out object result)
		{
			result = new MemoryStream();
			return true;
		}

		protected override bool TryGetValue(byte[] value, bool writable, out Stream result)
		{
			result = value == null ? null : new MemoryStream(value, writable);
			return result != null;
		}
	}
}
