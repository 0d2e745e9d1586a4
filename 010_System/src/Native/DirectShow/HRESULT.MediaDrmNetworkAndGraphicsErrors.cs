/*
 * Publishes named failure codes as static read-only properties on the partial HRESULT class, so
 * callers can test a returned status against a symbol instead of a raw number. Each getter
 * converts a 32-bit unsigned literal to HRESULT with an explicit cast on every read; nothing is
 * cached and no state is shared between properties. The values fall into two blocks by their upper
 * 16 bits: 0xC00D for the NS_ names and 0xC026 for the ERROR_MONITOR_ and ERROR_GRAPHICS_ names.
 * Values rise strictly from the first entry to the last, so a new code belongs at its numeric
 * position.
 */
using System;

namespace System.Native.DirectShow
{
	public partial class HRESULT : IComparable, IEquatable<HRESULT>
	{
		/// <summary>
		/// The U suffix makes each literal a uint, because values such as 0xC00D2799 exceed
		/// int.MaxValue (0x7FFFFFFF) and cannot be written as int literals. Read as a signed 32-bit
		/// int, as interop code often reports status codes, the same bits are negative. 0x100000000
		/// minus 0xC00D2799 is 0x3FF2D867, or 1,072,879,719, so this entry appears as
		/// -1,072,879,719. Match a logged negative number against this list with that conversion,
		/// not by comparing decimal digits.
		/// </summary>
		public static HRESULT NS_E_HDS_KEY_MISMATCH	        { get { return (HRESULT)0xC00D2799U; } }
		/// <summary>
		/// Every getter runs the cast again on each access. The type declares
		/// IEquatable&lt;HRESULT&gt; and IComparable, so compare codes with Equals or CompareTo
		/// rather than relying on two reads of one property returning the same object reference.
		/// </summary>
		public static HRESULT NS_E_DRM_MIGRATION_OPERATION_CANCELLED {get { return (HRESULT)0xC00D279AU; } }
		public static HRESULT NS_E_DRM_MIGRATION_OBJECT_IN_USE {get { return (HRESULT)0xC00D279BU; } }
		public static HRESULT NS_E_DRM_MALFORMED_CONTENT_HEADER {get { return (HRESULT)0xC00D279CU; } }
		/// <summary>
		/// A new run of low words starts at 0x27D8, which is 10200 in decimal, after the run that
		/// ended at 0x279C (10140). Several runs below also begin on round decimal values, which
		/// helps when placing a code from a log in this list.
		/// </summary>
		public static HRESULT NS_E_DRM_LICENSE_EXPIRED {get { return (HRESULT)0xC00D27D8U; } }
		public static HRESULT NS_E_DRM_LICENSE_NOTENABLED {get { return (HRESULT)0xC00D27D9U; } }
		public static HRESULT NS_E_DRM_LICENSE_APPSECLOW {get { return (HRESULT)0xC00D27DAU; } }
		public static HRESULT NS_E_DRM_STORE_NEEDINDI {get { return (HRESULT)0xC00D27DBU; } }
		public static HRESULT NS_E_DRM_STORE_NOTALLOWED {get { return (HRESULT)0xC00D27DCU; } }
		public static HRESULT NS_E_DRM_LICENSE_APP_NOTALLOWED {get { return (HRESULT)0xC00D27DDU; } }
		public static HRESULT NS_E_DRM_LICENSE_CERT_EXPIRED {get { return (HRESULT)0xC00D27DFU; } }
		public static HRESULT NS_E_DRM_LICENSE_SECLOW {get { return (HRESULT)0xC00D27E0U; } }
		public static HRESULT NS_E_DRM_LICENSE_CONTENT_REVOKED {get { return (HRESULT)0xC00D27E1U; } }
		public static HRESULT NS_E_DRM_DEVICE_NOT_REGISTERED {get { return (HRESULT)0xC00D27E2U; } }
		/// <summary>
		/// This run starts at low word 0x280A, which is 10250 in decimal, and holds five
		/// consecutive codes up to 0x280E.
		/// </summary>
		public static HRESULT NS_E_DRM_LICENSE_NOSAP {get { return (HRESULT)0xC00D280AU; } }
		public static HRESULT NS_E_DRM_LICENSE_NOSVP {get { return (HRESULT)0xC00D280BU; } }
		public static HRESULT NS_E_DRM_LICENSE_NOWDM {get { return (HRESULT)0xC00D280CU; } }
		public static HRESULT NS_E_DRM_LICENSE_NOTRUSTEDCODEC {get { return (HRESULT)0xC00D280DU; } }
		public static HRESULT NS_E_DRM_SOURCEID_NOT_SUPPORTED {get { return (HRESULT)0xC00D280EU; } }
		/// <summary>
		/// This run starts at 0x283D, which is 10301 in decimal, and rises by one per entry until
		/// 0x284A. It then steps to 0x284C.
		/// </summary>
		public static HRESULT NS_E_DRM_NEEDS_UPGRADE_TEMPFILE {get { return (HRESULT)0xC00D283DU; } }
		public static HRESULT NS_E_DRM_NEED_UPGRADE_PD {get { return (HRESULT)0xC00D283EU; } }
		public static HRESULT NS_E_DRM_SIGNATURE_FAILURE {get { return (HRESULT)0xC00D283FU; } }
		public static HRESULT NS_E_DRM_LICENSE_SERVER_INFO_MISSING {get { return (HRESULT)0xC00D2840U; } }
		public static HRESULT NS_E_DRM_BUSY {get { return (HRESULT)0xC00D2841U; } }
		public static HRESULT NS_E_DRM_PD_TOO_MANY_DEVICES {get { return (HRESULT)0xC00D2842U; } }
		public static HRESULT NS_E_DRM_INDIV_FRAUD {get { return (HRESULT)0xC00D2843U; } }
		public static HRESULT NS_E_DRM_INDIV_NO_CABS {get { return (HRESULT)0xC00D2844U; } }
		public static HRESULT NS_E_DRM_INDIV_SERVICE_UNAVAILABLE {get { return (HRESULT)0xC00D2845U; } }
		public static HRESULT NS_E_DRM_RESTORE_SERVICE_UNAVAILABLE {get { return (HRESULT)0xC00D2846U; } }
		public static HRESULT NS_E_DRM_CLIENT_CODE_EXPIRED {get { return (HRESULT)0xC00D2847U; } }
		public static HRESULT NS_E_DRM_NO_UPLINK_LICENSE {get { return (HRESULT)0xC00D2848U; } }
		public static HRESULT NS_E_DRM_INVALID_KID {get { return (HRESULT)0xC00D2849U; } }
		public static HRESULT NS_E_DRM_LICENSE_INITIALIZATION_ERROR {get { return (HRESULT)0xC00D284AU; } }
		public static HRESULT NS_E_DRM_CHAIN_TOO_LONG {get { return (HRESULT)0xC00D284CU; } }
		public static HRESULT NS_E_DRM_UNSUPPORTED_ALGORITHM {get { return (HRESULT)0xC00D284DU; } }
		public static HRESULT NS_E_DRM_LICENSE_DELETION_ERROR {get { return (HRESULT)0xC00D284EU; } }
		/// <summary>
		/// This run starts at 0x28A0, which is 10400 in decimal, and holds 24 consecutive codes
		/// ending at 0x28B7 (NS_E_DRM_RIV_TOO_SMALL).
		/// </summary>
		public static HRESULT NS_E_DRM_INVALID_CERTIFICATE {get { return (HRESULT)0xC00D28A0U; } }
		public static HRESULT NS_E_DRM_CERTIFICATE_REVOKED {get { return (HRESULT)0xC00D28A1U; } }
		public static HRESULT NS_E_DRM_LICENSE_UNAVAILABLE {get { return (HRESULT)0xC00D28A2U; } }
		public static HRESULT NS_E_DRM_DEVICE_LIMIT_REACHED {get { return (HRESULT)0xC00D28A3U; } }
		public static HRESULT NS_E_DRM_UNABLE_TO_VERIFY_PROXIMITY {get { return (HRESULT)0xC00D28A4U; } }
		public static HRESULT NS_E_DRM_MUST_REGISTER {get { return (HRESULT)0xC00D28A5U; } }
		public static HRESULT NS_E_DRM_MUST_APPROVE {get { return (HRESULT)0xC00D28A6U; } }
		public static HRESULT NS_E_DRM_MUST_REVALIDATE {get { return (HRESULT)0xC00D28A7U; } }
		public static HRESULT NS_E_DRM_INVALID_PROXIMITY_RESPONSE {get { return (HRESULT)0xC00D28A8U; } }
		public static HRESULT NS_E_DRM_INVALID_SESSION {get { return (HRESULT)0xC00D28A9U; } }
		public static HRESULT NS_E_DRM_DEVICE_NOT_OPEN {get { return (HRESULT)0xC00D28AAU; } }
		public static HRESULT NS_E_DRM_DEVICE_ALREADY_REGISTERED {get { return (HRESULT)0xC00D28ABU; } }
		public static HRESULT NS_E_DRM_UNSUPPORTED_PROTOCOL_VERSION {get { return (HRESULT)0xC00D28ACU; } }
		public static HRESULT NS_E_DRM_UNSUPPORTED_ACTION {get { return (HRESULT)0xC00D28ADU; } }
		public static HRESULT NS_E_DRM_CERTIFICATE_SECURITY_LEVEL_INADEQUATE {get { return (HRESULT)0xC00D28AEU; } }
		public static HRESULT NS_E_DRM_UNABLE_TO_OPEN_PORT {get { return (HRESULT)0xC00D28AFU; } }
		/// <summary>
		/// NS_E_DRM_BAD_REQUEST (0xC00D28B0) and NS_E_BAD_REQUEST (0xC00D2EE3) share part of their
		/// names but carry different values. Code that handles one does not catch the other.
		/// </summary>
		public static HRESULT NS_E_DRM_BAD_REQUEST {get { return (HRESULT)0xC00D28B0U; } }
		public static HRESULT NS_E_DRM_INVALID_CRL {get { return (HRESULT)0xC00D28B1U; } }
		public static HRESULT NS_E_DRM_ATTRIBUTE_TOO_LONG {get { return (HRESULT)0xC00D28B2U; } }
		public static HRESULT NS_E_DRM_EXPIRED_LICENSEBLOB {get { return (HRESULT)0xC00D28B3U; } }
		public static HRESULT NS_E_DRM_INVALID_LICENSEBLOB {get { return (HRESULT)0xC00D28B4U; } }
		public static HRESULT NS_E_DRM_INCLUSION_LIST_REQUIRED {get { return (HRESULT)0xC00D28B5U; } }
		public static HRESULT NS_E_DRM_DRMV2CLT_REVOKED {get { return (HRESULT)0xC00D28B6U; } }
		public static HRESULT NS_E_DRM_RIV_TOO_SMALL {get { return (HRESULT)0xC00D28B7U; } }
		/// <summary>
		/// Seven consecutive codes from 0x2904 (10500 decimal) to 0x290A, one per line through
		/// NS_E_OUTPUT_PROTECTION_SCHEME_UNSUPPORTED. A check for this run can use the inclusive
		/// range 0xC00D2904 to 0xC00D290A.
		/// </summary>
		public static HRESULT NS_E_OUTPUT_PROTECTION_LEVEL_UNSUPPORTED {get { return (HRESULT)0xC00D2904U; } }
		public static HRESULT NS_E_COMPRESSED_DIGITAL_VIDEO_PROTECTION_LEVEL_UNSUPPORTED {get { return (HRESULT)0xC00D2905U; } }
		public static HRESULT NS_E_UNCOMPRESSED_DIGITAL_VIDEO_PROTECTION_LEVEL_UNSUPPORTED {get { return (HRESULT)0xC00D2906U; } }
		public static HRESULT NS_E_ANALOG_VIDEO_PROTECTION_LEVEL_UNSUPPORTED {get { return (HRESULT)0xC00D2907U; } }
		public static HRESULT NS_E_COMPRESSED_DIGITAL_AUDIO_PROTECTION_LEVEL_UNSUPPORTED {get { return (HRESULT)0xC00D2908U; } }
		public static HRESULT NS_E_UNCOMPRESSED_DIGITAL_AUDIO_PROTECTION_LEVEL_UNSUPPORTED {get { return (HRESULT)0xC00D2909U; } }
		public static HRESULT NS_E_OUTPUT_PROTECTION_SCHEME_UNSUPPORTED {get { return (HRESULT)0xC00D290AU; } }
		/// <summary>
		/// Seven consecutive codes from 0x2AFA (11002 decimal) to 0x2B00. The low byte wraps from
		/// 0xFF to 0x00 at NS_E_SETUP_BLOCKED, so a range test on the low byte alone would miss
		/// that entry. Compare full 32-bit values, 0xC00D2AFA through 0xC00D2B00 inclusive.
		/// </summary>
		public static HRESULT NS_E_REBOOT_RECOMMENDED {get { return (HRESULT)0xC00D2AFAU; } }
		public static HRESULT NS_E_REBOOT_REQUIRED {get { return (HRESULT)0xC00D2AFBU; } }
		public static HRESULT NS_E_SETUP_INCOMPLETE {get { return (HRESULT)0xC00D2AFCU; } }
		public static HRESULT NS_E_SETUP_DRM_MIGRATION_FAILED {get { return (HRESULT)0xC00D2AFDU; } }
		public static HRESULT NS_E_SETUP_IGNORABLE_FAILURE {get { return (HRESULT)0xC00D2AFEU; } }
		public static HRESULT NS_E_SETUP_DRM_MIGRATION_FAILED_AND_IGNORABLE_FAILURE {get { return (HRESULT)0xC00D2AFFU; } }
		public static HRESULT NS_E_SETUP_BLOCKED {get { return (HRESULT)0xC00D2B00U; } }
		/// <summary>
		/// The largest run in the NS_ block starts at 0x2EE0, which is 12000 in decimal. It rises
		/// by one per entry through 0x2EFE (NS_E_BAD_SYNTAX_IN_SERVER_RESPONSE).
		/// </summary>
		public static HRESULT NS_E_UNKNOWN_PROTOCOL {get { return (HRESULT)0xC00D2EE0U; } }
		public static HRESULT NS_E_REDIRECT_TO_PROXY {get { return (HRESULT)0xC00D2EE1U; } }
		public static HRESULT NS_E_INTERNAL_SERVER_ERROR {get { return (HRESULT)0xC00D2EE2U; } }
		public static HRESULT NS_E_BAD_REQUEST {get { return (HRESULT)0xC00D2EE3U; } }
		public static HRESULT NS_E_ERROR_FROM_PROXY {get { return (HRESULT)0xC00D2EE4U; } }
		public static HRESULT NS_E_PROXY_TIMEOUT {get { return (HRESULT)0xC00D2EE5U; } }
		public static HRESULT NS_E_SERVER_UNAVAILABLE {get { return (HRESULT)0xC00D2EE6U; } }
		public static HRESULT NS_E_REFUSED_BY_SERVER {get { return (HRESULT)0xC00D2EE7U; } }
		public static HRESULT NS_E_INCOMPATIBLE_SERVER {get { return (HRESULT)0xC00D2EE8U; } }
		public static HRESULT NS_E_MULTICAST_DISABLED {get { return (HRESULT)0xC00D2EE9U; } }
		public static HRESULT NS_E_INVALID_REDIRECT {get { return (HRESULT)0xC00D2EEAU; } }
		public static HRESULT NS_E_ALL_PROTOCOLS_DISABLED {get { return (HRESULT)0xC00D2EEBU; } }
		public static HRESULT NS_E_MSBD_NO_LONGER_SUPPORTED {get { return (HRESULT)0xC00D2EECU; } }
		public static HRESULT NS_E_PROXY_NOT_FOUND {get { return (HRESULT)0xC00D2EEDU; } }
		public static HRESULT NS_E_CANNOT_CONNECT_TO_PROXY {get { return (HRESULT)0xC00D2EEEU; } }
		public static HRESULT NS_E_SERVER_DNS_TIMEOUT {get { return (HRESULT)0xC00D2EEFU; } }
		public static HRESULT NS_E_PROXY_DNS_TIMEOUT {get { return (HRESULT)0xC00D2EF0U; } }
		public static HRESULT NS_E_CLOSED_ON_SUSPEND {get { return (HRESULT)0xC00D2EF1U; } }
		public static HRESULT NS_E_CANNOT_READ_PLAYLIST_FROM_MEDIASERVER {get { return (HRESULT)0xC00D2EF2U; } }
		public static HRESULT NS_E_SESSION_NOT_FOUND {get { return (HRESULT)0xC00D2EF3U; } }
		public static HRESULT NS_E_REQUIRE_STREAMING_CLIENT {get { return (HRESULT)0xC00D2EF4U; } }
		public static HRESULT NS_E_PLAYLIST_ENTRY_HAS_CHANGED {get { return (HRESULT)0xC00D2EF5U; } }
		public static HRESULT NS_E_PROXY_ACCESSDENIED {get { return (HRESULT)0xC00D2EF6U; } }
		public static HRESULT NS_E_PROXY_SOURCE_ACCESSDENIED {get { return (HRESULT)0xC00D2EF7U; } }
		public static HRESULT NS_E_NETWORK_SINK_WRITE {get { return (HRESULT)0xC00D2EF8U; } }
		public static HRESULT NS_E_FIREWALL {get { return (HRESULT)0xC00D2EF9U; } }
		public static HRESULT NS_E_MMS_NOT_SUPPORTED {get { return (HRESULT)0xC00D2EFAU; } }
		public static HRESULT NS_E_SERVER_ACCESSDENIED {get { return (HRESULT)0xC00D2EFBU; } }
		public static HRESULT NS_E_RESOURCE_GONE {get { return (HRESULT)0xC00D2EFCU; } }
		public static HRESULT NS_E_NO_EXISTING_PACKETIZER {get { return (HRESULT)0xC00D2EFDU; } }
		public static HRESULT NS_E_BAD_SYNTAX_IN_SERVER_RESPONSE {get { return (HRESULT)0xC00D2EFEU; } }
		/// <summary>
		/// From here the low words are no longer consecutive: 0x2F00, 0x2F02, 0x2F05 to 0x2F08,
		/// then 0x2F0A to 0x2F0C. Lookups must use exact values and cannot derive a code from an
		/// entry's position.
		/// </summary>
		public static HRESULT NS_E_RESET_SOCKET_CONNECTION {get { return (HRESULT)0xC00D2F00U; } }
		public static HRESULT NS_E_TOO_MANY_HOPS {get { return (HRESULT)0xC00D2F02U; } }
		public static HRESULT NS_E_TOO_MUCH_DATA_FROM_SERVER {get { return (HRESULT)0xC00D2F05U; } }
		public static HRESULT NS_E_CONNECT_TIMEOUT {get { return (HRESULT)0xC00D2F06U; } }
		public static HRESULT NS_E_PROXY_CONNECT_TIMEOUT {get { return (HRESULT)0xC00D2F07U; } }
		public static HRESULT NS_E_SESSION_INVALID {get { return (HRESULT)0xC00D2F08U; } }
		public static HRESULT NS_E_PACKETSINK_UNKNOWN_FEC_STREAM {get { return (HRESULT)0xC00D2F0AU; } }
		public static HRESULT NS_E_PUSH_CANNOTCONNECT {get { return (HRESULT)0xC00D2F0BU; } }
		public static HRESULT NS_E_INCOMPATIBLE_PUSH_SERVER {get { return (HRESULT)0xC00D2F0CU; } }
		/// <summary>
		/// This run starts at 0x32C8, which is 13000 in decimal, and ends the 0xC00D block at
		/// 0x32DE. Values step by one or two between entries.
		/// </summary>
		public static HRESULT NS_E_END_OF_PLAYLIST {get { return (HRESULT)0xC00D32C8U; } }
		public static HRESULT NS_E_USE_FILE_SOURCE {get { return (HRESULT)0xC00D32C9U; } }
		public static HRESULT NS_E_PROPERTY_NOT_FOUND {get { return (HRESULT)0xC00D32CAU; } }
		public static HRESULT NS_E_PROPERTY_READ_ONLY {get { return (HRESULT)0xC00D32CCU; } }
		public static HRESULT NS_E_TABLE_KEY_NOT_FOUND {get { return (HRESULT)0xC00D32CDU; } }
		public static HRESULT NS_E_INVALID_QUERY_OPERATOR {get { return (HRESULT)0xC00D32CFU; } }
		public static HRESULT NS_E_INVALID_QUERY_PROPERTY {get { return (HRESULT)0xC00D32D0U; } }
		public static HRESULT NS_E_PROPERTY_NOT_SUPPORTED {get { return (HRESULT)0xC00D32D2U; } }
		public static HRESULT NS_E_SCHEMA_CLASSIFY_FAILURE {get { return (HRESULT)0xC00D32D4U; } }
		public static HRESULT NS_E_METADATA_FORMAT_NOT_SUPPORTED {get { return (HRESULT)0xC00D32D5U; } }
		public static HRESULT NS_E_METADATA_NO_EDITING_CAPABILITY {get { return (HRESULT)0xC00D32D6U; } }
		public static HRESULT NS_E_METADATA_CANNOT_SET_LOCALE {get { return (HRESULT)0xC00D32D7U; } }
		/// <summary>
		/// The property name is spelled exactly as declared, so callers must use that spelling to
		/// reach the 0xC00D32D8 value.
		/// </summary>
		public static HRESULT NS_E_METADATA_LANGUAGE_NOT_SUPORTED {get { return (HRESULT)0xC00D32D8U; } }
		public static HRESULT NS_E_METADATA_NO_RFC1766_NAME_FOR_LOCALE {get { return (HRESULT)0xC00D32D9U; } }
		public static HRESULT NS_E_METADATA_NOT_AVAILABLE {get { return (HRESULT)0xC00D32DAU; } }
		public static HRESULT NS_E_METADATA_CACHE_DATA_NOT_AVAILABLE {get { return (HRESULT)0xC00D32DBU; } }
		public static HRESULT NS_E_METADATA_INVALID_DOCUMENT_TYPE {get { return (HRESULT)0xC00D32DCU; } }
		public static HRESULT NS_E_METADATA_IDENTIFIER_NOT_AVAILABLE {get { return (HRESULT)0xC00D32DDU; } }
		public static HRESULT NS_E_METADATA_CANNOT_RETRIEVE_FROM_OFFLINE_CACHE {get { return (HRESULT)0xC00D32DEU; } }
		/// <summary>
		/// The upper word changes from 0xC00D to 0xC026 here, starting the second block. Its third
		/// hex byte groups the entries: 0x10 for the seven ERROR_MONITOR_ codes 0x1003 to 0x1009,
		/// then 0x20, 0x21, 0x22 and 0x23 for the ERROR_GRAPHICS_ runs below.
		/// </summary>
		public static HRESULT ERROR_MONITOR_INVALID_DESCRIPTOR_CHECKSUM { get { return (HRESULT)0xC0261003U; } }
		public static HRESULT ERROR_MONITOR_INVALID_STANDARD_TIMING_BLOCK { get { return (HRESULT)0xC0261004U; } }
		public static HRESULT ERROR_MONITOR_WMI_DATABLOCK_REGISTRATION_FAILED { get { return (HRESULT)0xC0261005U; } }
		public static HRESULT ERROR_MONITOR_INVALID_SERIAL_NUMBER_MONDSC_BLOCK { get { return (HRESULT)0xC0261006U; } }
		public static HRESULT ERROR_MONITOR_INVALID_USER_FRIENDLY_MONDSC_BLOCK { get { return (HRESULT)0xC0261007U; } }
		public static HRESULT ERROR_MONITOR_NO_MORE_DESCRIPTOR_DATA { get { return (HRESULT)0xC0261008U; } }
		public static HRESULT ERROR_MONITOR_INVALID_DETAILED_TIMING_BLOCK { get { return (HRESULT)0xC0261009U; } }
		/// <summary>
		/// As a signed 32-bit int, 0xC0262000 is -1,071,243,264, since 0x100000000 minus 0xC0262000
		/// is 0x3FD9E000. This run covers 0x2000 through 0x2008, nine consecutive codes.
		/// </summary>
		public static HRESULT ERROR_GRAPHICS_NOT_EXCLUSIVE_MODE_OWNER     { get { return (HRESULT)0xC0262000U; } }
		public static HRESULT ERROR_GRAPHICS_INSUFFICIENT_DMA_BUFFER      { get { return (HRESULT)0xC0262001U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_DISPLAY_ADAPTER      { get { return (HRESULT)0xC0262002U; } }
		public static HRESULT ERROR_GRAPHICS_ADAPTER_WAS_RESET            { get { return (HRESULT)0xC0262003U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_DRIVER_MODEL         { get { return (HRESULT)0xC0262004U; } }
		public static HRESULT ERROR_GRAPHICS_PRESENT_MODE_CHANGED         { get { return (HRESULT)0xC0262005U; } }
		public static HRESULT ERROR_GRAPHICS_PRESENT_OCCLUDED             { get { return (HRESULT)0xC0262006U; } }
		public static HRESULT ERROR_GRAPHICS_PRESENT_DENIED               { get { return (HRESULT)0xC0262007U; } }
		public static HRESULT ERROR_GRAPHICS_CANNOTCOLORCONVERT           { get { return (HRESULT)0xC0262008U; } }
		/// <summary>
		/// The sub-run starting at 0x2100 is hexadecimal, so 0x2109
		/// (ERROR_GRAPHICS_CANT_EVICT_PINNED_ALLOCATION) is followed by 0x2110, seven values
		/// higher, not one. The run ends at 0x2116.
		/// </summary>
		public static HRESULT ERROR_GRAPHICS_NO_VIDEO_MEMORY              { get { return (HRESULT)0xC0262100U; } }
		public static HRESULT ERROR_GRAPHICS_CANT_LOCK_MEMORY             { get { return (HRESULT)0xC0262101U; } }
		public static HRESULT ERROR_GRAPHICS_ALLOCATION_BUSY              { get { return (HRESULT)0xC0262102U; } }
		public static HRESULT ERROR_GRAPHICS_TOO_MANY_REFERENCES          { get { return (HRESULT)0xC0262103U; } }
		public static HRESULT ERROR_GRAPHICS_TRY_AGAIN_LATER              { get { return (HRESULT)0xC0262104U; } }
		public static HRESULT ERROR_GRAPHICS_TRY_AGAIN_NOW                { get { return (HRESULT)0xC0262105U; } }
		public static HRESULT ERROR_GRAPHICS_ALLOCATION_INVALID           { get { return (HRESULT)0xC0262106U; } }
		public static HRESULT ERROR_GRAPHICS_UNSWIZZLING_APERTURE_UNAVAILABLE { get { return (HRESULT)0xC0262107U; } }
		public static HRESULT ERROR_GRAPHICS_UNSWIZZLING_APERTURE_UNSUPPORTED { get { return (HRESULT)0xC0262108U; } }
		public static HRESULT ERROR_GRAPHICS_CANT_EVICT_PINNED_ALLOCATION { get { return (HRESULT)0xC0262109U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_ALLOCATION_USAGE { get { return (HRESULT)0xC0262110U; } }
		public static HRESULT ERROR_GRAPHICS_CANT_RENDER_LOCKED_ALLOCATION { get { return (HRESULT)0xC0262111U; } }
		public static HRESULT ERROR_GRAPHICS_ALLOCATION_CLOSED { get { return (HRESULT)0xC0262112U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_ALLOCATION_INSTANCE { get { return (HRESULT)0xC0262113U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_ALLOCATION_HANDLE { get { return (HRESULT)0xC0262114U; } }
		public static HRESULT ERROR_GRAPHICS_WRONG_ALLOCATION_DEVICE { get { return (HRESULT)0xC0262115U; } }
		public static HRESULT ERROR_GRAPHICS_ALLOCATION_CONTENT_LOST { get { return (HRESULT)0xC0262116U; } }
		/// <summary>
		/// The only entry in the 0x22 sub-group.
		/// </summary>
		public static HRESULT ERROR_GRAPHICS_GPU_EXCEPTION_ON_DEVICE      { get { return (HRESULT)0xC0262200U; } }
		/// <summary>
		/// The final sub-group starts at 0x2300 and runs to the end of the list at 0x232E. It is
		/// mostly consecutive, but the low word goes from 0x2306 to 0x2308, from 0x230C to 0x2310,
		/// and from 0x231D to 0x231F.
		/// </summary>
		public static HRESULT ERROR_GRAPHICS_INVALID_VIDPN_TOPOLOGY       { get { return (HRESULT)0xC0262300U; } }
		public static HRESULT ERROR_GRAPHICS_VIDPN_TOPOLOGY_NOT_SUPPORTED { get { return (HRESULT)0xC0262301U; } }
		public static HRESULT ERROR_GRAPHICS_VIDPN_TOPOLOGY_CURRENTLY_NOT_SUPPORTED { get { return (HRESULT)0xC0262302U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_VIDPN { get { return (HRESULT)0xC0262303U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_VIDEO_PRESENT_SOURCE { get { return (HRESULT)0xC0262304U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_VIDEO_PRESENT_TARGET { get { return (HRESULT)0xC0262305U; } }
		public static HRESULT ERROR_GRAPHICS_VIDPN_MODALITY_NOT_SUPPORTED { get { return (HRESULT)0xC0262306U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_VIDPN_SOURCEMODESET  { get { return (HRESULT)0xC0262308U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_VIDPN_TARGETMODESET  { get { return (HRESULT)0xC0262309U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_FREQUENCY            { get { return (HRESULT)0xC026230AU; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_ACTIVE_REGION        { get { return (HRESULT)0xC026230BU; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_TOTAL_REGION         { get { return (HRESULT)0xC026230CU; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_VIDEO_PRESENT_SOURCE_MODE { get { return (HRESULT)0xC0262310U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_VIDEO_PRESENT_TARGET_MODE { get { return (HRESULT)0xC0262311U; } }
		public static HRESULT ERROR_GRAPHICS_PINNED_MODE_MUST_REMAIN_IN_SET { get { return (HRESULT)0xC0262312U; } }
		public static HRESULT ERROR_GRAPHICS_PATH_ALREADY_IN_TOPOLOGY     { get { return (HRESULT)0xC0262313U; } }
		public static HRESULT ERROR_GRAPHICS_MODE_ALREADY_IN_MODESET      { get { return (HRESULT)0xC0262314U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_VIDEOPRESENTSOURCESET { get { return (HRESULT)0xC0262315U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_VIDEOPRESENTTARGETSET { get { return (HRESULT)0xC0262316U; } }
		public static HRESULT ERROR_GRAPHICS_SOURCE_ALREADY_IN_SET        { get { return (HRESULT)0xC0262317U; } }
		public static HRESULT ERROR_GRAPHICS_TARGET_ALREADY_IN_SET        { get { return (HRESULT)0xC0262318U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_VIDPN_PRESENT_PATH   { get { return (HRESULT)0xC0262319U; } }
		public static HRESULT ERROR_GRAPHICS_NO_RECOMMENDED_VIDPN_TOPOLOGY { get { return (HRESULT)0xC026231AU; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_MONITOR_FREQUENCYRANGESET { get { return (HRESULT)0xC026231BU; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_MONITOR_FREQUENCYRANGE { get { return (HRESULT)0xC026231CU; } }
		public static HRESULT ERROR_GRAPHICS_FREQUENCYRANGE_NOT_IN_SET    { get { return (HRESULT)0xC026231DU; } }
		/// <summary>
		/// The value 0xC026231F follows 0xC026231D, so a loop that steps by one from
		/// ERROR_GRAPHICS_FREQUENCYRANGE_NOT_IN_SET reaches a value that no property here names
		/// before it reaches this one.
		/// </summary>
		public static HRESULT ERROR_GRAPHICS_FREQUENCYRANGE_ALREADY_IN_SET { get { return (HRESULT)0xC026231FU; } }
		public static HRESULT ERROR_GRAPHICS_STALE_MODESET                { get { return (HRESULT)0xC0262320U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_MONITOR_SOURCEMODESET { get { return (HRESULT)0xC0262321U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_MONITOR_SOURCE_MODE  { get { return (HRESULT)0xC0262322U; } }
		public static HRESULT ERROR_GRAPHICS_NO_RECOMMENDED_FUNCTIONAL_VIDPN { get { return (HRESULT)0xC0262323U; } }
		public static HRESULT ERROR_GRAPHICS_MODE_ID_MUST_BE_UNIQUE       { get { return (HRESULT)0xC0262324U; } }
		/// <summary>
		/// Like every other getter, this one builds a new HRESULT from the literal on each access.
		/// Holding the result in a local avoids repeating the conversion in a tight loop that
		/// checks the same code many times.
		/// </summary>
		public static HRESULT ERROR_GRAPHICS_EMPTY_ADAPTER_MONITOR_MODE_SUPPORT_INTERSECTION { get { return (HRESULT)0xC0262325U; } }
		public static HRESULT ERROR_GRAPHICS_VIDEO_PRESENT_TARGETS_LESS_THAN_SOURCES { get { return (HRESULT)0xC0262326U; } }
		public static HRESULT ERROR_GRAPHICS_PATH_NOT_IN_TOPOLOGY         { get { return (HRESULT)0xC0262327U; } }
		public static HRESULT ERROR_GRAPHICS_ADAPTER_MUST_HAVE_AT_LEAST_ONE_SOURCE { get { return (HRESULT)0xC0262328U; } }
		public static HRESULT ERROR_GRAPHICS_ADAPTER_MUST_HAVE_AT_LEAST_ONE_TARGET { get { return (HRESULT)0xC0262329U; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_MONITORDESCRIPTORSET { get { return (HRESULT)0xC026232AU; } }
		public static HRESULT ERROR_GRAPHICS_INVALID_MONITORDESCRIPTOR    { get { return (HRESULT)0xC026232BU; } }
		public static HRESULT ERROR_GRAPHICS_MONITORDESCRIPTOR_NOT_IN_SET { get { return (HRESULT)0xC026232CU; } }
		public static HRESULT ERROR_GRAPHICS_MONITORDESCRIPTOR_ALREADY_IN_SET { get { return (HRESULT)0xC026232DU; } }
		/// <summary>
		/// This entry holds the highest value in this part of the class, 0xC026232E. Because the
		/// list rises strictly, a new entry above it goes after this line and a smaller one goes at
		/// its numeric position in the run.
		/// </summary>
		public static HRESULT ERROR_GRAPHICS_MONITORDESCRIPTOR_ID_MUST_BE_UNIQUE { get { return (HRESULT)0xC026232EU; } }
	}
}
