/*
 * Names a set of failure codes as read-only static properties of HRESULT. Each getter casts a
 * fixed 32-bit hexadecimal literal to HRESULT every time it is read. Properties whose names share
 * a prefix also share the upper 16 bits of their value. The values rise strictly from the first
 * property to the last, so no two values here are equal. Nothing is stored in a field and no call
 * order matters. Because HRESULT declares IEquatable<HRESULT> and IComparable, a result obtained
 * elsewhere can be checked against these properties with Equals(HRESULT) or CompareTo(object).
 */
using System;

namespace System.Native.DirectShow
{
    public partial class HRESULT : IComparable, IEquatable<HRESULT>
    {
        /// <summary>
        /// The FVE_E_ properties run from 0x8031001D to 0x80310032 and all share the upper half
        /// 0x8031. Under the standard HRESULT layout, bit 31 set marks a failure, bits 16 to 26
        /// hold the facility and the low 16 bits hold the code. Here the facility field is 0x031
        /// and the code is 0x001D, which is 29 in decimal.
        /// </summary>
        public static HRESULT FVE_E_KEY_REQUIRED
        {
            // The get accessor has no setter, so callers cannot reassign the property. It is a
            // property and not a const, so it cannot serve as a constant case label in a switch or
            // as a default parameter value. Callers compare against it with Equals or an if chain
            // instead.
            get
            {
                // The literal is larger than int.MaxValue, so C# types it as uint. The cast
                // therefore goes through a user-defined explicit conversion to HRESULT that
                // accepts a uint. That conversion runs again on every read, because nothing here
                // keeps the result.
                return (HRESULT)0x8031001D;
            }
        }
        public static HRESULT FVE_E_CLUSTERING_NOT_SUPPORTED
        {
            get
            {
                return (HRESULT)0x8031001E;
            }
        }

        /// <summary>
        /// Within the FVE_ run the low half rises by one per property wherever no code is skipped;
        /// 0x001F follows 0x001E here. Because the whole listing stays in ascending value order, a
        /// repeated value would show up out of place by position.
        /// </summary>
        public static HRESULT FVE_E_VOLUME_BOUND_ALREADY
        {
            get
            {
                return (HRESULT)0x8031001F;
            }
        }

        public static HRESULT FVE_E_OS_NOT_PROTECTED
        {
            get
            {
                return (HRESULT)0x80310020;
            }
        }

        public static HRESULT FVE_E_PROTECTION_DISABLED
        {
            get
            {
                return (HRESULT)0x80310021;
            }
        }

        /// <summary>
        /// FVE_E_RECOVERY_KEY_REQUIRED (0x0022) is a separate code from FVE_E_KEY_REQUIRED
        /// (0x001D). A check written against one of them does not match the other, even though the
        /// names overlap.
        /// </summary>
        public static HRESULT FVE_E_RECOVERY_KEY_REQUIRED
        {
            get
            {
                // Read as a signed int, the same 32 bits give -2144272350, because 0x80310022 is
                // 2150694946 and 2150694946 minus 4294967296 is -2144272350. Applying
                // unchecked((uint)value) to that int gives back 0x80310022, the uint this literal
                // holds.
                return (HRESULT)0x80310022;
            }
        }

        public static HRESULT FVE_E_FOREIGN_VOLUME
        {
            get
            {
                return (HRESULT)0x80310023;
            }
        }

        public static HRESULT FVE_E_OVERLAPPED_UPDATE
        {
            get
            {
                return (HRESULT)0x80310024;
            }
        }

        public static HRESULT FVE_E_TPM_SRK_AUTH_NOT_ZERO
        {
            get
            {
                return (HRESULT)0x80310025;
            }
        }

        public static HRESULT FVE_E_FAILED_SECTOR_SIZE
        {
            get
            {
                return (HRESULT)0x80310026;
            }
        }

        public static HRESULT FVE_E_FAILED_AUTHENTICATION
        {
            get
            {
                return (HRESULT)0x80310027;
            }
        }

        public static HRESULT FVE_E_NOT_OS_VOLUME
        {
            get
            {
                return (HRESULT)0x80310028;
            }
        }

        public static HRESULT FVE_E_AUTOUNLOCK_ENABLED
        {
            get
            {
                return (HRESULT)0x80310029;
            }
        }

        public static HRESULT FVE_E_WRONG_BOOTSECTOR
        {
            get
            {
                return (HRESULT)0x8031002A;
            }
        }

        public static HRESULT FVE_E_WRONG_SYSTEM_FS
        {
            get
            {
                return (HRESULT)0x8031002B;
            }
        }

        public static HRESULT FVE_E_POLICY_PASSWORD_REQUIRED
        {
            get
            {
                return (HRESULT)0x8031002C;
            }
        }

        public static HRESULT FVE_E_CANNOT_SET_FVEK_ENCRYPTED
        {
            get
            {
                return (HRESULT)0x8031002D;
            }
        }

        public static HRESULT FVE_E_CANNOT_ENCRYPT_NO_KEY
        {
            get
            {
                return (HRESULT)0x8031002E;
            }
        }

        /// <summary>
        /// The FVE_ run skips 0x8031002F. The low half goes from 0x002E in
        /// FVE_E_CANNOT_ENCRYPT_NO_KEY straight to 0x0030 here.
        /// </summary>
        public static HRESULT FVE_E_BOOTABLE_CDDVD
        {
            get
            {
                return (HRESULT)0x80310030;
            }
        }

        public static HRESULT FVE_E_PROTECTOR_EXISTS
        {
            get
            {
                return (HRESULT)0x80310031;
            }
        }

        /// <summary>
        /// At 0x80310032, FVE_E_RELATIVE_PATH is the highest FVE_ value. The next property moves up
        /// to the upper half 0x8032.
        /// </summary>
        public static HRESULT FVE_E_RELATIVE_PATH
        {
            get
            {
                return (HRESULT)0x80310032;
            }
        }

