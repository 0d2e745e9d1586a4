/*
 * Supplies named failure codes as static HRESULT properties, grouped by numeric range: distributed
 * transaction codes, COM+ context and activation codes, a few codes wrapped from Win32 errors, COM
 * server activation codes, cryptographic provider codes, security package codes, certificate and
 * message encoding codes, and ASN.1 encoder codes. Each getter returns a fixed 32-bit unsigned
 * constant, which C# turns into an HRESULT through the class's implicit conversion from uint, so
 * callers can compare a result with a name instead of a raw number. The properties keep no state
 * and do not depend on each other, so they can be read in any order. Every value here has bit 31
 * set, which under the standard HRESULT layout marks a failure rather than a success.
 */
using System;

namespace System.Native.DirectShow
{
    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/aa912260.aspx
    /// </summary>
    public partial class HRESULT : IComparable, IEquatable<HRESULT>
    {
        #region Extra Custom Result Code
        /// <summary>
        /// The XACT_E codes sit in facility 4: for 0x8004D081, (value &gt;&gt; 16) &amp; 0x7FF
        /// gives 0x004 and value &amp; 0xFFFF gives 0xD081, the code within that facility. A hex
        /// literal above int.MaxValue is already typed uint in C#, and the explicit cast keeps the
        /// uint conversion to HRESULT the one chosen even if a literal is later changed to a value
        /// that would otherwise be typed int.
        /// </summary>
        public static HRESULT XACT_E_CLERKEXISTS
        {
            // A property getter runs its body on every read, so the uint-to-HRESULT conversion is
            // evaluated each time this name is used, not once when the type loads; code that
            // compares against the same name many times in a loop can read it once into a local.
            get { return (uint)0x8004D081; }
        }

        /// <summary>
        /// Codes 0x8004D081 to 0x8004D085 run one after another; the next block starts at
        /// 0x8004D100, so no value between 0x8004D086 and 0x8004D0FF has a name in this group.
        /// </summary>
        public static HRESULT XACT_E_RECOVERYINPROGRESS
        {
            get { return (uint)0x8004D082; }
        }

        public static HRESULT XACT_E_TRANSACTIONCLOSED
        {
            get { return (uint)0x8004D083; }
        }

        public static HRESULT XACT_E_INVALIDLSN
        {
            get { return (uint)0x8004D084; }
        }

        public static HRESULT XACT_E_REPLAYREQUEST
        {
            get { return (uint)0x8004D085; }
        }

        /// <summary>
        /// The 0x8004D1xx block runs from low word 0xD100 to 0xD111 with no gaps; each value is
        /// written out in full rather than computed from its neighbour, so adding or reordering a
        /// property never shifts the others.
        /// </summary>
        public static HRESULT XACT_E_CONNECTION_REQUEST_DENIED
        {
            get { return (uint)0x8004D100; }
        }

        public static HRESULT XACT_E_TOOMANY_ENLISTMENTS
        {
            get { return (uint)0x8004D101; }
        }

        public static HRESULT XACT_E_DUPLICATE_GUID
        {
            get { return (uint)0x8004D102; }
        }

        public static HRESULT XACT_E_NOTSINGLEPHASE
        {
            get { return (uint)0x8004D103; }
        }

        public static HRESULT XACT_E_RECOVERYALREADYDONE
        {
            get { return (uint)0x8004D104; }
        }

        public static HRESULT XACT_E_PROTOCOL
        {
            get { return (uint)0x8004D105; }
        }

        public static HRESULT XACT_E_RM_FAILURE
        {
            get { return (uint)0x8004D106; }
        }

        public static HRESULT XACT_E_RECOVERY_FAILED
        {
            get { return (uint)0x8004D107; }
        }

        public static HRESULT XACT_E_LU_NOT_FOUND
        {
            get { return (uint)0x8004D108; }
        }

        public static HRESULT XACT_E_DUPLICATE_LU
        {
            get { return (uint)0x8004D109; }
        }

        public static HRESULT XACT_E_LU_NOT_CONNECTED
        {
            get { return (uint)0x8004D10A; }
        }

        public static HRESULT XACT_E_DUPLICATE_TRANSID
        {
            get { return (uint)0x8004D10B; }
        }

        public static HRESULT XACT_E_LU_BUSY
        {
            get { return (uint)0x8004D10C; }
        }

        public static HRESULT XACT_E_LU_NO_RECOVERY_PROCESS
        {
            get { return (uint)0x8004D10D; }
        }

        public static HRESULT XACT_E_LU_DOWN
        {
            get { return (uint)0x8004D10E; }
        }

        public static HRESULT XACT_E_LU_RECOVERING
        {
            get { return (uint)0x8004D10F; }
        }

        public static HRESULT XACT_E_LU_RECOVERY_MISMATCH
        {
            get { return (uint)0x8004D110; }
        }

        /// <summary>
        /// XACT_E_RM_UNAVAILABLE closes the transaction block at 0x8004D111; the context codes that
        /// follow stay in facility 4 but move to the 0x8004E0xx range.
        /// </summary>
        public static HRESULT XACT_E_RM_UNAVAILABLE
        {
            get { return (uint)0x8004D111; }
        }

