/*
 * Kinds of table band: spacer, leading header, trailing header or layout.
 */
namespace Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils
{
	public enum TableBandType
	{
		Spacer,
		LeadingHeader,
		TrailingHeader,
		Layout
	}
}