        /// <summary>
        /// The FWP_E_ properties fill 0x80320001 through 0x80320039 without a gap, 57 values in
        /// all. Their facility field is 0x032, and their codes start at 1, not 0.
        /// </summary>
        public static HRESULT FWP_E_CALLOUT_NOT_FOUND
        {
            get
            {
                return (HRESULT)0x80320001;
            }
        }

        public static HRESULT FWP_E_CONDITION_NOT_FOUND
        {
            get
            {
                return (HRESULT)0x80320002;
            }
        }

        public static HRESULT FWP_E_FILTER_NOT_FOUND
        {
            get
            {
                return (HRESULT)0x80320003;
            }
        }

        public static HRESULT FWP_E_LAYER_NOT_FOUND
        {
            get
            {
                return (HRESULT)0x80320004;
            }
        }

        public static HRESULT FWP_E_PROVIDER_NOT_FOUND
        {
            get
            {
                return (HRESULT)0x80320005;
            }
        }

        public static HRESULT FWP_E_PROVIDER_CONTEXT_NOT_FOUND
        {
            get
            {
                return (HRESULT)0x80320006;
            }
        }

        public static HRESULT FWP_E_SUBLAYER_NOT_FOUND
        {
            get
            {
                return (HRESULT)0x80320007;
            }
        }

        /// <summary>
        /// FWP_E_NOT_FOUND has its own code, 0x0008, apart from the seven specific not-found codes
        /// 0x0001 to 0x0007 above it. A test for this value does not match any of those seven, and
        /// none of them matches this one.
        /// </summary>
        public static HRESULT FWP_E_NOT_FOUND
        {
            get
            {
                return (HRESULT)0x80320008;
            }
        }

        public static HRESULT FWP_E_ALREADY_EXISTS
        {
            get
            {
                return (HRESULT)0x80320009;
            }
        }

        public static HRESULT FWP_E_IN_USE
        {
            get
            {
                return (HRESULT)0x8032000A;
            }
        }

        public static HRESULT FWP_E_DYNAMIC_SESSION_IN_PROGRESS
        {
            get
            {
                return (HRESULT)0x8032000B;
            }
        }

        public static HRESULT FWP_E_WRONG_SESSION
        {
            get
            {
                return (HRESULT)0x8032000C;
            }
        }

        public static HRESULT FWP_E_NO_TXN_IN_PROGRESS
        {
            get
            {
                return (HRESULT)0x8032000D;
            }
        }

        public static HRESULT FWP_E_TXN_IN_PROGRESS
        {
            get
            {
                return (HRESULT)0x8032000E;
            }
        }

        /// <summary>
        /// FWP_E_TXN_ABORTED (0x000F) and FWP_E_SESSION_ABORTED (0x0010) are adjacent but distinct.
        /// Code that treats both as an abort has to test each one.
        /// </summary>
        public static HRESULT FWP_E_TXN_ABORTED
        {
            get
            {
                return (HRESULT)0x8032000F;
            }
        }
        public static HRESULT FWP_E_SESSION_ABORTED
        {
            get
            {
                return (HRESULT)0x80320010;
            }
        }
        public static HRESULT FWP_E_INCOMPATIBLE_TXN
        {
            get
            {
                return (HRESULT)0x80320011;
            }
        }

        /// <summary>
        /// FWP_E_TIMEOUT is 0x80320012, while NS_E_TIMEOUT further down is 0xC00D0013. They differ
        /// in both halves, so a caller that handles timeouts from both groups must test both
        /// properties.
        /// </summary>
        public static HRESULT FWP_E_TIMEOUT
        {
            get
            {
                return (HRESULT)0x80320012;
            }
        }

        public static HRESULT FWP_E_NET_EVENTS_DISABLED
        {
            get
            {
                return (HRESULT)0x80320013;
            }
        }

        public static HRESULT FWP_E_INCOMPATIBLE_LAYER
        {
            get
            {
                return (HRESULT)0x80320014;
            }
        }

        public static HRESULT FWP_E_KM_CLIENTS_ONLY
        {
            get
            {
                return (HRESULT)0x80320015;
            }
        }

        public static HRESULT FWP_E_LIFETIME_MISMATCH
        {
            get
            {
                return (HRESULT)0x80320016;
            }
        }

        public static HRESULT FWP_E_BUILTIN_OBJECT
        {
            get
            {
                return (HRESULT)0x80320017;
            }
        }

        public static HRESULT FWP_E_TOO_MANY_BOOTTIME_FILTERS
        {
            get
            {
                return (HRESULT)0x80320018;
            }
        }

        public static HRESULT FWP_E_NOTIFICATION_DROPPED
        {
            get
            {
                return (HRESULT)0x80320019;
            }
        }

        public static HRESULT FWP_E_TRAFFIC_MISMATCH
        {
            get
            {
                return (HRESULT)0x8032001A;
            }
        }

        public static HRESULT FWP_E_INCOMPATIBLE_SA_STATE
        {
            get
            {
                return (HRESULT)0x8032001B;
            }
        }

        public static HRESULT FWP_E_NULL_POINTER
        {
            get
            {
                return (HRESULT)0x8032001C;
            }
        }

        public static HRESULT FWP_E_INVALID_ENUMERATOR
        {
            get
            {
                return (HRESULT)0x8032001D;
            }
        }

        public static HRESULT FWP_E_INVALID_FLAGS
        {
            get
            {
                return (HRESULT)0x8032001E;
            }
        }

        public static HRESULT FWP_E_INVALID_NET_MASK
        {
            get
            {
                return (HRESULT)0x8032001F;
            }
        }

