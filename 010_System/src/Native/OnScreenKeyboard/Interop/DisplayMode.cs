/*
 * Internal enum of on-screen keyboard display modes; value 1 is unassigned.
 */
namespace System.Native.OnScreenKeyboard.Interop
{
	internal enum DisplayMode
	{
		NotSupported = 0,
		Floating = 2,
		Docked = 3
	}
}
