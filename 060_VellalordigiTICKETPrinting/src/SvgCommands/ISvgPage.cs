namespace Vellalor.digiTICKET.Printing.SvgCommands
{
	/// <summary>
	/// One printed page of SVG commands, read from the "svg" element of a section's layout.
	/// </summary>
	public interface ISvgPage : ISvgCommandCollection
	{
	}
}
