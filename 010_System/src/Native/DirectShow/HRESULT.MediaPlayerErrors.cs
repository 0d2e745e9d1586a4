/*
 * Supplies named HRESULT values as static read-only properties on the partial HRESULT class, each
 * getter turning one fixed unsigned literal into an HRESULT through a cast and returning it. The
 * properties keep no fields, share no state and need no order of calls; a read does nothing beyond
 * that one conversion. The values rise strictly down the file from 3222081697 to 3222082043, in
 * twelve unbroken runs separated by jumps, so no two properties share a value. Because the class
 * is declared IEquatable<HRESULT> and IComparable, a status returned elsewhere can be matched
 * against these properties with Equals or ordered with CompareTo.
 */
namespace System.Native.DirectShow {
    public partial class HRESULT: IComparable, IEquatable<HRESULT> {
        
        /// <summary>
        /// The getter has no backing field, so every read evaluates the cast again and nothing is
        /// cached between reads. The property is static, so callers read it from the type without
        /// an HRESULT instance. Since no state is written, concurrent reads from several threads
        /// touch no shared field in the shown code.
        /// </summary>
        public static HRESULT NS_E_WMPCORE_PLAYLIST_ITEM_ALTERNATE_NAME_NOT_FOUND {
        get {
        // The literal is larger than int.MaxValue (2147483647), so C# gives it the type uint. A
        // cast to a class type can only go through a user-defined explicit conversion, so this
        // line compiles only while HRESULT declares a conversion that accepts uint or a type uint
        // widens to, such as long. Every property below depends on that same conversion.
        return (HRESULT)3222081697;
        }
        }
        
        /// <summary>
        /// Values in this first run go up by exactly one per property: 3222081697 above, 3222081698
        /// here, 3222081699 next, and so on.
        /// </summary>
        public static HRESULT NS_E_WMPCORE_PLAYLIST_ITEM_ALTERNATE_MORPH_FAILED {
        get {
        return (HRESULT)3222081698;
        }
        }
        