        /// <summary>
        /// When a result arrives as a signed int, as COMException.HResult and
        /// Marshal.GetHRForException give it, the same bits read as negative: 0x8004E002 is
        /// 2147803138 unsigned, and 2147803138 minus 2^32 is -2147164158. Converting that int with
        /// unchecked((uint)x) gives back 0x8004E002, the value this getter returns.
        /// </summary>
        public static HRESULT CONTEXT_E_ABORTED
        {
            get { return (uint)0x8004E002; }
        }

        public static HRESULT CONTEXT_E_ABORTING
        {
            get { return (uint)0x8004E003; }
        }

        public static HRESULT CONTEXT_E_NOCONTEXT
        {
            get { return (uint)0x8004E004; }
        }

        public static HRESULT CONTEXT_E_WOULD_DEADLOCK
        {
            get { return (uint)0x8004E005; }
        }

        public static HRESULT CONTEXT_E_SYNCH_TIMEOUT
        {
            get { return (uint)0x8004E006; }
        }

        public static HRESULT CONTEXT_E_OLDREF
        {
            get { return (uint)0x8004E007; }
        }

        /// <summary>
        /// CONTEXT_E_ROLENOTFOUND jumps from 0x8004E007 to 0x8004E00C, and CONTEXT_E_TMNOTAVAILABLE
        /// sits at 0x8004E00F, so low words 0xE008 to 0xE00B, 0xE00D, 0xE00E and 0xE010 to 0xE020
        /// carry no name here.
        /// </summary>
        public static HRESULT CONTEXT_E_ROLENOTFOUND
        {
            get { return (uint)0x8004E00C; }
        }

        public static HRESULT CONTEXT_E_TMNOTAVAILABLE
        {
            get { return (uint)0x8004E00F; }
        }

        /// <summary>
        /// From here the 0x8004E0xx range continues without gaps from low word 0xE021 up to 0xE031
        /// at CO_E_EXIT_TRANSACTION_SCOPE_NOT_CALLED, mixing the CO_E and CONTEXT_E prefixes within
        /// one run.
        /// </summary>
        public static HRESULT CO_E_ACTIVATIONFAILED
        {
            get { return (uint)0x8004E021; }
        }

        public static HRESULT CO_E_ACTIVATIONFAILED_EVENTLOGGED
        {
            get { return (uint)0x8004E022; }
        }

        public static HRESULT CO_E_ACTIVATIONFAILED_CATALOGERROR
        {
            get { return (uint)0x8004E023; }
        }

        public static HRESULT CO_E_ACTIVATIONFAILED_TIMEOUT
        {
            get { return (uint)0x8004E024; }
        }

        public static HRESULT CO_E_INITIALIZATIONFAILED
        {
            get { return (uint)0x8004E025; }
        }

        /// <summary>
        /// CONTEXT_E_NOJIT and CONTEXT_E_NOTRANSACTION carry the CONTEXT_E prefix yet lie inside
        /// the CO_E run at 0xE026 and 0xE027, so the prefix of a name does not tell which numeric
        /// block a code belongs to.
        /// </summary>
        public static HRESULT CONTEXT_E_NOJIT
        {
            get { return (uint)0x8004E026; }
        }

        public static HRESULT CONTEXT_E_NOTRANSACTION
        {
            get { return (uint)0x8004E027; }
        }

        public static HRESULT CO_E_THREADINGMODEL_CHANGED
        {
            get { return (uint)0x8004E028; }
        }

        public static HRESULT CO_E_NOIISINTRINSICS
        {
            get { return (uint)0x8004E029; }
        }

        public static HRESULT CO_E_NOCOOKIES
        {
            get { return (uint)0x8004E02A; }
        }

        public static HRESULT CO_E_DBERROR
        {
            get { return (uint)0x8004E02B; }
        }

        public static HRESULT CO_E_NOTPOOLED
        {
            get { return (uint)0x8004E02C; }
        }

        public static HRESULT CO_E_NOTCONSTRUCTED
        {
            get { return (uint)0x8004E02D; }
        }

        public static HRESULT CO_E_NOSYNCHRONIZATION
        {
            get { return (uint)0x8004E02E; }
        }

        public static HRESULT CO_E_ISOLEVELMISMATCH
        {
            get { return (uint)0x8004E02F; }
        }

        public static HRESULT CO_E_CALL_OUT_OF_TX_SCOPE_NOT_ALLOWED
        {
            get { return (uint)0x8004E030; }
        }

        public static HRESULT CO_E_EXIT_TRANSACTION_SCOPE_NOT_CALLED
        {
            get { return (uint)0x8004E031; }
        }

        /// <summary>
        /// The next five codes use facility 7, the range for wrapped Win32 errors: 0x80070005 gives
        /// (0x8007 &amp; 0x7FF) = 7 and a low word of 5, following the 0x80070000 | error pattern.
        /// Read as a signed int, 0x80070005 is 2147942405 minus 2^32, that is -2147024891.
        /// </summary>
        public static HRESULT E_ACCESSDENIED
        {
            get { return (uint)0x80070005; }
        }

