/*
 * Middle-name decoder that reuses the shared name rules and limits a middle name to at most two
 * tokens through MaxWords.
 */
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Name.Components
{
	internal class MiddleDecoder : NameBaseDecoder
	{
		#region Class constants
		
		private const int MAX_MIDDLE_NAMES = 2;

		#endregion
		#region DecoderWithContext<NameComponent> Methods

		#region Properties

		protected override int MaxWords
		{
			get { return MAX_MIDDLE_NAMES; }
		}

		#endregion

		#endregion
	}
}
