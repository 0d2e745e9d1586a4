/*
 * Wraps a native RIL connection handle and turns its callbacks into managed events. Initialize
 * creates the result and notify delegates, stores them in fields and passes them to
 * RIL_Initialize, which writes the handle that the request methods then pass to Win32.RIL_* calls.
 * GetCallList records a transaction object keyed by the command id the native call returns; when
 * RILResultCb later receives that id, it takes the entry out of the table, lets the entry
 * demarshal the data, then raises eventRILResult. Deinitialize releases the handle.
 * SafeRegistryHandle closes a registry key handle through RegCloseKey when the handle is released.
 */
namespace System.Native
{
	using System;
	using System.Collections;
	using System.Text;
	using System.Runtime.InteropServices;
	using Microsoft.Win32;
	using Microsoft.Win32.SafeHandles;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Holds one RIL connection in m_hRil, which stays IntPtr.Zero until Initialize succeeds and
	/// again after Deinitialize. Most request methods pass the handle on without checking it, so
	/// Initialize must come first.
	/// </summary>
	internal class RILHelper
	{
		/* Fields */
		IntPtr m_hRil = IntPtr.Zero;
		/// <summary>
		/// Lock object guarding TransactionTable, which GetCallList writes and the native result
		/// callback reads and removes from.
		/// </summary>
		object sync = new object();
		RILNotifyHandler notifyHandler;	// User space notification handler
		RILResultHandler resultHandler;	// User space result handler
		RILNOTIFYCALLBACK rilNotCb;	// Managed code notification callback
		RILRESULTCALLBACK rilResCb;	// Managed code result callback
		/// <summary>
		/// Maps the int command id returned by a native request to the RILTransactionClass that
		/// handles its result; each entry is removed when its result arrives.
		/// </summary>
		Hashtable TransactionTable = new Hashtable();

		#region Add/Remove handlers for events

