/*
 * Writes debug-output lines prefixed with the local time as hours, minutes, seconds and tenths;
 * the formatting overloads build the message and pass it to the plain overload.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities
{
	public static class DebugX
	{
		public static void WriteLine(string message)
		{
			Debug.WriteLine(string.Format("{0} {1}", DateTime.Now.ToString("HH:mm:ss.f"), message));
		}

		public static void WriteLine(string format, params object[] args)
		{
			WriteLine(CultureInfo.CurrentCulture, format, args);
		}

		public static void WriteLine(IFormatProvider provider, string format, params object[] args)
		{
			WriteLine(string.Format(provider, format, args));
		}
	}
}
