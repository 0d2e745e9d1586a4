/*
 * Four viewfinder modes numbered 0 to 3; DISABLED is the default.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
	using System;
	using System.Runtime.InteropServices;

	internal enum VIEWFINDER_MODE
	{
		DISABLED,
		ENABLED,
		STATIC_RETICLE,
		DYNAMIC_RETICLE
	}
}
