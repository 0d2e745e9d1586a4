/*
 * Validity provider whose IsValid is always true, so checks using it always pass.
 */
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra
{
	internal class IsZebra : IIsValidProvider
	{
		public bool IsValid
		{
			get
			{
				return true;
			}
		}
	}
}
