using System;

namespace System.Drawing
{
	/// <summary>
	/// A GDI device context (HDC) the brush wrappers are made for.
	/// </summary>
	public sealed class DeviceContext
	{
		public DeviceContext(IntPtr hdc)
		{
			Hdc = hdc;
		}

		public IntPtr Hdc { get; }
	}
}