        /// <summary>
        /// E_OUTOFMEMORY wraps Win32 error 14 (0x0E) and shares its low word with NTE_NO_MEMORY at
        /// 0x8009000E; only the facility differs (7 against 9), so a check on the low word alone
        /// cannot tell the two apart, and neither matches SEC_E_INSUFFICIENT_MEMORY at 0x80090300.
        /// </summary>
        public static HRESULT E_OUTOFMEMORY
        {
            get { return (uint)0x8007000E; }
        }

        /// <summary>
        /// ERROR_NOT_SUPPORTED keeps the Win32 prefix in its name but stores the full HRESULT
        /// 0x80070032, not the bare error number 50; comparing it with a raw Win32 error code of 50
        /// would not match.
        /// </summary>
        public static HRESULT ERROR_NOT_SUPPORTED
        {
            get { return (uint)0x80070032; }
        }

        /// <summary>
        /// E_INVALIDARG wraps Win32 error 87 (0x57): 0x80070057 is 2147942487 unsigned, or
        /// -2147024809 as a signed int. NTE_INVALID_PARAMETER (0x80090027) and
        /// SEC_E_INVALID_PARAMETER (0x8009035D) are separate values and do not equal it.
        /// </summary>
        public static HRESULT E_INVALIDARG
        {
            get { return (uint)0x80070057; }
        }

        /// <summary>
        /// ERROR_DISK_FULL wraps Win32 error 112, since 0x70 is 7 * 16 = 112.
        /// </summary>
        public static HRESULT ERROR_DISK_FULL
        {
            get { return (uint)0x80070070; }
        }

        /// <summary>
        /// This group uses facility 8: (0x80080001 &gt;&gt; 16) &amp; 0x7FF = 8. Its low words run
        /// 0x01 to 0x09, then 0x10, 0x11 and 0x15 to 0x17, so the list is not contiguous.
        /// </summary>
        public static HRESULT CO_E_CLASS_CREATE_FAILED
        {
            get { return (uint)0x80080001; }
        }

        public static HRESULT CO_E_SCM_ERROR
        {
            get { return (uint)0x80080002; }
        }

        public static HRESULT CO_E_SCM_RPC_FAILURE
        {
            get { return (uint)0x80080003; }
        }

        public static HRESULT CO_E_BAD_PATH
        {
            get { return (uint)0x80080004; }
        }

        public static HRESULT CO_E_SERVER_EXEC_FAILURE
        {
            get { return (uint)0x80080005; }
        }

        public static HRESULT CO_E_OBJSRV_RPC_FAILURE
        {
            get { return (uint)0x80080006; }
        }

        /// <summary>
        /// MK_E_NO_NORMALIZED has a different prefix but shares the 0x8008 range with the CO_E
        /// codes around it, at low word 0x07.
        /// </summary>
        public static HRESULT MK_E_NO_NORMALIZED
        {
            get { return (uint)0x80080007; }
        }

        public static HRESULT CO_E_SERVER_STOPPING
        {
            get { return (uint)0x80080008; }
        }

        /// <summary>
        /// MEM_E_INVALID_ROOT is 0x80080009 and MEM_E_INVALID_LINK is 0x80080010, so the values
        /// step in hex and skip 0x0A to 0x0F; 0x12 to 0x14 are skipped again before
        /// CO_E_MISSING_DISPLAYNAME at 0x15.
        /// </summary>
        public static HRESULT MEM_E_INVALID_ROOT
        {
            get { return (uint)0x80080009; }
        }

        public static HRESULT MEM_E_INVALID_LINK
        {
            get { return (uint)0x80080010; }
        }

        public static HRESULT MEM_E_INVALID_SIZE
        {
            get { return (uint)0x80080011; }
        }

        public static HRESULT CO_E_MISSING_DISPLAYNAME
        {
            get { return (uint)0x80080015; }
        }

        public static HRESULT CO_E_RUNAS_VALUE_MUST_BE_AAA
        {
            get { return (uint)0x80080016; }
        }

        public static HRESULT CO_E_ELEVATION_DISABLED
        {
            get { return (uint)0x80080017; }
        }

        /// <summary>
        /// The NTE codes use facility 9, (0x80090001 &gt;&gt; 16) &amp; 0x7FF = 9, and their low
        /// words run from 0x01 to 0x2F with no gap, so each value is 0x80090000 plus the code's
        /// position in this run; NTE_NO_KEY, the thirteenth, is 0x8009000D.
        /// </summary>
        public static HRESULT NTE_BAD_UID
        {
            get { return (uint)0x80090001; }
        }

        public static HRESULT NTE_BAD_HASH
        {
            get { return (uint)0x80090002; }
        }

        public static HRESULT NTE_BAD_KEY
        {
            get { return (uint)0x80090003; }
        }

        public static HRESULT NTE_BAD_LEN
        {
            get { return (uint)0x80090004; }
        }

