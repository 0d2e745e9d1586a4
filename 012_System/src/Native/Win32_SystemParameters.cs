/*
 * Helpers that pass values to Win32.SystemParametersInfo and turn fixed-size byte buffers back
 * into strings. The setters copy the value into native memory through a disposable handle, pass
 * its raw pointer to the call, and dispose the handle once the call returns.
 */
using System;
using System.Native;
using System.Text;

namespace System.Native
{
	public static partial class Win32
	{
		#region SystemParameters
		public static partial class SystemParameters
		{
			#region Helpers

			#region TrySet
			
			static bool TrySet(SPI action, SPIF winIni, int param, object result)
			{
				if (result != null)
				{
					using (var handle = Win32.Alloc(result))
					{
						return Win32.SystemParametersInfo(action, param, handle.DangerousGetHandle(), winIni);
					}
				}
				else
				{
					// A null value sends a zero pointer.
					return Win32.SystemParametersInfo(action, param, IntPtr.Zero, winIni);
				}
			}

			static bool TrySet<T>(SPI action, SPIF winIni, T[] result)
				where T : struct
			{
				using (var handle = Win32.ArrayToPtr(result))
				{
					// Arrays always pass 0 as the numeric parameter.
					return Win32.SystemParametersInfo(action, 0, handle.DangerousGetHandle(), winIni);
				}
			}

			static bool TrySetNull(SPI action, SPIF winIni)
			{
				return Win32.SystemParametersInfo(action, 0, IntPtr.Zero, winIni);
			}
			#endregion

			static string DecodeString(Encoding encoding, byte[] value)
			{
				if (encoding == null)
				{
					throw new ArgumentNullException("encoding");
				}
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				string result = encoding.GetString(value, 0, value.Length);
				int index = result.IndexOf('\0');
				// Text after the first NUL is dropped, so bytes decoding to "ab\0\0" give "ab".
				// With no NUL, the whole decoded string is returned.
				if (index > -1) return result.Remove(index);
				else return result;
			}
			#endregion Helpers
		}
		#endregion
	}
}
