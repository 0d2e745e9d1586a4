using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
	#region Enums
	
	/// <summary>
	/// Higher merit is preferred when the graph picks filters automatically. Preferred (0x800000)
	/// outranks Normal (0x600000), and HWCompressor is SWCompressor plus 0x50, so it ranks just
	/// above software compressors.
	/// </summary>
	[ComVisible(false), Flags]
	public enum Merit : int
	{
		None = 0x00000000,
		Preferred = 0x00800000,
		Normal = 0x00600000,
		Unlikely = 0x00400000,
		DoNotUse = 0x00200000,
		SWCompressor = 0x00100000,
		HWCompressor = 0x00100050,
	}


	/// <summary>
	/// State values that can be passed to IPin::QueryInternalConnections to indicate whether a pin is connected and, if so, in which direction the connection resides.
	/// </summary>
	[ComVisible(false)]
	public enum PIN_DIRECTION : int
	{
		/// <summary>
		/// Input Direction.
		/// </summary>
		Input       = 0,

		/// <summary>
		/// Output Direction.
		/// </summary>
		Output      = 1,
	}

	/// <summary>
	/// Backed by uint because SPEAKER_ALL uses the top bit, 0x80000000, which does not fit in int.
	/// Each speaker is one bit and a layout ORs them. Front left plus front right gives 0x3, and
	/// adding center, low frequency, back left and back right gives 0x3F.
	/// </summary>
	[ComVisible(false), Flags]
	public enum SPEAKER : uint
	{
		SPEAKER_FRONT_LEFT			=0x00000001,
		SPEAKER_FRONT_RIGHT			=0x00000002,
		SPEAKER_FRONT_CENTER		=0x00000004,
		SPEAKER_LOW_FREQUENCY		=0x00000008,
		SPEAKER_BACK_LEFT			=0x00000010,
		SPEAKER_BACK_RIGHT			=0x00000020,
		SPEAKER_FRONT_LEFT_OF_CENTER=0x00000040,
		SPEAKER_FRONT_RIGHT_OF_CENTER=0x00000080,
		SPEAKER_BACK_CENTER			=0x00000100,
		SPEAKER_SIDE_LEFT			=0x00000200,
		SPEAKER_SIDE_RIGHT			=0x00000400,
		SPEAKER_TOP_CENTER			=0x00000800,
		SPEAKER_TOP_FRONT_LEFT		=0x00001000,
		SPEAKER_TOP_FRONT_CENTER	=0x00002000,
		SPEAKER_TOP_FRONT_RIGHT		=0x00004000,
		SPEAKER_TOP_BACK_LEFT		=0x00008000,
		SPEAKER_TOP_BACK_CENTER		=0x00010000,
		SPEAKER_TOP_BACK_RIGHT		=0x00020000,
		/// <summary>
		/// Covers bits 18 through 30, every bit between TOP_BACK_RIGHT and the top bit, so no
		/// defined speaker overlaps it.
		/// </summary>
		SPEAKER_RESERVED			=0x7FFC0000,
		/// <summary>
		/// The single top bit, outside both the channel bits and the reserved range.
		/// </summary>
		SPEAKER_ALL					=0x80000000,
	}
	/// <summary>
	/// Bitmask indicating the properties supported by a particular pin.
	/// </summary>
	[ComVisible(false)]
	public enum KSPropertySupport : int
	{
		/// <summary>
		/// Property supports reading of current value.
		/// </summary>
		Get = 1,
		/// <summary>
		/// Property supports setting of values.
		/// </summary>
		Set = 2,
	}


	/// <summary>
	/// Describes the set of possible boolean values of a property in COM automation.
	/// </summary>
	[ComVisible(false)]
	public enum OABool : int
	{
		/// <summary>
		/// False value.
		/// </summary>
		False   = 0,

		/// <summary>
		/// True value (really all bits set, is -1, but every other non-zero number is also set).
		/// </summary>
		True    = unchecked((int)0xFFFFFFFF),
	}

	/// <summary>
	/// Indications of whether a filter is in compliance with the guidelines from the Compliance.doc.
	/// </summary>
	[ComVisible(false), Flags]
	public enum PropStatus : int
	{
		/// <summary>
		/// Filter property pages may leave Apply active while the dialog box exists. Although the property sheet is not guaranteed Apply will be called before members are called (for example, if Cancel is pressed), such dirty values may be provided to the filter. In general, this is undesirable, but is known to be the behavior of some current property pages.
		/// </summary>
		Dirty   = 0x00000001,	// Values may be sent that have not been confirmed by OnApplyChanges.

		/// <summary>
		/// The property sheet guarantees Apply will be called whenever the property page has pending changes, before PROPSHEETPAGE::pfnCallback is called with PSPCB_RELEASE. Members must not be called when pending changes may exist (deactivating the page also deactivates Apply). If Apply has not been called when PSPCB_RELEASE occurs, the application must not call SetPageObjects, and must destroy the property page object without passing go.
		/// </summary>
		Validate= 0x00000002,	// Changes are only sent after OnApplyChanges.

		/// <summary>
		/// Compliant property pages never leave Apply active while the dialog box exists. Apply stays in the idle state while dialog is present.Values are confirmed by OnApplyChanges when the property sheet is destroyed.
		/// </summary>
		Clean   = 0x00000004,	// Values are only sent after OnApplyChanges.
	}

	#endregion

	#region Structures

	/// <summary>
	/// The Unicode char set makes the 128-character name field 256 bytes inline. The filter
	/// reference, direction and name must stay in this order to match the native layout.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode), ComVisible(false)]
	public struct PIN_INFO
	{
		/// <summary>
		/// A pointer to the IBaseFilter interface of the filter that generated this structure. The pointed-to interface will have had its reference count incremented before the pointer was returned by IPin::QueryPinInfo, so the recipient of this structure must release the interface pointer when it is finished with it. 
		/// </summary>
		[MarshalAs(UnmanagedType.Interface)]
		public IBaseFilter filter;				// Pointer to the filter's IBaseFilter interface.
		
		/// <summary>
		/// A value from the PIN_DIRECTION enumeration type indicating whether this pin is an input pin or an output pin.
		/// </summary>
		public PIN_DIRECTION dir;				// Direction of the pin.
		
		/// <summary>
		/// An array of 128 OLECHARs that contains an optional name for the pin (empty strings are used for pins without names). This limit includes the NULL terminator character, so there can be 127 visible characters.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
		public string name;						// Name of the pin.
	}  

	/// <summary>
	/// Same layout as PIN_INFO. Both structs must keep identical field order and sizes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode), ComVisible(false)]
	public struct PIN_INFO_
	{
		/// <summary>
		/// The filter arrives with its reference count already raised, so the recipient must
		/// release it when done.
		/// </summary>
		[MarshalAs(UnmanagedType.Interface)]
		public IBaseFilter filter;				// Pointer to the filter's IBaseFilter interface.
		
		public PIN_DIRECTION dir;				// Direction of the pin.
		
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
		public string name;						// Name of the pin.
	}  

	/// <summary>
	/// Contains the capabilities and requirements of a property page. This information helps the property page frame to determine the user interface and OLE functionality required by the page.
	/// </summary>
	[ComVisible(false)]
	public struct PROPPAGEINFO
	{
		/// <summary>
		/// The structure's size. 
		/// </summary>
		public int      cb ;			// Size of this structure.
		
		/// <summary>
		/// Pointer to a string that contains the title for the property page.For more usage notes, see the description of LPCTSTR pszTitle in the section Lpcwstr or Lpwstr Data Type in Appendix A.
		/// </summary>
		public IntPtr   pszTitle;		// Title for property page.
		
		/// <summary>
		/// SIZE structure that contains the width and height.
		/// </summary>
		public SIZE     size;			// Width and height.
		
		/// <summary>
		/// Pointer to a OLESTR that contains the property page document. This parameter may be NULL.
		/// </summary>
		public IntPtr   pszDocString;		// Document string.
		
		/// <summary>
		/// Pointer to a OLESTR that contains the path to the OLE Help file for the property page. pszHelpFile may be NULL.
		/// </summary>
		public IntPtr   pszHelpFile;		// Path to Help file.
		
		/// <summary>
		/// Help context identifier for the OLE Help page. Ignored if pszHelpFile is NULL.
		/// </summary>
		[MarshalAs(UnmanagedType.U4)] 
		public int      dwHelpContext;		// Help context.
	}
	#endregion
}
