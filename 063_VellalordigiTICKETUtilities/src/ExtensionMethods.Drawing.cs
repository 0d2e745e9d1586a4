using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;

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