        /// <summary>
        /// Because this is a property and not a const, its value exists only at run time. It cannot
        /// serve as a case label in a switch or as an attribute argument; code that branches on it
        /// has to compare values, for example with Equals, instead.
        /// </summary>
        public static HRESULT NS_E_WMPCORE_PLAYLIST_ITEM_ALTERNATE_INIT_FAILED {
        get {
        return (HRESULT)3222081699;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_MEDIA_ALTERNATE_REF_EMPTY {
        get {
        return (HRESULT)3222081700;
        }
        }
        
        /// <summary>
        /// Values stay strictly ascending in file order. A new entry keeps that rule only if it
        /// goes between its numeric neighbours and uses a number not already taken here.
        /// </summary>
        public static HRESULT NS_E_WMPCORE_PLAYLIST_NO_EVENT_NAME {
        get {
        return (HRESULT)3222081701;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_PLAYLIST_EVENT_ATTRIBUTE_ABSENT {
        get {
        return (HRESULT)3222081702;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_PLAYLIST_EVENT_EMPTY {
        get {
        return (HRESULT)3222081703;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_PLAYLIST_STACK_EMPTY {
        get {
        return (HRESULT)3222081704;
        }
        }
        
        /// <summary>
        /// 3222081705 closes the first unbroken run, the nine values 3222081697 through 3222081705.
        /// </summary>
        public static HRESULT NS_E_WMPCORE_CURRENT_MEDIA_NOT_ACTIVE {
        get {
        return (HRESULT)3222081705;
        }
        }
        
        /// <summary>
        /// The value jumps from 3222081705 to 3222081707, so 3222081706 has no property. A status
        /// equal to 3222081706 matches no name in this file.
        /// </summary>
        public static HRESULT NS_E_WMPCORE_USER_CANCEL {
        get {
        return (HRESULT)3222081707;
        }
        }
        
        /// <summary>
        /// Each value here belongs to only one property. Equals against one property can therefore
        /// match a status for at most one name in this file.
        /// </summary>
        public static HRESULT NS_E_WMPCORE_PLAYLIST_REPEAT_EMPTY {
        get {
        return (HRESULT)3222081708;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_PLAYLIST_REPEAT_START_MEDIA_NONE {
        get {
        return (HRESULT)3222081709;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_PLAYLIST_REPEAT_END_MEDIA_NONE {
        get {
        return (HRESULT)3222081710;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_INVALID_PLAYLIST_URL {
        get {
        return (HRESULT)3222081711;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_MISMATCHED_RUNTIME {
        get {
        return (HRESULT)3222081712;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_PLAYLIST_IMPORT_FAILED_NO_ITEMS {
        get {
        return (HRESULT)3222081713;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_VIDEO_TRANSFORM_FILTER_INSERTION {
        get {
        return (HRESULT)3222081714;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_MEDIA_UNAVAILABLE {
        get {
        return (HRESULT)3222081715;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_WMX_ENTRYREF_NO_REF {
        get {
        return (HRESULT)3222081716;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_NO_PLAYABLE_MEDIA_IN_PLAYLIST {
        get {
        return (HRESULT)3222081717;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_PLAYLIST_EMPTY_NESTED_PLAYLIST_SKIPPED_ITEMS {
        get {
        return (HRESULT)3222081718;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_BUSY {
        get {
        return (HRESULT)3222081719;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_MEDIA_CHILD_PLAYLIST_UNAVAILABLE {
        get {
        return (HRESULT)3222081720;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_MEDIA_NO_CHILD_PLAYLIST {
        get {
        return (HRESULT)3222081721;
        }
        }
        
        /// <summary>
        /// NS_E_WMPCORE_FILE_NOT_FOUND and NS_E_WMPCORE_TEMP_FILE_NOT_FOUND sit on the adjacent
        /// values 3222081722 and 3222081723. They are distinct values, so a check against one does
        /// not match a status equal to the other.
        /// </summary>
        public static HRESULT NS_E_WMPCORE_FILE_NOT_FOUND {
        get {
        return (HRESULT)3222081722;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_TEMP_FILE_NOT_FOUND {
        get {
        return (HRESULT)3222081723;
        }
        }
        
        /// <summary>
        /// The name prefix changes here while the numbers keep rising by one, from 3222081723 above
        /// to 3222081724. A prefix does not mark its own numeric block.
        /// </summary>
        public static HRESULT NS_E_WMDM_REVOKED {
        get {
        return (HRESULT)3222081724;
        }
        }
        
        public static HRESULT NS_E_DDRAW_GENERIC {
        get {
        return (HRESULT)3222081725;
        }
        }
        
        public static HRESULT NS_E_DISPLAY_MODE_CHANGE_FAILED {
        get {
        return (HRESULT)3222081726;
        }
        }
        
        public static HRESULT NS_E_PLAYLIST_CONTAINS_ERRORS {
        get {
        return (HRESULT)3222081727;
        }
        }
        
        public static HRESULT NS_E_CHANGING_PROXY_NAME {
        get {
        return (HRESULT)3222081728;
        }
        }
        
        public static HRESULT NS_E_CHANGING_PROXY_PORT {
        get {
        return (HRESULT)3222081729;
        }
        }
        
        public static HRESULT NS_E_CHANGING_PROXY_EXCEPTIONLIST {
        get {
        return (HRESULT)3222081730;
        }
        }
        
        public static HRESULT NS_E_CHANGING_PROXYBYPASS {
        get {
        return (HRESULT)3222081731;
        }
        }
        
        public static HRESULT NS_E_CHANGING_PROXY_PROTOCOL_NOT_FOUND {
        get {
        return (HRESULT)3222081732;
        }
        }
        
        public static HRESULT NS_E_GRAPH_NOAUDIOLANGUAGE {
        get {
        return (HRESULT)3222081733;
        }
        }
        
        public static HRESULT NS_E_GRAPH_NOAUDIOLANGUAGESELECTED {
        get {
        return (HRESULT)3222081734;
        }
        }
        
        public static HRESULT NS_E_CORECD_NOTAMEDIACD {
        get {
        return (HRESULT)3222081735;
        }
        }
        
        /// <summary>
        /// The NS_E_WMPCORE_ prefix appears again at 3222081736 after other names in between.
        /// Properties that share a prefix are not all contiguous, so an entry is found by its
        /// value, not by its prefix.
        /// </summary>
        public static HRESULT NS_E_WMPCORE_MEDIA_URL_TOO_LONG {
        get {
        return (HRESULT)3222081736;
        }
        }
        
        public static HRESULT NS_E_WMPFLASH_CANT_FIND_COM_SERVER {
        get {
        return (HRESULT)3222081737;
        }
        }
        
        public static HRESULT NS_E_WMPFLASH_INCOMPATIBLEVERSION {
        get {
        return (HRESULT)3222081738;
        }
        }
        
        public static HRESULT NS_E_WMPOCXGRAPH_IE_DISALLOWS_ACTIVEX_CONTROLS {
        get {
        return (HRESULT)3222081739;
        }
        }
        
        public static HRESULT NS_E_NEED_CORE_REFERENCE {
        get {
        return (HRESULT)3222081740;
        }
        }
        
        public static HRESULT NS_E_MEDIACD_READ_ERROR {
        get {
        return (HRESULT)3222081741;
        }
        }
        
        public static HRESULT NS_E_IE_DISALLOWS_ACTIVEX_CONTROLS {
        get {
        return (HRESULT)3222081742;
        }
        }
        
        public static HRESULT NS_E_FLASH_PLAYBACK_NOT_ALLOWED {
        get {
        return (HRESULT)3222081743;
        }
        }
        
        public static HRESULT NS_E_UNABLE_TO_CREATE_RIP_LOCATION {
        get {
        return (HRESULT)3222081744;
        }
        }
        
        public static HRESULT NS_E_WMPCORE_SOME_CODECS_MISSING {
        get {
        return (HRESULT)3222081745;
        }
        }
        
        public static HRESULT NS_E_WMP_RIP_FAILED {
        get {
        return (HRESULT)3222081746;
        }
        }
        
        public static HRESULT NS_E_WMP_FAILED_TO_RIP_TRACK {
        get {
        return (HRESULT)3222081747;
        }
        }
        
        public static HRESULT NS_E_WMP_ERASE_FAILED {
        get {
        return (HRESULT)3222081748;
        }
        }
        
        public static HRESULT NS_E_WMP_FORMAT_FAILED {
        get {
        return (HRESULT)3222081749;
        }
        }
        
        public static HRESULT NS_E_WMP_CANNOT_BURN_NON_LOCAL_FILE {
        get {
        return (HRESULT)3222081750;
        }
        }
        
        public static HRESULT NS_E_WMP_FILE_TYPE_CANNOT_BURN_TO_AUDIO_CD {
        get {
        return (HRESULT)3222081751;
        }
        }
        
        public static HRESULT NS_E_WMP_FILE_DOES_NOT_FIT_ON_CD {
        get {
        return (HRESULT)3222081752;
        }
        }
        
        public static HRESULT NS_E_WMP_FILE_NO_DURATION {
        get {
        return (HRESULT)3222081753;
        }
        }
        
        /// <summary>
        /// 3222081754 closes the second run, the 48 values 3222081707 through 3222081754.
        /// </summary>
        public static HRESULT NS_E_PDA_FAILED_TO_BURN {
        get {
        return (HRESULT)3222081754;
        }
        }
        
        /// <summary>
        /// 3222081755 has no property, so the value goes from 3222081754 straight to 3222081756.
        /// </summary>
        public static HRESULT NS_E_FAILED_DOWNLOAD_ABORT_BURN {
        get {
        return (HRESULT)3222081756;
        }
        }
        
        /// <summary>
        /// 3222081757 ends the two-value run 3222081756 to 3222081757. It is the last value before
        /// the widest jump in the file.
        /// </summary>
        public static HRESULT NS_E_WMPCORE_DEVICE_DRIVERS_MISSING {
        get {
        return (HRESULT)3222081757;
        }
        }
        
        /// <summary>
        /// The step from 3222081757 to 3222081830 is 73, so the 72 values 3222081758 through
        /// 3222081829 have no property. This value opens a run of four that ends at 3222081833.
        /// </summary>
        public static HRESULT NS_E_WMPIM_USEROFFLINE {
        get {
        return (HRESULT)3222081830;
        }
        }
        
        public static HRESULT NS_E_WMPIM_USERCANCELED {
        get {
        return (HRESULT)3222081831;
        }
        }
        
        public static HRESULT NS_E_WMPIM_DIALUPFAILED {
        get {
        return (HRESULT)3222081832;
        }
        }
        
        /// <summary>
        /// 3222081833 ends the run 3222081830 through 3222081833. Its name uses a different prefix
        /// from the three before it, but the numbers still rise by one.
        /// </summary>
        public static HRESULT NS_E_WINSOCK_ERROR_STRING {
        get {
        return (HRESULT)3222081833;
        }
        }
        
        /// <summary>
        /// The step from 3222081833 to 3222081840 is 7, so the six values 3222081834 through
        /// 3222081839 have no property. A run of five, 3222081840 through 3222081844, starts here.
        /// </summary>
        public static HRESULT NS_E_WMPBR_NOLISTENER {
        get {
        return (HRESULT)3222081840;
        }
        }
        
        public static HRESULT NS_E_WMPBR_BACKUPCANCEL {
        get {
        return (HRESULT)3222081841;
        }
        }
        
        public static HRESULT NS_E_WMPBR_RESTORECANCEL {
        get {
        return (HRESULT)3222081842;
        }
        }
        
        public static HRESULT NS_E_WMPBR_ERRORWITHURL {
        get {
        return (HRESULT)3222081843;
        }
        }
        
        public static HRESULT NS_E_WMPBR_NAMECOLLISION {
        get {
        return (HRESULT)3222081844;
        }
        }
        
        /// <summary>
        /// 3222081845 and 3222081846 have no property. The NS_E_WMPBR_ names continue at 3222081847
        /// after that two-value jump.
        /// </summary>
        public static HRESULT NS_E_WMPBR_DRIVE_INVALID {
        get {
        return (HRESULT)3222081847;
        }
        }
        
        /// <summary>
        /// 3222081848 ends the two-value run 3222081847 to 3222081848. Every value from 3222081840
        /// to here that has a property carries the NS_E_WMPBR_ prefix.
        /// </summary>
        public static HRESULT NS_E_WMPBR_BACKUPRESTOREFAILED {
        get {
        return (HRESULT)3222081848;
        }
        }
        
        /// <summary>
        /// The step from 3222081848 to 3222081880 is 32, so the 31 values 3222081849 through
        /// 3222081879 have no property. This opens a run of seven NS_E_WMP_CONVERT_ names.
        /// </summary>
        public static HRESULT NS_E_WMP_CONVERT_FILE_FAILED {
        get {
        return (HRESULT)3222081880;
        }
        }
        
        public static HRESULT NS_E_WMP_CONVERT_NO_RIGHTS_ERRORURL {
        get {
        return (HRESULT)3222081881;
        }
        }
        
        public static HRESULT NS_E_WMP_CONVERT_NO_RIGHTS_NOERRORURL {
        get {
        return (HRESULT)3222081882;
        }
        }
        
        public static HRESULT NS_E_WMP_CONVERT_FILE_CORRUPT {
        get {
        return (HRESULT)3222081883;
        }
        }
        
        public static HRESULT NS_E_WMP_CONVERT_PLUGIN_UNAVAILABLE_ERRORURL {
        get {
        return (HRESULT)3222081884;
        }
        }
        
        public static HRESULT NS_E_WMP_CONVERT_PLUGIN_UNAVAILABLE_NOERRORURL {
        get {
        return (HRESULT)3222081885;
        }
        }
        
        /// <summary>
        /// 3222081886 ends the seven-value run 3222081880 through 3222081886.
        /// </summary>
        public static HRESULT NS_E_WMP_CONVERT_PLUGIN_UNKNOWN_FILE_OWNER {
        get {
        return (HRESULT)3222081886;
        }
        }
        
        /// <summary>
        /// 3222081887 has no property. This value opens a run of 21 names, all with the NS_E_DVD_
        /// prefix, covering 3222081888 through 3222081908.
        /// </summary>
        public static HRESULT NS_E_DVD_DISC_COPY_PROTECT_OUTPUT_NS {
        get {
        return (HRESULT)3222081888;
        }
        }
        
        public static HRESULT NS_E_DVD_DISC_COPY_PROTECT_OUTPUT_FAILED {
        get {
        return (HRESULT)3222081889;
        }
        }
        
        public static HRESULT NS_E_DVD_NO_SUBPICTURE_STREAM {
        get {
        return (HRESULT)3222081890;
        }
        }
        
        public static HRESULT NS_E_DVD_COPY_PROTECT {
        get {
        return (HRESULT)3222081891;
        }
        }
        
        public static HRESULT NS_E_DVD_AUTHORING_PROBLEM {
        get {
        return (HRESULT)3222081892;
        }
        }
        
        public static HRESULT NS_E_DVD_INVALID_DISC_REGION {
        get {
        return (HRESULT)3222081893;
        }
        }
        
        public static HRESULT NS_E_DVD_COMPATIBLE_VIDEO_CARD {
        get {
        return (HRESULT)3222081894;
        }
        }
        
        public static HRESULT NS_E_DVD_MACROVISION {
        get {
        return (HRESULT)3222081895;
        }
        }
        
        public static HRESULT NS_E_DVD_SYSTEM_DECODER_REGION {
        get {
        return (HRESULT)3222081896;
        }
        }
        
        public static HRESULT NS_E_DVD_DISC_DECODER_REGION {
        get {
        return (HRESULT)3222081897;
        }
        }
        
        /// <summary>
        /// Within the NS_E_DVD_ run, the value is 3222081888 plus the entry's position in it. This
        /// entry is eleven places past the first, so 3222081888 + 10 when counting the first as
        /// zero gives 3222081898.
        /// </summary>
        public static HRESULT NS_E_DVD_NO_VIDEO_STREAM {
        get {
        return (HRESULT)3222081898;
        }
        }
        
        public static HRESULT NS_E_DVD_NO_AUDIO_STREAM {
        get {
        return (HRESULT)3222081899;
        }
        }
        
        public static HRESULT NS_E_DVD_GRAPH_BUILDING {
        get {
        return (HRESULT)3222081900;
        }
        }
        
        public static HRESULT NS_E_DVD_NO_DECODER {
        get {
        return (HRESULT)3222081901;
        }
        }
        
        public static HRESULT NS_E_DVD_PARENTAL {
        get {
        return (HRESULT)3222081902;
        }
        }
        
        public static HRESULT NS_E_DVD_CANNOT_JUMP {
        get {
        return (HRESULT)3222081903;
        }
        }
        
        public static HRESULT NS_E_DVD_DEVICE_CONTENTION {
        get {
        return (HRESULT)3222081904;
        }
        }
        
        public static HRESULT NS_E_DVD_NO_VIDEO_MEMORY {
        get {
        return (HRESULT)3222081905;
        }
        }
        
        public static HRESULT NS_E_DVD_CANNOT_COPY_PROTECTED {
        get {
        return (HRESULT)3222081906;
        }
        }
        
        public static HRESULT NS_E_DVD_REQUIRED_PROPERTY_NOT_SET {
        get {
        return (HRESULT)3222081907;
        }
        }
        
        /// <summary>
        /// 3222081908 is the last NS_E_DVD_ value. The next value, 3222081909, has no property.
        /// </summary>
        public static HRESULT NS_E_DVD_INVALID_TITLE_CHAPTER {
        get {
        return (HRESULT)3222081908;
        }
        }
        
        /// <summary>
        /// The run resumes at 3222081910 after the single skipped 3222081909. From here the values
        /// rise by one for 54 properties, up to 3222081963.
        /// </summary>
        public static HRESULT NS_E_NO_CD_BURNER {
        get {
        return (HRESULT)3222081910;
        }
        }
        
        public static HRESULT NS_E_DEVICE_IS_NOT_READY {
        get {
        return (HRESULT)3222081911;
        }
        }
        
        public static HRESULT NS_E_PDA_UNSUPPORTED_FORMAT {
        get {
        return (HRESULT)3222081912;
        }
        }
        
        public static HRESULT NS_E_NO_PDA {
        get {
        return (HRESULT)3222081913;
        }
        }
        
        public static HRESULT NS_E_PDA_UNSPECIFIED_ERROR {
        get {
        return (HRESULT)3222081914;
        }
        }
        
        public static HRESULT NS_E_MEMSTORAGE_BAD_DATA {
        get {
        return (HRESULT)3222081915;
        }
        }
        
        public static HRESULT NS_E_PDA_FAIL_SELECT_DEVICE {
        get {
        return (HRESULT)3222081916;
        }
        }
        
        public static HRESULT NS_E_PDA_FAIL_READ_WAVE_FILE {
        get {
        return (HRESULT)3222081917;
        }
        }
        
        public static HRESULT NS_E_IMAPI_LOSSOFSTREAMING {
        get {
        return (HRESULT)3222081918;
        }
        }
        
        public static HRESULT NS_E_PDA_DEVICE_FULL {
        get {
        return (HRESULT)3222081919;
        }
        }
        
        public static HRESULT NS_E_FAIL_LAUNCH_ROXIO_PLUGIN {
        get {
        return (HRESULT)3222081920;
        }
        }
        
        public static HRESULT NS_E_PDA_DEVICE_FULL_IN_SESSION {
        get {
        return (HRESULT)3222081921;
        }
        }
        
        public static HRESULT NS_E_IMAPI_MEDIUM_INVALIDTYPE {
        get {
        return (HRESULT)3222081922;
        }
        }
        
        public static HRESULT NS_E_PDA_MANUALDEVICE {
        get {
        return (HRESULT)3222081923;
        }
        }
        
        public static HRESULT NS_E_PDA_PARTNERSHIPNOTEXIST {
        get {
        return (HRESULT)3222081924;
        }
        }
        
        public static HRESULT NS_E_PDA_CANNOT_CREATE_ADDITIONAL_SYNC_RELATIONSHIP {
        get {
        return (HRESULT)3222081925;
        }
        }
        
        public static HRESULT NS_E_PDA_NO_TRANSCODE_OF_DRM {
        get {
        return (HRESULT)3222081926;
        }
        }
        
        public static HRESULT NS_E_PDA_TRANSCODECACHEFULL {
        get {
        return (HRESULT)3222081927;
        }
        }
        
        public static HRESULT NS_E_PDA_TOO_MANY_FILE_COLLISIONS {
        get {
        return (HRESULT)3222081928;
        }
        }
        
        public static HRESULT NS_E_PDA_CANNOT_TRANSCODE {
        get {
        return (HRESULT)3222081929;
        }
        }
        
        public static HRESULT NS_E_PDA_TOO_MANY_FILES_IN_DIRECTORY {
        get {
        return (HRESULT)3222081930;
        }
        }
        
        public static HRESULT NS_E_PROCESSINGSHOWSYNCWIZARD {
        get {
        return (HRESULT)3222081931;
        }
        }
        
        public static HRESULT NS_E_PDA_TRANSCODE_NOT_PERMITTED {
        get {
        return (HRESULT)3222081932;
        }
        }
        
        public static HRESULT NS_E_PDA_INITIALIZINGDEVICES {
        get {
        return (HRESULT)3222081933;
        }
        }
        
        public static HRESULT NS_E_PDA_OBSOLETE_SP {
        get {
        return (HRESULT)3222081934;
        }
        }
        
        public static HRESULT NS_E_PDA_TITLE_COLLISION {
        get {
        return (HRESULT)3222081935;
        }
        }
        
        public static HRESULT NS_E_PDA_DEVICESUPPORTDISABLED {
        get {
        return (HRESULT)3222081936;
        }
        }
        
        public static HRESULT NS_E_PDA_NO_LONGER_AVAILABLE {
        get {
        return (HRESULT)3222081937;
        }
        }
        
        public static HRESULT NS_E_PDA_ENCODER_NOT_RESPONDING {
        get {
        return (HRESULT)3222081938;
        }
        }
        
        public static HRESULT NS_E_PDA_CANNOT_SYNC_FROM_LOCATION {
        get {
        return (HRESULT)3222081939;
        }
        }
        
        /// <summary>
        /// An entry k places after NS_E_NO_CD_BURNER has the value 3222081910 + k. This entry is 30
        /// places on, giving 3222081940. The rule holds only up to 3222081963, where the run ends.
        /// </summary>
        public static HRESULT NS_E_WMP_PROTOCOL_PROBLEM {
        get {
        return (HRESULT)3222081940;
        }
        }
        
        public static HRESULT NS_E_WMP_NO_DISK_SPACE {
        get {
        return (HRESULT)3222081941;
        }
        }
        
        public static HRESULT NS_E_WMP_LOGON_FAILURE {
        get {
        return (HRESULT)3222081942;
        }
        }
        
        public static HRESULT NS_E_WMP_CANNOT_FIND_FILE {
        get {
        return (HRESULT)3222081943;
        }
        }
        
        public static HRESULT NS_E_WMP_SERVER_INACCESSIBLE {
        get {
        return (HRESULT)3222081944;
        }
        }
        
        public static HRESULT NS_E_WMP_UNSUPPORTED_FORMAT {
        get {
        return (HRESULT)3222081945;
        }
        }
        
        public static HRESULT NS_E_WMP_DSHOW_UNSUPPORTED_FORMAT {
        get {
        return (HRESULT)3222081946;
        }
        }
        
        public static HRESULT NS_E_WMP_PLAYLIST_EXISTS {
        get {
        return (HRESULT)3222081947;
        }
        }
        
        public static HRESULT NS_E_WMP_NONMEDIA_FILES {
        get {
        return (HRESULT)3222081948;
        }
        }
        
        public static HRESULT NS_E_WMP_INVALID_ASX {
        get {
        return (HRESULT)3222081949;
        }
        }
        
        public static HRESULT NS_E_WMP_ALREADY_IN_USE {
        get {
        return (HRESULT)3222081950;
        }
        }
        
        public static HRESULT NS_E_WMP_IMAPI_FAILURE {
        get {
        return (HRESULT)3222081951;
        }
        }
        
        public static HRESULT NS_E_WMP_WMDM_FAILURE {
        get {
        return (HRESULT)3222081952;
        }
        }
        
        public static HRESULT NS_E_WMP_CODEC_NEEDED_WITH_4CC {
        get {
        return (HRESULT)3222081953;
        }
        }
        
        public static HRESULT NS_E_WMP_CODEC_NEEDED_WITH_FORMATTAG {
        get {
        return (HRESULT)3222081954;
        }
        }
        
        public static HRESULT NS_E_WMP_MSSAP_NOT_AVAILABLE {
        get {
        return (HRESULT)3222081955;
        }
        }
        
        public static HRESULT NS_E_WMP_WMDM_INTERFACEDEAD {
        get {
        return (HRESULT)3222081956;
        }
        }
        
        public static HRESULT NS_E_WMP_WMDM_NOTCERTIFIED {
        get {
        return (HRESULT)3222081957;
        }
        }
        
        public static HRESULT NS_E_WMP_WMDM_LICENSE_NOTEXIST {
        get {
        return (HRESULT)3222081958;
        }
        }
        
        public static HRESULT NS_E_WMP_WMDM_LICENSE_EXPIRED {
        get {
        return (HRESULT)3222081959;
        }
        }
        
        public static HRESULT NS_E_WMP_WMDM_BUSY {
        get {
        return (HRESULT)3222081960;
        }
        }
        
        public static HRESULT NS_E_WMP_WMDM_NORIGHTS {
        get {
        return (HRESULT)3222081961;
        }
        }
        
        public static HRESULT NS_E_WMP_WMDM_INCORRECT_RIGHTS {
        get {
        return (HRESULT)3222081962;
        }
        }
        
        /// <summary>
        /// 3222081963 ends the 54-value run 3222081910 through 3222081963.
        /// </summary>
        public static HRESULT NS_E_WMP_IMAPI_GENERIC {
        get {
        return (HRESULT)3222081963;
        }
        }
        
        /// <summary>
        /// 3222081964 has no property. This value opens the longest run in the file: 58 values,
        /// 3222081965 through 3222082022.
        /// </summary>
        public static HRESULT NS_E_WMP_IMAPI_DEVICE_NOTPRESENT {
        get {
        return (HRESULT)3222081965;
        }
        }
        
        public static HRESULT NS_E_WMP_IMAPI_DEVICE_BUSY {
        get {
        return (HRESULT)3222081966;
        }
        }
        
        public static HRESULT NS_E_WMP_IMAPI_LOSS_OF_STREAMING {
        get {
        return (HRESULT)3222081967;
        }
        }
        
        public static HRESULT NS_E_WMP_SERVER_UNAVAILABLE {
        get {
        return (HRESULT)3222081968;
        }
        }
        
        public static HRESULT NS_E_WMP_FILE_OPEN_FAILED {
        get {
        return (HRESULT)3222081969;
        }
        }
        
        public static HRESULT NS_E_WMP_VERIFY_ONLINE {
        get {
        return (HRESULT)3222081970;
        }
        }
        
        public static HRESULT NS_E_WMP_SERVER_NOT_RESPONDING {
        get {
        return (HRESULT)3222081971;
        }
        }
        
        public static HRESULT NS_E_WMP_DRM_CORRUPT_BACKUP {
        get {
        return (HRESULT)3222081972;
        }
        }
        
        public static HRESULT NS_E_WMP_DRM_LICENSE_SERVER_UNAVAILABLE {
        get {
        return (HRESULT)3222081973;
        }
        }
        
        public static HRESULT NS_E_WMP_NETWORK_FIREWALL {
        get {
        return (HRESULT)3222081974;
        }
        }
        
        public static HRESULT NS_E_WMP_NO_REMOVABLE_MEDIA {
        get {
        return (HRESULT)3222081975;
        }
        }
        
        public static HRESULT NS_E_WMP_PROXY_CONNECT_TIMEOUT {
        get {
        return (HRESULT)3222081976;
        }
        }
        
        public static HRESULT NS_E_WMP_NEED_UPGRADE {
        get {
        return (HRESULT)3222081977;
        }
        }
        
        public static HRESULT NS_E_WMP_AUDIO_HW_PROBLEM {
        get {
        return (HRESULT)3222081978;
        }
        }
        
        public static HRESULT NS_E_WMP_INVALID_PROTOCOL {
        get {
        return (HRESULT)3222081979;
        }
        }
        
        public static HRESULT NS_E_WMP_INVALID_LIBRARY_ADD {
        get {
        return (HRESULT)3222081980;
        }
        }
        
        public static HRESULT NS_E_WMP_MMS_NOT_SUPPORTED {
        get {
        return (HRESULT)3222081981;
        }
        }
        
        public static HRESULT NS_E_WMP_NO_PROTOCOLS_SELECTED {
        get {
        return (HRESULT)3222081982;
        }
        }
        
        public static HRESULT NS_E_WMP_GOFULLSCREEN_FAILED {
        get {
        return (HRESULT)3222081983;
        }
        }
        
        public static HRESULT NS_E_WMP_NETWORK_ERROR {
        get {
        return (HRESULT)3222081984;
        }
        }
        
        public static HRESULT NS_E_WMP_CONNECT_TIMEOUT {
        get {
        return (HRESULT)3222081985;
        }
        }
        
        public static HRESULT NS_E_WMP_MULTICAST_DISABLED {
        get {
        return (HRESULT)3222081986;
        }
        }
        
        public static HRESULT NS_E_WMP_SERVER_DNS_TIMEOUT {
        get {
        return (HRESULT)3222081987;
        }
        }
        
        public static HRESULT NS_E_WMP_PROXY_NOT_FOUND {
        get {
        return (HRESULT)3222081988;
        }
        }
        
        public static HRESULT NS_E_WMP_TAMPERED_CONTENT {
        get {
        return (HRESULT)3222081989;
        }
        }
        
        public static HRESULT NS_E_WMP_OUTOFMEMORY {
        get {
        return (HRESULT)3222081990;
        }
        }
        
        public static HRESULT NS_E_WMP_AUDIO_CODEC_NOT_INSTALLED {
        get {
        return (HRESULT)3222081991;
        }
        }
        
        public static HRESULT NS_E_WMP_VIDEO_CODEC_NOT_INSTALLED {
        get {
        return (HRESULT)3222081992;
        }
        }
        
        public static HRESULT NS_E_WMP_IMAPI_DEVICE_INVALIDTYPE {
        get {
        return (HRESULT)3222081993;
        }
        }
        
        public static HRESULT NS_E_WMP_DRM_DRIVER_AUTH_FAILURE {
        get {
        return (HRESULT)3222081994;
        }
        }
        
        public static HRESULT NS_E_WMP_NETWORK_RESOURCE_FAILURE {
        get {
        return (HRESULT)3222081995;
        }
        }
        
        public static HRESULT NS_E_WMP_UPGRADE_APPLICATION {
        get {
        return (HRESULT)3222081996;
        }
        }
        
        public static HRESULT NS_E_WMP_UNKNOWN_ERROR {
        get {
        return (HRESULT)3222081997;
        }
        }
        
        public static HRESULT NS_E_WMP_INVALID_KEY {
        get {
        return (HRESULT)3222081998;
        }
        }
        
        public static HRESULT NS_E_WMP_CD_ANOTHER_USER {
        get {
        return (HRESULT)3222081999;
        }
        }
        
        public static HRESULT NS_E_WMP_DRM_NEEDS_AUTHORIZATION {
        get {
        // As a signed 32-bit int, this value would be written 3222082000 − 4294967296 =
        // −1072885296. The file spells every value in unsigned form, so each one reaches the cast
        // as uint, never as a negative int.
        return (HRESULT)3222082000;
        }
        }
        
        public static HRESULT NS_E_WMP_BAD_DRIVER {
        get {
        return (HRESULT)3222082001;
        }
        }
        
        public static HRESULT NS_E_WMP_ACCESS_DENIED {
        get {
        return (HRESULT)3222082002;
        }
        }
        
        public static HRESULT NS_E_WMP_LICENSE_RESTRICTS {
        get {
        return (HRESULT)3222082003;
        }
        }
        
        public static HRESULT NS_E_WMP_INVALID_REQUEST {
        get {
        return (HRESULT)3222082004;
        }
        }
        
        public static HRESULT NS_E_WMP_CD_STASH_NO_SPACE {
        get {
        return (HRESULT)3222082005;
        }
        }
        
        public static HRESULT NS_E_WMP_DRM_NEW_HARDWARE {
        get {
        return (HRESULT)3222082006;
        }
        }
        
        public static HRESULT NS_E_WMP_DRM_INVALID_SIG {
        get {
        return (HRESULT)3222082007;
        }
        }
        
        public static HRESULT NS_E_WMP_DRM_CANNOT_RESTORE {
        get {
        return (HRESULT)3222082008;
        }
        }
        
        public static HRESULT NS_E_WMP_BURN_DISC_OVERFLOW {
        get {
        return (HRESULT)3222082009;
        }
        }
        
        public static HRESULT NS_E_WMP_DRM_GENERIC_LICENSE_FAILURE {
        get {
        return (HRESULT)3222082010;
        }
        }
        
        public static HRESULT NS_E_WMP_DRM_NO_SECURE_CLOCK {
        get {
        return (HRESULT)3222082011;
        }
        }
        
        public static HRESULT NS_E_WMP_DRM_NO_RIGHTS {
        get {
        return (HRESULT)3222082012;
        }
        }
        
        public static HRESULT NS_E_WMP_DRM_INDIV_FAILED {
        get {
        return (HRESULT)3222082013;
        }
        }
        
        public static HRESULT NS_E_WMP_SERVER_NONEWCONNECTIONS {
        get {
        return (HRESULT)3222082014;
        }
        }
        
        /// <summary>
        /// The run that began at 3222081965 is still unbroken here: this is its 51st entry, and
        /// 3222081965 + 50 = 3222082015.
        /// </summary>
        public static HRESULT NS_E_WMP_MULTIPLE_ERROR_IN_PLAYLIST {
        get {
        return (HRESULT)3222082015;
        }
        }
        
        public static HRESULT NS_E_WMP_IMAPI2_ERASE_FAIL {
        get {
        return (HRESULT)3222082016;
        }
        }
        
        public static HRESULT NS_E_WMP_IMAPI2_ERASE_DEVICE_BUSY {
        get {
        return (HRESULT)3222082017;
        }
        }
        
        public static HRESULT NS_E_WMP_DRM_COMPONENT_FAILURE {
        get {
        return (HRESULT)3222082018;
        }
        }
        
        public static HRESULT NS_E_WMP_DRM_NO_DEVICE_CERT {
        get {
        return (HRESULT)3222082019;
        }
        }
        
        public static HRESULT NS_E_WMP_SERVER_SECURITY_ERROR {
        get {
        return (HRESULT)3222082020;
        }
        }
        
        public static HRESULT NS_E_WMP_AUDIO_DEVICE_LOST {
        get {
        return (HRESULT)3222082021;
        }
        }
        
        /// <summary>
        /// 3222082022 ends the 58-value run 3222081965 through 3222082022.
        /// </summary>
        public static HRESULT NS_E_WMP_IMAPI_MEDIA_INCOMPATIBLE {
        get {
        return (HRESULT)3222082022;
        }
        }
        
        /// <summary>
        /// The step from 3222082022 to 3222082030 is 8, so the seven values 3222082023 through
        /// 3222082029 have no property. A run of three, 3222082030 through 3222082032, starts here.
        /// </summary>
        public static HRESULT NS_E_SYNCWIZ_DEVICE_FULL {
        get {
        return (HRESULT)3222082030;
        }
        }
        
        public static HRESULT NS_E_SYNCWIZ_CANNOT_CHANGE_SETTINGS {
        get {
        return (HRESULT)3222082031;
        }
        }
        
        /// <summary>
        /// 3222082032 ends the three-value run. Its name uses a different prefix from the two
        /// before it, but the numbers still rise by one.
        /// </summary>
        public static HRESULT NS_E_TRANSCODE_DELETECACHEERROR {
        get {
        return (HRESULT)3222082032;
        }
        }
        
        /// <summary>
        /// The step from 3222082032 to 3222082040 is 8, so the seven values 3222082033 through
        /// 3222082039 have no property. The final run of four NS_E_CD_ names starts here.
        /// </summary>
        public static HRESULT NS_E_CD_NO_BUFFERS_READ {
        get {
        return (HRESULT)3222082040;
        }
        }
        
        public static HRESULT NS_E_CD_EMPTY_TRACK_QUEUE {
        get {
        return (HRESULT)3222082041;
        }
        }
        
        public static HRESULT NS_E_CD_NO_READER {
        get {
        return (HRESULT)3222082042;
        }
        }
        
        /// <summary>
        /// 3222082043 is the largest value in the file. The span 3222081697 to 3222082043 holds 347
        /// values; 217 properties name 217 of them, and 130 have no property. Those 130 are 1, 1,
        /// 72, 6, 2, 31, 1, 1, 1, 7 and 7 values across the eleven jumps.
        /// </summary>
        public static HRESULT NS_E_CD_ISRC_INVALID {
        get {
        return (HRESULT)3222082043;
        }
        }
}
}
