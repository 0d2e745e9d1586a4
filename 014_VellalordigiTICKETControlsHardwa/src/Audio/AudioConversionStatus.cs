/*
 * Stages of an audio conversion: not running, under way, or finished.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
	public enum AudioConversionStatus
	{
		Inactive,
		Started,
		Completed
	}
}
