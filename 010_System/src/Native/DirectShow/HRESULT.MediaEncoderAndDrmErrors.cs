/*
 * Exposes named failure codes as static read-only properties on the partial HRESULT type. Each
 * getter runs an explicit cast of a fixed 32-bit hexadecimal literal to HRESULT every time it is
 * read. Every value shares the upper 16 bits 0xC00D, and the values fall into two runs. The first
 * holds encoder, profile and device-control names with low words 0x1B94 through 0x1BE9; the second
 * holds DRM, backup, licence-store and migration names with low words 0x2711 through 0x2798. The
 * members hold no state and need no call order, and because they are properties rather than
 * constants they cannot serve as switch case labels or attribute arguments.
 */
using System;

namespace System.Native.DirectShow {
    public partial class HRESULT : IComparable, IEquatable<HRESULT> {
        /// <summary>
        /// The literal 0xC00D1B94 is larger than int.MaxValue, so C# types it as uint. The cast
        /// compiles only through a user-defined conversion on HRESULT reachable from uint, either
        /// directly or after a standard widening such as to long. Read as a signed 32-bit integer
        /// the same bits are -1072882796, because 0x100000000 minus 0xC00D1B94 is 0x3FF2E46C, which
        /// is 1072882796. The low word 0x1B94 is 7060 in decimal.
        /// </summary>
        public static HRESULT NS_E_DEVCONTROL_FAILED_SEEK {
            // The leading hex digit C is binary 1100, so bit 31 is set, and in the HRESULT layout
            // that top bit marks failure. The same holds for every value in this file, since each
            // one begins with 0xC00D.
            get { return (HRESULT)0xC00D1B94; }
        }
        /// <summary>
        /// From here the encoder run steps by exactly one per entry: 0xC00D1B95 is 0xC00D1B94 plus
        /// 1. No value is skipped up to 0xC00D1BE9, so the run has 86 codes (0x1BE9 minus 0x1B94 is
        /// 0x55, or 85, plus one).
        /// </summary>
        public static HRESULT NS_E_INTERLACE_REQUIRE_SAMESIZE {
            get { return (HRESULT)0xC00D1B95; }
        }
        public static HRESULT NS_E_TOO_MANY_DEVICECONTROL {
            get { return (HRESULT)0xC00D1B96; }
        }
        public static HRESULT NS_E_NO_MULTIPASS_FOR_LIVEDEVICE {
            get { return (HRESULT)0xC00D1B97; }
        }
        public static HRESULT NS_E_MISSING_AUDIENCE {
            get { return (HRESULT)0xC00D1B98; }
        }
        /// <summary>
        /// NS_E_AUDIENCE_CONTENTTYPE_MISMATCH (0xC00D1B99) is a separate code from the longer-named
        /// audience, language and content-type mismatch near the end of this run (0xC00D1BE3), so a
        /// test against one value returns false for the other.
        /// </summary>
        public static HRESULT NS_E_AUDIENCE_CONTENTTYPE_MISMATCH {
            get { return (HRESULT)0xC00D1B99; }
        }
        public static HRESULT NS_E_MISSING_SOURCE_INDEX {
            get { return (HRESULT)0xC00D1B9A; }
        }
        /// <summary>
        /// This code and NS_E_LANGUAGE_MISMATCH on the next property are two distinct values,
        /// 0xC00D1B9B and 0xC00D1B9C, despite the near-identical names.
        /// </summary>
        public static HRESULT NS_E_NUM_LANGUAGE_MISMATCH {
            get { return (HRESULT)0xC00D1B9B; }
        }
        public static HRESULT NS_E_LANGUAGE_MISMATCH {
            get { return (HRESULT)0xC00D1B9C; }
        }
        public static HRESULT NS_E_VBRMODE_MISMATCH {
            get { return (HRESULT)0xC00D1B9D; }
        }
        public static HRESULT NS_E_INVALID_INPUT_AUDIENCE_INDEX {
            get { return (HRESULT)0xC00D1B9E; }
        }
        public static HRESULT NS_E_INVALID_INPUT_LANGUAGE {
            get { return (HRESULT)0xC00D1B9F; }
        }
        public static HRESULT NS_E_INVALID_INPUT_STREAM {
            get { return (HRESULT)0xC00D1BA0; }
        }
        public static HRESULT NS_E_EXPECT_MONO_WAV_INPUT {
            get { return (HRESULT)0xC00D1BA1; }
        }
        public static HRESULT NS_E_INPUT_WAVFORMAT_MISMATCH {
            get { return (HRESULT)0xC00D1BA2; }
        }
        public static HRESULT NS_E_RECORDQ_DISK_FULL {
            get { return (HRESULT)0xC00D1BA3; }
        }
        public static HRESULT NS_E_NO_PAL_INVERSE_TELECINE {
            get { return (HRESULT)0xC00D1BA4; }
        }
        /// <summary>
        /// The two ACTIVE_SG entries share a prefix but are separate consecutive values, 0xC00D1BA5
        /// and 0xC00D1BA6.
        /// </summary>
        public static HRESULT NS_E_ACTIVE_SG_DEVICE_DISCONNECTED {
            get { return (HRESULT)0xC00D1BA5; }
        }
        public static HRESULT NS_E_ACTIVE_SG_DEVICE_CONTROL_DISCONNECTED {
            get { return (HRESULT)0xC00D1BA6; }
        }
        public static HRESULT NS_E_NO_FRAMES_SUBMITTED_TO_ANALYZER {
            get { return (HRESULT)0xC00D1BA7; }
        }
        public static HRESULT NS_E_INPUT_DOESNOT_SUPPORT_SMPTE {
            get { return (HRESULT)0xC00D1BA8; }
        }
        public static HRESULT NS_E_NO_SMPTE_WITH_MULTIPLE_SOURCEGROUPS {
            get { return (HRESULT)0xC00D1BA9; }
        }
        public static HRESULT NS_E_BAD_CONTENTEDL {
            get { return (HRESULT)0xC00D1BAA; }
        }
        /// <summary>
        /// The mismatch codes for interlace, non-square-pixel and SMPTE modes (0xC00D1BAB through
        /// 0xC00D1BAD) differ from the invalid-interlace-mode and compatibility codes at 0xC00D1BDB
        /// through 0xC00D1BDD. The names share words, but the values do not overlap.
        /// </summary>
        public static HRESULT NS_E_INTERLACEMODE_MISMATCH {
            get { return (HRESULT)0xC00D1BAB; }
        }
        public static HRESULT NS_E_NONSQUAREPIXELMODE_MISMATCH {
            get { return (HRESULT)0xC00D1BAC; }
        }
        public static HRESULT NS_E_SMPTEMODE_MISMATCH {
            get { return (HRESULT)0xC00D1BAD; }
        }
        public static HRESULT NS_E_END_OF_TAPE {
            get { return (HRESULT)0xC00D1BAE; }
        }
        public static HRESULT NS_E_NO_MEDIA_IN_AUDIENCE {
            get { return (HRESULT)0xC00D1BAF; }
        }
        public static HRESULT NS_E_NO_AUDIENCES {
            get { return (HRESULT)0xC00D1BB0; }
        }
        public static HRESULT NS_E_NO_AUDIO_COMPAT {
            get { return (HRESULT)0xC00D1BB1; }
        }
        public static HRESULT NS_E_INVALID_VBR_COMPAT {
            get { return (HRESULT)0xC00D1BB2; }
        }
        public static HRESULT NS_E_NO_PROFILE_NAME {
            get { return (HRESULT)0xC00D1BB3; }
        }
        /// <summary>
        /// NS_E_INVALID_VBR_COMPAT (0xC00D1BB2) and this code (0xC00D1BB4) have
        /// NS_E_NO_PROFILE_NAME at 0xC00D1BB3 between them, so ordering by value does not keep
        /// related names next to each other.
        /// </summary>
        public static HRESULT NS_E_INVALID_VBR_WITH_UNCOMP {
            get { return (HRESULT)0xC00D1BB4; }
        }
        public static HRESULT NS_E_MULTIPLE_VBR_AUDIENCES {
            get { return (HRESULT)0xC00D1BB5; }
        }
        public static HRESULT NS_E_UNCOMP_COMP_COMBINATION {
            get { return (HRESULT)0xC00D1BB6; }
        }
        public static HRESULT NS_E_MULTIPLE_AUDIO_CODECS {
            get { return (HRESULT)0xC00D1BB7; }
        }
        public static HRESULT NS_E_MULTIPLE_AUDIO_FORMATS {
            get { return (HRESULT)0xC00D1BB8; }
        }
        public static HRESULT NS_E_AUDIO_BITRATE_STEPDOWN {
            get { return (HRESULT)0xC00D1BB9; }
        }
        public static HRESULT NS_E_INVALID_AUDIO_PEAKRATE {
            get { return (HRESULT)0xC00D1BBA; }
        }
        /// <summary>
        /// The _2 suffix names a different value, not an alias: NS_E_INVALID_AUDIO_PEAKRATE is
        /// 0xC00D1BBA and this property is 0xC00D1BBB.
        /// </summary>
        public static HRESULT NS_E_INVALID_AUDIO_PEAKRATE_2 {
            get { return (HRESULT)0xC00D1BBB; }
        }
        public static HRESULT NS_E_INVALID_AUDIO_BUFFERMAX {
            get { return (HRESULT)0xC00D1BBC; }
        }
        public static HRESULT NS_E_MULTIPLE_VIDEO_CODECS {
            get { return (HRESULT)0xC00D1BBD; }
        }
        public static HRESULT NS_E_MULTIPLE_VIDEO_SIZES {
            get { return (HRESULT)0xC00D1BBE; }
        }
        public static HRESULT NS_E_INVALID_VIDEO_BITRATE {
            get { return (HRESULT)0xC00D1BBF; }
        }
        public static HRESULT NS_E_VIDEO_BITRATE_STEPDOWN {
            get { return (HRESULT)0xC00D1BC0; }
        }
        public static HRESULT NS_E_INVALID_VIDEO_PEAKRATE {
            get { return (HRESULT)0xC00D1BC1; }
        }
        /// <summary>
        /// The same pattern holds for video: this _2 code is 0xC00D1BC2, one above the plain-named
        /// NS_E_INVALID_VIDEO_PEAKRATE at 0xC00D1BC1.
        /// </summary>
        public static HRESULT NS_E_INVALID_VIDEO_PEAKRATE_2 {
            get { return (HRESULT)0xC00D1BC2; }
        }
        public static HRESULT NS_E_INVALID_VIDEO_WIDTH {
            get { return (HRESULT)0xC00D1BC3; }
        }
        public static HRESULT NS_E_INVALID_VIDEO_HEIGHT {
            get { return (HRESULT)0xC00D1BC4; }
        }
        public static HRESULT NS_E_INVALID_VIDEO_FPS {
            get { return (HRESULT)0xC00D1BC5; }
        }
        public static HRESULT NS_E_INVALID_VIDEO_KEYFRAME {
            get { return (HRESULT)0xC00D1BC6; }
        }
        public static HRESULT NS_E_INVALID_VIDEO_IQUALITY {
            get { return (HRESULT)0xC00D1BC7; }
        }
        public static HRESULT NS_E_INVALID_VIDEO_CQUALITY {
            get { return (HRESULT)0xC00D1BC8; }
        }
        public static HRESULT NS_E_INVALID_VIDEO_BUFFER {
            get { return (HRESULT)0xC00D1BC9; }
        }
        public static HRESULT NS_E_INVALID_VIDEO_BUFFERMAX {
            get { return (HRESULT)0xC00D1BCA; }
        }
        /// <summary>
        /// NS_E_INVALID_VIDEO_BUFFERMAX_2 (0xC00D1BCB) directly follows
        /// NS_E_INVALID_VIDEO_BUFFERMAX (0xC00D1BCA) and is compared as its own value.
        /// </summary>
        public static HRESULT NS_E_INVALID_VIDEO_BUFFERMAX_2 {
            get { return (HRESULT)0xC00D1BCB; }
        }
        public static HRESULT NS_E_INVALID_VIDEO_WIDTH_ALIGN {
            get { return (HRESULT)0xC00D1BCC; }
        }
        public static HRESULT NS_E_INVALID_VIDEO_HEIGHT_ALIGN {
            get { return (HRESULT)0xC00D1BCD; }
        }
        /// <summary>
        /// The script and file bitrate codes come in pairs, multiple first and invalid second:
        /// 0xC00D1BCE and 0xC00D1BCF for script, then 0xC00D1BD0 and 0xC00D1BD1 for file.
        /// </summary>
        public static HRESULT NS_E_MULTIPLE_SCRIPT_BITRATES {
            get { return (HRESULT)0xC00D1BCE; }
        }
        public static HRESULT NS_E_INVALID_SCRIPT_BITRATE {
            get { return (HRESULT)0xC00D1BCF; }
        }
        public static HRESULT NS_E_MULTIPLE_FILE_BITRATES {
            get { return (HRESULT)0xC00D1BD0; }
        }
        public static HRESULT NS_E_INVALID_FILE_BITRATE {
            get { return (HRESULT)0xC00D1BD1; }
        }
        public static HRESULT NS_E_SAME_AS_INPUT_COMBINATION {
            get { return (HRESULT)0xC00D1BD2; }
        }
        public static HRESULT NS_E_SOURCE_CANNOT_LOOP {
            get { return (HRESULT)0xC00D1BD3; }
        }
        public static HRESULT NS_E_INVALID_FOLDDOWN_COEFFICIENTS {
            get { return (HRESULT)0xC00D1BD4; }
        }
        /// <summary>
        /// This name mentions DRM, yet its value 0xC00D1BD5 lies in the encoder run, and so does
        /// NS_E_EXCEED_MAX_DRM_PROFILE_LIMIT at 0xC00D1BE0. Grouping by numeric range and grouping
        /// by name will disagree on these two.
        /// </summary>
        public static HRESULT NS_E_DRMPROFILE_NOTFOUND {
            get { return (HRESULT)0xC00D1BD5; }
        }
        public static HRESULT NS_E_INVALID_TIMECODE {
            get { return (HRESULT)0xC00D1BD6; }
        }
        public static HRESULT NS_E_NO_AUDIO_TIMECOMPRESSION {
            get { return (HRESULT)0xC00D1BD7; }
        }
        public static HRESULT NS_E_NO_TWOPASS_TIMECOMPRESSION {
            get { return (HRESULT)0xC00D1BD8; }
        }
        public static HRESULT NS_E_TIMECODE_REQUIRES_VIDEOSTREAM {
            get { return (HRESULT)0xC00D1BD9; }
        }
        public static HRESULT NS_E_NO_MBR_WITH_TIMECODE {
            get { return (HRESULT)0xC00D1BDA; }
        }
        public static HRESULT NS_E_INVALID_INTERLACEMODE {
            get { return (HRESULT)0xC00D1BDB; }
        }
        public static HRESULT NS_E_INVALID_INTERLACE_COMPAT {
            get { return (HRESULT)0xC00D1BDC; }
        }
        public static HRESULT NS_E_INVALID_NONSQUAREPIXEL_COMPAT {
            get { return (HRESULT)0xC00D1BDD; }
        }
        public static HRESULT NS_E_INVALID_SOURCE_WITH_DEVICE_CONTROL {
            get { return (HRESULT)0xC00D1BDE; }
        }
        public static HRESULT NS_E_CANNOT_GENERATE_BROADCAST_INFO_FOR_QUALITYVBR {
            get { return (HRESULT)0xC00D1BDF; }
        }
        public static HRESULT NS_E_EXCEED_MAX_DRM_PROFILE_LIMIT {
            get { return (HRESULT)0xC00D1BE0; }
        }
        public static HRESULT NS_E_DEVICECONTROL_UNSTABLE {
            get { return (HRESULT)0xC00D1BE1; }
        }
        public static HRESULT NS_E_INVALID_PIXEL_ASPECT_RATIO {
            get { return (HRESULT)0xC00D1BE2; }
        }
        /// <summary>
        /// Its low word 0x1BE3 differs from both NS_E_AUDIENCE_CONTENTTYPE_MISMATCH (0x1B99) and
        /// NS_E_LANGUAGE_MISMATCH (0x1B9C). References must spell the identifier exactly as
        /// declared, including the double underscore.
        /// </summary>
        public static HRESULT NS_E_AUDIENCE__LANGUAGE_CONTENTTYPE_MISMATCH {
            get { return (HRESULT)0xC00D1BE3; }
        }
        public static HRESULT NS_E_INVALID_PROFILE_CONTENTTYPE {
            get { return (HRESULT)0xC00D1BE4; }
        }
        public static HRESULT NS_E_TRANSFORM_PLUGIN_NOT_FOUND {
            get { return (HRESULT)0xC00D1BE5; }
        }
        public static HRESULT NS_E_TRANSFORM_PLUGIN_INVALID {
            get { return (HRESULT)0xC00D1BE6; }
        }
        public static HRESULT NS_E_FENRELIA_REQUIRED_FOR_DEVICE_MULTIPASS {
            get { return (HRESULT)0xC00D1BE7; }
        }
        public static HRESULT NS_E_INVALID_VIDEO_WIDTH_FOR_INTERLACED_ENCODING {
            get { return (HRESULT)0xC00D1BE8; }
        }
        public static HRESULT NS_E_MARKIN_UNSUPPORTED {
            // Last entry of the encoder run, 0xC00D1BE9. Its low word is 7145 in decimal: 7060
            // plus 85 steps of one.
            get { return (HRESULT)0xC00D1BE9; }
        }
        /// <summary>
        /// The value jumps here from low word 0x1BE9 to 0x2711 (10001 in decimal), starting the
        /// DRM-named run. Counting up by one from the previous entry would pass through 0x1BEA to
        /// 0x2710, and no property here returns any of those.
        /// </summary>
        public static HRESULT NS_E_DRM_INVALID_APPLICATION {
            get { return (HRESULT)0xC00D2711; }
        }
        public static HRESULT NS_E_DRM_LICENSE_STORE_ERROR {
            get { return (HRESULT)0xC00D2712; }
        }
        public static HRESULT NS_E_DRM_SECURE_STORE_ERROR {
            get { return (HRESULT)0xC00D2713; }
        }
        public static HRESULT NS_E_DRM_LICENSE_STORE_SAVE_ERROR {
            get { return (HRESULT)0xC00D2714; }
        }
        public static HRESULT NS_E_DRM_SECURE_STORE_UNLOCK_ERROR {
            get { return (HRESULT)0xC00D2715; }
        }
        public static HRESULT NS_E_DRM_INVALID_CONTENT {
            get { return (HRESULT)0xC00D2716; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_OPEN_LICENSE {
            get { return (HRESULT)0xC00D2717; }
        }
        public static HRESULT NS_E_DRM_INVALID_LICENSE {
            get { return (HRESULT)0xC00D2718; }
        }
        public static HRESULT NS_E_DRM_INVALID_MACHINE {
            get { return (HRESULT)0xC00D2719; }
        }
        /// <summary>
        /// Inside the DRM run the step is not always one. The previous entry is 0xC00D2719 and this
        /// one is 0xC00D271B, so 0xC00D271A matches no property in this file. The run also steps
        /// over 0x2724, 0x2726, 0x2727, 0x2746, 0x2747, 0x276E and 0x276F, which leaves 128
        /// properties across the 136 values from 0x2711 to 0x2798.
        /// </summary>
        public static HRESULT NS_E_DRM_ENUM_LICENSE_FAILED {
            get { return (HRESULT)0xC00D271B; }
        }
        public static HRESULT NS_E_DRM_INVALID_LICENSE_REQUEST {
            get { return (HRESULT)0xC00D271C; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_INITIALIZE {
            get { return (HRESULT)0xC00D271D; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_ACQUIRE_LICENSE {
            get { return (HRESULT)0xC00D271E; }
        }
        public static HRESULT NS_E_DRM_INVALID_LICENSE_ACQUIRED {
            get { return (HRESULT)0xC00D271F; }
        }
        public static HRESULT NS_E_DRM_NO_RIGHTS {
            get { return (HRESULT)0xC00D2720; }
        }
        public static HRESULT NS_E_DRM_KEY_ERROR {
            get { return (HRESULT)0xC00D2721; }
        }
        public static HRESULT NS_E_DRM_ENCRYPT_ERROR {
            get { return (HRESULT)0xC00D2722; }
        }
        public static HRESULT NS_E_DRM_DECRYPT_ERROR {
            get { return (HRESULT)0xC00D2723; }
        }
        /// <summary>
        /// Here the step is two, from 0xC00D2723 to 0xC00D2725, and the next entry steps three more
        /// to 0xC00D2728.
        /// </summary>
        public static HRESULT NS_E_DRM_LICENSE_INVALID_XML {
            get { return (HRESULT)0xC00D2725; }
        }
        public static HRESULT NS_E_DRM_NEEDS_INDIVIDUALIZATION {
            get { return (HRESULT)0xC00D2728; }
        }
        /// <summary>
        /// The individualization codes are distinct and scattered: 0xC00D2728 for needs, 0xC00D2729
        /// for already done, 0xC00D272C for in progress, 0xC00D2736 for error and 0xC00D274C for
        /// incomplete. A check covering all of them must list each value.
        /// </summary>
        public static HRESULT NS_E_DRM_ALREADY_INDIVIDUALIZED {
            get { return (HRESULT)0xC00D2729; }
        }
        public static HRESULT NS_E_DRM_ACTION_NOT_QUERIED {
            get { return (HRESULT)0xC00D272A; }
        }
        public static HRESULT NS_E_DRM_ACQUIRING_LICENSE {
            get { return (HRESULT)0xC00D272B; }
        }
        public static HRESULT NS_E_DRM_INDIVIDUALIZING {
            get { return (HRESULT)0xC00D272C; }
        }
        /// <summary>
        /// The NS_E_BACKUP_RESTORE names carry no DRM segment, yet they sit in the DRM run among
        /// NS_E_DRM entries: 0xC00D272D and 0xC00D272E here, then 0xC00D2745 and 0xC00D2766 later.
        /// Filtering on the NS_E_DRM_ prefix leaves them out.
        /// </summary>
        public static HRESULT NS_E_BACKUP_RESTORE_FAILURE {
            get { return (HRESULT)0xC00D272D; }
        }
        public static HRESULT NS_E_BACKUP_RESTORE_BAD_REQUEST_ID {
            get { return (HRESULT)0xC00D272E; }
        }
        public static HRESULT NS_E_DRM_PARAMETERS_MISMATCHED {
            get { return (HRESULT)0xC00D272F; }
        }
        /// <summary>
        /// The UNABLE_TO_CREATE_..._OBJECT codes run consecutively from 0xC00D2730 to 0xC00D2735
        /// here. More of them appear later at 0xC00D2757, 0xC00D2758, 0xC00D275A, 0xC00D275B,
        /// 0xC00D2763, 0xC00D276A through 0xC00D276D, 0xC00D2784, 0xC00D2786 and 0xC00D2795, so
        /// they do not form one numeric range.
        /// </summary>
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_LICENSE_OBJECT {
            get { return (HRESULT)0xC00D2730; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_INDI_OBJECT {
            get { return (HRESULT)0xC00D2731; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_ENCRYPT_OBJECT {
            get { return (HRESULT)0xC00D2732; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_DECRYPT_OBJECT {
            get { return (HRESULT)0xC00D2733; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_PROPERTIES_OBJECT {
            get { return (HRESULT)0xC00D2734; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_BACKUP_OBJECT {
            get { return (HRESULT)0xC00D2735; }
        }
        public static HRESULT NS_E_DRM_INDIVIDUALIZE_ERROR {
            get { return (HRESULT)0xC00D2736; }
        }
        public static HRESULT NS_E_DRM_LICENSE_OPEN_ERROR {
            get { return (HRESULT)0xC00D2737; }
        }
        public static HRESULT NS_E_DRM_LICENSE_CLOSE_ERROR {
            get { return (HRESULT)0xC00D2738; }
        }
        public static HRESULT NS_E_DRM_GET_LICENSE_ERROR {
            get { return (HRESULT)0xC00D2739; }
        }
        public static HRESULT NS_E_DRM_QUERY_ERROR {
            get { return (HRESULT)0xC00D273A; }
        }
        public static HRESULT NS_E_DRM_REPORT_ERROR {
            get { return (HRESULT)0xC00D273B; }
        }
        public static HRESULT NS_E_DRM_GET_LICENSESTRING_ERROR {
            get { return (HRESULT)0xC00D273C; }
        }
        public static HRESULT NS_E_DRM_GET_CONTENTSTRING_ERROR {
            get { return (HRESULT)0xC00D273D; }
        }
        public static HRESULT NS_E_DRM_MONITOR_ERROR {
            get { return (HRESULT)0xC00D273E; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_SET_PARAMETER {
            get { return (HRESULT)0xC00D273F; }
        }
        public static HRESULT NS_E_DRM_INVALID_APPDATA {
            get { return (HRESULT)0xC00D2740; }
        }
        public static HRESULT NS_E_DRM_INVALID_APPDATA_VERSION {
            get { return (HRESULT)0xC00D2741; }
        }
        public static HRESULT NS_E_DRM_BACKUP_EXISTS {
            get { return (HRESULT)0xC00D2742; }
        }
        public static HRESULT NS_E_DRM_BACKUP_CORRUPT {
            get { return (HRESULT)0xC00D2743; }
        }
        /// <summary>
        /// This name uses the NS_E_DRM_ prefix and writes BACKUPRESTORE as one word, unlike its
        /// NS_E_BACKUP_RESTORE neighbours. Name-based lookups must use each spelling as declared.
        /// </summary>
        public static HRESULT NS_E_DRM_BACKUPRESTORE_BUSY {
            get { return (HRESULT)0xC00D2744; }
        }
        public static HRESULT NS_E_BACKUP_RESTORE_BAD_DATA {
            get { return (HRESULT)0xC00D2745; }
        }
        /// <summary>
        /// Two values are stepped over before this entry: the previous property is 0xC00D2745 and
        /// this one is 0xC00D2748.
        /// </summary>
        public static HRESULT NS_E_DRM_LICENSE_UNUSABLE {
            get { return (HRESULT)0xC00D2748; }
        }
        public static HRESULT NS_E_DRM_INVALID_PROPERTY {
            get { return (HRESULT)0xC00D2749; }
        }
        public static HRESULT NS_E_DRM_SECURE_STORE_NOT_FOUND {
            get { return (HRESULT)0xC00D274A; }
        }
        public static HRESULT NS_E_DRM_CACHED_CONTENT_ERROR {
            get { return (HRESULT)0xC00D274B; }
        }
        public static HRESULT NS_E_DRM_INDIVIDUALIZATION_INCOMPLETE {
            get { return (HRESULT)0xC00D274C; }
        }
        public static HRESULT NS_E_DRM_DRIVER_AUTH_FAILURE {
            get { return (HRESULT)0xC00D274D; }
        }
        public static HRESULT NS_E_DRM_NEED_UPGRADE_MSSAP {
            get { return (HRESULT)0xC00D274E; }
        }
        public static HRESULT NS_E_DRM_REOPEN_CONTENT {
            get { return (HRESULT)0xC00D274F; }
        }
        public static HRESULT NS_E_DRM_DRIVER_DIGIOUT_FAILURE {
            get { return (HRESULT)0xC00D2750; }
        }
        public static HRESULT NS_E_DRM_INVALID_SECURESTORE_PASSWORD {
            get { return (HRESULT)0xC00D2751; }
        }
        public static HRESULT NS_E_DRM_APPCERT_REVOKED {
            get { return (HRESULT)0xC00D2752; }
        }
        public static HRESULT NS_E_DRM_RESTORE_FRAUD {
            get { return (HRESULT)0xC00D2753; }
        }
        public static HRESULT NS_E_DRM_HARDWARE_INCONSISTENT {
            get { return (HRESULT)0xC00D2754; }
        }
        public static HRESULT NS_E_DRM_SDMI_TRIGGER {
            get { return (HRESULT)0xC00D2755; }
        }
        public static HRESULT NS_E_DRM_SDMI_NOMORECOPIES {
            get { return (HRESULT)0xC00D2756; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_HEADER_OBJECT {
            get { return (HRESULT)0xC00D2757; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_KEYS_OBJECT {
            get { return (HRESULT)0xC00D2758; }
        }
        public static HRESULT NS_E_DRM_LICENSE_NOTACQUIRED {
            get { return (HRESULT)0xC00D2759; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_CODING_OBJECT {
            get { return (HRESULT)0xC00D275A; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_STATE_DATA_OBJECT {
            get { return (HRESULT)0xC00D275B; }
        }
        public static HRESULT NS_E_DRM_BUFFER_TOO_SMALL {
            get { return (HRESULT)0xC00D275C; }
        }
        public static HRESULT NS_E_DRM_UNSUPPORTED_PROPERTY {
            get { return (HRESULT)0xC00D275D; }
        }
        public static HRESULT NS_E_DRM_ERROR_BAD_NET_RESP {
            get { return (HRESULT)0xC00D275E; }
        }
        public static HRESULT NS_E_DRM_STORE_NOTALLSTORED {
            get { return (HRESULT)0xC00D275F; }
        }
        public static HRESULT NS_E_DRM_SECURITY_COMPONENT_SIGNATURE_INVALID {
            get { return (HRESULT)0xC00D2760; }
        }
        public static HRESULT NS_E_DRM_INVALID_DATA {
            get { return (HRESULT)0xC00D2761; }
        }
        public static HRESULT NS_E_DRM_POLICY_DISABLE_ONLINE {
            get { return (HRESULT)0xC00D2762; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_AUTHENTICATION_OBJECT {
            get { return (HRESULT)0xC00D2763; }
        }
        public static HRESULT NS_E_DRM_NOT_CONFIGURED {
            get { return (HRESULT)0xC00D2764; }
        }
        /// <summary>
        /// DEVICE_ACTIVATION_CANCELED (0xC00D2765) and NS_E_DRM_OPERATION_CANCELED (0xC00D2768) are
        /// separate codes, so handling cancellation means testing each one.
        /// </summary>
        public static HRESULT NS_E_DRM_DEVICE_ACTIVATION_CANCELED {
            get { return (HRESULT)0xC00D2765; }
        }
        public static HRESULT NS_E_BACKUP_RESTORE_TOO_MANY_RESETS {
            get { return (HRESULT)0xC00D2766; }
        }
        public static HRESULT NS_E_DRM_DEBUGGING_NOT_ALLOWED {
            get { return (HRESULT)0xC00D2767; }
        }
        public static HRESULT NS_E_DRM_OPERATION_CANCELED {
            get { return (HRESULT)0xC00D2768; }
        }
        public static HRESULT NS_E_DRM_RESTRICTIONS_NOT_RETRIEVED {
            get { return (HRESULT)0xC00D2769; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_PLAYLIST_OBJECT {
            get { return (HRESULT)0xC00D276A; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_PLAYLIST_BURN_OBJECT {
            get { return (HRESULT)0xC00D276B; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_DEVICE_REGISTRATION_OBJECT {
            get { return (HRESULT)0xC00D276C; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_METERING_OBJECT {
            get { return (HRESULT)0xC00D276D; }
        }
        /// <summary>
        /// Another step over two values: the previous entry is 0xC00D276D and this one is
        /// 0xC00D2770.
        /// </summary>
        public static HRESULT NS_E_DRM_TRACK_EXCEEDED_PLAYLIST_RESTICTION {
            get { return (HRESULT)0xC00D2770; }
        }
        public static HRESULT NS_E_DRM_TRACK_EXCEEDED_TRACKBURN_RESTRICTION {
            get { return (HRESULT)0xC00D2771; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_GET_DEVICE_CERT {
            get { return (HRESULT)0xC00D2772; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_GET_SECURE_CLOCK {
            get { return (HRESULT)0xC00D2773; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_SET_SECURE_CLOCK {
            get { return (HRESULT)0xC00D2774; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_GET_SECURE_CLOCK_FROM_SERVER {
            get { return (HRESULT)0xC00D2775; }
        }
        public static HRESULT NS_E_DRM_POLICY_METERING_DISABLED {
            get { return (HRESULT)0xC00D2776; }
        }
        public static HRESULT NS_E_DRM_TRANSFER_CHAINED_LICENSES_UNSUPPORTED {
            get { return (HRESULT)0xC00D2777; }
        }
        public static HRESULT NS_E_DRM_SDK_VERSIONMISMATCH {
            get { return (HRESULT)0xC00D2778; }
        }
        public static HRESULT NS_E_DRM_LIC_NEEDS_DEVICE_CLOCK_SET {
            get { return (HRESULT)0xC00D2779; }
        }
        /// <summary>
        /// NS_E_LICENSE_HEADER_MISSING_URL and NS_E_DEVICE_NOT_WMDRM_DEVICE (0xC00D277A and
        /// 0xC00D277B) also lack the NS_E_DRM_ prefix, yet they sit between prefixed entries in the
        /// DRM run.
        /// </summary>
        public static HRESULT NS_E_LICENSE_HEADER_MISSING_URL {
            get { return (HRESULT)0xC00D277A; }
        }
        public static HRESULT NS_E_DEVICE_NOT_WMDRM_DEVICE {
            get { return (HRESULT)0xC00D277B; }
        }
        public static HRESULT NS_E_DRM_INVALID_APPCERT {
            get { return (HRESULT)0xC00D277C; }
        }
        /// <summary>
        /// This name and the next differ only in the final word, PETITION versus CHALLENGE, and map
        /// to the consecutive values 0xC00D277D and 0xC00D277E.
        /// </summary>
        public static HRESULT NS_E_DRM_PROTOCOL_FORCEFUL_TERMINATION_ON_PETITION {
            get { return (HRESULT)0xC00D277D; }
        }
        public static HRESULT NS_E_DRM_PROTOCOL_FORCEFUL_TERMINATION_ON_CHALLENGE {
            get { return (HRESULT)0xC00D277E; }
        }
        /// <summary>
        /// The checkpoint codes are spread out: CHECKPOINT_FAILED is 0xC00D277F, while
        /// CHECKPOINT_MISMATCH and CHECKPOINT_CORRUPT come much later at 0xC00D2796 and 0xC00D2797.
        /// </summary>
        public static HRESULT NS_E_DRM_CHECKPOINT_FAILED {
            get { return (HRESULT)0xC00D277F; }
        }
        public static HRESULT NS_E_DRM_BB_UNABLE_TO_INITIALIZE {
            get { return (HRESULT)0xC00D2780; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_LOAD_HARDWARE_ID {
            get { return (HRESULT)0xC00D2781; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_OPEN_DATA_STORE {
            get { return (HRESULT)0xC00D2782; }
        }
        public static HRESULT NS_E_DRM_DATASTORE_CORRUPT {
            get { return (HRESULT)0xC00D2783; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_INMEMORYSTORE_OBJECT {
            get { return (HRESULT)0xC00D2784; }
        }
        public static HRESULT NS_E_DRM_STUBLIB_REQUIRED {
            get { return (HRESULT)0xC00D2785; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_CERTIFICATE_OBJECT {
            get { return (HRESULT)0xC00D2786; }
        }
        public static HRESULT NS_E_DRM_MIGRATION_TARGET_NOT_ONLINE {
            get { return (HRESULT)0xC00D2787; }
        }
        public static HRESULT NS_E_DRM_INVALID_MIGRATION_IMAGE {
            get { return (HRESULT)0xC00D2788; }
        }
        public static HRESULT NS_E_DRM_MIGRATION_TARGET_STATES_CORRUPTED {
            get { return (HRESULT)0xC00D2789; }
        }
        public static HRESULT NS_E_DRM_MIGRATION_IMPORTER_NOT_AVAILABLE {
            get { return (HRESULT)0xC00D278A; }
        }
        /// <summary>
        /// The next four properties use the prefix NS_DRM_E_ instead of NS_E_DRM_, yet their values
        /// 0xC00D278B through 0xC00D278E continue the same run without a break. Any grouping by
        /// name must allow for both prefixes.
        /// </summary>
        public static HRESULT NS_DRM_E_MIGRATION_UPGRADE_WITH_DIFF_SID {
            get { return (HRESULT)0xC00D278B; }
        }
        public static HRESULT NS_DRM_E_MIGRATION_SOURCE_MACHINE_IN_USE {
            get { return (HRESULT)0xC00D278C; }
        }
        public static HRESULT NS_DRM_E_MIGRATION_TARGET_MACHINE_LESS_THAN_LH {
            get { return (HRESULT)0xC00D278D; }
        }
        public static HRESULT NS_DRM_E_MIGRATION_IMAGE_ALREADY_EXISTS {
            get { return (HRESULT)0xC00D278E; }
        }
        /// <summary>
        /// The prefix returns to NS_E_DRM_ here, and the value continues by one from 0xC00D278E to
        /// 0xC00D278F.
        /// </summary>
        public static HRESULT NS_E_DRM_HARDWAREID_MISMATCH {
            get { return (HRESULT)0xC00D278F; }
        }
        /// <summary>
        /// This name places DRM inside a longer word after NS_E_INVALID_, so a prefix test for
        /// NS_E_DRM_ misses it, even though its value 0xC00D2790 lies in the DRM run.
        /// </summary>
        public static HRESULT NS_E_INVALID_DRMV2CLT_STUBLIB {
            get { return (HRESULT)0xC00D2790; }
        }
        public static HRESULT NS_E_DRM_MIGRATION_INVALID_LEGACYV2_DATA {
            get { return (HRESULT)0xC00D2791; }
        }
        public static HRESULT NS_E_DRM_MIGRATION_LICENSE_ALREADY_EXISTS {
            get { return (HRESULT)0xC00D2792; }
        }
        public static HRESULT NS_E_DRM_MIGRATION_INVALID_LEGACYV2_SST_PASSWORD {
            get { return (HRESULT)0xC00D2793; }
        }
        public static HRESULT NS_E_DRM_MIGRATION_NOT_SUPPORTED {
            get { return (HRESULT)0xC00D2794; }
        }
        public static HRESULT NS_E_DRM_UNABLE_TO_CREATE_MIGRATION_IMPORTER_OBJECT {
            get { return (HRESULT)0xC00D2795; }
        }
        public static HRESULT NS_E_DRM_CHECKPOINT_MISMATCH {
            get { return (HRESULT)0xC00D2796; }
        }
        public static HRESULT NS_E_DRM_CHECKPOINT_CORRUPT {
            get { return (HRESULT)0xC00D2797; }
        }
        /// <summary>
        /// Last and highest value in the file, 0xC00D2798, with low word 10136 in decimal. Read as
        /// a signed 32-bit integer it is -1072879720 (0x100000000 minus 0xC00D2798 is 0x3FF2D868),
        /// so signed readings of the values here range from -1072882796 to -1072879720. Its name
        /// contains no DRM segment, so only its numeric position places it in this run.
        /// </summary>
        public static HRESULT NS_E_REG_FLUSH_FAILURE {
            get { return (HRESULT)0xC00D2798; }
        }
    }
}
