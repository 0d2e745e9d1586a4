/*
 * Validity provider whose IsValid property unconditionally returns true.
 */
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother
{
	internal class IsBrother : IIsValidProvider
	{
		public bool IsValid
		{
			get { return true; }
		}
	}
}
