/*
 * Four levels, numbered 0 to 3 in declaration order.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
	using System;
	using System.Runtime.InteropServices;

	internal enum SecurityLevels
	{
		LEVEL0,
		LEVEL1,
		LEVEL2,
		LEVEL3
	}
}
