/*
 * Extension that sets an image sink filter's quality and turns a failing native result into an
 * exception.
 */
using System;

namespace System.Native.DirectShow.Interfaces {
	internal static class IImageSinkFilterExtends {

		public static void EnsureSetQuality(this IImageSinkFilter source, UInt32 quality) {
			if (source == null)
				throw new ArgumentNullException("source");
			int result = source.SetQuality(quality);
			// Both ERROR_SUCCESS and 1 count as success; any other code is thrown.
			if (result != (uint)Win32.ERROR_SUCCESS && result != 1)
				throw new Win32ExceptionCF(result);

		}


	}
}
