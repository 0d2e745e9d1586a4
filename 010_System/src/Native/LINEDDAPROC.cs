/*
 * Callback invoked for each point along a line, with two int coordinates and caller-supplied data.
 */
namespace System.Native;

public delegate nint LINEDDAPROC (int a, int b, nint lParam);