        public static HRESULT FWP_E_INVALID_RANGE
        {
            get
            {
                return (HRESULT)0x80320020;
            }
        }

        public static HRESULT FWP_E_INVALID_INTERVAL
        {
            get
            {
                return (HRESULT)0x80320021;
            }
        }

        public static HRESULT FWP_E_ZERO_LENGTH_ARRAY
        {
            get
            {
                return (HRESULT)0x80320022;
            }
        }

        public static HRESULT FWP_E_NULL_DISPLAY_NAME
        {
            get
            {
                return (HRESULT)0x80320023;
            }
        }

        public static HRESULT FWP_E_INVALID_ACTION_TYPE
        {
            get
            {
                return (HRESULT)0x80320024;
            }
        }

        public static HRESULT FWP_E_INVALID_WEIGHT
        {
            get
            {
                return (HRESULT)0x80320025;
            }
        }

        /// <summary>
        /// FWP_E_MATCH_TYPE_MISMATCH (0x0026) and FWP_E_TYPE_MISMATCH (0x0027) are separate codes.
        /// One name containing the other says nothing about their values.
        /// </summary>
        public static HRESULT FWP_E_MATCH_TYPE_MISMATCH
        {
            get
            {
                return (HRESULT)0x80320026;
            }
        }

        public static HRESULT FWP_E_TYPE_MISMATCH
        {
            get
            {
                return (HRESULT)0x80320027;
            }
        }

        public static HRESULT FWP_E_OUT_OF_BOUNDS
        {
            get
            {
                return (HRESULT)0x80320028;
            }
        }

        /// <summary>
        /// Whatever its name suggests, FWP_E_RESERVED is an ordinary member of the unbroken FWP_
        /// run, with code 0x0029, and its getter works like every other one.
        /// </summary>
        public static HRESULT FWP_E_RESERVED
        {
            get
            {
                return (HRESULT)0x80320029;
            }
        }

        public static HRESULT FWP_E_DUPLICATE_CONDITION
        {
            get
            {
                return (HRESULT)0x8032002A;
            }
        }

        public static HRESULT FWP_E_DUPLICATE_KEYMOD
        {
            get
            {
                return (HRESULT)0x8032002B;
            }
        }

        public static HRESULT FWP_E_ACTION_INCOMPATIBLE_WITH_LAYER
        {
            get
            {
                return (HRESULT)0x8032002C;
            }
        }

        public static HRESULT FWP_E_ACTION_INCOMPATIBLE_WITH_SUBLAYER
        {
            get
            {
                return (HRESULT)0x8032002D;
            }
        }

        public static HRESULT FWP_E_CONTEXT_INCOMPATIBLE_WITH_LAYER
        {
            get
            {
                return (HRESULT)0x8032002E;
            }
        }

        public static HRESULT FWP_E_CONTEXT_INCOMPATIBLE_WITH_CALLOUT
        {
            get
            {
                return (HRESULT)0x8032002F;
            }
        }

        public static HRESULT FWP_E_INCOMPATIBLE_AUTH_METHOD
        {
            get
            {
                return (HRESULT)0x80320030;
            }
        }

        public static HRESULT FWP_E_INCOMPATIBLE_DH_GROUP
        {
            get
            {
                return (HRESULT)0x80320031;
            }
        }

        public static HRESULT FWP_E_EM_NOT_SUPPORTED
        {
            get
            {
                return (HRESULT)0x80320032;
            }
        }

        public static HRESULT FWP_E_NEVER_MATCH
        {
            get
            {
                return (HRESULT)0x80320033;
            }
        }

        public static HRESULT FWP_E_PROVIDER_CONTEXT_MISMATCH
        {
            get
            {
                return (HRESULT)0x80320034;
            }
        }

        public static HRESULT FWP_E_INVALID_PARAMETER
        {
            get
            {
                return (HRESULT)0x80320035;
            }
        }

        public static HRESULT FWP_E_TOO_MANY_SUBLAYERS
        {
            get
            {
                return (HRESULT)0x80320036;
            }
        }

        public static HRESULT FWP_E_CALLOUT_NOTIFICATION_FAILED
        {
            get
            {
                return (HRESULT)0x80320037;
            }
        }

        public static HRESULT FWP_E_INCOMPATIBLE_AUTH_CONFIG
        {
            get
            {
                return (HRESULT)0x80320038;
            }
        }

        /// <summary>
        /// 0x80320039 is the highest FWP_ value. The next group jumps to the upper half 0x8034, and
        /// no property in this listing uses 0x8033.
        /// </summary>
        public static HRESULT FWP_E_INCOMPATIBLE_CIPHER_CONFIG
        {
            get
            {
                return (HRESULT)0x80320039;
            }
        }

        /// <summary>
        /// The ERROR_NDIS_ values share the upper half 0x8034. Unlike the FWP_ run, their low half
        /// is sparse. It starts at 0x0002 and has no property at 0x0003, 0x000E, 0x0012, 0x0013,
        /// 0x0020, 0x0021, or 0x0023 through 0x0029.
        /// </summary>
        public static HRESULT ERROR_NDIS_INTERFACE_CLOSING
        {
            get
            {
                return (HRESULT)0x80340002;
            }
        }

        public static HRESULT ERROR_NDIS_BAD_VERSION
        {
            get
            {
                return (HRESULT)0x80340004;
            }
        }

        public static HRESULT ERROR_NDIS_BAD_CHARACTERISTICS
        {
            get
            {
                return (HRESULT)0x80340005;
            }
        }

        public static HRESULT ERROR_NDIS_ADAPTER_NOT_FOUND
        {
            get
            {
                return (HRESULT)0x80340006;
            }
        }

        public static HRESULT ERROR_NDIS_OPEN_FAILED
        {
            get
            {
                return (HRESULT)0x80340007;
            }
        }