        public static HRESULT NTE_BAD_DATA
        {
            get { return (uint)0x80090005; }
        }

        public static HRESULT NTE_BAD_SIGNATURE
        {
            get { return (uint)0x80090006; }
        }

        public static HRESULT NTE_BAD_VER
        {
            get { return (uint)0x80090007; }
        }

        public static HRESULT NTE_BAD_ALGID
        {
            get { return (uint)0x80090008; }
        }

        public static HRESULT NTE_BAD_FLAGS
        {
            get { return (uint)0x80090009; }
        }

        public static HRESULT NTE_BAD_TYPE
        {
            get { return (uint)0x8009000A; }
        }

        public static HRESULT NTE_BAD_KEY_STATE
        {
            get { return (uint)0x8009000B; }
        }

        public static HRESULT NTE_BAD_HASH_STATE
        {
            get { return (uint)0x8009000C; }
        }

        public static HRESULT NTE_NO_KEY
        {
            get { return (uint)0x8009000D; }
        }

        /// <summary>
        /// NTE_NO_MEMORY is 0x8009000E, the same low word as E_OUTOFMEMORY (0x8007000E) in facility
        /// 7; the two are told apart only by the facility bits.
        /// </summary>
        public static HRESULT NTE_NO_MEMORY
        {
            get { return (uint)0x8009000E; }
        }

        public static HRESULT NTE_EXISTS
        {
            get { return (uint)0x8009000F; }
        }

        public static HRESULT NTE_PERM
        {
            get { return (uint)0x80090010; }
        }

        /// <summary>
        /// NTE_NOT_FOUND (0x80090011) and CRYPT_E_NOT_FOUND (0x80092004) share a meaning in their
        /// names but are different values, so a test for one does not catch the other.
        /// </summary>
        public static HRESULT NTE_NOT_FOUND
        {
            get { return (uint)0x80090011; }
        }

        public static HRESULT NTE_DOUBLE_ENCRYPT
        {
            get { return (uint)0x80090012; }
        }

        public static HRESULT NTE_BAD_PROVIDER
        {
            get { return (uint)0x80090013; }
        }

        public static HRESULT NTE_BAD_PROV_TYPE
        {
            get { return (uint)0x80090014; }
        }

        public static HRESULT NTE_BAD_PUBLIC_KEY
        {
            get { return (uint)0x80090015; }
        }

        public static HRESULT NTE_BAD_KEYSET
        {
            get { return (uint)0x80090016; }
        }

        public static HRESULT NTE_PROV_TYPE_NOT_DEF
        {
            get { return (uint)0x80090017; }
        }

        public static HRESULT NTE_PROV_TYPE_ENTRY_BAD
        {
            get { return (uint)0x80090018; }
        }

        public static HRESULT NTE_KEYSET_NOT_DEF
        {
            get { return (uint)0x80090019; }
        }

        public static HRESULT NTE_KEYSET_ENTRY_BAD
        {
            get { return (uint)0x8009001A; }
        }

        public static HRESULT NTE_PROV_TYPE_NO_MATCH
        {
            get { return (uint)0x8009001B; }
        }

        public static HRESULT NTE_SIGNATURE_FILE_BAD
        {
            get { return (uint)0x8009001C; }
        }

        public static HRESULT NTE_PROVIDER_DLL_FAIL
        {
            get { return (uint)0x8009001D; }
        }


        public static HRESULT NTE_PROV_DLL_NOT_FOUND
        {
            get { return (uint)0x8009001E; }
        }

        public static HRESULT NTE_BAD_KEYSET_PARAM
        {
            get { return (uint)0x8009001F; }
        }

        public static HRESULT NTE_FAIL
        {
            get { return (uint)0x80090020; }
        }

        public static HRESULT NTE_SYS_ERR
        {
            get { return (uint)0x80090021; }
        }

        public static HRESULT NTE_SILENT_CONTEXT
        {
            get { return (uint)0x80090022; }
        }

        public static HRESULT NTE_TOKEN_KEYSET_STORAGE_FULL
        {
            get { return (uint)0x80090023; }
        }

        public static HRESULT NTE_TEMPORARY_PROFILE
        {
            get { return (uint)0x80090024; }
        }

        public static HRESULT NTE_FIXEDPARAMETER
        {
            get { return (uint)0x80090025; }
        }

        public static HRESULT NTE_INVALID_HANDLE
        {
            get { return (uint)0x80090026; }
        }

        public static HRESULT NTE_INVALID_PARAMETER
        {
            get { return (uint)0x80090027; }
        }

        /// <summary>
        /// NTE_BUFFER_TOO_SMALL (0x80090028) and SEC_E_BUFFER_TOO_SMALL (0x80090321) are both in
        /// facility 9 but differ in the low word, 0x0028 against 0x0321.
        /// </summary>
        public static HRESULT NTE_BUFFER_TOO_SMALL
        {
            get { return (uint)0x80090028; }
        }


        public static HRESULT NTE_NOT_SUPPORTED
        {
            get { return (uint)0x80090029; }
        }

