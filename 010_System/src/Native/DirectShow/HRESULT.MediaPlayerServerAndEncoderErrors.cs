/*
 * Supplies named failure codes on HRESULT, each a static read-only property whose getter returns
 * one fixed 32-bit literal and keeps no backing field. Every literal is above int.MaxValue, so C#
 * types it as uint. Each return therefore compiles only through an implicit conversion that
 * HRESULT itself accepts, and that conversion runs again on every read. The properties share no
 * state and need no call order. All values share the high word 0xC00D and appear in strictly
 * ascending order with no duplicates, so a code met at run time can be found here by its low word.
 */
using System;

namespace System.Native.DirectShow
{
    public partial class HRESULT : IComparable, IEquatable<HRESULT>
    {
        /// <summary>
        /// Every value here has bits 31 and 30 set, so each one is negative when read as a signed
        /// int. For example, 0xC00D11FC is 3222082044 unsigned, and 3222082044 minus 4294967296
        /// gives −1072885252, which a sign-based failure test reports as failure. These four CD
        /// codes take low words 0x11FC through 0x11FF, decimal 4604 to 4607, without a gap.
        /// </summary>
        public static HRESULT NS_E_CD_MEDIA_CATALOG_NUMBER_INVALID
        {
            // The literal is typed uint, not int, so this line depends on HRESULT converting a
            // uint, or a type uint widens to, implicitly. Narrowing that conversion to accept only
            // int would stop every getter in this class from compiling at once.
            get { return 0xC00D11FC; }
        }
        /// <summary>
        /// This is a getter, so each read builds its value afresh through the conversion. Whether
        /// two reads yield one shared instance depends on that conversion, so tests against these
        /// codes belong in Equals, which the class offers through IEquatable&lt;HRESULT&gt;, rather
        /// than in reference identity.
        /// </summary>
        public static HRESULT NS_E_SLOW_READ_DIGITAL_WITH_ERRORCORRECTION
        {
            get { return 0xC00D11FD; }
        }
        public static HRESULT NS_E_CD_SPEEDDETECT_NOT_ENOUGH_READS
        {
            get { return 0xC00D11FE; }
        }
        public static HRESULT NS_E_CD_QUEUEING_DISABLED
        {
            get { return 0xC00D11FF; }
        }
        /// <summary>
        /// After 0x11FF the low word resumes at 0x1202 (4610), skipping 0x1200 and 0x1201. The ten
        /// WMP_DRM and licensing codes that follow run unbroken to 0x120B (4619), so each entry
        /// here is one above the last.
        /// </summary>
        public static HRESULT NS_E_WMP_DRM_ACQUIRING_LICENSE
        {
            get { return 0xC00D1202; }
        }
        public static HRESULT NS_E_WMP_DRM_LICENSE_EXPIRED
        {
            get { return 0xC00D1203; }
        }
        public static HRESULT NS_E_WMP_DRM_LICENSE_NOTACQUIRED
        {
            get { return 0xC00D1204; }
        }
        public static HRESULT NS_E_WMP_DRM_LICENSE_NOTENABLED
        {
            get { return 0xC00D1205; }
        }
        public static HRESULT NS_E_WMP_DRM_LICENSE_UNUSABLE
        {
            get { return 0xC00D1206; }
        }
        public static HRESULT NS_E_WMP_DRM_LICENSE_CONTENT_REVOKED
        {
            get { return 0xC00D1207; }
        }
        public static HRESULT NS_E_WMP_DRM_LICENSE_NOSAP
        {
            get { return 0xC00D1208; }
        }
        public static HRESULT NS_E_WMP_DRM_UNABLE_TO_ACQUIRE_LICENSE
        {
            get { return 0xC00D1209; }
        }
        public static HRESULT NS_E_WMP_LICENSE_REQUIRED
        {
            get { return 0xC00D120A; }
        }
        public static HRESULT NS_E_WMP_PROTECTED_CONTENT
        {
            get { return 0xC00D120B; }
        }
        /// <summary>
        /// 0x122A is decimal 4650. It stands alone between the run ending at 0x120B and the PDA run
        /// beginning at 0x1234, so its neighbours differ from it by more than one.
        /// </summary>
        public static HRESULT NS_E_WMP_POLICY_VALUE_NOT_CONFIGURED
        {
            get { return 0xC00D122A; }
        }
        /// <summary>
        /// One unbroken run of twenty values spans 0x1234 (4660) to 0x1247 (4679).
        /// NS_E_INCOMPLETE_PLAYLIST sits inside it at 0x1242 and the two CANNOT_SYNC codes close
        /// it, although none of them carries the PDA prefix, so grouping these by name does not
        /// match grouping them by value.
        /// </summary>
        public static HRESULT NS_E_PDA_CANNOT_SYNC_FROM_INTERNET
        {
            get { return 0xC00D1234; }
        }
        public static HRESULT NS_E_PDA_CANNOT_SYNC_INVALID_PLAYLIST
        {
            get { return 0xC00D1235; }
        }
        public static HRESULT NS_E_PDA_FAILED_TO_SYNCHRONIZE_FILE
        {
            get { return 0xC00D1236; }
        }
        public static HRESULT NS_E_PDA_SYNC_FAILED
        {
            get { return 0xC00D1237; }
        }
        public static HRESULT NS_E_PDA_DELETE_FAILED
        {
            get { return 0xC00D1238; }
        }
        public static HRESULT NS_E_PDA_FAILED_TO_RETRIEVE_FILE
        {
            get { return 0xC00D1239; }
        }
        public static HRESULT NS_E_PDA_DEVICE_NOT_RESPONDING
        {
            get { return 0xC00D123A; }
        }
        public static HRESULT NS_E_PDA_FAILED_TO_TRANSCODE_PHOTO
        {
            get { return 0xC00D123B; }
        }
        public static HRESULT NS_E_PDA_FAILED_TO_ENCRYPT_TRANSCODED_FILE
        {
            get { return 0xC00D123C; }
        }
        public static HRESULT NS_E_PDA_CANNOT_TRANSCODE_TO_AUDIO
        {
            get { return 0xC00D123D; }
        }
        public static HRESULT NS_E_PDA_CANNOT_TRANSCODE_TO_VIDEO
        {
            get { return 0xC00D123E; }
        }
        public static HRESULT NS_E_PDA_CANNOT_TRANSCODE_TO_IMAGE
        {
            get { return 0xC00D123F; }
        }
        public static HRESULT NS_E_PDA_RETRIEVED_FILE_FILENAME_TOO_LONG
        {
            get { return 0xC00D1240; }
        }
        public static HRESULT NS_E_PDA_CEWMDM_DRM_ERROR
        {
            get { return 0xC00D1241; }
        }
        public static HRESULT NS_E_INCOMPLETE_PLAYLIST
        {
            get { return 0xC00D1242; }
        }
        public static HRESULT NS_E_PDA_SYNC_RUNNING
        {
            get { return 0xC00D1243; }
        }
        public static HRESULT NS_E_PDA_SYNC_LOGIN_ERROR
        {
            get { return 0xC00D1244; }
        }
        public static HRESULT NS_E_PDA_TRANSCODE_CODEC_NOT_FOUND
        {
            get { return 0xC00D1245; }
        }
        public static HRESULT NS_E_CANNOT_SYNC_DRM_TO_NON_JANUS_DEVICE
        {
            get { return 0xC00D1246; }
        }
        public static HRESULT NS_E_CANNOT_SYNC_PREVIOUS_SYNC_RUNNING
        {
            get { return 0xC00D1247; }
        }
        /// <summary>
        /// 0x125C is decimal 4700. From here the window-handle code and the BKGDOWNLOAD codes run
        /// without a gap through 0x126B (4715), sixteen values.
        /// NS_E_INTERFACE_NOT_REGISTERED_IN_GIT is placed at 0x126A, between two BKGDOWNLOAD
        /// entries.
        /// </summary>
        public static HRESULT NS_E_WMP_HWND_NOTFOUND
        {
            get { return 0xC00D125C; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_WRONG_NO_FILES
        {
            get { return 0xC00D125D; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_COMPLETECANCELLEDJOB
        {
            get { return 0xC00D125E; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_CANCELCOMPLETEDJOB
        {
            get { return 0xC00D125F; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_NOJOBPOINTER
        {
            get { return 0xC00D1260; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_INVALIDJOBSIGNATURE
        {
            get { return 0xC00D1261; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_FAILED_TO_CREATE_TEMPFILE
        {
            get { return 0xC00D1262; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_PLUGIN_FAILEDINITIALIZE
        {
            get { return 0xC00D1263; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_PLUGIN_FAILEDTOMOVEFILE
        {
            get { return 0xC00D1264; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_CALLFUNCFAILED
        {
            get { return 0xC00D1265; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_CALLFUNCTIMEOUT
        {
            get { return 0xC00D1266; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_CALLFUNCENDED
        {
            get { return 0xC00D1267; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_WMDUNPACKFAILED
        {
            get { return 0xC00D1268; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_FAILEDINITIALIZE
        {
            get { return 0xC00D1269; }
        }
        public static HRESULT NS_E_INTERFACE_NOT_REGISTERED_IN_GIT
        {
            get { return 0xC00D126A; }
        }
        public static HRESULT NS_E_BKGDOWNLOAD_INVALID_FILE_NAME
        {
            get { return 0xC00D126B; }
        }
        /// <summary>
        /// The next six names stand apart in value: 0x128E is 4750, 0x12C0 and 0x12C1 are 4800 and
        /// 4801, 0x12F2 is 4850, 0x12FC is 4860 and 0x1306 is 4870. Neighbouring names here are
        /// therefore not neighbouring numbers, and none of these values can be worked out from the
        /// one before it.
        /// </summary>
        public static HRESULT NS_E_IMAGE_DOWNLOAD_FAILED
        {
            get { return 0xC00D128E; }
        }
        public static HRESULT NS_E_WMP_UDRM_NOUSERLIST
        {
            get { return 0xC00D12C0; }
        }
        public static HRESULT NS_E_WMP_DRM_NOT_ACQUIRING
        {
            get { return 0xC00D12C1; }
        }
        public static HRESULT NS_E_WMP_BSTR_TOO_LONG
        {
            get { return 0xC00D12F2; }
        }
        public static HRESULT NS_E_WMP_AUTOPLAY_INVALID_STATE
        {
            get { return 0xC00D12FC; }
        }
        public static HRESULT NS_E_WMP_COMPONENT_REVOKED
        {
            get { return 0xC00D1306; }
        }
        /// <summary>
        /// The CURL and CURLHELPER codes span 0x1324 (4900) to 0x1331 (4913) but skip 0x132A. After
        /// NS_E_CURL_INVALIDURL at 0x1329, the next entry, NS_E_CURL_CANTWALK, is 0x132B, so
        /// counting entries from the start of this run gives a wrong value from that point on.
        /// </summary>
        public static HRESULT NS_E_CURL_NOTSAFE
        {
            get { return 0xC00D1324; }
        }
        public static HRESULT NS_E_CURL_INVALIDCHAR
        {
            get { return 0xC00D1325; }
        }
        public static HRESULT NS_E_CURL_INVALIDHOSTNAME
        {
            get { return 0xC00D1326; }
        }
        public static HRESULT NS_E_CURL_INVALIDPATH
        {
            get { return 0xC00D1327; }
        }
        public static HRESULT NS_E_CURL_INVALIDSCHEME
        {
            get { return 0xC00D1328; }
        }
        public static HRESULT NS_E_CURL_INVALIDURL
        {
            get { return 0xC00D1329; }
        }
        public static HRESULT NS_E_CURL_CANTWALK
        {
            get { return 0xC00D132B; }
        }
        public static HRESULT NS_E_CURL_INVALIDPORT
        {
            get { return 0xC00D132C; }
        }
        public static HRESULT NS_E_CURLHELPER_NOTADIRECTORY
        {
            get { return 0xC00D132D; }
        }
        public static HRESULT NS_E_CURLHELPER_NOTAFILE
        {
            get { return 0xC00D132E; }
        }
        public static HRESULT NS_E_CURL_CANTDECODE
        {
            get { return 0xC00D132F; }
        }
        public static HRESULT NS_E_CURLHELPER_NOTRELATIVE
        {
            get { return 0xC00D1330; }
        }
        public static HRESULT NS_E_CURL_INVALIDBUFFERSIZE
        {
            get { return 0xC00D1331; }
        }
        /// <summary>
        /// The subscription and purchase codes begin at 0x1356 (4950) and leave gaps at 0x1359,
        /// 0x135E and 0x1361. NS_E_ADVANCEDEDIT_TOO_MANY_PICTURES then jumps to 0x136A (4970), six
        /// above the entry before it.
        /// </summary>
        public static HRESULT NS_E_SUBSCRIPTIONSERVICE_PLAYBACK_DISALLOWED
        {
            get { return 0xC00D1356; }
        }
        public static HRESULT NS_E_CANNOT_BUY_OR_DOWNLOAD_FROM_MULTIPLE_SERVICES
        {
            get { return 0xC00D1357; }
        }
        public static HRESULT NS_E_CANNOT_BUY_OR_DOWNLOAD_CONTENT
        {
            get { return 0xC00D1358; }
        }
        public static HRESULT NS_E_NOT_CONTENT_PARTNER_TRACK
        {
            get { return 0xC00D135A; }
        }
        public static HRESULT NS_E_TRACK_DOWNLOAD_REQUIRES_ALBUM_PURCHASE
        {
            get { return 0xC00D135B; }
        }
        public static HRESULT NS_E_TRACK_DOWNLOAD_REQUIRES_PURCHASE
        {
            get { return 0xC00D135C; }
        }
        public static HRESULT NS_E_TRACK_PURCHASE_MAXIMUM_EXCEEDED
        {
            get { return 0xC00D135D; }
        }
        public static HRESULT NS_E_SUBSCRIPTIONSERVICE_LOGIN_FAILED
        {
            get { return 0xC00D135F; }
        }
        public static HRESULT NS_E_SUBSCRIPTIONSERVICE_DOWNLOAD_TIMEOUT
        {
            get { return 0xC00D1360; }
        }
        public static HRESULT NS_E_CONTENT_PARTNER_STILL_INITIALIZING
        {
            get { return 0xC00D1362; }
        }
        public static HRESULT NS_E_OPEN_CONTAINING_FOLDER_FAILED
        {
            get { return 0xC00D1363; }
        }
        public static HRESULT NS_E_ADVANCEDEDIT_TOO_MANY_PICTURES
        {
            get { return 0xC00D136A; }
        }
        /// <summary>
        /// A new block starts at 0x1388, which is decimal 5000. The redirect, stale-presentation
        /// and NAMESPACE codes run without a gap through 0x1397 (5015), sixteen values in all.
        /// </summary>
        public static HRESULT NS_E_REDIRECT
        {
            get { return 0xC00D1388; }
        }
        public static HRESULT NS_E_STALE_PRESENTATION
        {
            get { return 0xC00D1389; }
        }
        public static HRESULT NS_E_NAMESPACE_WRONG_PERSIST
        {
            get { return 0xC00D138A; }
        }
        public static HRESULT NS_E_NAMESPACE_WRONG_TYPE
        {
            get { return 0xC00D138B; }
        }
        public static HRESULT NS_E_NAMESPACE_NODE_CONFLICT
        {
            get { return 0xC00D138C; }
        }
        public static HRESULT NS_E_NAMESPACE_NODE_NOT_FOUND
        {
            get { return 0xC00D138D; }
        }
        public static HRESULT NS_E_NAMESPACE_BUFFER_TOO_SMALL
        {
            get { return 0xC00D138E; }
        }
        public static HRESULT NS_E_NAMESPACE_TOO_MANY_CALLBACKS
        {
            get { return 0xC00D138F; }
        }
        public static HRESULT NS_E_NAMESPACE_DUPLICATE_CALLBACK
        {
            get { return 0xC00D1390; }
        }
        public static HRESULT NS_E_NAMESPACE_CALLBACK_NOT_FOUND
        {
            get { return 0xC00D1391; }
        }
        public static HRESULT NS_E_NAMESPACE_NAME_TOO_LONG
        {
            get { return 0xC00D1392; }
        }
        public static HRESULT NS_E_NAMESPACE_DUPLICATE_NAME
        {
            get { return 0xC00D1393; }
        }
        public static HRESULT NS_E_NAMESPACE_EMPTY_NAME
        {
            get { return 0xC00D1394; }
        }
        public static HRESULT NS_E_NAMESPACE_INDEX_TOO_LARGE
        {
            get { return 0xC00D1395; }
        }
        public static HRESULT NS_E_NAMESPACE_BAD_NAME
        {
            get { return 0xC00D1396; }
        }
        public static HRESULT NS_E_NAMESPACE_WRONG_SECURITY
        {
            get { return 0xC00D1397; }
        }
        /// <summary>
        /// The CACHE codes take 0x13EC to 0x13F1, decimal 5100 to 5105, six contiguous values. The
        /// gap after 0x1397 is 0x55, which is 85.
        /// </summary>
        public static HRESULT NS_E_CACHE_ARCHIVE_CONFLICT
        {
            get { return 0xC00D13EC; }
        }
        public static HRESULT NS_E_CACHE_ORIGIN_SERVER_NOT_FOUND
        {
            get { return 0xC00D13ED; }
        }
        public static HRESULT NS_E_CACHE_ORIGIN_SERVER_TIMEOUT
        {
            get { return 0xC00D13EE; }
        }
        public static HRESULT NS_E_CACHE_NOT_BROADCAST
        {
            get { return 0xC00D13EF; }
        }
        public static HRESULT NS_E_CACHE_CANNOT_BE_CACHED
        {
            get { return 0xC00D13F0; }
        }
        public static HRESULT NS_E_CACHE_NOT_MODIFIED
        {
            get { return 0xC00D13F1; }
        }
        /// <summary>
        /// The publishing-point and plugin codes run unbroken from 0x1450 (5200) to 0x145E (5214).
        /// NS_E_INVALID_OPERATING_SYSTEM_VERSION at 0x1459 and NS_E_WRONG_OS_VERSION at 0x145D are
        /// different values, so a comparison against one of them never matches the other.
        /// </summary>
        public static HRESULT NS_E_CANNOT_REMOVE_PUBLISHING_POINT
        {
            get { return 0xC00D1450; }
        }
        public static HRESULT NS_E_CANNOT_REMOVE_PLUGIN
        {
            get { return 0xC00D1451; }
        }
        public static HRESULT NS_E_WRONG_PUBLISHING_POINT_TYPE
        {
            get { return 0xC00D1452; }
        }
        public static HRESULT NS_E_UNSUPPORTED_LOAD_TYPE
        {
            get { return 0xC00D1453; }
        }
        public static HRESULT NS_E_INVALID_PLUGIN_LOAD_TYPE_CONFIGURATION
        {
            get { return 0xC00D1454; }
        }
        public static HRESULT NS_E_INVALID_PUBLISHING_POINT_NAME
        {
            get { return 0xC00D1455; }
        }
        public static HRESULT NS_E_TOO_MANY_MULTICAST_SINKS
        {
            get { return 0xC00D1456; }
        }
        public static HRESULT NS_E_PUBLISHING_POINT_INVALID_REQUEST_WHILE_STARTED
        {
            get { return 0xC00D1457; }
        }
        public static HRESULT NS_E_MULTICAST_PLUGIN_NOT_ENABLED
        {
            get { return 0xC00D1458; }
        }
        public static HRESULT NS_E_INVALID_OPERATING_SYSTEM_VERSION
        {
            get { return 0xC00D1459; }
        }
        public static HRESULT NS_E_PUBLISHING_POINT_REMOVED
        {
            get { return 0xC00D145A; }
        }
        public static HRESULT NS_E_INVALID_PUSH_PUBLISHING_POINT_START_REQUEST
        {
            get { return 0xC00D145B; }
        }
        public static HRESULT NS_E_UNSUPPORTED_LANGUAGE
        {
            get { return 0xC00D145C; }
        }
        public static HRESULT NS_E_WRONG_OS_VERSION
        {
            get { return 0xC00D145D; }
        }
        public static HRESULT NS_E_PUBLISHING_POINT_STOPPED
        {
            get { return 0xC00D145E; }
        }
        /// <summary>
        /// The PLAYLIST codes, together with the empty-playlist entry, occupy 0x14B4 to 0x14BD,
        /// decimal 5300 to 5309, ten consecutive values.
        /// </summary>
        public static HRESULT NS_E_PLAYLIST_ENTRY_ALREADY_PLAYING
        {
            get { return 0xC00D14B4; }
        }
        public static HRESULT NS_E_EMPTY_PLAYLIST
        {
            get { return 0xC00D14B5; }
        }
        public static HRESULT NS_E_PLAYLIST_PARSE_FAILURE
        {
            get { return 0xC00D14B6; }
        }
        public static HRESULT NS_E_PLAYLIST_UNSUPPORTED_ENTRY
        {
            get { return 0xC00D14B7; }
        }
        public static HRESULT NS_E_PLAYLIST_ENTRY_NOT_IN_PLAYLIST
        {
            get { return 0xC00D14B8; }
        }
        public static HRESULT NS_E_PLAYLIST_ENTRY_SEEK
        {
            get { return 0xC00D14B9; }
        }
        public static HRESULT NS_E_PLAYLIST_RECURSIVE_PLAYLISTS
        {
            get { return 0xC00D14BA; }
        }
        public static HRESULT NS_E_PLAYLIST_TOO_MANY_NESTED_PLAYLISTS
        {
            get { return 0xC00D14BB; }
        }
        public static HRESULT NS_E_PLAYLIST_SHUTDOWN
        {
            get { return 0xC00D14BC; }
        }
        public static HRESULT NS_E_PLAYLIST_END_RECEDING
        {
            get { return 0xC00D14BD; }
        }
        /// <summary>
        /// At 0x1518 (5400) a run begins that skips 0x1519. NS_E_INVALID_PUSH_TEMPLATE is therefore
        /// 0x151A, and the run ends at NS_E_PUSH_DUPLICATE_PUBLISHING_POINT_NAME, 0x1520 (5408).
        /// </summary>
        public static HRESULT NS_E_DATAPATH_NO_SINK
        {
            get { return 0xC00D1518; }
        }
        public static HRESULT NS_E_INVALID_PUSH_TEMPLATE
        {
            get { return 0xC00D151A; }
        }
        public static HRESULT NS_E_INVALID_PUSH_PUBLISHING_POINT
        {
            get { return 0xC00D151B; }
        }
        public static HRESULT NS_E_CRITICAL_ERROR
        {
            get { return 0xC00D151C; }
        }
        public static HRESULT NS_E_NO_NEW_CONNECTIONS
        {
            get { return 0xC00D151D; }
        }
        public static HRESULT NS_E_WSX_INVALID_VERSION
        {
            get { return 0xC00D151E; }
        }
        public static HRESULT NS_E_HEADER_MISMATCH
        {
            get { return 0xC00D151F; }
        }
        public static HRESULT NS_E_PUSH_DUPLICATE_PUBLISHING_POINT_NAME
        {
            get { return 0xC00D1520; }
        }
        /// <summary>
        /// The script, plugin, logging, port and archive codes run unbroken from 0x157C (5500) to
        /// 0x1590 (5520), twenty-one values.
        /// </summary>
        public static HRESULT NS_E_NO_SCRIPT_ENGINE
        {
            get { return 0xC00D157C; }
        }
        public static HRESULT NS_E_PLUGIN_ERROR_REPORTED
        {
            get { return 0xC00D157D; }
        }
        public static HRESULT NS_E_SOURCE_PLUGIN_NOT_FOUND
        {
            get { return 0xC00D157E; }
        }
        public static HRESULT NS_E_PLAYLIST_PLUGIN_NOT_FOUND
        {
            get { return 0xC00D157F; }
        }
        public static HRESULT NS_E_DATA_SOURCE_ENUMERATION_NOT_SUPPORTED
        {
            get { return 0xC00D1580; }
        }
        public static HRESULT NS_E_MEDIA_PARSER_INVALID_FORMAT
        {
            get { return 0xC00D1581; }
        }
        public static HRESULT NS_E_SCRIPT_DEBUGGER_NOT_INSTALLED
        {
            get { return 0xC00D1582; }
        }
        public static HRESULT NS_E_FEATURE_REQUIRES_ENTERPRISE_SERVER
        {
            get { return 0xC00D1583; }
        }
        public static HRESULT NS_E_WIZARD_RUNNING
        {
            get { return 0xC00D1584; }
        }
        public static HRESULT NS_E_INVALID_LOG_URL
        {
            get { return 0xC00D1585; }
        }
        public static HRESULT NS_E_INVALID_MTU_RANGE
        {
            get { return 0xC00D1586; }
        }
        public static HRESULT NS_E_INVALID_PLAY_STATISTICS
        {
            get { return 0xC00D1587; }
        }
        public static HRESULT NS_E_LOG_NEED_TO_BE_SKIPPED
        {
            get { return 0xC00D1588; }
        }
        public static HRESULT NS_E_HTTP_TEXT_DATACONTAINER_SIZE_LIMIT_EXCEEDED
        {
            get { return 0xC00D1589; }
        }
        /// <summary>
        /// NS_E_PORT_IN_USE (0x158A) and NS_E_PORT_IN_USE_HTTP (0x158B) are separate adjacent
        /// codes. A comparison against one of them does not match the other.
        /// </summary>
        public static HRESULT NS_E_PORT_IN_USE
        {
            get { return 0xC00D158A; }
        }
        public static HRESULT NS_E_PORT_IN_USE_HTTP
        {
            get { return 0xC00D158B; }
        }
        public static HRESULT NS_E_HTTP_TEXT_DATACONTAINER_INVALID_SERVER_RESPONSE
        {
            get { return 0xC00D158C; }
        }
        public static HRESULT NS_E_ARCHIVE_REACH_QUOTA
        {
            get { return 0xC00D158D; }
        }
        public static HRESULT NS_E_ARCHIVE_ABORT_DUE_TO_BCAST
        {
            get { return 0xC00D158E; }
        }
        public static HRESULT NS_E_ARCHIVE_GAP_DETECTED
        {
            get { return 0xC00D158F; }
        }
        public static HRESULT NS_E_AUTHORIZATION_FILE_NOT_FOUND
        {
            get { return 0xC00D1590; }
        }
        /// <summary>
        /// This is the largest jump in the list, from 0x1590 to 0x1B58. It opens a block at decimal
        /// 7000, and every code from here to the end is consecutive, sixty values through 0x1B93
        /// (7059). Any entry in this block can be checked by adding its position to 0x1B58; for
        /// example, the sixth entry, NS_E_TOO_MANY_VIDEO, is 0x1B58 + 5 = 0x1B5D.
        /// </summary>
        public static HRESULT NS_E_BAD_MARKIN
        {
            get { return 0xC00D1B58; }
        }
        public static HRESULT NS_E_BAD_MARKOUT
        {
            get { return 0xC00D1B59; }
        }
        public static HRESULT NS_E_NOMATCHING_MEDIASOURCE
        {
            get { return 0xC00D1B5A; }
        }
        public static HRESULT NS_E_UNSUPPORTED_SOURCETYPE
        {
            get { return 0xC00D1B5B; }
        }
        public static HRESULT NS_E_TOO_MANY_AUDIO
        {
            get { return 0xC00D1B5C; }
        }
        public static HRESULT NS_E_TOO_MANY_VIDEO
        {
            get { return 0xC00D1B5D; }
        }
        public static HRESULT NS_E_NOMATCHING_ELEMENT
        {
            get { return 0xC00D1B5E; }
        }
        public static HRESULT NS_E_MISMATCHED_MEDIACONTENT
        {
            get { return 0xC00D1B5F; }
        }
        public static HRESULT NS_E_CANNOT_DELETE_ACTIVE_SOURCEGROUP
        {
            get { return 0xC00D1B60; }
        }
        /// <summary>
        /// The three AUDIODEVICE codes at 0x1B61–0x1B63 are followed at once by the two VIDEODEVICE
        /// codes at 0x1B64–0x1B65. A single range test from 0x1B61 to 0x1B65 therefore covers all
        /// five names, and no narrower range does.
        /// </summary>
        public static HRESULT NS_E_AUDIODEVICE_BUSY
        {
            get { return 0xC00D1B61; }
        }
        public static HRESULT NS_E_AUDIODEVICE_UNEXPECTED
        {
            get { return 0xC00D1B62; }
        }
        public static HRESULT NS_E_AUDIODEVICE_BADFORMAT
        {
            get { return 0xC00D1B63; }
        }
        public static HRESULT NS_E_VIDEODEVICE_BUSY
        {
            get { return 0xC00D1B64; }
        }
        public static HRESULT NS_E_VIDEODEVICE_UNEXPECTED
        {
            get { return 0xC00D1B65; }
        }
        /// <summary>
        /// NS_E_INVALIDCALL_WHILE_ENCODER_RUNNING (0x1B66), NS_E_INVALIDCALL_WHILE_ARCHIVAL_RUNNING
        /// (0x1B74) and NS_E_INVALIDCALL_WHILE_ENCODER_STOPPED (0x1B7F) are three distinct codes.
        /// The last lies 0x19, or 25, above the first, so none of them stands in for another.
        /// </summary>
        public static HRESULT NS_E_INVALIDCALL_WHILE_ENCODER_RUNNING
        {
            get { return 0xC00D1B66; }
        }
        public static HRESULT NS_E_NO_PROFILE_IN_SOURCEGROUP
        {
            get { return 0xC00D1B67; }
        }
        public static HRESULT NS_E_VIDEODRIVER_UNSTABLE
        {
            get { return 0xC00D1B68; }
        }
        public static HRESULT NS_E_VIDCAPSTARTFAILED
        {
            get { return 0xC00D1B69; }
        }
        public static HRESULT NS_E_VIDSOURCECOMPRESSION
        {
            get { return 0xC00D1B6A; }
        }
        public static HRESULT NS_E_VIDSOURCESIZE
        {
            get { return 0xC00D1B6B; }
        }
        public static HRESULT NS_E_ICMQUERYFORMAT
        {
            get { return 0xC00D1B6C; }
        }
        public static HRESULT NS_E_VIDCAPCREATEWINDOW
        {
            get { return 0xC00D1B6D; }
        }
        public static HRESULT NS_E_VIDCAPDRVINUSE
        {
            get { return 0xC00D1B6E; }
        }
        public static HRESULT NS_E_NO_MEDIAFORMAT_IN_SOURCE
        {
            get { return 0xC00D1B6F; }
        }
        public static HRESULT NS_E_NO_VALID_OUTPUT_STREAM
        {
            get { return 0xC00D1B70; }
        }
        public static HRESULT NS_E_NO_VALID_SOURCE_PLUGIN
        {
            get { return 0xC00D1B71; }
        }
        public static HRESULT NS_E_NO_ACTIVE_SOURCEGROUP
        {
            get { return 0xC00D1B72; }
        }
        public static HRESULT NS_E_NO_SCRIPT_STREAM
        {
            get { return 0xC00D1B73; }
        }
        public static HRESULT NS_E_INVALIDCALL_WHILE_ARCHIVAL_RUNNING
        {
            get { return 0xC00D1B74; }
        }
        /// <summary>
        /// 0x1B75 is decimal 7029, the thirtieth entry of the block that starts at 7000.
        /// </summary>
        public static HRESULT NS_E_INVALIDPACKETSIZE
        {
            get { return 0xC00D1B75; }
        }
        public static HRESULT NS_E_PLUGIN_CLSID_INVALID
        {
            get { return 0xC00D1B76; }
        }
        public static HRESULT NS_E_UNSUPPORTED_ARCHIVETYPE
        {
            get { return 0xC00D1B77; }
        }
        public static HRESULT NS_E_UNSUPPORTED_ARCHIVEOPERATION
        {
            get { return 0xC00D1B78; }
        }
        public static HRESULT NS_E_ARCHIVE_FILENAME_NOTSET
        {
            get { return 0xC00D1B79; }
        }
        public static HRESULT NS_E_SOURCEGROUP_NOTPREPARED
        {
            get { return 0xC00D1B7A; }
        }
        public static HRESULT NS_E_PROFILE_MISMATCH
        {
            get { return 0xC00D1B7B; }
        }
        public static HRESULT NS_E_INCORRECTCLIPSETTINGS
        {
            get { return 0xC00D1B7C; }
        }
        public static HRESULT NS_E_NOSTATSAVAILABLE
        {
            get { return 0xC00D1B7D; }
        }
        public static HRESULT NS_E_NOTARCHIVING
        {
            get { return 0xC00D1B7E; }
        }
        public static HRESULT NS_E_INVALIDCALL_WHILE_ENCODER_STOPPED
        {
            get { return 0xC00D1B7F; }
        }
        public static HRESULT NS_E_NOSOURCEGROUPS
        {
            get { return 0xC00D1B80; }
        }
        public static HRESULT NS_E_INVALIDINPUTFPS
        {
            get { return 0xC00D1B81; }
        }
        public static HRESULT NS_E_NO_DATAVIEW_SUPPORT
        {
            get { return 0xC00D1B82; }
        }
        public static HRESULT NS_E_CODEC_UNAVAILABLE
        {
            get { return 0xC00D1B83; }
        }
        public static HRESULT NS_E_ARCHIVE_SAME_AS_INPUT
        {
            get { return 0xC00D1B84; }
        }
        public static HRESULT NS_E_SOURCE_NOTSPECIFIED
        {
            get { return 0xC00D1B85; }
        }
        public static HRESULT NS_E_NO_REALTIME_TIMECOMPRESSION
        {
            get { return 0xC00D1B86; }
        }
        public static HRESULT NS_E_UNSUPPORTED_ENCODER_DEVICE
        {
            get { return 0xC00D1B87; }
        }
        public static HRESULT NS_E_UNEXPECTED_DISPLAY_SETTINGS
        {
            get { return 0xC00D1B88; }
        }
        public static HRESULT NS_E_NO_AUDIODATA
        {
            get { return 0xC00D1B89; }
        }
        public static HRESULT NS_E_INPUTSOURCE_PROBLEM
        {
            get { return 0xC00D1B8A; }
        }
        public static HRESULT NS_E_WME_VERSION_MISMATCH
        {
            get { return 0xC00D1B8B; }
        }
        public static HRESULT NS_E_NO_REALTIME_PREPROCESS
        {
            get { return 0xC00D1B8C; }
        }
        public static HRESULT NS_E_NO_REPEAT_PREPROCESS
        {
            get { return 0xC00D1B8D; }
        }
        public static HRESULT NS_E_CANNOT_PAUSE_LIVEBROADCAST
        {
            get { return 0xC00D1B8E; }
        }
        /// <summary>
        /// NS_E_DRM_PROFILE_NOT_SET (0x1B8F) and NS_E_DUPLICATE_DRMPROFILE (0x1B90) are adjacent,
        /// different values. The low word crosses from 0x1B8F to 0x1B90 here, so a check on only
        /// the lower byte fails to tell this block apart from other blocks.
        /// </summary>
        public static HRESULT NS_E_DRM_PROFILE_NOT_SET
        {
            get { return 0xC00D1B8F; }
        }
        public static HRESULT NS_E_DUPLICATE_DRMPROFILE
        {
            get { return 0xC00D1B90; }
        }
        public static HRESULT NS_E_INVALID_DEVICE
        {
            get { return 0xC00D1B91; }
        }
        public static HRESULT NS_E_SPEECHEDL_ON_NON_MIXEDMODE
        {
            get { return 0xC00D1B92; }
        }
        /// <summary>
        /// This is the last and highest value in the list. 0xC00D1B93 is 3222084499 unsigned, or
        /// −1072882797 when read as a signed int, since 4294967296 minus 3222084499 is 1072882797.
        /// Its low word 0x1B93 is decimal 7059.
        /// </summary>
        public static HRESULT NS_E_DRM_PASSWORD_TOO_LONG
        {
            get { return 0xC00D1B93; }
        }
    }
}
