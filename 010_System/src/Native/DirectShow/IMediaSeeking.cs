/*
 * Declares IMediaSeeking for COM interop. Positions are longs in the current time format, which is
 * 100-nanosecond units by default, and the methods keep the native vtable order.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native.DirectShow
{
	/// <summary>
	/// Seeking and rate of a stream or graph.
	/// </summary>
	[ComImport, Guid("36b73880-c2c8-11cf-8b46-00805f6cef60"),
	SuppressUnmanagedCodeSecurity,
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IMediaSeeking
	{
		[PreserveSig]
		int GetCapabilities(out AMSeekingSeekingCapabilities pCapabilities);

		[PreserveSig]
		int CheckCapabilities([In, Out] ref AMSeekingSeekingCapabilities pCapabilities);

		/// <summary>
		/// LPStruct marshals the Guid as a pointer, which matches the native const GUID argument.
		/// </summary>
		[PreserveSig]
		int IsFormatSupported([In, MarshalAs(UnmanagedType.LPStruct)] Guid pFormat);

		[PreserveSig]
		int QueryPreferredFormat(out Guid pFormat);

		[PreserveSig]
		int GetTimeFormat(out Guid pFormat);

		[PreserveSig]
		int IsUsingTimeFormat([In, MarshalAs(UnmanagedType.LPStruct)] Guid pFormat);

		[PreserveSig]
		int SetTimeFormat([In, MarshalAs(UnmanagedType.LPStruct)] Guid pFormat);

		[PreserveSig]
		int GetDuration(out long pDuration);

		[PreserveSig]
		int GetStopPosition(out long pStop);

		[PreserveSig]
		int GetCurrentPosition(out long pCurrent);

		/// <summary>
		/// DsGuid is a class, so null marshals as a null pointer, which means the current time
		/// format.
		/// </summary>
		[PreserveSig]
		int ConvertTimeFormat(out long pTarget, [In] DsGuid pTargetFormat, [In] long Source, [In] DsGuid pSourceFormat);

		/// <summary>
		/// DsLong is a class, so either position can be null to leave it unchanged; In and Out let
		/// the seeking flags ask for the actual position to be written back.
		/// </summary>
		[PreserveSig]
		int SetPositions([In, Out] DsLong pCurrent, [In] AMSeekingSeekingFlags dwCurrentFlags, [In, Out] DsLong pStop, [In] AMSeekingSeekingFlags dwStopFlags);

		[PreserveSig]
		int GetPositions(out long pCurrent, out long pStop);

		[PreserveSig]
		int GetAvailable(out long pEarliest, out long pLatest);

		[PreserveSig]
		int SetRate([In] double dRate);

		[PreserveSig]
		int GetRate(out double pdRate);

		[PreserveSig]
		int GetPreroll(out long pllPreroll);
	}
}
