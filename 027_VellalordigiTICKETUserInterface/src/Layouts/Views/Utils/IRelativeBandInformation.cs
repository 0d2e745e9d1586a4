/*
 * Information about a table band: its band type and its original index.
 */
namespace Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils
{
	internal interface IRelativeBandInformation
	{
		#region Properties

		TableBandType BandType
		{
			get;
		}

		int OriginalIndex
		{
			get;
		}

		#endregion
	}
}
