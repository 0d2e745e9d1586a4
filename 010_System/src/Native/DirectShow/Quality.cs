/*
 * Declares sequentially laid-out structures and an enum for passing quality messages and filter
 * registration data through DirectShow interop, where field order sets the native layout.
 */
using System;
using System.Runtime.InteropServices;


namespace System.Native.DirectShow
{
	#region Enums
	[ComVisible(false)]
	public enum QualityMessageType : int
	{
		Famine=0,
		Flood=1,
	}
	#endregion
	#region Structures
	[StructLayout(LayoutKind.Sequential), ComVisible(false)]
	public struct Quality_
	{
		public QualityMessageType Type;
		public int Proportion;
		public long Late;
		public long TimeStamp;
	}
	/// <summary>
	/// Quality repeats Quality_ field for field, so the two marshal identically while their fields
	/// match.
	/// </summary>
	[StructLayout(LayoutKind.Sequential), ComVisible(false)]
	public struct Quality 
	{
		public QualityMessageType Type;
		public int Proportion;
		public long Late;
		public long TimeStamp;
	}

	[StructLayout(LayoutKind.Sequential), ComVisible(false)]
	public struct REGFILTER2
	{
		public int					dwVersion;
		/// <summary>
		/// Merit is an int-backed enum, so this field takes four bytes, like the int fields around
		/// it.
		/// </summary>
		public Merit				dwMerit;
		public int					cPins;
		public IntPtr				rgPins;
	}
	#pragma warning disable 1591
	[StructLayout(LayoutKind.Sequential), ComVisible(false)]
	public struct REGPINMEDIUM
	{
		public Guid clsMedium;
		public int dw1;
		public int dw2;
	}
	#pragma warning restore 1591

	#endregion
}
