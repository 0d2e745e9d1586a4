/*
 * Enum with a single member whose value is set explicitly to 1, not 0.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
	using System;
	using System.Runtime.InteropServices;

	internal enum SIGNATURE_IMAGE_FORMAT
	{
		IMAGE_FORMAT_JPEG = 1
	}
}