        public static HRESULT NTE_NO_MORE_ITEMS
        {
            get { return (uint)0x8009002A; }
        }


        public static HRESULT NTE_BUFFERS_OVERLAP
        {
            get { return (uint)0x8009002B; }
        }


        public static HRESULT NTE_DECRYPTION_FAILURE
        {
            get { return (uint)0x8009002C; }
        }


        public static HRESULT NTE_INTERNAL_ERROR
        {
            get { return (uint)0x8009002D; }
        }


        public static HRESULT NTE_UI_REQUIRED
        {
            get { return (uint)0x8009002E; }
        }

        /// <summary>
        /// NTE_HMAC_NOT_SUPPORTED at 0x8009002F is the last NTE code; the facility 9 codes that
        /// follow begin at low word 0x0300, so 0x0030 to 0x02FF have no names here.
        /// </summary>
        public static HRESULT NTE_HMAC_NOT_SUPPORTED
        {
            get { return (uint)0x8009002F; }
        }


        /// <summary>
        /// The SEC_E codes share facility 9 with the NTE codes and are set apart only by low words
        /// from 0x0300 upward. The run has gaps at 0x312 to 0x315, 0x319 to 0x31F, 0x323, 0x32A to
        /// 0x32F, 0x344, 0x34A to 0x34F and 0x35C, so a value cannot be computed from a code's
        /// position in the list.
        /// </summary>
        public static HRESULT SEC_E_INSUFFICIENT_MEMORY
        {
            get { return (uint)0x80090300; }
        }

        public static HRESULT SEC_E_INVALID_HANDLE
        {
            get { return (uint)0x80090301; }
        }

        public static HRESULT SEC_E_UNSUPPORTED_FUNCTION
        {
            get { return (uint)0x80090302; }
        }

        public static HRESULT SEC_E_TARGET_UNKNOWN
        {
            get { return (uint)0x80090303; }
        }

        public static HRESULT SEC_E_INTERNAL_ERROR
        {
            get { return (uint)0x80090304; }
        }

        public static HRESULT SEC_E_SECPKG_NOT_FOUND
        {
            get { return (uint)0x80090305; }
        }

        public static HRESULT SEC_E_NOT_OWNER
        {
            get { return (uint)0x80090306; }
        }

        public static HRESULT SEC_E_CANNOT_INSTALL
        {
            get { return (uint)0x80090307; }
        }

        public static HRESULT SEC_E_INVALID_TOKEN
        {
            get { return (uint)0x80090308; }
        }

        public static HRESULT SEC_E_CANNOT_PACK
        {
            get { return (uint)0x80090309; }
        }

        public static HRESULT SEC_E_QOP_NOT_SUPPORTED
        {
            get { return (uint)0x8009030A; }
        }

        public static HRESULT SEC_E_NO_IMPERSONATION
        {
            get { return (uint)0x8009030B; }
        }

        public static HRESULT SEC_E_LOGON_DENIED
        {
            get { return (uint)0x8009030C; }
        }

        public static HRESULT SEC_E_UNKNOWN_CREDENTIALS
        {
            get { return (uint)0x8009030D; }
        }

        public static HRESULT SEC_E_NO_CREDENTIALS
        {
            get { return (uint)0x8009030E; }
        }

        public static HRESULT SEC_E_MESSAGE_ALTERED
        {
            get { return (uint)0x8009030F; }
        }

        public static HRESULT SEC_E_OUT_OF_SEQUENCE
        {
            get { return (uint)0x80090310; }
        }

        public static HRESULT SEC_E_NO_AUTHENTICATING_AUTHORITY
        {
            get { return (uint)0x80090311; }
        }

        public static HRESULT SEC_E_BAD_PKGID
        {
            get { return (uint)0x80090316; }
        }

        public static HRESULT SEC_E_CONTEXT_EXPIRED
        {
            get { return (uint)0x80090317; }
        }

        public static HRESULT SEC_E_INCOMPLETE_MESSAGE
        {
            get { return (uint)0x80090318; }
        }

        public static HRESULT SEC_E_INCOMPLETE_CREDENTIALS
        {
            get { return (uint)0x80090320; }
        }

        public static HRESULT SEC_E_BUFFER_TOO_SMALL
        {
            get { return (uint)0x80090321; }
        }

        public static HRESULT SEC_E_WRONG_PRINCIPAL
        {
            get { return (uint)0x80090322; }
        }

        public static HRESULT SEC_E_TIME_SKEW
        {
            get { return (uint)0x80090324; }
        }

        public static HRESULT SEC_E_UNTRUSTED_ROOT
        {
            get { return (uint)0x80090325; }
        }

        public static HRESULT SEC_E_ILLEGAL_MESSAGE
        {
            get { return (uint)0x80090326; }
        }

        public static HRESULT SEC_E_CERT_UNKNOWN
        {
            get { return (uint)0x80090327; }
        }

        public static HRESULT SEC_E_CERT_EXPIRED
        {
            get { return (uint)0x80090328; }
        }

