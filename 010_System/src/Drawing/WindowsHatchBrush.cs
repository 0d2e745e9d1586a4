using System.Native.Win32.GDI32;

namespace System.Drawing
{
	public class WindowsHatchBrush : WindowsBrush
	{
		public WindowsHatchBrush(DeviceContext dc, WindowsHatchStyle style)
			: base(dc)
		{
			Style = style;
		}

		public WindowsHatchBrush(DeviceContext dc, WindowsHatchStyle style, Color foreColor, Color backColor)
			: base(dc, foreColor)
		{
		}

		/// <summary>
		/// The private setter means Style is only ever set inside a constructor.
		/// </summary>
		public WindowsHatchStyle Style { get; private set; }
	}
}
