/*
 * Three link modes numbered 0 to 2; NEVER is the default value.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
	using System;
	using System.Runtime.InteropServices;

	internal enum UCCLinkMode
	{
		NEVER,
		ALWAYS,
		AUTO
	}
}
