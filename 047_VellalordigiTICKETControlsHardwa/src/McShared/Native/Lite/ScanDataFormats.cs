/*
 * Two-member enum: Binary is 0 and Text is 1, by declaration order.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
	using System;
	using System.Runtime.InteropServices;

	internal enum ScanDataFormats
	{
		Binary,
		Text
	}
}
