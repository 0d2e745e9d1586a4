/*
 * Supplies named HRESULT codes as static read-only properties on the partial HRESULT class; each
 * getter returns an integer literal that a user-defined implicit conversion turns into an HRESULT.
 * The codes are split by bit 31, the severity bit of the standard HRESULT layout. Every value in
 * the first group is below 0x80000000 and counts as success, and every value in the second group
 * has that bit set and counts as failure. Within each group the literals rise strictly, with no
 * value repeated. The class also declares IComparable and IEquatable<HRESULT>, so these results
 * can be ordered and compared by value.
 */
namespace System.Native.DirectShow
{
    using System;

    public partial class HRESULT : IComparable, IEquatable<HRESULT>
    {
        //  S_* (Success)

        public static HRESULT NS_S_NEED_TO_BUY_BURN_RIGHTS { get { return 856283; } }
        /// <summary>
        /// Decimal literals in this group fit in a signed 32-bit int, so each one keeps bit 31
        /// clear. Under the HRESULT rule that only bit 31 marks failure, each one is a success
        /// code. For example, 856283 above is 0x000D10DB: the facility field (bits 16 to 26) is 13
        /// and the code field (low 16 bits) is 0x10DB, which is 4315. This entry, 856318, is
        /// 0x000D10FE in the same facility.
        /// </summary>
        public static HRESULT NS_S_WMPCORE_PLAYLISTCLEARABORT { get { return 856318; } }
        public static HRESULT NS_S_WMPCORE_PLAYLISTREMOVEITEMABORT { get { return 856319; } }
        public static HRESULT NS_S_WMPCORE_PLAYLIST_CREATION_PENDING { get { return 856322; } }
        public static HRESULT NS_S_WMPCORE_MEDIA_VALIDATION_PENDING { get { return 856323; } }
        public static HRESULT NS_S_WMPCORE_PLAYLIST_REPEAT_SECONDARY_SEGMENTS_IGNORED { get { return 856324; } }
        public static HRESULT NS_S_WMPCORE_COMMAND_NOT_AVAILABLE { get { return 856325; } }
        public static HRESULT NS_S_WMPCORE_PLAYLIST_NAME_AUTO_GENERATED { get { return 856326; } }
        public static HRESULT NS_S_WMPCORE_PLAYLIST_IMPORT_MISSING_ITEMS { get { return 856327; } }
        public static HRESULT NS_S_WMPCORE_PLAYLIST_COLLAPSED_TO_SINGLE_MEDIA { get { return 856328; } }
        public static HRESULT NS_S_WMPCORE_MEDIA_CHILD_PLAYLIST_OPEN_PENDING { get { return 856329; } }
        public static HRESULT NS_S_WMPCORE_MORE_NODES_AVAIABLE { get { return 856330; } }
        /// <summary>
        /// The WMPBR pair 856373 and 856374 differ only in the low code bits, 0x000D1135 and
        /// 0x000D1136. Checking one of them by its sign alone therefore cannot tell it from the
        /// other, and only the full value separates them.
        /// </summary>
        public static HRESULT NS_S_WMPBR_SUCCESS { get { return 856373; } }
        public static HRESULT NS_S_WMPBR_PARTIALSUCCESS { get { return 856374; } }
        public static HRESULT NS_S_WMPEFFECT_TRANSPARENT { get { return 856388; } }
        public static HRESULT NS_S_WMPEFFECT_OPAQUE { get { return 856389; } }
        /// <summary>
        /// NS_S_OPERATION_PENDING is positive like the rest of the group. A caller that treats any
        /// non-negative result as done would treat this pending result as finished unless it
        /// compares against this exact value.
        /// </summary>
        public static HRESULT NS_S_OPERATION_PENDING { get { return 856398; } }
        public static HRESULT NS_S_TRACK_BUY_REQUIRES_ALBUM_PURCHASE { get { return 856921; } }
        public static HRESULT NS_S_NAVIGATION_COMPLETE_WITH_ERRORS { get { return 856926; } }
        public static HRESULT NS_S_TRACK_ALREADY_DOWNLOADED { get { return 856929; } }
        public static HRESULT NS_S_PUBLISHING_POINT_STARTED_WITH_FAILED_SINKS { get { return 857369; } }
        /// <summary>
        /// The DRM entries from here to 862174 still sit in facility 13. For example, 861990 is
        /// 0x000D2726, so they are ordered among the other facility-13 codes purely by their low 16
        /// bits.
        /// </summary>
        public static HRESULT NS_S_DRM_LICENSE_ACQUIRED { get { return 861990; } }
        public static HRESULT NS_S_DRM_INDIVIDUALIZED { get { return 861991; } }
        public static HRESULT NS_S_DRM_MONITOR_CANCELLED { get { return 862022; } }
        public static HRESULT NS_S_DRM_ACQUIRE_CANCELLED { get { return 862023; } }
        public static HRESULT NS_S_DRM_BURNABLE_TRACK { get { return 862062; } }
        public static HRESULT NS_S_DRM_BURNABLE_TRACK_WITH_PLAYLIST_RESTRICTION { get { return 862063; } }
        public static HRESULT NS_S_DRM_NEEDS_INDIVIDUALIZATION { get { return 862174; } }
        /// <summary>
        /// NS_S_REBOOT_RECOMMENDED and NS_S_REBOOT_REQUIRED are adjacent values, 862968 and 862969.
        /// Callers that need to tell a recommendation from a requirement must test for the exact
        /// code, because both pass any success check.
        /// </summary>
        public static HRESULT NS_S_REBOOT_RECOMMENDED { get { return 862968; } }
        public static HRESULT NS_S_REBOOT_REQUIRED { get { return 862969; } }
        public static HRESULT NS_S_EOSRECEDING { get { return 864009; } }
        public static HRESULT NS_S_CHANGENOTICE { get { return 864013; } }
        /// <summary>
        /// Entries from here on carry an ERROR_ prefix but still belong to the success group,
        /// because placement follows the numeric value and not the name. For example, 2031617 is
        /// 0x001F0001, which has bit 31 clear and a facility field of 31, so it is a success code
        /// with code 1.
        /// </summary>
        public static HRESULT ERROR_FLT_IO_COMPLETE { get { return 2031617; } }
        /// <summary>
        /// The ERROR_GRAPHICS_ values here share facility 0x26, which is 38. For example, 2499335
        /// is 0x00262307, so its code field is 0x2307. The same facility appears again near the end
        /// of this group, in the values that also set bit 30.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_MODE_NOT_PINNED { get { return 2499335; } }
        public static HRESULT ERROR_GRAPHICS_NO_PREFERRED_MODE { get { return 2499358; } }
        public static HRESULT ERROR_GRAPHICS_DATASET_IS_EMPTY { get { return 2499403; } }
        public static HRESULT ERROR_GRAPHICS_NO_MORE_ELEMENTS_IN_DATASET { get { return 2499404; } }
        public static HRESULT ERROR_GRAPHICS_PATH_CONTENT_GEOMETRY_TRANSFORMATION_NOT_PINNED { get { return 2499409; } }
        /// <summary>
        /// 3145984 is 0x00300100: facility 0x30 with code 0x100. It is still positive, so it lands
        /// after the facility-38 graphics values and before the larger facility values that follow.
        /// </summary>
        public static HRESULT PLA_S_PROPERTY_IGNORED { get { return 3145984; } }
        public static HRESULT ERROR_NDIS_INDICATION_REQUIRED { get { return 3407873; } }
        /// <summary>
        /// The TRK_ values are much larger positive numbers but still below 0x80000000.
        /// TRK_VOLUME_NOT_FOUND and TRK_VOLUME_NOT_OWNED therefore also count as success here,
        /// despite names that read like failures.
        /// </summary>
        public static HRESULT TRK_S_OUT_OF_SYNC { get { return 233492736; } }
        public static HRESULT TRK_VOLUME_NOT_FOUND { get { return 233492738; } }
        public static HRESULT TRK_VOLUME_NOT_OWNED { get { return 233492739; } }
        public static HRESULT TRK_S_NOTIFICATION_QUOTA_EXCEEDED { get { return 233492743; } }
        /// <summary>
        /// From here to the end of the group, values start at 0x40000000 and above, so bit 30 is
        /// set while bit 31 stays clear. For example, 1074593871 is 0x400D004F: bit 30 set,
        /// facility 13, code 0x4F. As a signed int it is positive, so a sign test still reports
        /// success.
        /// </summary>
        public static HRESULT NS_I_TIGER_START { get { return 1074593871; } }
        public static HRESULT NS_I_CUB_START { get { return 1074593873; } }
        public static HRESULT NS_I_CUB_RUNNING { get { return 1074593874; } }
        public static HRESULT NS_I_DISK_START { get { return 1074593876; } }
        public static HRESULT NS_I_DISK_REBUILD_STARTED { get { return 1074593878; } }
        public static HRESULT NS_I_DISK_REBUILD_FINISHED { get { return 1074593879; } }
        public static HRESULT NS_I_DISK_REBUILD_ABORTED { get { return 1074593880; } }
        public static HRESULT NS_I_LIMIT_FUNNELS { get { return 1074593881; } }
        public static HRESULT NS_I_START_DISK { get { return 1074593882; } }
        public static HRESULT NS_I_STOP_DISK { get { return 1074593883; } }
        public static HRESULT NS_I_STOP_CUB { get { return 1074593884; } }
        public static HRESULT NS_I_KILL_USERSESSION { get { return 1074593885; } }
        public static HRESULT NS_I_KILL_CONNECTION { get { return 1074593886; } }
        public static HRESULT NS_I_REBUILD_DISK { get { return 1074593887; } }
        /// <summary>
        /// MCMADM_I_NO_EVENTS, 1074593897, falls between the NS_I_ entries by value. The group is
        /// ordered numerically and not by name prefix, so a new entry goes where its number places
        /// it.
        /// </summary>
        public static HRESULT MCMADM_I_NO_EVENTS { get { return 1074593897; } }
        public static HRESULT NS_I_LOGGING_FAILED { get { return 1074593902; } }
        public static HRESULT NS_I_LIMIT_BANDWIDTH { get { return 1074593904; } }
        /// <summary>
        /// The jump from 1074593904 to 1074594193 stays inside facility 13, moving the code field
        /// from 0x70 to 0x191. The ascending order is kept across that gap.
        /// </summary>
        public static HRESULT NS_I_CUB_UNFAIL_LINK { get { return 1074594193; } }
        public static HRESULT NS_I_RESTRIPE_START { get { return 1074594195; } }
        public static HRESULT NS_I_RESTRIPE_DONE { get { return 1074594196; } }
        public static HRESULT NS_I_RESTRIPE_DISK_OUT { get { return 1074594198; } }
        public static HRESULT NS_I_RESTRIPE_CUB_OUT { get { return 1074594199; } }
        public static HRESULT NS_I_DISK_STOP { get { return 1074594200; } }
        /// <summary>
        /// NS_I_PLAYLIST_CHANGE_RECEDING, 1074599102, is 0x400D14BE. It carries the same bit 30 and
        /// facility as the NS_I_ block above it and differs only in the code field, which is why it
        /// sits between them and the next block.
        /// </summary>
        public static HRESULT NS_I_PLAYLIST_CHANGE_RECEDING { get { return 1074599102; } }
        public static HRESULT NS_I_RECONNECTED { get { return 1074605823; } }
        public static HRESULT NS_I_NOLOG_STOP { get { return 1074605825; } }
        public static HRESULT NS_I_EXISTING_PACKETIZER { get { return 1074605827; } }
        public static HRESULT NS_I_MANUAL_PROXY { get { return 1074605828; } }
        /// <summary>
        /// 1076240393 is 0x40262009, which has bit 30 set and facility 0x26. That is the same
        /// facility as the ERROR_GRAPHICS_ entries near 2499335. Because of bit 30, these sort
        /// after every other entry in this group and still count as success.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_DRIVER_MISMATCH { get { return 1076240393; } }
        public static HRESULT ERROR_GRAPHICS_UNKNOWN_CHILD_STATUS { get { return 1076241455; } }
        public static HRESULT ERROR_GRAPHICS_LEADLINK_START_DEFERRED { get { return 1076241463; } }
        public static HRESULT ERROR_GRAPHICS_POLLING_TOO_FREQUENTLY { get { return 1076241465; } }
        /// <summary>
        /// ERROR_GRAPHICS_START_DEFERRED, 1076241466, is the largest success value. Any new success
        /// code above it still has to stay below 0x80000000, or it would belong in the failure
        /// group.
        /// </summary>
        public static HRESULT ERROR_GRAPHICS_START_DEFERRED { get { return 1076241466; } }