		internal event RILNotifyHandler eventRILNotify
		{
			// Synchronized on an instance accessor locks this object, so concurrent subscribers
			// cannot lose each other's delegate combinations.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				notifyHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				notifyHandler -= value;
			}
		}
		internal event RILResultHandler eventRILResult
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				resultHandler += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				resultHandler -= value;
			}
		}
		#endregion Add/Remove handlers for events

		#region Callback functions

		// Result callback from RIL layer
		void RILResultCb(uint dwCode, int hrCmdID, IntPtr lpData, uint cbData, uint dwParam)
		{
			DebugWriteLine("RILResultCb Enter");

			RILTransactionClass TransactionObj = null;
			// Check for and handle callback type
			lock (sync)
			{
				// The Hashtable indexer yields null for an id with no entry, so results of
				// requests that registered no transaction fall through to the else branch.
				TransactionObj = (RILTransactionClass) TransactionTable[hrCmdID];
				// Removing the entry inside the same lock makes each transaction run at most once,
				// even if the same id were delivered twice.
				TransactionTable.Remove(hrCmdID);
			}
			if (TransactionObj != null)
			{
				TransactionObj.DemarshalAndCb(this, dwCode, hrCmdID, lpData, cbData, dwParam);
			}
			else
			{
				DebugWriteLine("Callback function not found");
			}

			// Fire c# event if connected to
			if (resultHandler != null)
			{
				DebugWriteLine("Calling eventRILResult");
				resultHandler(this, dwCode, hrCmdID, lpData, cbData, dwParam);
			}

			DebugWriteLine("RILResultCb Exit");
		}

		// Notify callback from RIL layer
		void RILNotifyCb(uint dwCode, IntPtr lpData, uint cbData, uint dwParam)
		{
			DebugWriteLine("RILNotifyCb Enter");

			// Try to fire a C# event to signal that notification has been received
			if (notifyHandler != null)
			{
				DebugWriteLine("RILNotifyCb Fire Event eventRILNotify");
				notifyHandler(this, dwCode, lpData, cbData, dwParam);
			}

			DebugWriteLine("RILNotifyCb Exit");

		}
		#endregion Callback functions

		internal int ChangeLockingPassword(uint dwFacility, uint dwPasswordType, string OldPassword, string NewPassword)
		{
			// Both passwords go to native code as zero-terminated ASCII byte arrays.
			return Win32.RIL_ChangeLockingPassword(m_hRil, dwFacility, dwPasswordType, StringToASCIIByteArray(OldPassword), StringToASCIIByteArray(NewPassword));
		}

		internal void DebugWriteLine( string strDebugMessage )
		{
		}

		internal int Deinitialize()
		{
			// Returns -1 without calling native code when no connection is open.
			if (m_hRil == IntPtr.Zero)
			{
				return -1;
			}

			int hr = Win32.RIL_Deinitialize(m_hRil);
			// The handle is cleared whatever hr reports, so a later Initialize opens a fresh
			// connection.
			m_hRil = IntPtr.Zero;
			return hr;
		}

		internal int Dial(string sAddress, uint dwType, uint dwOptions)
		{
			return Win32.RIL_Dial(m_hRil, sAddress, dwType, dwOptions);
		}

		internal int GetCallList(GetCallListCbType gclCbType)
		{
			// The command id is known only once the native call returns, so the transaction is
			// stored afterwards under that id.
			int hrCmdID = Win32.RIL_GetCallList(m_hRil);
			// The key is the id returned by the native request. A reused id replaces the earlier
			// entry.
			lock (sync)
			{
				TransactionTable[hrCmdID] = new GetCallListCbClass(gclCbType);
			}
			return hrCmdID;
		}

		internal int GetEquipmentState()
		{
			return Win32.RIL_GetEquipmentState(m_hRil);
		}

		internal int GetLockingStatus(uint dwFacility, uint dwPasswordPtr)
		{
			return Win32.RIL_GetLockingStatus(m_hRil, dwFacility, dwPasswordPtr);
		}

		internal int GetPhoneLockedState()
		{
			return Win32.RIL_GetPhoneLockedState(m_hRil);
		}

		internal int GetPositionInfo()
		{
			return Win32.RIL_GetPositionInfo(m_hRil);
		}

		internal uint GetPositionInfoType(IntPtr lpData)
		{
			// Reads a 32-bit value at byte offset 8 of the native result buffer and reinterprets
			// it as unsigned.
			return (uint) Marshal.ReadInt32(Win32.Add(lpData, 8));
		}

		internal int GetPreferredPrivacyMode()
		{
			return Win32.RIL_GetPreferredPrivacyMode(m_hRil);
		}

		internal RILCALLINFO[] GetRILCallInfo(IntPtr lpRILCallInfoArr, uint cbData)
		{
			int i = 0;
			uint nNumCallInfoRecs;
			// Records are read at a fixed stride of 1072 bytes and integer division drops any
			// remainder; for example, cbData 2144 gives 2 records and cbData 2000 gives 1.
			nNumCallInfoRecs = (uint)(cbData/1072);

			DebugWriteLine("GetRILCallInfo nNumCallInfoRecs:" + nNumCallInfoRecs);
	

			RILCALLINFO[] destRILCallInfo = new RILCALLINFO[nNumCallInfoRecs];
			DebugWriteLine("GetRILCallInfo 1 nNumCallInfoRecs:" + nNumCallInfoRecs);
			DebugWriteLine("GetRILCallInfo 2 nNumCallInfoRecs:" + nNumCallInfoRecs);
			DebugWriteLine("GetRILCallInfo 3 nNumCallInfoRecs:" + nNumCallInfoRecs);
			for (uint n = 0; n < nNumCallInfoRecs; n++)
			{
				DebugWriteLine("GetRILCallInfo 4 nNumCallInfoRecs:" + nNumCallInfoRecs);

				try
				{
					// Record n starts at lpRILCallInfoArr plus n * 1072 bytes; record 1 starts
					// 1072 bytes in.
					IntPtr p = Win32.Add(lpRILCallInfoArr, (int)n * 1072);
					RILCALLINFO temp = new RILCALLINFO();
					temp = (RILCALLINFO) Marshal.PtrToStructure(p, typeof(RILCALLINFO)); 
					DebugWriteLine("GetRILCallInfo destRILCallInfo start:" + i + "  CallId:" + temp.dwID);
					destRILCallInfo[n] = temp;
					i += 1072;
				}
				catch(Exception ex)
				{
					DebugWriteLine("GetRILCallInfo Exception:" + ex);
					// On a marshaling failure the array is returned as is, so entries from n
					// onward keep their default values.
					return destRILCallInfo;
				}
			}
			return destRILCallInfo;
		}

		
		internal int GetRoamingMode()
		{
			return Win32.RIL_GetRoamingMode(m_hRil);
		}

		internal int Hangup()
		{
			return Win32.RIL_Hangup(m_hRil);
		}

		//
		// Int RIL_Initialize()
		//  Call this to initialize RIL
		//  rilNotifyClasses specifies which types of notifications are
		// of interest for user application
		//
		internal int Initialize(uint rilNotifyClasses)
		{
			// A second Initialize while connected returns 0 and keeps the existing handle and
			// delegates.
			if(m_hRil != IntPtr.Zero)
			{
				return 0;
			}

			uint dwParam = 0;

			// Set up the delegate expected by the RIL layer
			rilResCb = new RILRESULTCALLBACK (this.RILResultCb);
			// Keeping both delegates in fields keeps them reachable as long as this object, so the
			// garbage collector does not reclaim delegates the native layer still calls.
			rilNotCb = new RILNOTIFYCALLBACK (this.RILNotifyCb);

			// Setting one of the classes to false will disable event notification for that class
			try
			{
				// On success the out parameter sets m_hRil, which every later request uses.
				return (Win32.RIL_Initialize(1,rilResCb,rilNotCb,rilNotifyClasses,dwParam,out m_hRil));
			}
			catch(NotSupportedException)
			{
				// A NotSupportedException from the native call is turned into -1 and leaves the
				// handle at IntPtr.Zero.
				return -1;
			}
		}

		//
		// long RIL_ManageCalls(int, CALLMANAGE)
		//  Call this to exectute one of the CALLMANAGE commands.  The
		//  RIL connection handle must be valid.
		//
		internal int ManageCalls(uint dwCommand, uint dwID)
		{
			// Unlike most request methods, this one refuses to run without a connection and
			// returns -1.
			if (m_hRil == IntPtr.Zero)
			{
				return -1;
			}

			return Win32.RIL_ManageCalls(m_hRil, dwCommand, dwID);
		}

		
		#region Marshalling
		
		internal CDMASMSCONFIG MarshalCDMASmsConfig(IntPtr lpData)
		{
			// Each Marshal* method copies a native structure at lpData into the named managed
			// type; lpData must point at a block laid out as that type.
			return (CDMASMSCONFIG) Marshal.PtrToStructure(lpData, typeof(CDMASMSCONFIG));
		}

		internal RILDEVSPECGETPINRETRY_IN MarshalInDevSpecGetPinRetryIn(IntPtr lpData)
		{
			return (RILDEVSPECGETPINRETRY_IN) Marshal.PtrToStructure(lpData, typeof(RILDEVSPECGETPINRETRY_IN));
		}

		internal RILEQUIPMENTSTATE_IN MarshalInGetEquipmentStateIn(IntPtr lpData)
		{
			return (RILEQUIPMENTSTATE_IN) Marshal.PtrToStructure(lpData, typeof(RILEQUIPMENTSTATE_IN));
		}

		internal RILLOCKINGSTATUS_IN MarshalInGetLockingStatusIn(IntPtr lpData)
		{
			return (RILLOCKINGSTATUS_IN) Marshal.PtrToStructure(lpData, typeof(RILLOCKINGSTATUS_IN));
		}

		internal RILPHONELOCKEDSTATE_IN MarshalInGetPhoneLockedStateIn(IntPtr lpData)
		{
			return (RILPHONELOCKEDSTATE_IN) Marshal.PtrToStructure(lpData, typeof(RILPHONELOCKEDSTATE_IN));
		}

		internal RILPOSITIONINFOCDMA_IN MarshalInGetPositionInfoCdmaIn(IntPtr lpData)
		{
			return (RILPOSITIONINFOCDMA_IN) Marshal.PtrToStructure(lpData, typeof(RILPOSITIONINFOCDMA_IN));
		}

		internal RILPOSITIONINFOGSM_IN MarshalInGetPositionInfoGsmIn(IntPtr lpData)
		{
			return (RILPOSITIONINFOGSM_IN) Marshal.PtrToStructure(lpData, typeof(RILPOSITIONINFOGSM_IN));
		}

		internal RILPOSITIONINFOUMTS_IN MarshalInGetPositionInfoUmtsIn(IntPtr lpData)
		{
			return (RILPOSITIONINFOUMTS_IN) Marshal.PtrToStructure(lpData, typeof(RILPOSITIONINFOUMTS_IN));
		}

		internal RILPREFERREDPRIVACYMODE_IN_OUT MarshalInGetPreferredPrivacyModeIn(IntPtr lpData)
		{
			return (RILPREFERREDPRIVACYMODE_IN_OUT) Marshal.PtrToStructure(lpData, typeof(RILPREFERREDPRIVACYMODE_IN_OUT));
		}

		internal RILROAMINGMODE_IN_OUT MarshalInGetRoamingModeIn(IntPtr lpData)
		{
			return (RILROAMINGMODE_IN_OUT) Marshal.PtrToStructure(lpData, typeof(RILROAMINGMODE_IN_OUT));
		}

		internal RILRUIMIENABLESTATUS_IN MarshalInGetRuimEnableStatus(IntPtr lpData)
		{
			return (RILRUIMIENABLESTATUS_IN) Marshal.PtrToStructure(lpData, typeof(RILRUIMIENABLESTATUS_IN));
		}
		#endregion Marshalling

		internal int SetLockingStatus(uint dwFacility, string Password, uint dwStatus)
		{
			return Win32.RIL_SetLockingStatus(m_hRil, dwFacility, StringToASCIIByteArray(Password), dwStatus);
		}

		internal int SetPreferredPrivacyMode(uint dwPreferredPrivacyMode)
		{
			return Win32.RIL_SetPreferredPrivacyMode(m_hRil, dwPreferredPrivacyMode);
		}

		internal int SetRoamingMode(uint dwRoamingMode)
		{
			return Win32.RIL_SetRoamingMode(m_hRil, dwRoamingMode);
		}

		internal int StartDTMF(char digit)
		{
			return Win32.RIL_StartDTMF(m_hRil, digit);
		}

		internal int StopDTMF(char digit)
		{
			return Win32.RIL_StopDTMF(m_hRil, digit);
		}

		internal byte[] StringToASCIIByteArray(string SrcStr)
		{
			ASCIIEncoding ae = new ASCIIEncoding();
			// One extra byte holds the zero terminator; "1234" becomes 5 bytes with the last set
			// to 0. A null SrcStr throws when its Length is read.
			byte[] DstByteArray = new byte[SrcStr.Length + 1];

			// ASCIIEncoding writes '?' for any character outside ASCII, so the byte count always
			// equals the string length.
			ae.GetBytes(SrcStr, 0, SrcStr.Length, DstByteArray, 0);
			DstByteArray[SrcStr.Length] = 0;
			return DstByteArray;
		}

		internal int UnlockPhone(string PUKPassword, string PIN1Password)
		{
			return Win32.RIL_UnlockPhone(m_hRil, StringToASCIIByteArray(PUKPassword), StringToASCIIByteArray(PIN1Password));
		}

		//
		// Inner type(s)
		//

		internal abstract class RILTransactionClass
		{
			/// <summary>
			/// The base version does nothing, so a transaction type that does not override it
			/// consumes its result silently.
			/// </summary>
			internal virtual void DemarshalAndCb(object sender, uint dwCode, int hrCmdID, IntPtr lpData, uint cbData, uint dwParam)
			{
				// Start with nothing as default
			}
		}

		internal class GetCallListCbClass : RILTransactionClass
		{
			/// <summary>
			/// Static, so it is shared by all instances: each constructor replaces it, and
			/// DemarshalAndCb invokes whichever callback was assigned last.
			/// </summary>
			internal static GetCallListCbType GetCallListCb;
			internal static GetCallListDemarshallerType GetCallListDem;

			internal GetCallListCbClass(GetCallListCbType CbType)
			{
				GetCallListCb = new GetCallListCbType(CbType.Invoke);
			}
			
			internal override void DemarshalAndCb(object sender, uint dwCode, int hrCmdID, IntPtr lpData, uint cbData, uint dwParam)
			{
				// The sender is the RILHelper that raised the result callback, whose
				// GetRILCallInfo splits the buffer into call records before the callback receives
				// them.
				RILCALLINFO[] pData = ((RILHelper)sender).GetRILCallInfo(lpData, cbData);
				GetCallListCb(dwCode, pData, dwParam);
			}
		} // End inner class GetCallListCbClass
	} // End Class RILHelper
}// End Namespace