        public static HRESULT SEC_E_ENCRYPT_FAILURE
        {
            get { return (uint)0x80090329; }
        }

        /// <summary>
        /// After SEC_E_ENCRYPT_FAILURE at 0x80090329 the next value is 0x80090330: the step is in
        /// hex, not decimal, passing over 0x32A to 0x32F.
        /// </summary>
        public static HRESULT SEC_E_DECRYPT_FAILURE
        {
            get { return (uint)0x80090330; }
        }

        public static HRESULT SEC_E_ALGORITHM_MISMATCH
        {
            get { return (uint)0x80090331; }
        }

        public static HRESULT SEC_E_SECURITY_QOS_FAILED
        {
            get { return (uint)0x80090332; }
        }

        public static HRESULT SEC_E_UNFINISHED_CONTEXT_DELETED
        {
            get { return (uint)0x80090333; }
        }

        public static HRESULT SEC_E_NO_TGT_REPLY
        {
            get { return (uint)0x80090334; }
        }

        public static HRESULT SEC_E_NO_IP_ADDRESSES
        {
            get { return (uint)0x80090335; }
        }

        public static HRESULT SEC_E_WRONG_CREDENTIAL_HANDLE
        {
            get { return (uint)0x80090336; }
        }

        public static HRESULT SEC_E_CRYPTO_SYSTEM_INVALID
        {
            get { return (uint)0x80090337; }
        }

        public static HRESULT SEC_E_MAX_REFERRALS_EXCEEDED
        {
            get { return (uint)0x80090338; }
        }

        public static HRESULT SEC_E_MUST_BE_KDC
        {
            get { return (uint)0x80090339; }
        }

        public static HRESULT SEC_E_STRONG_CRYPTO_NOT_SUPPORTED
        {
            get { return (uint)0x8009033A; }
        }

        public static HRESULT SEC_E_TOO_MANY_PRINCIPALS
        {
            get { return (uint)0x8009033B; }
        }

        public static HRESULT SEC_E_NO_PA_DATA
        {
            get { return (uint)0x8009033C; }
        }

        public static HRESULT SEC_E_PKINIT_NAME_MISMATCH
        {
            get { return (uint)0x8009033D; }
        }

        public static HRESULT SEC_E_SMARTCARD_LOGON_REQUIRED
        {
            get { return (uint)0x8009033E; }
        }

        public static HRESULT SEC_E_SHUTDOWN_IN_PROGRESS
        {
            get { return (uint)0x8009033F; }
        }

        public static HRESULT SEC_E_KDC_INVALID_REQUEST
        {
            get { return (uint)0x80090340; }
        }

        public static HRESULT SEC_E_KDC_UNABLE_TO_REFER
        {
            get { return (uint)0x80090341; }
        }

        public static HRESULT SEC_E_KDC_UNKNOWN_ETYPE
        {
            get { return (uint)0x80090342; }
        }

        public static HRESULT SEC_E_UNSUPPORTED_PREAUTH
        {
            get { return (uint)0x80090343; }
        }

        public static HRESULT SEC_E_DELEGATION_REQUIRED
        {
            get { return (uint)0x80090345; }
        }

        public static HRESULT SEC_E_BAD_BINDINGS
        {
            get { return (uint)0x80090346; }
        }

        public static HRESULT SEC_E_MULTIPLE_ACCOUNTS
        {
            get { return (uint)0x80090347; }
        }

        public static HRESULT SEC_E_NO_KERB_KEY
        {
            get { return (uint)0x80090348; }
        }

        public static HRESULT SEC_E_CERT_WRONG_USAGE
        {
            get { return (uint)0x80090349; }
        }

        /// <summary>
        /// SEC_E_DOWNGRADE_DETECTED at 0x80090350 follows SEC_E_CERT_WRONG_USAGE at 0x80090349,
        /// another hex step that skips 0x34A to 0x34F.
        /// </summary>
        public static HRESULT SEC_E_DOWNGRADE_DETECTED
        {
            get { return (uint)0x80090350; }
        }

        public static HRESULT SEC_E_SMARTCARD_CERT_REVOKED
        {
            get { return (uint)0x80090351; }
        }

        public static HRESULT SEC_E_ISSUING_CA_UNTRUSTED
        {
            get { return (uint)0x80090352; }
        }

        public static HRESULT SEC_E_REVOCATION_OFFLINE_C
        {
            get { return (uint)0x80090353; }
        }

        public static HRESULT SEC_E_PKINIT_CLIENT_FAILURE
        {
            get { return (uint)0x80090354; }
        }

        public static HRESULT SEC_E_SMARTCARD_CERT_EXPIRED
        {
            get { return (uint)0x80090355; }
        }

        public static HRESULT SEC_E_NO_S4U_PROT_SUPPORT
        {
            get { return (uint)0x80090356; }
        }

        public static HRESULT SEC_E_CROSSREALM_DELEGATION_FAILURE
        {
            get { return (uint)0x80090357; }
        }

        public static HRESULT SEC_E_REVOCATION_OFFLINE_KDC
        {
            get { return (uint)0x80090358; }
        }

