/*
 * Wraps a GDI hatch brush for a device context. The base class holds the context and colour, and
 * CreateBrush builds the native handle from the hatch style, cast to int, and that colour.
 */
using Win32 = System.Native.Win32;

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
			Style = style;
		}

		public WindowsHatchStyle Style { get; private set; }

		public override object Clone()
		{ return new WindowsHatchBrush(DC, Style); }

		protected override void CreateBrush()
		{ NativeHandle = Win32.CreateHatchBrush((int)Style, (System.Native.COLORREF)Color); }
	}
}