        public static HRESULT ERROR_NDIS_DEVICE_FAILED
        {
            get
            {
                return (HRESULT)0x80340008;
            }
        }

        public static HRESULT ERROR_NDIS_MULTICAST_FULL
        {
            get
            {
                return (HRESULT)0x80340009;
            }
        }

        public static HRESULT ERROR_NDIS_MULTICAST_EXISTS
        {
            get
            {
                return (HRESULT)0x8034000A;
            }
        }

        public static HRESULT ERROR_NDIS_MULTICAST_NOT_FOUND
        {
            get
            {
                return (HRESULT)0x8034000B;
            }
        }

        public static HRESULT ERROR_NDIS_REQUEST_ABORTED
        {
            get
            {
                return (HRESULT)0x8034000C;
            }
        }

        public static HRESULT ERROR_NDIS_RESET_IN_PROGRESS
        {
            get
            {
                return (HRESULT)0x8034000D;
            }
        }

        public static HRESULT ERROR_NDIS_INVALID_PACKET
        {
            get
            {
                return (HRESULT)0x8034000F;
            }
        }

        public static HRESULT ERROR_NDIS_INVALID_DEVICE_REQUEST
        {
            get
            {
                return (HRESULT)0x80340010;
            }
        }

        public static HRESULT ERROR_NDIS_ADAPTER_NOT_READY
        {
            get
            {
                return (HRESULT)0x80340011;
            }
        }

        /// <summary>
        /// The ERROR_ prefix follows a different naming style from FVE_E_ and FWP_E_, but the value
        /// still has the 0x8 top nibble like those groups. The prefix alone does not tell which
        /// numeric range a code falls in.
        /// </summary>
        public static HRESULT ERROR_NDIS_INVALID_LENGTH
        {
            get
            {
                return (HRESULT)0x80340014;
            }
        }

        public static HRESULT ERROR_NDIS_INVALID_DATA
        {
            get
            {
                return (HRESULT)0x80340015;
            }
        }

        public static HRESULT ERROR_NDIS_BUFFER_TOO_SHORT
        {
            get
            {
                return (HRESULT)0x80340016;
            }
        }

        public static HRESULT ERROR_NDIS_INVALID_OID
        {
            get
            {
                return (HRESULT)0x80340017;
            }
        }

        public static HRESULT ERROR_NDIS_ADAPTER_REMOVED
        {
            get
            {
                return (HRESULT)0x80340018;
            }
        }

        public static HRESULT ERROR_NDIS_UNSUPPORTED_MEDIA
        {
            get
            {
                return (HRESULT)0x80340019;
            }
        }

        public static HRESULT ERROR_NDIS_GROUP_ADDRESS_IN_USE
        {
            get
            {
                return (HRESULT)0x8034001A;
            }
        }

        /// <summary>
        /// ERROR_NDIS_FILE_NOT_FOUND (0x8034001B) is not the same value as NS_E_FILE_NOT_FOUND
        /// (0xC00D001A). A file-not-found check has to name the group it expects.
        /// </summary>
        public static HRESULT ERROR_NDIS_FILE_NOT_FOUND
        {
            get
            {
                return (HRESULT)0x8034001B;
            }
        }

        public static HRESULT ERROR_NDIS_ERROR_READING_FILE
        {
            get
            {
                return (HRESULT)0x8034001C;
            }
        }

        public static HRESULT ERROR_NDIS_ALREADY_MAPPED
        {
            get
            {
                return (HRESULT)0x8034001D;
            }
        }

        public static HRESULT ERROR_NDIS_RESOURCE_CONFLICT
        {
            get
            {
                return (HRESULT)0x8034001E;
            }
        }

        public static HRESULT ERROR_NDIS_MEDIA_DISCONNECTED
        {
            get
            {
                return (HRESULT)0x8034001F;
            }
        }

        public static HRESULT ERROR_NDIS_INVALID_ADDRESS
        {
            get
            {
                return (HRESULT)0x80340022;
            }
        }

        public static HRESULT ERROR_NDIS_PAUSED
        {
            get
            {
                return (HRESULT)0x8034002A;
            }
        }

        public static HRESULT ERROR_NDIS_INTERFACE_NOT_FOUND
        {
            get
            {
                return (HRESULT)0x8034002B;
            }
        }

        public static HRESULT ERROR_NDIS_UNSUPPORTED_REVISION
        {
            get
            {
                return (HRESULT)0x8034002C;
            }
        }

        public static HRESULT ERROR_NDIS_INVALID_PORT
        {
            get
            {
                return (HRESULT)0x8034002D;
            }
        }

        public static HRESULT ERROR_NDIS_INVALID_PORT_STATE
        {
            get
            {
                return (HRESULT)0x8034002E;
            }
        }

        /// <summary>
        /// The low half jumps from 0x002E in ERROR_NDIS_INVALID_PORT_STATE to 0x00BB here, that is,
        /// from 46 to 187. This is the widest step among the plain NDIS codes.
        /// </summary>
        public static HRESULT ERROR_NDIS_NOT_SUPPORTED
        {
            get
            {
                return (HRESULT)0x803400BB;
            }
        }

        /// <summary>
        /// The three ERROR_NDIS_DOT11_ codes keep the 0x8034 upper half but move the low half to
        /// 0x2000 (8192) through 0x2002. This sets them well above the plain NDIS codes, which end
        /// at 0x00BB.
        /// </summary>
        public static HRESULT ERROR_NDIS_DOT11_AUTO_CONFIG_ENABLED
        {
            get
            {
                return (HRESULT)0x80342000;
            }
        }

        public static HRESULT ERROR_NDIS_DOT11_MEDIA_IN_USE
        {
            get
            {
                return (HRESULT)0x80342001;
            }
        }

