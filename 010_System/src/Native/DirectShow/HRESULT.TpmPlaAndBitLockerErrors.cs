/*
 * Exposes a set of fixed failure codes as read-only static properties on the partial HRESULT
 * class. Each getter converts one unsigned literal into an HRESULT through the type's user-defined
 * conversion from uint. No field stores these values, so the properties share no state, need no
 * setup and can be read in any order. The entries are grouped by name prefix and declared in
 * strictly ascending numeric order, from the ERROR_FLT codes up to the FVE_E codes, so a new code
 * belongs at the position its number dictates. Every literal is 2147483648 or more, which is why
 * each is handled as uint rather than int.
 */
namespace System.Native.DirectShow
{
	public partial class HRESULT : IEquatable<HRESULT>, IComparable
	{
        #region Static Properties

        /// <summary>
        /// Opens the ERROR_FLT run. This property and the next two step by one, from 2149515290 to
        /// 2149515292. The fourth, ERROR_FLT_NO_WAITER_FOR_REPLY, resumes at 2149515296, so no
        /// property in this file returns 2149515293, 2149515294 or 2149515295.
        /// </summary>
        public static HRESULT ERROR_FLT_VOLUME_ALREADY_MOUNTED
        {
            // Only a get accessor is declared and it reads no field, so the code cannot be
            // reassigned through this property and each read runs the conversion below again;
            // every property in the file has this same shape.
            get
            {
                // 2149515290 is larger than int.MaxValue (2147483647), so C# already gives the
                // unsuffixed literal the type uint, and the (uint) cast has no run-time effect
                // beyond making the source type explicit. The outer ( HRESULT ) cast compiles only
                // through a user-defined conversion from uint declared on HRESULT, and whatever
                // that conversion does applies to every property here.
                return ( HRESULT ) (( uint ) 2149515290);
            }
        }

        public static HRESULT ERROR_FLT_ALREADY_ENLISTED
        {
            get
            {
                // Under the standard HRESULT bit layout, bit 31 is the severity bit. Every literal
                // in this file is at least 2147483648 (2 to the power 31), so bit 31 is set in
                // each, and all of them are failure codes rather than success codes.
                return ( HRESULT ) (( uint ) 2149515291);
            }
        }

        public static HRESULT ERROR_FLT_CONTEXT_ALREADY_LINKED
        {
            get
            {
                // The class declares IEquatable<HRESULT>, so a received status can be tested
                // against this property with Equals(HRESULT). For a class, == compares references
                // unless HRESULT defines its own operator, so the choice of comparison depends on
                // operators declared on the type.
                return ( HRESULT ) (( uint ) 2149515292);
            }
        }

        public static HRESULT ERROR_FLT_NO_WAITER_FOR_REPLY
        {
            get
            {
                // 2149515296 sits four above ERROR_FLT_CONTEXT_ALREADY_LINKED. A new FLT code must
                // go between the two properties whose values bracket it, so that the ascending
                // order of the file is kept and no number is reused under a second name.
                return ( HRESULT ) (( uint ) 2149515296);
            }
        }

        public static HRESULT ERROR_HUNG_DISPLAY_DRIVER_THREAD
        {
            get
            {
                // Stands alone between the FLT run and the MONITOR pair. It is 2149974017 −
                // 2149515296 = 458721 above the last FLT code and 4096 below
                // ERROR_MONITOR_NO_DESCRIPTOR at 2149978113.
                return ( HRESULT ) (( uint ) 2149974017);
            }
        }

        public static HRESULT ERROR_MONITOR_NO_DESCRIPTOR
        {
            get
            {
                // First of the two MONITOR codes, 2149978113 and 2149978114. They differ by one
                // and are distinct HRESULT values despite sharing a prefix.
                return ( HRESULT ) (( uint ) 2149978113);
            }
        }

        public static HRESULT ERROR_MONITOR_UNKNOWN_DESCRIPTOR_FORMAT
        {
            get
            {
                // Equals ERROR_MONITOR_NO_DESCRIPTOR plus one. A status compared against the wrong
                // member of the pair does not match, even though the names are close.
                return ( HRESULT ) (( uint ) 2149978114);
            }
        }

