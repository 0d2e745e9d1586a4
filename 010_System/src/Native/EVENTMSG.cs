/*
 * Message and two params as uint, followed by a pointer-sized Time and window handle.
 */
using System;
namespace System.Native
{
	public struct EVENTMSG
	{
		public uint Message;
		public uint ParamL;
		public uint ParamH;
		public nint Time;
		public nint hwnd;
	}
}
