/*
 * Three feedback settings numbered 0 to 2; DISABLED is the default.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
	using System;
	using System.Runtime.InteropServices;

	internal enum VIEWFINDER_FEEDBACK
	{
		DISABLED,
		ENABLED,
		RETICLE
	}
}