        /// <summary>
        /// Opens the four DWM_E codes, which run from 2149986305 to 2149986308 in steps of one. The
        /// run starts 2149986305 − 2149978114 = 8191 above the last MONITOR value.
        /// </summary>
        public static HRESULT DWM_E_COMPOSITIONDISABLED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2149986305);
            }
        }

        public static HRESULT DWM_E_REMOTING_NOT_SUPPORTED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2149986306);
            }
        }

        public static HRESULT DWM_E_NO_REDIRECTION_SURFACE_AVAILABLE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2149986307);
            }
        }

        public static HRESULT DWM_E_NOT_QUEUING_PRESENTS
        {
            get
            {
                // Last DWM_E code. The next property, TPM_E_ERROR_MASK at 2150105088, lies
                // 2150105088 − 2149986308 = 118780 higher.
                return ( HRESULT ) (( uint ) 2149986308);
            }
        }

        /// <summary>
        /// This property is returned like any other code, and nothing in this file applies it as a
        /// bit mask. Its value, 2150105088, is the base from which the following TPM_E run counts:
        /// TPM_E_AUTHFAIL is base + 1, TPM_E_BADINDEX is base + 2, and so on up to
        /// TPM_E_NOCONTEXTSPACE at base + 99.
        /// </summary>
        public static HRESULT TPM_E_ERROR_MASK
        {
            get
            {
                // In hexadecimal, 2150105088 is 0x80280000, so its low 16 bits are zero. Adding
                // the offsets 1 through 99 for the following codes changes only those low bits;
                // for example, base + 99 is 0x80280063.
                return ( HRESULT ) (( uint ) 2150105088);
            }
        }

        public static HRESULT TPM_E_AUTHFAIL
        {
            get
            {
                // 2150105089 = 2150105088 + 1, the first code counted from TPM_E_ERROR_MASK. The
                // run continues without a break to TPM_E_MA_AUTHORITY at base + 95, then skips one
                // value and ends at TPM_E_NOCONTEXTSPACE at base + 99.
                return ( HRESULT ) (( uint ) 2150105089);
            }
        }

        public static HRESULT TPM_E_BADINDEX
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105090);
            }
        }

        public static HRESULT TPM_E_BAD_PARAMETER
        {
            get
            {
                // TPM_E_BAD_PARAMETER (2150105091), TBS_E_BAD_PARAMETER (2150121474),
                // TPMAPI_E_INVALID_PARAMETER (2150170884) and TBSIMP_E_INVALID_PARAMETER
                // (2150171144) are four different values. Matching a status against one of them
                // never matches the others, so a check meant to catch all four must test each.
                return ( HRESULT ) (( uint ) 2150105091);
            }
        }

        public static HRESULT TPM_E_AUDITFAILURE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105092);
            }
        }

        public static HRESULT TPM_E_CLEAR_DISABLED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105093);
            }
        }

        public static HRESULT TPM_E_DEACTIVATED
        {
            get
            {
                // TPM_E_DEACTIVATED (base + 6) and TPM_E_DISABLED (base + 7) are adjacent but
                // separate codes. A status equal to one never equals the other, so accepting both
                // requires testing both properties.
                return ( HRESULT ) (( uint ) 2150105094);
            }
        }

        public static HRESULT TPM_E_DISABLED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105095);
            }
        }

        public static HRESULT TPM_E_DISABLED_CMD
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105096);
            }
        }

        public static HRESULT TPM_E_FAIL
        {
            get
            {
                // TPM_E_FAIL is base + 9 = 2150105097, one specific value rather than a catch-all.
                // A status from elsewhere in the TPM_E run, such as TPM_E_AUTHFAIL at base + 1,
                // does not equal it.
                return ( HRESULT ) (( uint ) 2150105097);
            }
        }

        public static HRESULT TPM_E_BAD_ORDINAL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105098);
            }
        }

        public static HRESULT TPM_E_INSTALL_DISABLED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105099);
            }
        }

        public static HRESULT TPM_E_INVALID_KEYHANDLE
        {
            get
            {
                // TPM_E_INVALID_KEYHANDLE (2150105100), TPM_E_INVALID_AUTHHANDLE (2150105122),
                // TPM_E_BAD_HANDLE (2150105176) and TPM_E_INVALID_HANDLE (2150106113) are four
                // separate codes, and none of them is an alias of another.
                return ( HRESULT ) (( uint ) 2150105100);
            }
        }

        public static HRESULT TPM_E_KEYNOTFOUND
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105101);
            }
        }

        public static HRESULT TPM_E_INAPPROPRIATE_ENC
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105102);
            }
        }

        public static HRESULT TPM_E_MIGRATEFAIL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105103);
            }
        }

        public static HRESULT TPM_E_INVALID_PCR_INFO
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105104);
            }
        }

        /// <summary>
        /// TPM_E_NOSPACE is base + 17 = 2150105105. It is unequal to TPM_E_NOCONTEXTSPACE at base +
        /// 99 and to TBSIMP_E_NOT_ENOUGH_SPACE at 2150171151.
        /// </summary>
        public static HRESULT TPM_E_NOSPACE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105105);
            }
        }

        public static HRESULT TPM_E_NOSRK
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105106);
            }
        }

        public static HRESULT TPM_E_NOTSEALED_BLOB
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105107);
            }
        }

        public static HRESULT TPM_E_OWNER_SET
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105108);
            }
        }

        /// <summary>
        /// TPM_E_RESOURCES is base + 21. It is distinct from TPM_E_DAA_RESOURCES at base + 80,
        /// TBS_E_TOO_MANY_RESOURCES at 2150121482 and TBSIMP_E_TOO_MANY_RESOURCES at 2150171160.
        /// </summary>
        public static HRESULT TPM_E_RESOURCES
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105109);
            }
        }

        public static HRESULT TPM_E_SHORTRANDOM
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105110);
            }
        }

        public static HRESULT TPM_E_SIZE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105111);
            }
        }

        public static HRESULT TPM_E_WRONGPCRVAL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105112);
            }
        }

        public static HRESULT TPM_E_BAD_PARAM_SIZE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105113);
            }
        }

        /// <summary>
        /// TPM_E_SHA_THREAD and TPM_E_SHA_ERROR are consecutive. Worked check: 2150105114 −
        /// 2150105088 = 26 and 2150105115 − 2150105088 = 27.
        /// </summary>
        public static HRESULT TPM_E_SHA_THREAD
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105114);
            }
        }

        public static HRESULT TPM_E_SHA_ERROR
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105115);
            }
        }

        public static HRESULT TPM_E_FAILEDSELFTEST
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105116);
            }
        }

        /// <summary>
        /// TPM_E_AUTH2FAIL, at base + 29 = 2150105117, is a different code from TPM_E_AUTHFAIL at
        /// base + 1 and from TPMAPI_E_AUTHORIZATION_FAILED at 2150170889.
        /// </summary>
        public static HRESULT TPM_E_AUTH2FAIL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105117);
            }
        }

        public static HRESULT TPM_E_BADTAG
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105118);
            }
        }

        /// <summary>
        /// TPM_E_IOERROR (2150105119) and TBS_E_IOERROR (2150121478) share a suffix but are
        /// unequal; 2150121478 − 2150105119 = 16359 separates them.
        /// </summary>
        public static HRESULT TPM_E_IOERROR
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105119);
            }
        }

        /// <summary>
        /// TPM_E_ENCRYPT_ERROR (base + 32) and TPM_E_DECRYPT_ERROR (base + 33) form a pair. Neither
        /// equals TPMAPI_E_ENCRYPTION_FAILED at 2150170896.
        /// </summary>
        public static HRESULT TPM_E_ENCRYPT_ERROR
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105120);
            }
        }

        public static HRESULT TPM_E_DECRYPT_ERROR
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105121);
            }
        }

        public static HRESULT TPM_E_INVALID_AUTHHANDLE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105122);
            }
        }

        public static HRESULT TPM_E_NO_ENDORSEMENT
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105123);
            }
        }

        public static HRESULT TPM_E_INVALID_KEYUSAGE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105124);
            }
        }

        public static HRESULT TPM_E_WRONG_ENTITYTYPE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105125);
            }
        }

        public static HRESULT TPM_E_INVALID_POSTINIT
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105126);
            }
        }

        public static HRESULT TPM_E_INAPPROPRIATE_SIG
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105127);
            }
        }

        /// <summary>
        /// From TPM_E_BAD_KEY_PROPERTY at base + 40 to TPM_E_BAD_VERSION at base + 46, the values
        /// are contiguous. A new BAD_ code placed here by name alone would break the numeric order,
        /// so new entries go where their value falls.
        /// </summary>
        public static HRESULT TPM_E_BAD_KEY_PROPERTY
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105128);
            }
        }

        public static HRESULT TPM_E_BAD_MIGRATION
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105129);
            }
        }

        public static HRESULT TPM_E_BAD_SCHEME
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105130);
            }
        }

        public static HRESULT TPM_E_BAD_DATASIZE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105131);
            }
        }

        public static HRESULT TPM_E_BAD_MODE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105132);
            }
        }

        public static HRESULT TPM_E_BAD_PRESENCE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105133);
            }
        }

        public static HRESULT TPM_E_BAD_VERSION
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105134);
            }
        }

        public static HRESULT TPM_E_NO_WRAP_TRANSPORT
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105135);
            }
        }

        /// <summary>
        /// TPM_E_AUDITFAIL_UNSUCCESSFUL (base + 48) and TPM_E_AUDITFAIL_SUCCESSFUL (base + 49) are
        /// both failure HRESULTs. The word SUCCESSFUL in the second name does not make it a success
        /// code, because its literal 2150105137 still has bit 31 set. Both also differ from
        /// TPM_E_AUDITFAILURE at base + 4.
        /// </summary>
        public static HRESULT TPM_E_AUDITFAIL_UNSUCCESSFUL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105136);
            }
        }

        public static HRESULT TPM_E_AUDITFAIL_SUCCESSFUL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105137);
            }
        }

        public static HRESULT TPM_E_NOTRESETABLE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105138);
            }
        }

        public static HRESULT TPM_E_NOTLOCAL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105139);
            }
        }

        public static HRESULT TPM_E_BAD_TYPE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105140);
            }
        }

        public static HRESULT TPM_E_INVALID_RESOURCE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105141);
            }
        }

        public static HRESULT TPM_E_NOTFIPS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105142);
            }
        }

        public static HRESULT TPM_E_INVALID_FAMILY
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105143);
            }
        }

        /// <summary>
        /// TPM_E_NO_NV_PERMISSION is base + 56 and TPM_E_MAXNVWRITES is base + 72. The NV-related
        /// codes are spread through the run rather than grouped together.
        /// </summary>
        public static HRESULT TPM_E_NO_NV_PERMISSION
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105144);
            }
        }

        public static HRESULT TPM_E_REQUIRES_SIGN
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105145);
            }
        }

        public static HRESULT TPM_E_KEY_NOTSUPPORTED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105146);
            }
        }

        public static HRESULT TPM_E_AUTH_CONFLICT
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105147);
            }
        }

        /// <summary>
        /// TPM_E_AREA_LOCKED (base + 60), TPM_E_READ_ONLY (base + 62) and TPM_E_WRITE_LOCKED (base
        /// + 65) are three separate values, so a check for any of these locked states has to test
        /// all three.
        /// </summary>
        public static HRESULT TPM_E_AREA_LOCKED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105148);
            }
        }

        public static HRESULT TPM_E_BAD_LOCALITY
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105149);
            }
        }

        public static HRESULT TPM_E_READ_ONLY
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105150);
            }
        }

        public static HRESULT TPM_E_PER_NOWRITE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105151);
            }
        }

        public static HRESULT TPM_E_FAMILYCOUNT
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105152);
            }
        }

        public static HRESULT TPM_E_WRITE_LOCKED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105153);
            }
        }

        public static HRESULT TPM_E_BAD_ATTRIBUTES
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105154);
            }
        }

        public static HRESULT TPM_E_INVALID_STRUCTURE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105155);
            }
        }

        public static HRESULT TPM_E_KEY_OWNER_CONTROL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105156);
            }
        }

        public static HRESULT TPM_E_BAD_COUNTER
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105157);
            }
        }

        /// <summary>
        /// TPM_E_NOT_FULLWRITE is base + 70 = 2150105158, the value just before TPM_E_CONTEXT_GAP
        /// at base + 71.
        /// </summary>
        public static HRESULT TPM_E_NOT_FULLWRITE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105158);
            }
        }

        public static HRESULT TPM_E_CONTEXT_GAP
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105159);
            }
        }

        public static HRESULT TPM_E_MAXNVWRITES
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105160);
            }
        }

        public static HRESULT TPM_E_NOOPERATOR
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105161);
            }
        }

        public static HRESULT TPM_E_RESOURCEMISSING
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105162);
            }
        }

        /// <summary>
        /// The three DELEGATE codes run from base + 75 to base + 77. They differ from
        /// TPM_E_BAD_DELEGATE at base + 89 and from TPMAPI_E_INVALID_DELEGATE_BLOB at 2150170900.
        /// </summary>
        public static HRESULT TPM_E_DELEGATE_LOCK
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105163);
            }
        }

        public static HRESULT TPM_E_DELEGATE_FAMILY
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105164);
            }
        }

        public static HRESULT TPM_E_DELEGATE_ADMIN
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105165);
            }
        }

        public static HRESULT TPM_E_TRANSPORT_NOTEXCLUSIVE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105166);
            }
        }

        public static HRESULT TPM_E_OWNER_CONTROL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105167);
            }
        }

        /// <summary>
        /// Opens the eight DAA codes, which run from base + 80 (2150105168) to TPM_E_DAA_WRONG_W at
        /// base + 87 (2150105175) without a gap.
        /// </summary>
        public static HRESULT TPM_E_DAA_RESOURCES
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105168);
            }
        }

        /// <summary>
        /// The trailing digit of TPM_E_DAA_INPUT_DATA0 and TPM_E_DAA_INPUT_DATA1 does not give the
        /// offset: 0 goes with base + 81 and 1 with base + 82.
        /// </summary>
        public static HRESULT TPM_E_DAA_INPUT_DATA0
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105169);
            }
        }

        public static HRESULT TPM_E_DAA_INPUT_DATA1
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105170);
            }
        }

        public static HRESULT TPM_E_DAA_ISSUER_SETTINGS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105171);
            }
        }

        public static HRESULT TPM_E_DAA_TPM_SETTINGS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105172);
            }
        }

        public static HRESULT TPM_E_DAA_STAGE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105173);
            }
        }

        public static HRESULT TPM_E_DAA_ISSUER_VALIDITY
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105174);
            }
        }

        public static HRESULT TPM_E_DAA_WRONG_W
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105175);
            }
        }

        public static HRESULT TPM_E_BAD_HANDLE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105176);
            }
        }

        public static HRESULT TPM_E_BAD_DELEGATE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105177);
            }
        }

        /// <summary>
        /// TPM_E_BADCONTEXT (base + 90) and TPM_E_TOOMANYCONTEXTS (base + 91) are separate from
        /// TPM_E_CONTEXT_GAP (base + 71), TPM_E_NOCONTEXTSPACE (base + 99) and the TBS_E context
        /// codes.
        /// </summary>
        public static HRESULT TPM_E_BADCONTEXT
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105178);
            }
        }

        public static HRESULT TPM_E_TOOMANYCONTEXTS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105179);
            }
        }

        /// <summary>
        /// Opens the four MA codes, base + 92 to base + 95, which run from 2150105180 to
        /// 2150105183.
        /// </summary>
        public static HRESULT TPM_E_MA_TICKET_SIGNATURE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105180);
            }
        }

        public static HRESULT TPM_E_MA_DESTINATION
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105181);
            }
        }

        public static HRESULT TPM_E_MA_SOURCE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105182);
            }
        }

        public static HRESULT TPM_E_MA_AUTHORITY
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105183);
            }
        }

        /// <summary>
        /// The run jumps from TPM_E_MA_AUTHORITY at 2150105183 to 2150105185, so no property in
        /// this file returns 2150105184.
        /// </summary>
        public static HRESULT TPM_E_PERMANENTEK
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105185);
            }
        }

        /// <summary>
        /// TPM_E_BAD_SIGNATURE (base + 98) is unequal to TPM_E_INAPPROPRIATE_SIG (base + 39).
        /// </summary>
        public static HRESULT TPM_E_BAD_SIGNATURE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105186);
            }
        }

        /// <summary>
        /// Last code of the contiguous TPM_E run, base + 99 = 2150105187. The next property starts
        /// a separate block.
        /// </summary>
        public static HRESULT TPM_E_NOCONTEXTSPACE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150105187);
            }
        }

        /// <summary>
        /// Opens a second TPM_E block at 2150106112 = 2150105088 + 1024, which is 0x80280400 in
        /// hexadecimal. It has five consecutive codes, ending at TPM_E_EMBEDDED_COMMAND_UNSUPPORTED
        /// at 2150106116.
        /// </summary>
        public static HRESULT TPM_E_COMMAND_BLOCKED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150106112);
            }
        }

        public static HRESULT TPM_E_INVALID_HANDLE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150106113);
            }
        }

        /// <summary>
        /// TPM_E_DUPLICATE_VHANDLE (2150106114) and TBSIMP_E_DUPLICATE_VHANDLE (2150171142) share a
        /// suffix but are distinct values.
        /// </summary>
        public static HRESULT TPM_E_DUPLICATE_VHANDLE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150106114);
            }
        }

        public static HRESULT TPM_E_EMBEDDED_COMMAND_BLOCKED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150106115);
            }
        }

        public static HRESULT TPM_E_EMBEDDED_COMMAND_UNSUPPORTED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150106116);
            }
        }

        /// <summary>
        /// Opens a third TPM_E block at 2150107136 = 2150105088 + 2048 (0x80280800). Its four codes
        /// end at TPM_E_DEFEND_LOCK_RUNNING at 2150107139.
        /// </summary>
        public static HRESULT TPM_E_RETRY
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150107136);
            }
        }

        public static HRESULT TPM_E_NEEDS_SELFTEST
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150107137);
            }
        }

        /// <summary>
        /// TPM_E_NEEDS_SELFTEST (2150107137), TPM_E_DOING_SELFTEST (2150107138) and
        /// TPM_E_FAILEDSELFTEST (base + 28 = 2150105116) are three unequal codes.
        /// </summary>
        public static HRESULT TPM_E_DOING_SELFTEST
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150107138);
            }
        }

        public static HRESULT TPM_E_DEFEND_LOCK_RUNNING
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150107139);
            }
        }

        /// <summary>
        /// Opens the fourteen TBS_E codes, 2150121473 to 2150121486. The first is 2150105088 +
        /// 16385, which is 0x80284001, so unlike the TPM_E base its low part starts at 1.
        /// </summary>
        public static HRESULT TBS_E_INTERNAL_ERROR
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121473);
            }
        }

        public static HRESULT TBS_E_BAD_PARAMETER
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121474);
            }
        }

        public static HRESULT TBS_E_INVALID_OUTPUT_POINTER
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121475);
            }
        }

        public static HRESULT TBS_E_INVALID_CONTEXT
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121476);
            }
        }

        public static HRESULT TBS_E_INSUFFICIENT_BUFFER
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121477);
            }
        }

        public static HRESULT TBS_E_IOERROR
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121478);
            }
        }

        public static HRESULT TBS_E_INVALID_CONTEXT_PARAM
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121479);
            }
        }

        public static HRESULT TBS_E_SERVICE_NOT_RUNNING
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121480);
            }
        }

        /// <summary>
        /// TBS_E_TOO_MANY_TBS_CONTEXTS (2150121481) and TBSIMP_E_TOO_MANY_TBS_CONTEXTS (2150171159)
        /// have the same suffix but different values.
        /// </summary>
        public static HRESULT TBS_E_TOO_MANY_TBS_CONTEXTS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121481);
            }
        }

        public static HRESULT TBS_E_TOO_MANY_RESOURCES
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121482);
            }
        }

        public static HRESULT TBS_E_SERVICE_START_PENDING
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121483);
            }
        }

        /// <summary>
        /// TBS_E_PPI_NOT_SUPPORTED (2150121484), TBSIMP_E_PPI_NOT_SUPPORTED (2150171161) and
        /// TPM_E_PPI_NOT_SUPPORTED (2150171395) are three different codes, and a status matches at
        /// most one of them.
        /// </summary>
        public static HRESULT TBS_E_PPI_NOT_SUPPORTED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121484);
            }
        }

        /// <summary>
        /// TBS_E_COMMAND_CANCELED (2150121485) and TBSIMP_E_COMMAND_CANCELED (2150171147) are
        /// distinct values.
        /// </summary>
        public static HRESULT TBS_E_COMMAND_CANCELED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121485);
            }
        }

        /// <summary>
        /// Last TBS_E code, 2150121486. It is not equal to TPMAPI_E_MESSAGE_TOO_LARGE at
        /// 2150170893.
        /// </summary>
        public static HRESULT TBS_E_BUFFER_TOO_LARGE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150121486);
            }
        }

        /// <summary>
        /// Opens the twenty-five TPMAPI_E codes, 2150170880 (0x80290100) up to
        /// TPMAPI_E_INVALID_OWNER_AUTH at 2150170904, in steps of one with no gaps.
        /// </summary>
        public static HRESULT TPMAPI_E_INVALID_STATE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170880);
            }
        }

        public static HRESULT TPMAPI_E_NOT_ENOUGH_DATA
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170881);
            }
        }

        public static HRESULT TPMAPI_E_TOO_MUCH_DATA
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170882);
            }
        }

        /// <summary>
        /// TBS_E_INVALID_OUTPUT_POINTER (2150121475), TPMAPI_E_INVALID_OUTPUT_POINTER (2150170883)
        /// and TBSIMP_E_INVALID_OUTPUT_POINTER (2150171143) are three separate values.
        /// </summary>
        public static HRESULT TPMAPI_E_INVALID_OUTPUT_POINTER
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170883);
            }
        }

        public static HRESULT TPMAPI_E_INVALID_PARAMETER
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170884);
            }
        }

        /// <summary>
        /// TPMAPI_E_OUT_OF_MEMORY (offset 5) and TPMAPI_E_BUFFER_TOO_SMALL (offset 6) each have a
        /// TBSIMP_E counterpart at a different value: 2150171148 and 2150171136.
        /// </summary>
        public static HRESULT TPMAPI_E_OUT_OF_MEMORY
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170885);
            }
        }

        public static HRESULT TPMAPI_E_BUFFER_TOO_SMALL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170886);
            }
        }

        public static HRESULT TPMAPI_E_INTERNAL_ERROR
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170887);
            }
        }

        public static HRESULT TPMAPI_E_ACCESS_DENIED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170888);
            }
        }

        public static HRESULT TPMAPI_E_AUTHORIZATION_FAILED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170889);
            }
        }

        public static HRESULT TPMAPI_E_INVALID_CONTEXT_HANDLE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170890);
            }
        }

        /// <summary>
        /// TPMAPI_E_TBS_COMMUNICATION_ERROR is 2150170880 + 11. It does not equal any TBS_E code.
        /// </summary>
        public static HRESULT TPMAPI_E_TBS_COMMUNICATION_ERROR
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170891);
            }
        }

        public static HRESULT TPMAPI_E_TPM_COMMAND_ERROR
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170892);
            }
        }

        public static HRESULT TPMAPI_E_MESSAGE_TOO_LARGE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170893);
            }
        }

        public static HRESULT TPMAPI_E_INVALID_ENCODING
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170894);
            }
        }

        public static HRESULT TPMAPI_E_INVALID_KEY_SIZE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170895);
            }
        }

        public static HRESULT TPMAPI_E_ENCRYPTION_FAILED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170896);
            }
        }

        public static HRESULT TPMAPI_E_INVALID_KEY_PARAMS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170897);
            }
        }

        public static HRESULT TPMAPI_E_INVALID_MIGRATION_AUTHORIZATION_BLOB
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170898);
            }
        }

        /// <summary>
        /// TPMAPI_E_INVALID_PCR_INDEX (2150170899) is distinct from TPMAPI_E_INVALID_PCR_DATA
        /// (2150170903) and from TPM_E_INVALID_PCR_INFO (base + 16).
        /// </summary>
        public static HRESULT TPMAPI_E_INVALID_PCR_INDEX
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170899);
            }
        }

        public static HRESULT TPMAPI_E_INVALID_DELEGATE_BLOB
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170900);
            }
        }

        public static HRESULT TPMAPI_E_INVALID_CONTEXT_PARAMS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170901);
            }
        }

        public static HRESULT TPMAPI_E_INVALID_KEY_BLOB
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170902);
            }
        }

        public static HRESULT TPMAPI_E_INVALID_PCR_DATA
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170903);
            }
        }

        /// <summary>
        /// Last TPMAPI_E code, at offset 24. The TBSIMP_E block that follows starts 256 above the
        /// TPMAPI_E start, not directly after this value.
        /// </summary>
        public static HRESULT TPMAPI_E_INVALID_OWNER_AUTH
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150170904);
            }
        }

        /// <summary>
        /// Opens the twenty-seven TBSIMP_E codes. The first is 2150171136 = 2150170880 + 256
        /// (0x80290200), and the block runs consecutively to TBSIMP_E_TPM_INCOMPATIBLE at
        /// 2150171162.
        /// </summary>
        public static HRESULT TBSIMP_E_BUFFER_TOO_SMALL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171136);
            }
        }

        public static HRESULT TBSIMP_E_CLEANUP_FAILED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171137);
            }
        }

        public static HRESULT TBSIMP_E_INVALID_CONTEXT_HANDLE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171138);
            }
        }

        public static HRESULT TBSIMP_E_INVALID_CONTEXT_PARAM
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171139);
            }
        }

        /// <summary>
        /// TBSIMP_E_TPM_ERROR (2150171140) and TPMAPI_E_TPM_COMMAND_ERROR (2150170892) are unequal.
        /// </summary>
        public static HRESULT TBSIMP_E_TPM_ERROR
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171140);
            }
        }

        /// <summary>
        /// TBSIMP_E_HASH_BAD_KEY (offset 5) and TBSIMP_E_HASH_TABLE_FULL (offset 22) are not
        /// adjacent, though their names group together.
        /// </summary>
        public static HRESULT TBSIMP_E_HASH_BAD_KEY
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171141);
            }
        }

        public static HRESULT TBSIMP_E_DUPLICATE_VHANDLE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171142);
            }
        }

        public static HRESULT TBSIMP_E_INVALID_OUTPUT_POINTER
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171143);
            }
        }

        public static HRESULT TBSIMP_E_INVALID_PARAMETER
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171144);
            }
        }

        public static HRESULT TBSIMP_E_RPC_INIT_FAILED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171145);
            }
        }

        public static HRESULT TBSIMP_E_SCHEDULER_NOT_RUNNING
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171146);
            }
        }

        public static HRESULT TBSIMP_E_COMMAND_CANCELED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171147);
            }
        }

        public static HRESULT TBSIMP_E_OUT_OF_MEMORY
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171148);
            }
        }

        /// <summary>
        /// TBSIMP_E_LIST_NO_MORE_ITEMS (offset 13) and TBSIMP_E_LIST_NOT_FOUND (offset 14) are
        /// consecutive but distinct.
        /// </summary>
        public static HRESULT TBSIMP_E_LIST_NO_MORE_ITEMS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171149);
            }
        }

        public static HRESULT TBSIMP_E_LIST_NOT_FOUND
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171150);
            }
        }

        public static HRESULT TBSIMP_E_NOT_ENOUGH_SPACE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171151);
            }
        }

        public static HRESULT TBSIMP_E_NOT_ENOUGH_TPM_CONTEXTS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171152);
            }
        }

        public static HRESULT TBSIMP_E_COMMAND_FAILED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171153);
            }
        }

        public static HRESULT TBSIMP_E_UNKNOWN_ORDINAL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171154);
            }
        }

        public static HRESULT TBSIMP_E_RESOURCE_EXPIRED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171155);
            }
        }

        public static HRESULT TBSIMP_E_INVALID_RESOURCE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171156);
            }
        }

        public static HRESULT TBSIMP_E_NOTHING_TO_UNLOAD
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171157);
            }
        }

        public static HRESULT TBSIMP_E_HASH_TABLE_FULL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171158);
            }
        }

        public static HRESULT TBSIMP_E_TOO_MANY_TBS_CONTEXTS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171159);
            }
        }

        public static HRESULT TBSIMP_E_TOO_MANY_RESOURCES
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171160);
            }
        }

        public static HRESULT TBSIMP_E_PPI_NOT_SUPPORTED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171161);
            }
        }

        public static HRESULT TBSIMP_E_TPM_INCOMPATIBLE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171162);
            }
        }

        /// <summary>
        /// Opens four codes named TPM_E_PPI, 2150171392 to 2150171395. Despite the TPM_E prefix,
        /// they sit 256 above the TBSIMP_E start and far from the TPM_E base at 2150105088.
        /// </summary>
        public static HRESULT TPM_E_PPI_ACPI_FAILURE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171392);
            }
        }

        public static HRESULT TPM_E_PPI_USER_ABORT
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171393);
            }
        }

        public static HRESULT TPM_E_PPI_BIOS_FAILURE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171394);
            }
        }

        public static HRESULT TPM_E_PPI_NOT_SUPPORTED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150171395);
            }
        }

        /// <summary>
        /// The first five PLA_E values are spaced irregularly: 2150629378, 2150629445, 2150629488,
        /// 2150629546 and 2150629559. The gaps between them hold no properties in this file.
        /// </summary>
        public static HRESULT PLA_E_DCS_NOT_FOUND
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629378);
            }
        }

        public static HRESULT PLA_E_TOO_MANY_FOLDERS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629445);
            }
        }

        public static HRESULT PLA_E_NO_MIN_DISK
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629488);
            }
        }

        public static HRESULT PLA_E_DCS_IN_USE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629546);
            }
        }

        public static HRESULT PLA_E_DCS_ALREADY_EXISTS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629559);
            }
        }

        /// <summary>
        /// Starts the contiguous PLA_E block of seventeen codes, 2150629633 through
        /// PLA_E_TASKSCHED_CHANNEL_NOT_ENABLED at 2150629649.
        /// </summary>
        public static HRESULT PLA_E_PROPERTY_CONFLICT
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629633);
            }
        }

        public static HRESULT PLA_E_DCS_SINGLETON_REQUIRED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629634);
            }
        }

        public static HRESULT PLA_E_CREDENTIALS_REQUIRED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629635);
            }
        }

        public static HRESULT PLA_E_DCS_NOT_RUNNING
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629636);
            }
        }

        public static HRESULT PLA_E_CONFLICT_INCL_EXCL_API
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629637);
            }
        }

        public static HRESULT PLA_E_NETWORK_EXE_NOT_VALID
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629638);
            }
        }

        public static HRESULT PLA_E_EXE_ALREADY_CONFIGURED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629639);
            }
        }

        public static HRESULT PLA_E_EXE_PATH_NOT_VALID
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629640);
            }
        }

        public static HRESULT PLA_E_DC_ALREADY_EXISTS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629641);
            }
        }

        /// <summary>
        /// The three timeout codes, PLA_E_DCS_START_WAIT_TIMEOUT, PLA_E_DC_START_WAIT_TIMEOUT and
        /// PLA_E_REPORT_WAIT_TIMEOUT, are consecutive values (2150629642 to 2150629644), so a
        /// general timeout check must test all three.
        /// </summary>
        public static HRESULT PLA_E_DCS_START_WAIT_TIMEOUT
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629642);
            }
        }

        public static HRESULT PLA_E_DC_START_WAIT_TIMEOUT
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629643);
            }
        }

        public static HRESULT PLA_E_REPORT_WAIT_TIMEOUT
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629644);
            }
        }

        public static HRESULT PLA_E_NO_DUPLICATES
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629645);
            }
        }

        public static HRESULT PLA_E_EXE_FULL_PATH_REQUIRED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629646);
            }
        }

        public static HRESULT PLA_E_INVALID_SESSION_NAME
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629647);
            }
        }

        /// <summary>
        /// PLA_E_PLA_CHANNEL_NOT_ENABLED (2150629648) and PLA_E_TASKSCHED_CHANNEL_NOT_ENABLED
        /// (2150629649) close the PLA_E codes.
        /// </summary>
        public static HRESULT PLA_E_PLA_CHANNEL_NOT_ENABLED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629648);
            }
        }

        public static HRESULT PLA_E_TASKSCHED_CHANNEL_NOT_ENABLED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150629649);
            }
        }

        /// <summary>
        /// Opens the twenty-nine FVE_E codes. The base 2150694912 is 0x80310000, so its low 16 bits
        /// are zero, and the block runs one by one to FVE_E_CONV_WRITE at offset 28.
        /// </summary>
        public static HRESULT FVE_E_LOCKED_VOLUME
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694912);
            }
        }

        public static HRESULT FVE_E_NOT_ENCRYPTED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694913);
            }
        }

        public static HRESULT FVE_E_NO_TPM_BIOS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694914);
            }
        }

        /// <summary>
        /// FVE_E_NO_MBR_METRIC, FVE_E_NO_BOOTSECTOR_METRIC and FVE_E_NO_BOOTMGR_METRIC sit at
        /// offsets 3, 4 and 5 from the FVE_E base. They are separate values, so one check does not
        /// cover all three.
        /// </summary>
        public static HRESULT FVE_E_NO_MBR_METRIC
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694915);
            }
        }

        public static HRESULT FVE_E_NO_BOOTSECTOR_METRIC
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694916);
            }
        }

        public static HRESULT FVE_E_NO_BOOTMGR_METRIC
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694917);
            }
        }

        public static HRESULT FVE_E_WRONG_BOOTMGR
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694918);
            }
        }

        public static HRESULT FVE_E_SECURE_KEY_REQUIRED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694919);
            }
        }

        public static HRESULT FVE_E_NOT_ACTIVATED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694920);
            }
        }

        public static HRESULT FVE_E_ACTION_NOT_ALLOWED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694921);
            }
        }

        /// <summary>
        /// The AD codes from offset 10 to 15 are contiguous, but FVE_E_AD_INSUFFICIENT_BUFFER sits
        /// apart at offset 26.
        /// </summary>
        public static HRESULT FVE_E_AD_SCHEMA_NOT_INSTALLED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694922);
            }
        }

        public static HRESULT FVE_E_AD_INVALID_DATATYPE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694923);
            }
        }

        public static HRESULT FVE_E_AD_INVALID_DATASIZE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694924);
            }
        }

        public static HRESULT FVE_E_AD_NO_VALUES
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694925);
            }
        }

        public static HRESULT FVE_E_AD_ATTR_NOT_SET
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694926);
            }
        }

        public static HRESULT FVE_E_AD_GUID_NOT_FOUND
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694927);
            }
        }

        public static HRESULT FVE_E_BAD_INFORMATION
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694928);
            }
        }

        public static HRESULT FVE_E_TOO_SMALL
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694929);
            }
        }

        public static HRESULT FVE_E_SYSTEM_VOLUME
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694930);
            }
        }

        /// <summary>
        /// FVE_E_FAILED_WRONG_FS (offset 19) and FVE_E_FAILED_BAD_FS (offset 20) are adjacent,
        /// unequal codes.
        /// </summary>
        public static HRESULT FVE_E_FAILED_WRONG_FS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694931);
            }
        }

        public static HRESULT FVE_E_FAILED_BAD_FS
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694932);
            }
        }

        /// <summary>
        /// FVE_E_NOT_SUPPORTED (2150694933) is unrelated in value to the other codes ending in
        /// NOT_SUPPORTED, such as DWM_E_REMOTING_NOT_SUPPORTED (2149986306).
        /// </summary>
        public static HRESULT FVE_E_NOT_SUPPORTED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694933);
            }
        }

        public static HRESULT FVE_E_BAD_DATA
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694934);
            }
        }

        public static HRESULT FVE_E_VOLUME_NOT_BOUND
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694935);
            }
        }

        public static HRESULT FVE_E_TPM_NOT_OWNED
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694936);
            }
        }

        public static HRESULT FVE_E_NOT_DATA_VOLUME
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694937);
            }
        }

        /// <summary>
        /// FVE_E_AD_INSUFFICIENT_BUFFER (2150694938) and TBS_E_INSUFFICIENT_BUFFER (2150121477) are
        /// different values despite the shared wording.
        /// </summary>
        public static HRESULT FVE_E_AD_INSUFFICIENT_BUFFER
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694938);
            }
        }

        public static HRESULT FVE_E_CONV_READ
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694939);
            }
        }

        /// <summary>
        /// Largest value in the file, 2150694940 = 2150694912 + 28. Any code with a higher value
        /// goes after this property to keep the ascending order.
        /// </summary>
        public static HRESULT FVE_E_CONV_WRITE
        {
            get
            {
                return ( HRESULT ) (( uint ) 2150694940);
            }
        }
        #endregion
    }
}