namespace Microsoft.Win32
{
	namespace SafeHandles
	{
		internal sealed class SafeRegistryHandle : SafeHandleZeroOrMinusOneIsInvalid
		{
			/// <summary>
			/// Owns the handle, so it is closed when the SafeHandle is released.
			/// </summary>
			internal SafeRegistryHandle() : base(true)
			{
			}

			/// <summary>
			/// Whether the preexisting handle is closed on release depends on ownsHandle.
			/// </summary>
			public SafeRegistryHandle(IntPtr preexistingHandle, bool ownsHandle) : base(ownsHandle)
			{
				base.SetHandle(preexistingHandle);
			}

			protected override bool ReleaseHandle()
			{
				// Reports success only when RegCloseKey returns ERROR.SUCCESS; the base class
				// never calls this for a handle of 0 or -1, which it treats as invalid.
				return System.Native.Win32.RegCloseKey(base.handle) == System.Native.ERROR.SUCCESS;
			}
		}
	}
}

namespace System.Data
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown when there is an ADO.NET-specific
    /// exception. 
    /// </summary>
    public class DataException : SystemException
    {
        
        /// <summary>
        /// Initializes a new instance of the <see cref='System.Data.DataException'/> class using default properties.
        /// </summary>
        public DataException () : base("A Data exception has occurred") {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref='System.Data.DataException'/> class with the specified 
        /// string.
        /// </summary>
        public DataException (string s) : base(s) {
        }
        
        /// <summary>
        /// Initializes a new instance
        /// of the <see cref='System.Data.DataException'/> class with the specified string and inner exception.
        /// </summary>
        public DataException (string s, Exception innerException) : base(s, innerException) {
        }
    }
}