        // E_* (Error)

        public static HRESULT E_PENDING { get { return 0x8000000A; } }
        /// <summary>
        /// Hex literals from here on exceed int.MaxValue, so C# types them as uint. The implicit
        /// conversion into HRESULT must accept that, because each getter relies on it. Read as a
        /// signed 32-bit value, every one of them is negative. E_PENDING, 0x8000000A, is placed
        /// before 0x80004001 because it is numerically smaller.
        /// </summary>
        public static HRESULT E_NOTIMPL { get { return 0x80004001; } }
        public static HRESULT E_NOINTERFACE { get { return 0x80004002; } }
        public static HRESULT E_POINTER { get { return 0x80004003; } }
        public static HRESULT E_ABORT { get { return 0x80004004; } }
        /// <summary>
        /// E_FAIL is 0x80004005, which is 2147500037 as an unsigned number. Subtracting 2^32
        /// (4294967296) gives -2147467259, the value a signed 32-bit field would hold for it. The
        /// facility field is 0, so only the low code bits, 0x4005, separate it from its neighbours.
        /// </summary>
        public static HRESULT E_FAIL { get { return 0x80004005; } }
        /// <summary>
        /// CO_E_INIT_TLS through CO_E_INIT_ONLY_SINGLE_THREADED take consecutive codes 0x4006 to
        /// 0x4012 in facility 0. Inserting a value between them would break the strictly rising
        /// order.
        /// </summary>
        public static HRESULT CO_E_INIT_TLS { get { return 0x80004006; } }
        public static HRESULT CO_E_INIT_SHARED_ALLOCATOR { get { return 0x80004007; } }
        public static HRESULT CO_E_INIT_MEMORY_ALLOCATOR { get { return 0x80004008; } }
        public static HRESULT CO_E_INIT_CLASS_CACHE { get { return 0x80004009; } }
        public static HRESULT CO_E_INIT_RPC_CHANNEL { get { return 0x8000400A; } }
        public static HRESULT CO_E_INIT_TLS_SET_CHANNEL_CONTROL { get { return 0x8000400B; } }
        public static HRESULT CO_E_INIT_TLS_CHANNEL_CONTROL { get { return 0x8000400C; } }
        public static HRESULT CO_E_INIT_UNACCEPTED_USER_ALLOCATOR { get { return 0x8000400D; } }
        public static HRESULT CO_E_INIT_SCM_MUTEX_EXISTS { get { return 0x8000400E; } }
        public static HRESULT CO_E_INIT_SCM_FILE_MAPPING_EXISTS { get { return 0x8000400F; } }
        public static HRESULT CO_E_INIT_SCM_MAP_VIEW_OF_FILE { get { return 0x80004010; } }
        public static HRESULT CO_E_INIT_SCM_EXEC_FAILURE { get { return 0x80004011; } }
        public static HRESULT CO_E_INIT_ONLY_SINGLE_THREADED { get { return 0x80004012; } }
        public static HRESULT CO_E_CANT_REMOTE { get { return 0x80004013; } }
        public static HRESULT CO_E_BAD_SERVER_NAME { get { return 0x80004014; } }
        public static HRESULT CO_E_WRONG_SERVER_IDENTITY { get { return 0x80004015; } }
        public static HRESULT CO_E_OLE1DDE_DISABLED { get { return 0x80004016; } }
        public static HRESULT CO_E_RUNAS_SYNTAX { get { return 0x80004017; } }
        public static HRESULT CO_E_CREATEPROCESS_FAILURE { get { return 0x80004018; } }
        public static HRESULT CO_E_RUNAS_CREATEPROCESS_FAILURE { get { return 0x80004019; } }
        public static HRESULT CO_E_RUNAS_LOGON_FAILURE { get { return 0x8000401A; } }
        public static HRESULT CO_E_LAUNCH_PERMSSION_DENIED { get { return 0x8000401B; } }
        public static HRESULT CO_E_START_SERVICE_FAILURE { get { return 0x8000401C; } }
        public static HRESULT CO_E_REMOTE_COMMUNICATION_FAILURE { get { return 0x8000401D; } }
        public static HRESULT CO_E_SERVER_START_TIMEOUT { get { return 0x8000401E; } }
        public static HRESULT CO_E_CLSREG_INCONSISTENT { get { return 0x8000401F; } }
        public static HRESULT CO_E_IIDREG_INCONSISTENT { get { return 0x80004020; } }
        public static HRESULT CO_E_NOT_SUPPORTED { get { return 0x80004021; } }
        public static HRESULT CO_E_RELOAD_DLL { get { return 0x80004022; } }
        public static HRESULT CO_E_MSI_ERROR { get { return 0x80004023; } }
        public static HRESULT CO_E_ATTEMPT_TO_CREATE_OUTSIDE_CLIENT_CONTEXT { get { return 0x80004024; } }
        public static HRESULT CO_E_SERVER_PAUSED { get { return 0x80004025; } }
        public static HRESULT CO_E_SERVER_NOT_PAUSED { get { return 0x80004026; } }
        public static HRESULT CO_E_CLASS_DISABLED { get { return 0x80004027; } }
        public static HRESULT CO_E_CLRNOTAVAILABLE { get { return 0x80004028; } }
        public static HRESULT CO_E_ASYNC_WORK_REJECTED { get { return 0x80004029; } }
        public static HRESULT CO_E_SERVER_INIT_TIMEOUT { get { return 0x8000402A; } }
        public static HRESULT CO_E_NO_SECCTX_IN_ACTIVATE { get { return 0x8000402B; } }
        public static HRESULT CO_E_TRACKER_CONFIG { get { return 0x80004030; } }
        public static HRESULT CO_E_THREADPOOL_CONFIG { get { return 0x80004031; } }
        public static HRESULT CO_E_SXS_CONFIG { get { return 0x80004032; } }
        public static HRESULT CO_E_MALFORMED_SPN { get { return 0x80004033; } }
        /// <summary>
        /// E_UNEXPECTED, 0x8000FFFF, has the largest possible code field in facility 0. That is why
        /// it closes the 0x8000xxxx run and precedes every facility-1 value.
        /// </summary>
        public static HRESULT E_UNEXPECTED { get { return 0x8000FFFF; } }
        /// <summary>
        /// RPC_E_CALL_REJECTED, 0x80010001, opens facility 1 with code 1. Each later entry up to
        /// 0x8001FFFF shares that facility and is ordered by its low 16 bits.
        /// </summary>
        public static HRESULT RPC_E_CALL_REJECTED { get { return 0x80010001; } }
        public static HRESULT RPC_E_CALL_CANCELED { get { return 0x80010002; } }
        public static HRESULT RPC_E_CANTPOST_INSENDCALL { get { return 0x80010003; } }
        public static HRESULT RPC_E_CANTCALLOUT_INASYNCCALL { get { return 0x80010004; } }
        public static HRESULT RPC_E_CANTCALLOUT_INEXTERNALCALL { get { return 0x80010005; } }
        public static HRESULT RPC_E_CONNECTION_TERMINATED { get { return 0x80010006; } }
        public static HRESULT RPC_E_SERVER_DIED { get { return 0x80010007; } }
        public static HRESULT RPC_E_CLIENT_DIED { get { return 0x80010008; } }
        public static HRESULT RPC_E_INVALID_DATAPACKET { get { return 0x80010009; } }
        public static HRESULT RPC_E_CANTTRANSMIT_CALL { get { return 0x8001000A; } }
        public static HRESULT RPC_E_CLIENT_CANTMARSHAL_DATA { get { return 0x8001000B; } }
        public static HRESULT RPC_E_CLIENT_CANTUNMARSHAL_DATA { get { return 0x8001000C; } }
        public static HRESULT RPC_E_SERVER_CANTMARSHAL_DATA { get { return 0x8001000D; } }
        public static HRESULT RPC_E_SERVER_CANTUNMARSHAL_DATA { get { return 0x8001000E; } }
        public static HRESULT RPC_E_INVALID_DATA { get { return 0x8001000F; } }
        public static HRESULT RPC_E_INVALID_PARAMETER { get { return 0x80010010; } }
        public static HRESULT RPC_E_CANTCALLOUT_AGAIN { get { return 0x80010011; } }
        public static HRESULT RPC_E_SERVER_DIED_DNE { get { return 0x80010012; } }
        /// <summary>
        /// The codes jump from 0x0012 to 0x0100 within facility 1. RPC_E_SYS_CALL_FAILED,
        /// 0x80010100, is the first of a second consecutive run that continues through 0x80010140.
        /// </summary>
        public static HRESULT RPC_E_SYS_CALL_FAILED { get { return 0x80010100; } }
        public static HRESULT RPC_E_OUT_OF_RESOURCES { get { return 0x80010101; } }
        public static HRESULT RPC_E_ATTEMPTED_MULTITHREAD { get { return 0x80010102; } }
        public static HRESULT RPC_E_NOT_REGISTERED { get { return 0x80010103; } }
        public static HRESULT RPC_E_FAULT { get { return 0x80010104; } }
        public static HRESULT RPC_E_SERVERFAULT { get { return 0x80010105; } }
        public static HRESULT RPC_E_CHANGED_MODE { get { return 0x80010106; } }
        public static HRESULT RPC_E_INVALIDMETHOD { get { return 0x80010107; } }
        public static HRESULT RPC_E_DISCONNECTED { get { return 0x80010108; } }
        public static HRESULT RPC_E_RETRY { get { return 0x80010109; } }
        public static HRESULT RPC_E_SERVERCALL_RETRYLATER { get { return 0x8001010A; } }
        public static HRESULT RPC_E_SERVERCALL_REJECTED { get { return 0x8001010B; } }
        public static HRESULT RPC_E_INVALID_CALLDATA { get { return 0x8001010C; } }
        public static HRESULT RPC_E_CANTCALLOUT_ININPUTSYNCCALL { get { return 0x8001010D; } }
        public static HRESULT RPC_E_WRONG_THREAD { get { return 0x8001010E; } }
        public static HRESULT RPC_E_THREAD_NOT_INIT { get { return 0x8001010F; } }
        public static HRESULT RPC_E_VERSION_MISMATCH { get { return 0x80010110; } }
        public static HRESULT RPC_E_INVALID_HEADER { get { return 0x80010111; } }
        public static HRESULT RPC_E_INVALID_EXTENSION { get { return 0x80010112; } }
        public static HRESULT RPC_E_INVALID_IPID { get { return 0x80010113; } }
        public static HRESULT RPC_E_INVALID_OBJECT { get { return 0x80010114; } }
        /// <summary>
        /// RPC_S_CALLPENDING and RPC_S_WAITONTIMER contain _S_ but have bit 31 set, so they are
        /// failure codes. As with the ERROR_ names in the success group, the numeric value decides
        /// the section, not the prefix.
        /// </summary>
        public static HRESULT RPC_S_CALLPENDING { get { return 0x80010115; } }
        public static HRESULT RPC_S_WAITONTIMER { get { return 0x80010116; } }
        public static HRESULT RPC_E_CALL_COMPLETE { get { return 0x80010117; } }
        public static HRESULT RPC_E_UNSECURE_CALL { get { return 0x80010118; } }
        public static HRESULT RPC_E_TOO_LATE { get { return 0x80010119; } }
        public static HRESULT RPC_E_NO_GOOD_SECURITY_PACKAGES { get { return 0x8001011A; } }
        public static HRESULT RPC_E_ACCESS_DENIED { get { return 0x8001011B; } }
        public static HRESULT RPC_E_REMOTE_DISABLED { get { return 0x8001011C; } }
        public static HRESULT RPC_E_INVALID_OBJREF { get { return 0x8001011D; } }
        public static HRESULT RPC_E_NO_CONTEXT { get { return 0x8001011E; } }
        public static HRESULT RPC_E_TIMEOUT { get { return 0x8001011F; } }
        public static HRESULT RPC_E_NO_SYNC { get { return 0x80010120; } }
        public static HRESULT RPC_E_FULLSIC_REQUIRED { get { return 0x80010121; } }
        public static HRESULT RPC_E_INVALID_STD_NAME { get { return 0x80010122; } }
        /// <summary>
        /// The CO_E_ entries from 0x80010123 onward are in facility 1, interleaved with the RPC_E_
        /// values by number, not in the facility-0 CO_E_ block above.
        /// </summary>
        public static HRESULT CO_E_FAILEDTOIMPERSONATE { get { return 0x80010123; } }
        public static HRESULT CO_E_FAILEDTOGETSECCTX { get { return 0x80010124; } }
        public static HRESULT CO_E_FAILEDTOOPENTHREADTOKEN { get { return 0x80010125; } }
        public static HRESULT CO_E_FAILEDTOGETTOKENINFO { get { return 0x80010126; } }
        public static HRESULT CO_E_TRUSTEEDOESNTMATCHCLIENT { get { return 0x80010127; } }
        public static HRESULT CO_E_FAILEDTOQUERYCLIENTBLANKET { get { return 0x80010128; } }
        public static HRESULT CO_E_FAILEDTOSETDACL { get { return 0x80010129; } }
        public static HRESULT CO_E_ACCESSCHECKFAILED { get { return 0x8001012A; } }
        public static HRESULT CO_E_NETACCESSAPIFAILED { get { return 0x8001012B; } }
        public static HRESULT CO_E_WRONGTRUSTEENAMESYNTAX { get { return 0x8001012C; } }
        public static HRESULT CO_E_INVALIDSID { get { return 0x8001012D; } }
        public static HRESULT CO_E_CONVERSIONFAILED { get { return 0x8001012E; } }
        public static HRESULT CO_E_NOMATCHINGSIDFOUND { get { return 0x8001012F; } }
        public static HRESULT CO_E_LOOKUPACCSIDFAILED { get { return 0x80010130; } }
        public static HRESULT CO_E_NOMATCHINGNAMEFOUND { get { return 0x80010131; } }
        public static HRESULT CO_E_LOOKUPACCNAMEFAILED { get { return 0x80010132; } }
        public static HRESULT CO_E_SETSERLHNDLFAILED { get { return 0x80010133; } }
        public static HRESULT CO_E_FAILEDTOGETWINDIR { get { return 0x80010134; } }
        public static HRESULT CO_E_PATHTOOLONG { get { return 0x80010135; } }
        public static HRESULT CO_E_FAILEDTOGENUUID { get { return 0x80010136; } }
        public static HRESULT CO_E_FAILEDTOCREATEFILE { get { return 0x80010137; } }
        public static HRESULT CO_E_FAILEDTOCLOSEHANDLE { get { return 0x80010138; } }
        public static HRESULT CO_E_EXCEEDSYSACLLIMIT { get { return 0x80010139; } }
        public static HRESULT CO_E_ACESINWRONGORDER { get { return 0x8001013A; } }
        public static HRESULT CO_E_INCOMPATIBLESTREAMVERSION { get { return 0x8001013B; } }
        public static HRESULT CO_E_FAILEDTOOPENPROCESSTOKEN { get { return 0x8001013C; } }
        public static HRESULT CO_E_DECODEFAILED { get { return 0x8001013D; } }
        /// <summary>
        /// CO_E_ACNOTINITIALIZED is 0x8001013F, which follows 0x8001013D. The ordering rule is
        /// rising values, not consecutive ones.
        /// </summary>
        public static HRESULT CO_E_ACNOTINITIALIZED { get { return 0x8001013F; } }
        public static HRESULT CO_E_CANCEL_DISABLED { get { return 0x80010140; } }
        /// <summary>
        /// RPC_E_UNEXPECTED, 0x8001FFFF, takes the top code of facility 1, mirroring E_UNEXPECTED
        /// in facility 0. It closes the facility-1 run.
        /// </summary>
        public static HRESULT RPC_E_UNEXPECTED { get { return 0x8001FFFF; } }
        /// <summary>
        /// DISP_E_UNKNOWNINTERFACE, 0x80020001, opens facility 2. The DISP_E_ entries run through
        /// code 0x0013, and the TYPE_E_ entries then continue in the same facility.
        /// </summary>
        public static HRESULT DISP_E_UNKNOWNINTERFACE { get { return 0x80020001; } }
        public static HRESULT DISP_E_MEMBERNOTFOUND { get { return 0x80020003; } }
        public static HRESULT DISP_E_PARAMNOTFOUND { get { return 0x80020004; } }
        public static HRESULT DISP_E_TYPEMISMATCH { get { return 0x80020005; } }
        public static HRESULT DISP_E_UNKNOWNNAME { get { return 0x80020006; } }
        public static HRESULT DISP_E_NONAMEDARGS { get { return 0x80020007; } }
        public static HRESULT DISP_E_BADVARTYPE { get { return 0x80020008; } }
        public static HRESULT DISP_E_EXCEPTION { get { return 0x80020009; } }
        public static HRESULT DISP_E_OVERFLOW { get { return 0x8002000A; } }
        public static HRESULT DISP_E_BADINDEX { get { return 0x8002000B; } }
        public static HRESULT DISP_E_UNKNOWNLCID { get { return 0x8002000C; } }
        public static HRESULT DISP_E_ARRAYISLOCKED { get { return 0x8002000D; } }
        public static HRESULT DISP_E_BADPARAMCOUNT { get { return 0x8002000E; } }
        public static HRESULT DISP_E_PARAMNOTOPTIONAL { get { return 0x8002000F; } }
        public static HRESULT DISP_E_BADCALLEE { get { return 0x80020010; } }
        public static HRESULT DISP_E_NOTACOLLECTION { get { return 0x80020011; } }
        public static HRESULT DISP_E_DIVBYZERO { get { return 0x80020012; } }
        public static HRESULT DISP_E_BUFFERTOOSMALL { get { return 0x80020013; } }
        /// <summary>
        /// TYPE_E_BUFFERTOOSMALL is 0x80028016. Its code field, 0x8016 (32790), has its own top bit
        /// set, which places the TYPE_E_ entries after every DISP_E_ entry even though both share
        /// facility 2.
        /// </summary>
        public static HRESULT TYPE_E_BUFFERTOOSMALL { get { return 0x80028016; } }
        public static HRESULT TYPE_E_FIELDNOTFOUND { get { return 0x80028017; } }
        public static HRESULT TYPE_E_INVDATAREAD { get { return 0x80028018; } }
        public static HRESULT TYPE_E_UNSUPFORMAT { get { return 0x80028019; } }
        public static HRESULT TYPE_E_REGISTRYACCESS { get { return 0x8002801C; } }
        public static HRESULT TYPE_E_LIBNOTREGISTERED { get { return 0x8002801D; } }
        public static HRESULT TYPE_E_UNDEFINEDTYPE { get { return 0x80028027; } }
        public static HRESULT TYPE_E_QUALIFIEDNAMEDISALLOWED { get { return 0x80028028; } }
        public static HRESULT TYPE_E_INVALIDSTATE { get { return 0x80028029; } }
        public static HRESULT TYPE_E_WRONGTYPEKIND { get { return 0x8002802A; } }
        public static HRESULT TYPE_E_ELEMENTNOTFOUND { get { return 0x8002802B; } }
        public static HRESULT TYPE_E_AMBIGUOUSNAME { get { return 0x8002802C; } }
        public static HRESULT TYPE_E_NAMECONFLICT { get { return 0x8002802D; } }
        /// <summary>
        /// TYPE_E_UNKNOWNLCID, 0x8002802E, is the largest value in the failure group. A new failure
        /// code above it goes after this line to keep the group's ascending order.
        /// </summary>
        public static HRESULT TYPE_E_UNKNOWNLCID { get { return 0x8002802E; } }
    }
}
