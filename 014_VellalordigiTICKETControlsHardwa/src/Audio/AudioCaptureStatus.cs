namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
	/// <summary>
	/// Inactive while no capture runs; Complete or Canceling is announced when a capture ends, and
	/// the device then turns back to Inactive.
	/// </summary>
	public enum AudioCaptureStatus
	{
		Inactive,
		Capturing,
		Complete,
		Canceling
	}
}