        public static HRESULT ERROR_NDIS_DOT11_POWER_STATE_INVALID
        {
            get
            {
                return (HRESULT)0x80342002;
            }
        }

        /// <summary>
        /// The TRK_ values share an upper half that no other group in this listing uses. The run
        /// holds only three codes, and it has no property between 0x8DEAD01C and 0x8DEAD01E.
        /// </summary>
        public static HRESULT TRK_E_NOT_FOUND
        {
            get
            {
                return (HRESULT)0x8DEAD01B;
            }
        }

        public static HRESULT TRK_E_VOLUME_QUOTA_EXCEEDED
        {
            get
            {
                return (HRESULT)0x8DEAD01C;
            }
        }

        /// <summary>
        /// TRK_SERVER_TOO_BUSY drops the _E_ that its two neighbours carry. It is still a failure
        /// value with bit 31 set, like every other property here.
        /// </summary>
        public static HRESULT TRK_SERVER_TOO_BUSY
        {
            get
            {
                return (HRESULT)0x8DEAD01E;
            }
        }

        /// <summary>
        /// From here on, the literals start with 0xC instead of 0x8. Both have bit 31 set, so both
        /// count as failures. These three ERROR_ codes have facility field 0x009 and codes 1 to 3.
        /// </summary>
        public static HRESULT ERROR_AUDITING_DISABLED
        {
            get
            {
                return (HRESULT)0xC0090001;
            }
        }

        public static HRESULT ERROR_ALL_SIDS_FILTERED
        {
            get
            {
                return (HRESULT)0xC0090002;
            }
        }

        public static HRESULT ERROR_BIZRULES_NOT_ENABLED
        {
            get
            {
                return (HRESULT)0xC0090003;
            }
        }

        /// <summary>
        /// The NS_E_ values share the upper half 0xC00D, with facility field 0x00D, and they start
        /// at code 5. Their literals mix lower- and upper-case hex digits, which C# treats alike,
        /// so 0xc00d0005 and 0xC00D0005 are the same uint.
        /// </summary>
        public static HRESULT NS_E_NOCONNECTION
        {
            get
            {
                return (HRESULT)0xc00d0005;
            }
        }

        public static HRESULT NS_E_CANNOTCONNECT
        {
            get
            {
                return (HRESULT)0xc00d0006;
            }
        }

        public static HRESULT NS_E_CANNOTDESTROYTITLE
        {
            get
            {
                return (HRESULT)0xc00d0007;
            }
        }

        public static HRESULT NS_E_CANNOTRENAMETITLE
        {
            get
            {
                return (HRESULT)0xc00d0008;
            }
        }

        public static HRESULT NS_E_CANNOTOFFLINEDISK
        {
            get
            {
                return (HRESULT)0xc00d0009;
            }
        }

        public static HRESULT NS_E_CANNOTONLINEDISK
        {
            get
            {
                return (HRESULT)0xc00d000a;
            }
        }

        public static HRESULT NS_E_NOREGISTEREDWALKER
        {
            get
            {
                return (HRESULT)0xc00d000b;
            }
        }

        public static HRESULT NS_E_NOFUNNEL
        {
            get
            {
                return (HRESULT)0xc00d000c;
            }
        }

        public static HRESULT NS_E_NO_LOCALPLAY
        {
            get
            {
                return (HRESULT)0xc00d000d;
            }
        }

        /// <summary>
        /// NS_E_NETWORK_BUSY (0x000E) and NS_E_BUSY (0x0025) are different codes. A busy-handling
        /// branch that tests only one of them will miss the other.
        /// </summary>
        public static HRESULT NS_E_NETWORK_BUSY
        {
            get
            {
                return (HRESULT)0xc00d000e;
            }
        }

        public static HRESULT NS_E_TOO_MANY_SESS
        {
            get
            {
                return (HRESULT)0xc00d000f;
            }
        }

        public static HRESULT NS_E_ALREADY_CONNECTED
        {
            get
            {
                return (HRESULT)0xc00d0010;
            }
        }

        /// <summary>
        /// NS_E_INVALID_INDEX is 0xC00D0011, while NS_E_INVALID_INDEX2 is 0xC00D00D9. The two names
        /// do not match each other when compared.
        /// </summary>
        public static HRESULT NS_E_INVALID_INDEX
        {
            get
            {
                return (HRESULT)0xc00d0011;
            }
        }

        public static HRESULT NS_E_PROTOCOL_MISMATCH
        {
            get
            {
                return (HRESULT)0xc00d0012;
            }
        }

        public static HRESULT NS_E_TIMEOUT
        {
            get
            {
                return (HRESULT)0xc00d0013;
            }
        }

        public static HRESULT NS_E_NET_WRITE
        {
            get
            {
                return (HRESULT)0xc00d0014;
            }
        }

        public static HRESULT NS_E_NET_READ
        {
            get
            {
                return (HRESULT)0xc00d0015;
            }
        }

        public static HRESULT NS_E_DISK_WRITE
        {
            get
            {
                return (HRESULT)0xc00d0016;
            }
        }

        public static HRESULT NS_E_DISK_READ
        {
            get
            {
                return (HRESULT)0xc00d0017;
            }
        }

        public static HRESULT NS_E_FILE_WRITE
        {
            get
            {
                return (HRESULT)0xc00d0018;
            }
        }

        public static HRESULT NS_E_FILE_READ
        {
            get
            {
                return (HRESULT)0xc00d0019;
            }
        }

        public static HRESULT NS_E_FILE_NOT_FOUND
        {
            get
            {
                return (HRESULT)0xc00d001a;
            }
        }

        public static HRESULT NS_E_FILE_EXISTS
        {
            get
            {
                return (HRESULT)0xc00d001b;
            }
        }

        public static HRESULT NS_E_INVALID_NAME
        {
            get
            {
                return (HRESULT)0xc00d001c;
            }
        }

