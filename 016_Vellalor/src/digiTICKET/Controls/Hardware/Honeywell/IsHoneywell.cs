using System;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell
{
	/// <summary>
	/// Class used to validate a physical Honeywell Scanner
	/// </summary>
	class IsHoneywell : IIsValidProvider
	{
		/// <summary>
		/// Indicates if the device is physically connected
		/// </summary>
		public Boolean IsValid
		{
			get
			{
				// Always reports a connected device; no hardware is queried.
				return true;
			}
		}
	}
}
