/*
 * Disposable transform over whole byte arrays, or from one stream into another.
 */
using System;
using System.IO;
namespace Vellalor.digiTICKET.Utilities.Cryptography
{
	public interface ICryptoTransformer : IDisposable
	{
		byte[] Transform(byte[] value);
		void Transform(Stream input, Stream output);
	}
}
