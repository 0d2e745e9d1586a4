using System.Collections.Generic;
using System.Text;

namespace Vellalor.digiTICKET.Decoding
{
	/// <summary>
	/// The base interface for all decoders.
	/// </summary>
	public interface IDecoder
	{
		/// <summary>
		/// Determines whether this instance has been initialized.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is initialized; otherwise, <c>false</c>.
		/// </value>
		bool IsInitialized
		{
			// Shows whether Initialize has been called.
			get;
		}

		/// <summary>
		/// Gets the priority of the state.
		/// </summary>
		/// <value>The priority.</value>
		DecoderPriorities Priority
		{
			// Lower value means higher preference when several decoders accept a scan.
			get;
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		void Initialize();

		/// <summary>
		/// Determines whether this decoder can decode the value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="encoding">The encoding</param>
		/// <param name="result">If successful, result contains a collection of decoded objects. Decoding may combine 
		/// multiple components in result. The first decoded object returned should be the most-derived type.</param>
		/// <returns><c>true</c> if this instance can decode the value; otherwise, <c>false</c>.</returns>
		bool TryDecode(byte[] value, Encoding encoding, out IEnumerable<IDecodedObject> result);
	}
}