        public static HRESULT SEC_E_ISSUING_CA_UNTRUSTED_KDC
        {
            get { return (uint)0x80090359; }
        }

        public static HRESULT SEC_E_KDC_CERT_EXPIRED
        {
            get { return (uint)0x8009035A; }
        }

        public static HRESULT SEC_E_KDC_CERT_REVOKED
        {
            get { return (uint)0x8009035B; }
        }

        /// <summary>
        /// SEC_E_INVALID_PARAMETER is 0x8009035D; low word 0x35C, between it and
        /// SEC_E_KDC_CERT_REVOKED, has no name in this group.
        /// </summary>
        public static HRESULT SEC_E_INVALID_PARAMETER
        {
            get { return (uint)0x8009035D; }
        }

        public static HRESULT SEC_E_DELEGATION_POLICY
        {
            get { return (uint)0x8009035E; }
        }

        public static HRESULT SEC_E_POLICY_NLTM_ONLY
        {
            get { return (uint)0x8009035F; }
        }

        /// <summary>
        /// The CRYPT_E message codes stay in facility 9 with low words from 0x1001 to 0x1011 and no
        /// gaps; CRYPT_E_MSG_ERROR at 0x1001 opens the run.
        /// </summary>
        public static HRESULT CRYPT_E_MSG_ERROR
        {
            get { return (uint)0x80091001; }
        }

        public static HRESULT CRYPT_E_UNKNOWN_ALGO
        {
            get { return (uint)0x80091002; }
        }

        public static HRESULT CRYPT_E_OID_FORMAT
        {
            get { return (uint)0x80091003; }
        }

        public static HRESULT CRYPT_E_INVALID_MSG_TYPE
        {
            get { return (uint)0x80091004; }
        }

        public static HRESULT CRYPT_E_UNEXPECTED_ENCODING
        {
            get { return (uint)0x80091005; }
        }

        public static HRESULT CRYPT_E_AUTH_ATTR_MISSING
        {
            get { return (uint)0x80091006; }
        }

        public static HRESULT CRYPT_E_HASH_VALUE
        {
            get { return (uint)0x80091007; }
        }

        public static HRESULT CRYPT_E_INVALID_INDEX
        {
            get { return (uint)0x80091008; }
        }

        public static HRESULT CRYPT_E_ALREADY_DECRYPTED
        {
            get { return (uint)0x80091009; }
        }

        public static HRESULT CRYPT_E_NOT_DECRYPTED
        {
            get { return (uint)0x8009100A; }
        }

        public static HRESULT CRYPT_E_RECIPIENT_NOT_FOUND
        {
            get { return (uint)0x8009100B; }
        }

        public static HRESULT CRYPT_E_CONTROL_TYPE
        {
            get { return (uint)0x8009100C; }
        }

        public static HRESULT CRYPT_E_ISSUER_SERIALNUMBER
        {
            get { return (uint)0x8009100D; }
        }

        public static HRESULT CRYPT_E_SIGNER_NOT_FOUND
        {
            get { return (uint)0x8009100E; }
        }

        public static HRESULT CRYPT_E_ATTRIBUTES_MISSING
        {
            get { return (uint)0x8009100F; }
        }

        public static HRESULT CRYPT_E_STREAM_MSG_NOT_READY
        {
            get { return (uint)0x80091010; }
        }

        public static HRESULT CRYPT_E_STREAM_INSUFFICIENT_DATA
        {
            get { return (uint)0x80091011; }
        }

        /// <summary>
        /// A second CRYPT_E block starts at low word 0x2001 and runs without gaps to 0x2014 at
        /// CRYPT_E_NOT_IN_REVOCATION_DATABASE.
        /// </summary>
        public static HRESULT CRYPT_E_BAD_LEN
        {
            get { return (uint)0x80092001; }
        }

        public static HRESULT CRYPT_E_BAD_ENCODE
        {
            get { return (uint)0x80092002; }
        }

        public static HRESULT CRYPT_E_FILE_ERROR
        {
            get { return (uint)0x80092003; }
        }

        public static HRESULT CRYPT_E_NOT_FOUND
        {
            get { return (uint)0x80092004; }
        }

        public static HRESULT CRYPT_E_EXISTS
        {
            get { return (uint)0x80092005; }
        }

        public static HRESULT CRYPT_E_NO_PROVIDER
        {
            get { return (uint)0x80092006; }
        }

        public static HRESULT CRYPT_E_SELF_SIGNED
        {
            get { return (uint)0x80092007; }
        }

        public static HRESULT CRYPT_E_DELETED_PREV
        {
            get { return (uint)0x80092008; }
        }

        public static HRESULT CRYPT_E_NO_MATCH
        {
            get { return (uint)0x80092009; }
        }

        public static HRESULT CRYPT_E_UNEXPECTED_MSG_TYPE
        {
            get { return (uint)0x8009200A; }
        }

        public static HRESULT CRYPT_E_NO_KEY_PROPERTY
        {
            get { return (uint)0x8009200B; }
        }

