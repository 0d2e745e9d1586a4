/*
 * Eight modes numbered 0 to 7 in declaration order; None is 0.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
	using System;
	using System.Runtime.InteropServices;

	internal enum SupplementalModes
	{
		None,
		Always,
		Auto,
		Smart,
		S_378_379,
		S_978_979,
		S_977,
		S_414_419_434_439
	}
}
