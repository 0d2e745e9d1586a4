/*
 * Sets MaxWords to two for first-name decoding.
 */
namespace Vellalor.digiTICKET.Decoding.Name.Components
{
	internal class FirstDecoder : NameBaseDecoder
	{
		const int MAX_FIRST_NAMES = 2;

		protected override int MaxWords
		{
			get { return MAX_FIRST_NAMES; }
		}
	}
}