        public static HRESULT CRYPT_E_NO_DECRYPT_CERT
        {
            get { return (uint)0x8009200C; }
        }

        public static HRESULT CRYPT_E_BAD_MSG
        {
            get { return (uint)0x8009200D; }
        }

        public static HRESULT CRYPT_E_NO_SIGNER
        {
            get { return (uint)0x8009200E; }
        }

        public static HRESULT CRYPT_E_PENDING_CLOSE
        {
            get { return (uint)0x8009200F; }
        }

        /// <summary>
        /// CRYPT_E_REVOKED (0x80092010) is not the same value as SEC_E_SMARTCARD_CERT_REVOKED
        /// (0x80090351) or SEC_E_KDC_CERT_REVOKED (0x8009035B), so code that tests for revocation
        /// by name has to list each one it accepts.
        /// </summary>
        public static HRESULT CRYPT_E_REVOKED
        {
            get { return (uint)0x80092010; }
        }

        public static HRESULT CRYPT_E_NO_REVOCATION_DLL
        {
            get { return (uint)0x80092011; }
        }

        public static HRESULT CRYPT_E_NO_REVOCATION_CHECK
        {
            get { return (uint)0x80092012; }
        }

        public static HRESULT CRYPT_E_REVOCATION_OFFLINE
        {
            get { return (uint)0x80092013; }
        }

        public static HRESULT CRYPT_E_NOT_IN_REVOCATION_DATABASE
        {
            get { return (uint)0x80092014; }
        }

        /// <summary>
        /// The CRYPT_E block jumps from 0x80092014 to 0x80092020, skipping 0x2015 to 0x201F, then
        /// runs without gaps to 0x8009202C.
        /// </summary>
        public static HRESULT CRYPT_E_INVALID_NUMERIC_STRING
        {
            get { return (uint)0x80092020; }
        }

        public static HRESULT CRYPT_E_INVALID_PRINTABLE_STRING
        {
            get { return (uint)0x80092021; }
        }

        public static HRESULT CRYPT_E_INVALID_IA5_STRING
        {
            get { return (uint)0x80092022; }
        }

        public static HRESULT CRYPT_E_INVALID_X500_STRING
        {
            get { return (uint)0x80092023; }
        }

        public static HRESULT CRYPT_E_NOT_CHAR_STRING
        {
            get { return (uint)0x80092024; }
        }

        public static HRESULT CRYPT_E_FILERESIZED
        {
            get { return (uint)0x80092025; }
        }

        public static HRESULT CRYPT_E_SECURITY_SETTINGS
        {
            get { return (uint)0x80092026; }
        }

        public static HRESULT CRYPT_E_NO_VERIFY_USAGE_DLL
        {
            get { return (uint)0x80092027; }
        }

        public static HRESULT CRYPT_E_NO_VERIFY_USAGE_CHECK
        {
            get { return (uint)0x80092028; }
        }

        public static HRESULT CRYPT_E_VERIFY_USAGE_OFFLINE
        {
            get { return (uint)0x80092029; }
        }

        public static HRESULT CRYPT_E_NOT_IN_CTL
        {
            get { return (uint)0x8009202A; }
        }

        public static HRESULT CRYPT_E_NO_TRUSTED_SIGNER
        {
            get { return (uint)0x8009202B; }
        }

        public static HRESULT CRYPT_E_MISSING_PUBKEY_PARA
        {
            get { return (uint)0x8009202C; }
        }

        /// <summary>
        /// CRYPT_E_OSS_ERROR at 0x80093000 is the base of the last block, and each OSS_ code is
        /// that base plus a small step, for example OSS_DATA_ERROR = 0x80093000 + 5 = 0x80093005.
        /// </summary>
        public static HRESULT CRYPT_E_OSS_ERROR
        {
            get { return (uint)0x80093000; }
        }

        public static HRESULT OSS_MORE_BUF
        {
            get { return (uint)0x80093001; }
        }

        public static HRESULT OSS_NEGATIVE_UINTEGER
        {
            get { return (uint)0x80093002; }
        }

        public static HRESULT OSS_PDU_RANGE
        {
            get { return (uint)0x80093003; }
        }

        public static HRESULT OSS_MORE_INPUT
        {
            get { return (uint)0x80093004; }
        }

        public static HRESULT OSS_DATA_ERROR
        {
            get { return (uint)0x80093005; }
        }

        public static HRESULT OSS_BAD_ARG
        {
            get { return (uint)0x80093006; }
        }

        public static HRESULT OSS_BAD_VERSION
        {
            get { return (uint)0x80093007; }
        }

        public static HRESULT OSS_OUT_MEMORY
        {
            get { return (uint)0x80093008; }
        }

        public static HRESULT OSS_PDU_MISMATCH
        {
            get { return (uint)0x80093009; }
        }

        public static HRESULT OSS_LIMITED
        {
            // OSS_LIMITED at base + 0x0A = 0x8009300A is the highest value in this group; the OSS_
            // names carry no facility prefix but are still facility 9 values.
            get { return (uint)0x8009300A; }
        }

        #endregion
    }

}
