/*
 * Three trigger modes numbered 0 to 2; HARD is the default value.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
	using System;
	using System.Runtime.InteropServices;

	internal enum TRIGGERMODES
	{
		HARD,
		SOFT_ONCE,
		SOFT_ALWAYS
	}
}