        public static HRESULT NS_E_FILE_OPEN_FAILED
        {
            get
            {
                return (HRESULT)0xc00d001d;
            }
        }

        public static HRESULT NS_E_FILE_ALLOCATION_FAILED
        {
            get
            {
                return (HRESULT)0xc00d001e;
            }
        }

        public static HRESULT NS_E_FILE_INIT_FAILED
        {
            get
            {
                return (HRESULT)0xc00d001f;
            }
        }

        public static HRESULT NS_E_FILE_PLAY_FAILED
        {
            get
            {
                return (HRESULT)0xc00d0020;
            }
        }

        public static HRESULT NS_E_SET_DISK_UID_FAILED
        {
            get
            {
                return (HRESULT)0xc00d0021;
            }
        }

        public static HRESULT NS_E_INDUCED
        {
            get
            {
                return (HRESULT)0xc00d0022;
            }
        }

        public static HRESULT NS_E_CCLINK_DOWN
        {
            get
            {
                return (HRESULT)0xc00d0023;
            }
        }

        public static HRESULT NS_E_INTERNAL
        {
            get
            {
                return (HRESULT)0xc00d0024;
            }
        }

        public static HRESULT NS_E_BUSY
        {
            get
            {
                return (HRESULT)0xc00d0025;
            }
        }

        public static HRESULT NS_E_UNRECOGNIZED_STREAM_TYPE
        {
            get
            {
                return (HRESULT)0xc00d0026;
            }
        }

        public static HRESULT NS_E_NETWORK_SERVICE_FAILURE
        {
            get
            {
                return (HRESULT)0xc00d0027;
            }
        }

        public static HRESULT NS_E_NETWORK_RESOURCE_FAILURE
        {
            get
            {
                return (HRESULT)0xc00d0028;
            }
        }

        public static HRESULT NS_E_CONNECTION_FAILURE
        {
            get
            {
                return (HRESULT)0xc00d0029;
            }
        }

        public static HRESULT NS_E_SHUTDOWN
        {
            get
            {
                return (HRESULT)0xc00d002a;
            }
        }

        public static HRESULT NS_E_INVALID_REQUEST
        {
            get
            {
                return (HRESULT)0xc00d002b;
            }
        }

        public static HRESULT NS_E_INSUFFICIENT_BANDWIDTH
        {
            get
            {
                return (HRESULT)0xc00d002c;
            }
        }

        public static HRESULT NS_E_NOT_REBUILDING
        {
            get
            {
                return (HRESULT)0xc00d002d;
            }
        }

        public static HRESULT NS_E_LATE_OPERATION
        {
            get
            {
                return (HRESULT)0xc00d002e;
            }
        }

        /// <summary>
        /// NS_E_INVALID_DATA (0xC00D002F) and ERROR_NDIS_INVALID_DATA (0x80340015) share a name
        /// ending but nothing in their values.
        /// </summary>
        public static HRESULT NS_E_INVALID_DATA
        {
            get
            {
                return (HRESULT)0xc00d002f;
            }
        }

        public static HRESULT NS_E_FILE_BANDWIDTH_LIMIT
        {
            get
            {
                return (HRESULT)0xc00d0030;
            }
        }

        public static HRESULT NS_E_OPEN_FILE_LIMIT
        {
            get
            {
                return (HRESULT)0xc00d0031;
            }
        }

        public static HRESULT NS_E_BAD_CONTROL_DATA
        {
            get
            {
                return (HRESULT)0xc00d0032;
            }
        }

        public static HRESULT NS_E_NO_STREAM
        {
            get
            {
                return (HRESULT)0xc00d0033;
            }
        }

        /// <summary>
        /// NS_E_STREAM_END has bit 31 set like every value here. A standard FAILED test, which
        /// checks only that bit, therefore treats end of stream as a failure, so a caller that
        /// expects it must check for this code before its general failure path.
        /// </summary>
        public static HRESULT NS_E_STREAM_END
        {
            get
            {
                return (HRESULT)0xc00d0034;
            }
        }

        public static HRESULT NS_E_SERVER_NOT_FOUND
        {
            get
            {
                return (HRESULT)0xc00d0035;
            }
        }

        public static HRESULT NS_E_DUPLICATE_NAME
        {
            get
            {
                return (HRESULT)0xc00d0036;
            }
        }

        public static HRESULT NS_E_DUPLICATE_ADDRESS
        {
            get
            {
                return (HRESULT)0xc00d0037;
            }
        }

        public static HRESULT NS_E_BAD_MULTICAST_ADDRESS
        {
            get
            {
                return (HRESULT)0xc00d0038;
            }
        }

        public static HRESULT NS_E_BAD_ADAPTER_ADDRESS
        {
            get
            {
                return (HRESULT)0xc00d0039;
            }
        }

        public static HRESULT NS_E_BAD_DELIVERY_MODE
        {
            get
            {
                return (HRESULT)0xc00d003a;
            }
        }

        public static HRESULT NS_E_INVALID_CHANNEL
        {
            get
            {
                return (HRESULT)0xc00d003b;
            }
        }

        public static HRESULT NS_E_INVALID_STREAM
        {
            get
            {
                return (HRESULT)0xc00d003c;
            }
        }

        public static HRESULT NS_E_INVALID_ARCHIVE
        {
            get
            {
                return (HRESULT)0xc00d003d;
            }
        }

        public static HRESULT NS_E_NOTITLES
        {
            get
            {
                return (HRESULT)0xc00d003e;
            }
        }

        public static HRESULT NS_E_INVALID_CLIENT
        {
            get
            {
                return (HRESULT)0xc00d003f;
            }
        }

        public static HRESULT NS_E_INVALID_BLACKHOLE_ADDRESS
        {
            get
            {
                return (HRESULT)0xc00d0040;
            }
        }

