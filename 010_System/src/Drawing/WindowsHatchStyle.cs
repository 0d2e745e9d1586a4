namespace System.Drawing
{
	/// <summary>
	/// GDI hatch patterns (HS_* in wingdi.h) of WindowsHatchBrush.
	/// </summary>
	public enum WindowsHatchStyle
	{
		Horizontal = 0,
		Vertical = 1,
		ForwardDiagonal = 2,
		BackwardDiagonal = 3,
		Cross = 4,
		DiagonalCross = 5
	}
}
