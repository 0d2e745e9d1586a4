using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Utilities
{
	public static partial class ExtensionMethods
	{
		public static PixelFormat GetPixelFormat(this Bitmap bitmap)
		{
			return bitmap.PixelFormat;
		}

		public static int GetPixelFormatSize(this PixelFormat format)
		{
			return Image.GetPixelFormatSize(format);
		}

		public static bool IsAlphaPixelFormat(this PixelFormat format)
		{
			return Image.IsAlphaPixelFormat(format);
		}

		public static Bitmap CopyBitmap(this Bitmap bitmap, PixelFormat format)
		{
			return bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), format);
		}

		/// <summary>
		/// The bitmap's pixels in <paramref name="format"/>, top row first, copied to unmanaged
		/// memory the handle frees; <paramref name="size"/> gets their byte length.
		/// </summary>
		public static SafeHandle CopyBitmap(this Bitmap bitmap, PixelFormat format, ref IntPtr size)
		{
			var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, format);
			try
			{
				var length = Math.Abs(data.Stride) * data.Height;
				var buffer = new byte[length];
				Marshal.Copy(data.Scan0, buffer, 0, length);
				var handle = new HGlobalHandle(length);
				Marshal.Copy(buffer, 0, handle.DangerousGetHandle(), length);
				size = new IntPtr(length);
				return handle;
			}
			finally
			{
				bitmap.UnlockBits(data);
			}
		}

		/// <summary>Draws the sides of a border in the control style: a line for FixedSingle, sunken 3-D for Fixed3D.</summary>
		public static void DrawBorder(this Graphics graphics, Rectangle bounds, BorderStyle style, Border3DSide sides)
		{
			if (style == BorderStyle.Fixed3D)
				ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.Sunken, sides);
			else if (style == BorderStyle.FixedSingle)
			{
				var pen = SystemPens.WindowFrame;
				int right = bounds.Right - 1, bottom = bounds.Bottom - 1;
				if ((sides & Border3DSide.Left) != 0) graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bottom);
				if ((sides & Border3DSide.Top) != 0) graphics.DrawLine(pen, bounds.Left, bounds.Top, right, bounds.Top);
				if ((sides & Border3DSide.Right) != 0) graphics.DrawLine(pen, right, bounds.Top, right, bottom);
				if ((sides & Border3DSide.Bottom) != 0) graphics.DrawLine(pen, bounds.Left, bottom, right, bottom);
			}
		}

		/// <summary>The padding scaled from 96 dpi to the screen's resolution.</summary>
		public static Padding Scale(this Padding value)
		{
			float factor;
			using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
				factor = graphics.DpiX / 96f;
			return new Padding((int)(value.Left * factor), (int)(value.Top * factor), (int)(value.Right * factor), (int)(value.Bottom * factor));
		}

		public static object InvokeSync(this SynchronizationContext context, Delegate method, params object[] args)
		{
			object result = null;
			Exception error = null;
			context.Send(_ =>
			{
				try { result = method.DynamicInvoke(args); }
				catch (System.Reflection.TargetInvocationException e) { error = e.InnerException ?? e; }
			}, null);
			if (error != null)
				throw error;
			return result;
		}

		private sealed class HGlobalHandle : SafeHandle
		{
			public HGlobalHandle(int size) : base(IntPtr.Zero, true)
			{
				SetHandle(Marshal.AllocHGlobal(size));
			}

			public override bool IsInvalid { get { return handle == IntPtr.Zero; } }

			protected override bool ReleaseHandle()
			{
				Marshal.FreeHGlobal(handle);
				return true;
			}
		}
	}

	/// <summary>
	/// Copies between managed arrays and unmanaged memory.
	/// </summary>
	public static class MarshalIntPtr
	{
		/// <summary>
		/// Reads <paramref name="count"/> bytes at <paramref name="source"/> into the array.
		/// </summary>
		public static void Write(IntPtr source, byte[] destination, int index, int count)
		{
			Marshal.Copy(source, destination, index, count);
		}

		/// <summary>
		/// Writes <paramref name="count"/> bytes of the array to <paramref name="destination"/>.
		/// </summary>
		public static void Copy(byte[] source, int index, IntPtr destination, int count)
		{
			Marshal.Copy(source, index, destination, count);
		}
	}

	/// <summary>
	/// Thrown when another instance of the application is already running.
	/// </summary>
	public class MatchingProcessExecutingException : InvalidOperationException
	{
		public MatchingProcessExecutingException(string message) : base(message)
		{
		}
	}
}