        public static HRESULT NS_E_INCOMPATIBLE_FORMAT
        {
            get
            {
                return (HRESULT)0xc00d0041;
            }
        }

        public static HRESULT NS_E_INVALID_KEY
        {
            get
            {
                return (HRESULT)0xc00d0042;
            }
        }

        public static HRESULT NS_E_INVALID_PORT
        {
            get
            {
                return (HRESULT)0xc00d0043;
            }
        }

        public static HRESULT NS_E_INVALID_TTL
        {
            get
            {
                return (HRESULT)0xc00d0044;
            }
        }

        public static HRESULT NS_E_STRIDE_REFUSED
        {
            get
            {
                return (HRESULT)0xc00d0045;
            }
        }

        public static HRESULT NS_E_MMSAUTOSERVER_CANTFINDWALKER
        {
            get
            {
                return (HRESULT)0xc00d0046;
            }
        }

        public static HRESULT NS_E_MAX_BITRATE
        {
            get
            {
                return (HRESULT)0xc00d0047;
            }
        }

        public static HRESULT NS_E_LOGFILEPERIOD
        {
            get
            {
                return (HRESULT)0xc00d0048;
            }
        }

        public static HRESULT NS_E_MAX_CLIENTS
        {
            get
            {
                return (HRESULT)0xc00d0049;
            }
        }

        public static HRESULT NS_E_LOG_FILE_SIZE
        {
            get
            {
                return (HRESULT)0xc00d004A;
            }
        }

        public static HRESULT NS_E_MAX_FILERATE
        {
            get
            {
                return (HRESULT)0xc00d004B;
            }
        }

        public static HRESULT NS_E_WALKER_UNKNOWN
        {
            get
            {
                return (HRESULT)0xc00d004C;
            }
        }

        public static HRESULT NS_E_WALKER_SERVER
        {
            get
            {
                return (HRESULT)0xc00d004D;
            }
        }

        public static HRESULT NS_E_WALKER_USAGE
        {
            get
            {
                return (HRESULT)0xc00d004E;
            }
        }

        /// <summary>
        /// In the low half, 0x004E is followed by 0x0050, then 0x0053 and 0x0055. No property has
        /// 0x004F, 0x0051, 0x0052 or 0x0054.
        /// </summary>
        public static HRESULT NS_E_TIGER_FAIL
        {
            get
            {
                return (HRESULT)0xc00d0050;
            }
        }

        public static HRESULT NS_E_CUB_FAIL
        {
            get
            {
                return (HRESULT)0xc00d0053;
            }
        }

        public static HRESULT NS_E_DISK_FAIL
        {
            get
            {
                return (HRESULT)0xc00d0055;
            }
        }

        /// <summary>
        /// The low half jumps from 0x0055 to 0x0060, and the nine codes 0x0060 through 0x0068
        /// follow without a gap.
        /// </summary>
        public static HRESULT NS_E_MAX_FUNNELS_ALERT
        {
            get
            {
                return (HRESULT)0xc00d0060;
            }
        }

        public static HRESULT NS_E_ALLOCATE_FILE_FAIL
        {
            get
            {
                return (HRESULT)0xc00d0061;
            }
        }

        public static HRESULT NS_E_PAGING_ERROR
        {
            get
            {
                return (HRESULT)0xc00d0062;
            }
        }

        public static HRESULT NS_E_BAD_BLOCK0_VERSION
        {
            get
            {
                return (HRESULT)0xc00d0063;
            }
        }

        public static HRESULT NS_E_BAD_DISK_UID
        {
            get
            {
                return (HRESULT)0xc00d0064;
            }
        }

        public static HRESULT NS_E_BAD_FSMAJOR_VERSION
        {
            get
            {
                return (HRESULT)0xc00d0065;
            }
        }

        public static HRESULT NS_E_BAD_STAMPNUMBER
        {
            get
            {
                return (HRESULT)0xc00d0066;
            }
        }

        public static HRESULT NS_E_PARTIALLY_REBUILT_DISK
        {
            get
            {
                return (HRESULT)0xc00d0067;
            }
        }

        public static HRESULT NS_E_ENACTPLAN_GIVEUP
        {
            get
            {
                return (HRESULT)0xc00d0068;
            }
        }

        /// <summary>
        /// MCMADM_E_REGKEY_NOT_FOUND has a different prefix from its neighbours yet sits in the
        /// same 0xC00D upper half. Its value, 0x006A, comes after NS_E_ENACTPLAN_GIVEUP at 0x0068
        /// and skips 0x0069, so the value, not the prefix, places a code in its group.
        /// </summary>
        public static HRESULT MCMADM_E_REGKEY_NOT_FOUND
        {
            get
            {
                return (HRESULT)0xc00d006A;
            }
        }

        /// <summary>
        /// Here the hex digits switch to upper case for three properties (0x006B to 0x006D). The
        /// case has no effect on the value or on the ascending order.
        /// </summary>
        public static HRESULT NS_E_NO_FORMATS
        {
            get
            {
                return (HRESULT)0xC00D006B;
            }
        }

        public static HRESULT NS_E_NO_REFERENCES
        {
            get
            {
                return (HRESULT)0xC00D006C;
            }
        }

        public static HRESULT NS_E_WAVE_OPEN
        {
            get
            {
                return (HRESULT)0xC00D006D;
            }
        }

        /// <summary>
        /// This literal is back in lower case. It skips 0x006E, and the next value, 0x0071, skips
        /// 0x0070 as well.
        /// </summary>
        public static HRESULT NS_E_CANNOTCONNECTEVENTS
        {
            get
            {
                return (HRESULT)0xc00d006f;
            }
        }

        public static HRESULT NS_E_NO_DEVICE
        {
            get
            {
                return (HRESULT)0xC00D0071;
            }
        }

