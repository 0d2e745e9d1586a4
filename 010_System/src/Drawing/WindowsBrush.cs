using System;
using Win32 = System.Native.Win32;

namespace System.Drawing
{
	/// <summary>
	/// Base of the GDI brush wrappers: the native brush is created on first use of NativeHandle by
	/// the derived class's CreateBrush and deleted on Dispose.
	/// </summary>
	public abstract class WindowsBrush : MarshalByRefObject, ICloneable, IDisposable
	{
		private IntPtr _NativeHandle;

		protected WindowsBrush(DeviceContext dc)
			: this(dc, Color.White)
		{ }

		protected WindowsBrush(DeviceContext dc, Color color)
		{
			DC = dc;
			Color = color;
		}

		~WindowsBrush()
		{ Dispose(false); }

		public Color Color { get; }

		protected DeviceContext DC { get; }

		public IntPtr HBrush => NativeHandle;

		protected IntPtr NativeHandle
		{
			get
			{
				if (_NativeHandle == IntPtr.Zero)
				{
					CreateBrush();
				}
				return _NativeHandle;
			}
			set { _NativeHandle = value; }
		}

		public abstract object Clone();

		protected abstract void CreateBrush();

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (_NativeHandle != IntPtr.Zero)
			{
				Win32.DeleteObject(_NativeHandle);
				_NativeHandle = IntPtr.Zero;
			}
		}
	}
}
