/*
 * Callback signature that takes a window handle, a module and input and output DEVMODE structures
 * by ref.
 */
namespace System.Native;

public delegate uint LPFNDEVMODE (HWND a, nint module, ref DEVMODE b, string c, string d, ref DEVMODE e, string f, uint g);
