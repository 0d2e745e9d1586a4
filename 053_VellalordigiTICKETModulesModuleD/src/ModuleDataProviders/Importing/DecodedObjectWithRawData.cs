using System;
using Vellalor.digiTICKET.Decoding;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing
{
	/// <summary>
	/// A decoded object with the raw bytes it was decoded from.
	/// </summary>
	public interface IDecodedObjectWithRawData
	{
		IDecodedObject DecodedObject { get; }

		byte[] RawData { get; }
	}

	[Serializable]
	public class DecodedObjectWithRawData : IDecodedObjectWithRawData
	{
		public DecodedObjectWithRawData(IDecodedObject decodedObject, byte[] rawData)
		{
			DecodedObject = decodedObject;
			RawData = rawData;
		}

		public IDecodedObject DecodedObject { get; private set; }

		public byte[] RawData { get; private set; }
	}
}