        public static HRESULT NS_E_NO_SPECIFIED_DEVICE
        {
            get
            {
                return (HRESULT)0xC00D0072;
            }
        }

        /// <summary>
        /// The low half jumps from 0x0072 to 0x00C8, that is, from 114 to 200. It then runs without
        /// a gap through 0x00D9.
        /// </summary>
        public static HRESULT NS_E_MONITOR_GIVEUP
        {
            get
            {
                return (HRESULT)0xc00d00c8;
            }
        }

        public static HRESULT NS_E_REMIRRORED_DISK
        {
            get
            {
                return (HRESULT)0xc00d00c9;
            }
        }

        public static HRESULT NS_E_INSUFFICIENT_DATA
        {
            get
            {
                return (HRESULT)0xc00d00ca;
            }
        }

        public static HRESULT NS_E_ASSERT
        {
            get
            {
                return (HRESULT)0xc00d00cb;
            }
        }

        public static HRESULT NS_E_BAD_ADAPTER_NAME
        {
            get
            {
                return (HRESULT)0xc00d00cc;
            }
        }

        public static HRESULT NS_E_NOT_LICENSED
        {
            get
            {
                return (HRESULT)0xc00d00cd;
            }
        }

        public static HRESULT NS_E_NO_SERVER_CONTACT
        {
            get
            {
                return (HRESULT)0xc00d00ce;
            }
        }

        public static HRESULT NS_E_TOO_MANY_TITLES
        {
            get
            {
                return (HRESULT)0xC00D00CF;
            }
        }

        public static HRESULT NS_E_TITLE_SIZE_EXCEEDED
        {
            get
            {
                return (HRESULT)0xC00D00D0;
            }
        }

        public static HRESULT NS_E_UDP_DISABLED
        {
            get
            {
                return (HRESULT)0xC00D00D1;
            }
        }

        public static HRESULT NS_E_TCP_DISABLED
        {
            get
            {
                return (HRESULT)0xC00D00D2;
            }
        }

        public static HRESULT NS_E_HTTP_DISABLED
        {
            get
            {
                return (HRESULT)0xC00D00D3;
            }
        }

        public static HRESULT NS_E_LICENSE_EXPIRED
        {
            get
            {
                return (HRESULT)0xC00D00D4;
            }
        }

        public static HRESULT NS_E_TITLE_BITRATE
        {
            get
            {
                return (HRESULT)0xC00D00D5;
            }
        }

        public static HRESULT NS_E_EMPTY_PROGRAM_NAME
        {
            get
            {
                return (HRESULT)0xC00D00D6;
            }
        }

        public static HRESULT NS_E_MISSING_CHANNEL
        {
            get
            {
                return (HRESULT)0xC00D00D7;
            }
        }

        public static HRESULT NS_E_NO_CHANNELS
        {
            get
            {
                return (HRESULT)0xC00D00D8;
            }
        }

        /// <summary>
        /// NS_E_INVALID_INDEX2 closes the unbroken run from 0x00C8 to 0x00D9, which holds 18 codes.
        /// 0x00D9 is 217 in decimal.
        /// </summary>
        public static HRESULT NS_E_INVALID_INDEX2
        {
            get
            {
                return (HRESULT)0xC00D00D9;
            }
        }

        /// <summary>
        /// The low half jumps to 0x0190 (400). The next codes, 0x0192, 0x0195 and 0x019B (411),
        /// leave 0x0191, 0x0193, 0x0194 and 0x0196 through 0x019A without a property.
        /// </summary>
        public static HRESULT NS_E_CUB_FAIL_LINK
        {
            get
            {
                return (HRESULT)0xc00d0190;
            }
        }

        public static HRESULT NS_E_BAD_CUB_UID
        {
            get
            {
                return (HRESULT)0xc00d0192;
            }
        }

        public static HRESULT NS_E_GLITCH_MODE
        {
            get
            {
                return (HRESULT)0xc00d0195;
            }
        }

        public static HRESULT NS_E_NO_MEDIA_PROTOCOL
        {
            get
            {
                return (HRESULT)0xc00d019b;
            }
        }

        /// <summary>
        /// NS_E_NOTHING_TO_DO sits at 0x07F1 (2033) and NS_E_NO_MULTICAST at 0x07F2 (2034). Despite
        /// its name, this one is still a failure value with bit 31 set.
        /// </summary>
        public static HRESULT NS_E_NOTHING_TO_DO
        {
            get
            {
                return (HRESULT)0xc00d07f1;
            }
        }

        public static HRESULT NS_E_NO_MULTICAST
        {
            get
            {
                return (HRESULT)0xc00d07f2;
            }
        }

        /// <summary>
        /// The last four codes run from 0x0BB8 to 0x0BBB, that is, 3000 to 3003. Each one is
        /// exactly one above the previous.
        /// </summary>
        public static HRESULT NS_E_INVALID_INPUT_FORMAT
        {
            get
            {
                return (HRESULT)0xc00d0BB8;
            }
        }

        public static HRESULT NS_E_MSAUDIO_NOT_INSTALLED
        {
            get
            {
                return (HRESULT)0xc00d0BB9;
            }
        }

        public static HRESULT NS_E_UNEXPECTED_MSAUDIO_ERROR
        {
            get
            {
                return (HRESULT)0xc00d0BBA;
            }
        }

        /// <summary>
        /// 0xC00D0BBB is the highest value in this listing. Because values rise strictly from
        /// FVE_E_KEY_REQUIRED down to here, a property added at a value that is already present
        /// would break the order at the point where it is placed.
        /// </summary>
        public static HRESULT NS_E_INVALID_OUTPUT_FORMAT
        {
            get
            {
                return (HRESULT)0xc00d0BBB;
            }
        }
    }
}
