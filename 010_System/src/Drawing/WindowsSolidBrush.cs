/*
 * A solid-color Windows brush built on WindowsBrush, whose native handle is made from its Color.
 */
using System;
using System.Drawing;
using System.Globalization;
using Win32 = System.Native.Win32;


namespace System.Drawing
{
	public sealed class WindowsSolidBrush : WindowsBrush
	{
		public WindowsSolidBrush(DeviceContext dc)
			: base(dc)
		{ }
		public WindowsSolidBrush(DeviceContext dc, Color color)
			: base(dc, color)
		{ }
		public override object Clone()
		{ return new WindowsSolidBrush(DC, Color); }
		/// <summary>
		/// Stores the handle from Win32.CreateSolidBrushPtr for the current Color in NativeHandle.
		/// </summary>
		protected override void CreateBrush()
		{
			IntPtr brush = Win32.CreateSolidBrushPtr(Color);
			NativeHandle = brush;
		}
		public override string ToString()
		{ return String.Format(CultureInfo.InvariantCulture, "{0}: Color={1}", GetType().Name, Color); }
	}
}
