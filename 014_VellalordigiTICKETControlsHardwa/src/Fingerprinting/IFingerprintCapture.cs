using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Fingerprinting
{
	/// <summary>
	/// A fingerprint reader; its store tells whether fingerprint capture is offered.
	/// </summary>
	public interface IFingerprintCapture : IHardwareDevice, IComparable<IFingerprintCapture>
	{
	}
}
