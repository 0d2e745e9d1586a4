/*
 * Hook callback signature that receives the hook info by ref and returns a pointer-sized result.
 */
namespace System.Native
{
	public delegate nint DebugProc(HC nCode, WH wParam, ref DEBUGHOOKINFO lParam);
}
