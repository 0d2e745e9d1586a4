/*
 * Exposes a long run of failure codes as static HRESULT properties. They cover type libraries,
 * structured storage, OLE, data transfer, class registration, monikers, COM start-up, events, the
 * task scheduler and transactions. Each getter converts one fixed unsigned 32-bit literal to
 * HRESULT through an explicit cast. Nothing is stored or cached, so there is no shared state and
 * no call order to respect. Entries are grouped by name prefix and declared in strictly ascending
 * numeric order, from 0x8002802F up to 0x8004D080.
 */
namespace System.Native.DirectShow
{
  using System;

  public partial class HRESULT : IComparable, IEquatable<HRESULT>
  {
    /// <summary>
    /// Every value here follows the standard HRESULT layout: bit 31 is the severity bit, bits 16 to
    /// 26 hold the facility and the low 16 bits hold the code. For example, 0x8002802F splits into
    /// severity 1 (failure), facility 0x002 and code 0x802F. The TYPE_E entries down to
    /// TYPE_E_CIRCULARTYPE all share facility 2 and differ only in the low word.
    /// </summary>
    public static HRESULT TYPE_E_DLLFUNCTIONNOTFOUND
    { get { return (HRESULT)0x8002802Fu; } }
    /// <summary>
    /// In C#, a hexadecimal literal above int.MaxValue is already typed uint, so the u suffix only
    /// makes that explicit. Keep it on new entries so that every cast goes through the same uint
    /// conversion. A smaller literal without the suffix, such as 0x00040000, would be typed int and
    /// pick a different conversion.
    /// </summary>
    public static HRESULT TYPE_E_BADMODULEKIND
    { get { return (HRESULT)0x800288BDu; } }
    /// <summary>
    /// Each getter holds nothing but a return statement with no backing field, so reading
    /// TYPE_E_SIZETOOBIG twice runs the conversion twice. Because nothing here caches the result,
    /// test two values with Equals from IEquatable&lt;HRESULT&gt; rather than assuming two reads
    /// give the same object.
    /// </summary>
    public static HRESULT TYPE_E_SIZETOOBIG
    { get { return (HRESULT)0x800288C5u; } }
    public static HRESULT TYPE_E_DUPLICATEID
    { get { return (HRESULT)0x800288C6u; } }
    public static HRESULT TYPE_E_INVALIDID
    { get { return (HRESULT)0x800288CFu; } }
    /// <summary>
    /// The four codes from 0x80028CA0 to 0x80028CA3 are consecutive in the low word. The next
    /// TYPE_E entry jumps to 0x80029C4A, so the declaration order tracks the numeric value, not the
    /// alphabetical order of the names.
    /// </summary>
    public static HRESULT TYPE_E_TYPEMISMATCH
    { get { return (HRESULT)0x80028CA0u; } }
    public static HRESULT TYPE_E_OUTOFBOUNDS
    { get { return (HRESULT)0x80028CA1u; } }
    public static HRESULT TYPE_E_IOERROR
    { get { return (HRESULT)0x80028CA2u; } }
    public static HRESULT TYPE_E_CANTCREATETMPFILE
    { get { return (HRESULT)0x80028CA3u; } }
    public static HRESULT TYPE_E_CANTLOADLIBRARY
    { get { return (HRESULT)0x80029C4Au; } }
    public static HRESULT TYPE_E_INCONSISTENTPROPFUNCS
    { get { return (HRESULT)0x80029C83u; } }
    public static HRESULT TYPE_E_CIRCULARTYPE
    { get { return (HRESULT)0x80029C84u; } }
    /// <summary>
    /// The STG_E block moves to facility 3: 0x80030001 is severity 1, facility 0x003, code 1. For
    /// common file conditions the low word repeats the matching Win32 error number. For example,
    /// STG_E_FILENOTFOUND carries 2, STG_E_ACCESSDENIED carries 5 and STG_E_INVALIDPARAMETER
    /// carries 0x57, which is 87 in decimal.
    /// </summary>
    public static HRESULT STG_E_INVALIDFUNCTION
    { get { return (HRESULT)0x80030001u; } }
    public static HRESULT STG_E_FILENOTFOUND
    { get { return (HRESULT)0x80030002u; } }
    public static HRESULT STG_E_PATHNOTFOUND
    { get { return (HRESULT)0x80030003u; } }
    public static HRESULT STG_E_TOOMANYOPENFILES
    { get { return (HRESULT)0x80030004u; } }
    /// <summary>
    /// Read as a signed 32-bit int, 0x80030005 is 2147680261 minus 4294967296, which gives
    /// -2147287035. The set severity bit is why every value in this file is negative as an int. The
    /// usual failure test, "value below zero", is true for all of them.
    /// </summary>
    public static HRESULT STG_E_ACCESSDENIED
    { get { return (HRESULT)0x80030005u; } }
    public static HRESULT STG_E_INVALIDHANDLE
    { get { return (HRESULT)0x80030006u; } }
    public static HRESULT STG_E_INSUFFICIENTMEMORY
    { get { return (HRESULT)0x80030008u; } }
    public static HRESULT STG_E_INVALIDPOINTER
    { get { return (HRESULT)0x80030009u; } }
    /// <summary>
    /// Codes are written in hexadecimal, so 0x80030012 carries code 18, not 12. When inserting a
    /// new entry, compare in hex to keep the ascending order. STG_E_SEEKERROR at 0x19 is 25 and
    /// STG_E_WRITEFAULT at 0x1D is 29.
    /// </summary>
    public static HRESULT STG_E_NOMOREFILES
    { get { return (HRESULT)0x80030012u; } }
    public static HRESULT STG_E_DISKISWRITEPROTECTED
    { get { return (HRESULT)0x80030013u; } }
    public static HRESULT STG_E_SEEKERROR
    { get { return (HRESULT)0x80030019u; } }
    public static HRESULT STG_E_WRITEFAULT
    { get { return (HRESULT)0x8003001Du; } }
    public static HRESULT STG_E_READFAULT
    { get { return (HRESULT)0x8003001Eu; } }
    public static HRESULT STG_E_SHAREVIOLATION
    { get { return (HRESULT)0x80030020u; } }
    public static HRESULT STG_E_LOCKVIOLATION
    { get { return (HRESULT)0x80030021u; } }
    public static HRESULT STG_E_FILEALREADYEXISTS
    { get { return (HRESULT)0x80030050u; } }
    /// <summary>
    /// Here the low word is 0x57. A reader scanning for decimal 57 would instead need 0x39, so
    /// match low words in hex. The full 32-bit value also includes facility 3, which separates this
    /// entry from any facility 4 code with the same low word.
    /// </summary>
    public static HRESULT STG_E_INVALIDPARAMETER
    { get { return (HRESULT)0x80030057u; } }
    public static HRESULT STG_E_MEDIUMFULL
    { get { return (HRESULT)0x80030070u; } }
    /// <summary>
    /// From STG_E_PROPSETMISMATCHED upward, the STG_E low words sit in the 0xF0 range and above.
    /// They no longer repeat Win32 numbers and are numbered only within facility 3.
    /// </summary>
    public static HRESULT STG_E_PROPSETMISMATCHED
    { get { return (HRESULT)0x800300F0u; } }
    public static HRESULT STG_E_ABNORMALAPIEXIT
    { get { return (HRESULT)0x800300FAu; } }
    public static HRESULT STG_E_INVALIDHEADER
    { get { return (HRESULT)0x800300FBu; } }
    public static HRESULT STG_E_INVALIDNAME
    { get { return (HRESULT)0x800300FCu; } }
    public static HRESULT STG_E_UNKNOWN
    { get { return (HRESULT)0x800300FDu; } }
    public static HRESULT STG_E_UNIMPLEMENTEDFUNCTION
    { get { return (HRESULT)0x800300FEu; } }
    public static HRESULT STG_E_INVALIDFLAG
    { get { return (HRESULT)0x800300FFu; } }
    /// <summary>
    /// The low word rolls from 0x00FF to 0x0100 between STG_E_INVALIDFLAG and STG_E_INUSE. The
    /// carry only reaches bit 8 of the code, far below bit 16, so the facility field stays 3.
    /// </summary>
    public static HRESULT STG_E_INUSE
    { get { return (HRESULT)0x80030100u; } }
    public static HRESULT STG_E_NOTCURRENT
    { get { return (HRESULT)0x80030101u; } }
    public static HRESULT STG_E_REVERTED
    { get { return (HRESULT)0x80030102u; } }
    public static HRESULT STG_E_CANTSAVE
    { get { return (HRESULT)0x80030103u; } }
    public static HRESULT STG_E_OLDFORMAT
    { get { return (HRESULT)0x80030104u; } }
    public static HRESULT STG_E_OLDDLL
    { get { return (HRESULT)0x80030105u; } }
    public static HRESULT STG_E_SHAREREQUIRED
    { get { return (HRESULT)0x80030106u; } }
    public static HRESULT STG_E_NOTFILEBASEDSTORAGE
    { get { return (HRESULT)0x80030107u; } }
    public static HRESULT STG_E_EXTANTMARSHALLINGS
    { get { return (HRESULT)0x80030108u; } }
    public static HRESULT STG_E_DOCFILECORRUPT
    { get { return (HRESULT)0x80030109u; } }
    public static HRESULT STG_E_BADBASEADDRESS
    { get { return (HRESULT)0x80030110u; } }
    public static HRESULT STG_E_DOCFILETOOLARGE
    { get { return (HRESULT)0x80030111u; } }
    public static HRESULT STG_E_NOTSIMPLEFORMAT
    { get { return (HRESULT)0x80030112u; } }
    /// <summary>
    /// The STG_E codes continue in separate bands of the low word: 0x0100 to 0x0112, then 0x0201
    /// and 0x0202 here, then 0x0305 to 0x030B for the CSS and resets entries below. Each band stays
    /// ascending.
    /// </summary>
    public static HRESULT STG_E_INCOMPLETE
    { get { return (HRESULT)0x80030201u; } }
    public static HRESULT STG_E_TERMINATED
    { get { return (HRESULT)0x80030202u; } }
    public static HRESULT STG_E_STATUS_COPY_PROTECTION_FAILURE
    { get { return (HRESULT)0x80030305u; } }
    public static HRESULT STG_E_CSS_AUTHENTICATION_FAILURE
    { get { return (HRESULT)0x80030306u; } }
    public static HRESULT STG_E_CSS_KEY_NOT_PRESENT
    { get { return (HRESULT)0x80030307u; } }
    public static HRESULT STG_E_CSS_KEY_NOT_ESTABLISHED
    { get { return (HRESULT)0x80030308u; } }
    public static HRESULT STG_E_CSS_SCRAMBLED_SECTOR
    { get { return (HRESULT)0x80030309u; } }
    public static HRESULT STG_E_CSS_REGION_MISMATCH
    { get { return (HRESULT)0x8003030Au; } }
    public static HRESULT STG_E_RESETS_EXHAUSTED
    { get { return (HRESULT)0x8003030Bu; } }
    /// <summary>
    /// From here to the end of the file, every value has facility 4 in bits 16 to 26: 0x80040000 is
    /// severity 1, facility 4, code 0. That is why OLE, DV, CLASS, REGDB, MK, CO, EVENT, SCHED and
    /// XACT share one facility and are told apart only by their low word.
    /// </summary>
    public static HRESULT OLE_E_OLEVERB
    { get { return (HRESULT)0x80040000u; } }
    public static HRESULT OLE_E_ADVF
    { get { return (HRESULT)0x80040001u; } }
    public static HRESULT OLE_E_ENUM_NOMORE
    { get { return (HRESULT)0x80040002u; } }
    public static HRESULT OLE_E_ADVISENOTSUPPORTED
    { get { return (HRESULT)0x80040003u; } }
    public static HRESULT OLE_E_NOCONNECTION
    { get { return (HRESULT)0x80040004u; } }
    public static HRESULT OLE_E_NOTRUNNING
    { get { return (HRESULT)0x80040005u; } }
    public static HRESULT OLE_E_NOCACHE
    { get { return (HRESULT)0x80040006u; } }
    public static HRESULT OLE_E_BLANK
    { get { return (HRESULT)0x80040007u; } }
    public static HRESULT OLE_E_CLASSDIFF
    { get { return (HRESULT)0x80040008u; } }
    public static HRESULT OLE_E_CANT_GETMONIKER
    { get { return (HRESULT)0x80040009u; } }
    public static HRESULT OLE_E_CANT_BINDTOSOURCE
    { get { return (HRESULT)0x8004000Au; } }
    public static HRESULT OLE_E_STATIC
    { get { return (HRESULT)0x8004000Bu; } }
    public static HRESULT OLE_E_PROMPTSAVECANCELLED
    { get { return (HRESULT)0x8004000Cu; } }
    public static HRESULT OLE_E_INVALIDRECT
    { get { return (HRESULT)0x8004000Du; } }
    public static HRESULT OLE_E_WRONGCOMPOBJ
    { get { return (HRESULT)0x8004000Eu; } }
    public static HRESULT OLE_E_INVALIDHWND
    { get { return (HRESULT)0x8004000Fu; } }
    public static HRESULT OLE_E_NOT_INPLACEACTIVE
    { get { return (HRESULT)0x80040010u; } }
    public static HRESULT OLE_E_CANTCONVERT
    { get { return (HRESULT)0x80040011u; } }
    public static HRESULT OLE_E_NOSTORAGE
    { get { return (HRESULT)0x80040012u; } }
    /// <summary>
    /// The DV group starts at low word 0x64, which is 100 in decimal, and runs through 0x6D without
    /// a break. Ten entries cover 0x64 to 0x6D, so each step of one in the value is the next DV
    /// entry.
    /// </summary>
    public static HRESULT DV_E_FORMATETC
    { get { return (HRESULT)0x80040064u; } }
    public static HRESULT DV_E_DVTARGETDEVICE
    { get { return (HRESULT)0x80040065u; } }
    public static HRESULT DV_E_STGMEDIUM
    { get { return (HRESULT)0x80040066u; } }
    public static HRESULT DV_E_STATDATA
    { get { return (HRESULT)0x80040067u; } }
    public static HRESULT DV_E_LINDEX
    { get { return (HRESULT)0x80040068u; } }
    public static HRESULT DV_E_TYMED
    { get { return (HRESULT)0x80040069u; } }
    public static HRESULT DV_E_CLIPFORMAT
    { get { return (HRESULT)0x8004006Au; } }
    public static HRESULT DV_E_DVASPECT
    { get { return (HRESULT)0x8004006Bu; } }
    public static HRESULT DV_E_DVTARGETDEVICE_SIZE
    { get { return (HRESULT)0x8004006Cu; } }
    public static HRESULT DV_E_NOIVIEWOBJECT
    { get { return (HRESULT)0x8004006Du; } }
    /// <summary>
    /// From here the facility 4 groups begin on rounder low words: DRAGDROP at 0x100, CLASS at
    /// 0x110, VIEW at 0x140, REGDB at 0x150 and CAT at 0x160. Each prefix occupies its own small
    /// range.
    /// </summary>
    public static HRESULT DRAGDROP_E_NOTREGISTERED
    { get { return (HRESULT)0x80040100u; } }
    public static HRESULT DRAGDROP_E_ALREADYREGISTERED
    { get { return (HRESULT)0x80040101u; } }
    public static HRESULT DRAGDROP_E_INVALIDHWND
    { get { return (HRESULT)0x80040102u; } }
    public static HRESULT CLASS_E_NOAGGREGATION
    { get { return (HRESULT)0x80040110u; } }
    public static HRESULT CLASS_E_CLASSNOTAVAILABLE
    { get { return (HRESULT)0x80040111u; } }
    public static HRESULT CLASS_E_NOTLICENSED
    { get { return (HRESULT)0x80040112u; } }
    public static HRESULT VIEW_E_DRAW
    { get { return (HRESULT)0x80040140u; } }
    public static HRESULT REGDB_E_READREGDB
    { get { return (HRESULT)0x80040150u; } }
    public static HRESULT REGDB_E_WRITEREGDB
    { get { return (HRESULT)0x80040151u; } }
    public static HRESULT REGDB_E_KEYMISSING
    { get { return (HRESULT)0x80040152u; } }
    public static HRESULT REGDB_E_INVALIDVALUE
    { get { return (HRESULT)0x80040153u; } }
    /// <summary>
    /// 0x80040154 breaks down as facility 4 and code 0x154, which is 340 in decimal. The same low
    /// word in another facility would be a different value, because equality covers all 32 bits.
    /// </summary>
    public static HRESULT REGDB_E_CLASSNOTREG
    { get { return (HRESULT)0x80040154u; } }
    public static HRESULT REGDB_E_IIDNOTREG
    { get { return (HRESULT)0x80040155u; } }
    public static HRESULT REGDB_E_BADTHREADINGMODEL
    { get { return (HRESULT)0x80040156u; } }
    public static HRESULT CAT_E_CATIDNOEXIST
    { get { return (HRESULT)0x80040160u; } }
    public static HRESULT CAT_E_NODESCRIPTION
    { get { return (HRESULT)0x80040161u; } }
    /// <summary>
    /// The CS group fills every low word from 0x164 to 0x16F, twelve consecutive entries. A new CS
    /// code would have to go above 0x16F, and that value is already used by CACHE_E_NOCACHE_UPDATED
    /// at 0x170.
    /// </summary>
    public static HRESULT CS_E_PACKAGE_NOTFOUND
    { get { return (HRESULT)0x80040164u; } }
    public static HRESULT CS_E_NOT_DELETABLE
    { get { return (HRESULT)0x80040165u; } }
    public static HRESULT CS_E_CLASS_NOTFOUND
    { get { return (HRESULT)0x80040166u; } }
    public static HRESULT CS_E_INVALID_VERSION
    { get { return (HRESULT)0x80040167u; } }
    public static HRESULT CS_E_NO_CLASSSTORE
    { get { return (HRESULT)0x80040168u; } }
    public static HRESULT CS_E_OBJECT_NOTFOUND
    { get { return (HRESULT)0x80040169u; } }
    public static HRESULT CS_E_OBJECT_ALREADY_EXISTS
    { get { return (HRESULT)0x8004016Au; } }
    public static HRESULT CS_E_INVALID_PATH
    { get { return (HRESULT)0x8004016Bu; } }
    public static HRESULT CS_E_NETWORK_ERROR
    { get { return (HRESULT)0x8004016Cu; } }
    public static HRESULT CS_E_ADMIN_LIMIT_EXCEEDED
    { get { return (HRESULT)0x8004016Du; } }
    public static HRESULT CS_E_SCHEMA_MISMATCH
    { get { return (HRESULT)0x8004016Eu; } }
    public static HRESULT CS_E_INTERNAL_ERROR
    { get { return (HRESULT)0x8004016Fu; } }
    public static HRESULT CACHE_E_NOCACHE_UPDATED
    { get { return (HRESULT)0x80040170u; } }
    public static HRESULT OLEOBJ_E_NOVERBS
    { get { return (HRESULT)0x80040180u; } }
    public static HRESULT OLEOBJ_E_INVALIDVERB
    { get { return (HRESULT)0x80040181u; } }
    public static HRESULT INPLACE_E_NOTUNDOABLE
    { get { return (HRESULT)0x800401A0u; } }
    public static HRESULT INPLACE_E_NOTOOLSPACE
    { get { return (HRESULT)0x800401A1u; } }
    /// <summary>
    /// The CONVERT10 entries run from 0x1C0 to 0x1C6, seven consecutive values. CLIPBRD follows at
    /// 0x1D0 to 0x1D4, so each prefix starts on a multiple of 0x10 in this stretch.
    /// </summary>
    public static HRESULT CONVERT10_E_OLESTREAM_GET
    { get { return (HRESULT)0x800401C0u; } }
    public static HRESULT CONVERT10_E_OLESTREAM_PUT
    { get { return (HRESULT)0x800401C1u; } }
    public static HRESULT CONVERT10_E_OLESTREAM_FMT
    { get { return (HRESULT)0x800401C2u; } }
    public static HRESULT CONVERT10_E_OLESTREAM_BITMAP_TO_DIB
    { get { return (HRESULT)0x800401C3u; } }
    public static HRESULT CONVERT10_E_STG_FMT
    { get { return (HRESULT)0x800401C4u; } }
    public static HRESULT CONVERT10_E_STG_NO_STD_STREAM
    { get { return (HRESULT)0x800401C5u; } }
    public static HRESULT CONVERT10_E_STG_DIB_TO_BITMAP
    { get { return (HRESULT)0x800401C6u; } }
    public static HRESULT CLIPBRD_E_CANT_OPEN
    { get { return (HRESULT)0x800401D0u; } }
    public static HRESULT CLIPBRD_E_CANT_EMPTY
    { get { return (HRESULT)0x800401D1u; } }
    public static HRESULT CLIPBRD_E_CANT_SET
    { get { return (HRESULT)0x800401D2u; } }
    public static HRESULT CLIPBRD_E_BAD_DATA
    { get { return (HRESULT)0x800401D3u; } }
    public static HRESULT CLIPBRD_E_CANT_CLOSE
    { get { return (HRESULT)0x800401D4u; } }
    /// <summary>
    /// MK fills all sixteen low words from 0x1E0 to 0x1EF, and CO then fills all sixteen from 0x1F0
    /// to 0x1FF. Together they cover 0x1E0 to 0x1FF with no spare value between them.
    /// </summary>
    public static HRESULT MK_E_CONNECTMANUALLY
    { get { return (HRESULT)0x800401E0u; } }
    public static HRESULT MK_E_EXCEEDEDDEADLINE
    { get { return (HRESULT)0x800401E1u; } }
    public static HRESULT MK_E_NEEDGENERIC
    { get { return (HRESULT)0x800401E2u; } }
    public static HRESULT MK_E_UNAVAILABLE
    { get { return (HRESULT)0x800401E3u; } }
    public static HRESULT MK_E_SYNTAX
    { get { return (HRESULT)0x800401E4u; } }
    public static HRESULT MK_E_NOOBJECT
    { get { return (HRESULT)0x800401E5u; } }
    public static HRESULT MK_E_INVALIDEXTENSION
    { get { return (HRESULT)0x800401E6u; } }
    public static HRESULT MK_E_INTERMEDIATEINTERFACENOTSUPPORTED
    { get { return (HRESULT)0x800401E7u; } }
    public static HRESULT MK_E_NOTBINDABLE
    { get { return (HRESULT)0x800401E8u; } }
    public static HRESULT MK_E_NOTBOUND
    { get { return (HRESULT)0x800401E9u; } }
    public static HRESULT MK_E_CANTOPENFILE
    { get { return (HRESULT)0x800401EAu; } }
    public static HRESULT MK_E_MUSTBOTHERUSER
    { get { return (HRESULT)0x800401EBu; } }
    public static HRESULT MK_E_NOINVERSE
    { get { return (HRESULT)0x800401ECu; } }
    public static HRESULT MK_E_NOSTORAGE
    { get { return (HRESULT)0x800401EDu; } }
    public static HRESULT MK_E_NOPREFIX
    { get { return (HRESULT)0x800401EEu; } }
    public static HRESULT MK_E_ENUMERATION_FAILED
    { get { return (HRESULT)0x800401EFu; } }
    /// <summary>
    /// 0x800401F0 is facility 4, code 0x1F0. It is the first of the CO entries, which run in steps
    /// of one up to CO_E_RELEASED at 0x800401FF.
    /// </summary>
    public static HRESULT CO_E_NOTINITIALIZED
    { get { return (HRESULT)0x800401F0u; } }
    public static HRESULT CO_E_ALREADYINITIALIZED
    { get { return (HRESULT)0x800401F1u; } }
    public static HRESULT CO_E_CANTDETERMINECLASS
    { get { return (HRESULT)0x800401F2u; } }
    public static HRESULT CO_E_CLASSSTRING
    { get { return (HRESULT)0x800401F3u; } }
    public static HRESULT CO_E_IIDSTRING
    { get { return (HRESULT)0x800401F4u; } }
    public static HRESULT CO_E_APPNOTFOUND
    { get { return (HRESULT)0x800401F5u; } }
    public static HRESULT CO_E_APPSINGLEUSE
    { get { return (HRESULT)0x800401F6u; } }
    public static HRESULT CO_E_ERRORINAPP
    { get { return (HRESULT)0x800401F7u; } }
    public static HRESULT CO_E_DLLNOTFOUND
    { get { return (HRESULT)0x800401F8u; } }
    public static HRESULT CO_E_ERRORINDLL
    { get { return (HRESULT)0x800401F9u; } }
    public static HRESULT CO_E_WRONGOSFORAPP
    { get { return (HRESULT)0x800401FAu; } }
    public static HRESULT CO_E_OBJNOTREG
    { get { return (HRESULT)0x800401FBu; } }
    public static HRESULT CO_E_OBJISREG
    { get { return (HRESULT)0x800401FCu; } }
    public static HRESULT CO_E_OBJNOTCONNECTED
    { get { return (HRESULT)0x800401FDu; } }
    public static HRESULT CO_E_APPDIDNTREG
    { get { return (HRESULT)0x800401FEu; } }
    public static HRESULT CO_E_RELEASED
    { get { return (HRESULT)0x800401FFu; } }
    /// <summary>
    /// EVENT_E_ALL_SUBSCRIBERS_FAILED has the low word 0x0201, the same as STG_E_INCOMPLETE at
    /// 0x80030201. The two stay distinct only because their facilities differ, 4 against 3. Any
    /// lookup keyed on the low word alone would merge them.
    /// </summary>
    public static HRESULT EVENT_E_ALL_SUBSCRIBERS_FAILED
    { get { return (HRESULT)0x80040201u; } }
    public static HRESULT EVENT_E_QUERYSYNTAX
    { get { return (HRESULT)0x80040203u; } }
    public static HRESULT EVENT_E_QUERYFIELD
    { get { return (HRESULT)0x80040204u; } }
    public static HRESULT EVENT_E_INTERNALEXCEPTION
    { get { return (HRESULT)0x80040205u; } }
    public static HRESULT EVENT_E_INTERNALERROR
    { get { return (HRESULT)0x80040206u; } }
    public static HRESULT EVENT_E_INVALID_PER_USER_SID
    { get { return (HRESULT)0x80040207u; } }
    public static HRESULT EVENT_E_USER_EXCEPTION
    { get { return (HRESULT)0x80040208u; } }
    public static HRESULT EVENT_E_TOO_MANY_METHODS
    { get { return (HRESULT)0x80040209u; } }
    public static HRESULT EVENT_E_MISSING_EVENTCLASS
    { get { return (HRESULT)0x8004020Au; } }
    public static HRESULT EVENT_E_NOT_ALL_REMOVED
    { get { return (HRESULT)0x8004020Bu; } }
    public static HRESULT EVENT_E_COMPLUS_NOT_INSTALLED
    { get { return (HRESULT)0x8004020Cu; } }
    public static HRESULT EVENT_E_CANT_MODIFY_OR_DELETE_UNCONFIGURED_OBJECT
    { get { return (HRESULT)0x8004020Du; } }
    public static HRESULT EVENT_E_CANT_MODIFY_OR_DELETE_CONFIGURED_OBJECT
    { get { return (HRESULT)0x8004020Eu; } }
    public static HRESULT EVENT_E_INVALID_EVENT_CLASS_PARTITION
    { get { return (HRESULT)0x8004020Fu; } }
    public static HRESULT EVENT_E_PER_USER_SID_NOT_LOGGED_ON
    { get { return (HRESULT)0x80040210u; } }
    /// <summary>
    /// The SCHED codes start at 0x80041309: facility 4, code 0x1309, which is 4873 in decimal. They
    /// climb to 0x80041324, staying below the XACT range that begins at code 0xD000.
    /// </summary>
    public static HRESULT SCHED_E_TRIGGER_NOT_FOUND
    { get { return (HRESULT)0x80041309u; } }
    public static HRESULT SCHED_E_TASK_NOT_READY
    { get { return (HRESULT)0x8004130Au; } }
    public static HRESULT SCHED_E_TASK_NOT_RUNNING
    { get { return (HRESULT)0x8004130Bu; } }
    public static HRESULT SCHED_E_SERVICE_NOT_INSTALLED
    { get { return (HRESULT)0x8004130Cu; } }
    public static HRESULT SCHED_E_CANNOT_OPEN_TASK
    { get { return (HRESULT)0x8004130Du; } }
    public static HRESULT SCHED_E_INVALID_TASK
    { get { return (HRESULT)0x8004130Eu; } }
    public static HRESULT SCHED_E_ACCOUNT_INFORMATION_NOT_SET
    { get { return (HRESULT)0x8004130Fu; } }
    public static HRESULT SCHED_E_ACCOUNT_NAME_NOT_FOUND
    { get { return (HRESULT)0x80041310u; } }
    public static HRESULT SCHED_E_ACCOUNT_DBASE_CORRUPT
    { get { return (HRESULT)0x80041311u; } }
    public static HRESULT SCHED_E_NO_SECURITY_SERVICES
    { get { return (HRESULT)0x80041312u; } }
    public static HRESULT SCHED_E_UNKNOWN_OBJECT_VERSION
    { get { return (HRESULT)0x80041313u; } }
    public static HRESULT SCHED_E_UNSUPPORTED_ACCOUNT_OPTION
    { get { return (HRESULT)0x80041314u; } }
    public static HRESULT SCHED_E_SERVICE_NOT_RUNNING
    { get { return (HRESULT)0x80041315u; } }
    public static HRESULT SCHED_E_UNEXPECTEDNODE
    { get { return (HRESULT)0x80041316u; } }
    public static HRESULT SCHED_E_NAMESPACE
    { get { return (HRESULT)0x80041317u; } }
    public static HRESULT SCHED_E_INVALIDVALUE
    { get { return (HRESULT)0x80041318u; } }
    public static HRESULT SCHED_E_MISSINGNODE
    { get { return (HRESULT)0x80041319u; } }
    public static HRESULT SCHED_E_MALFORMEDXML
    { get { return (HRESULT)0x8004131Au; } }
    /// <summary>
    /// After SCHED_E_MALFORMEDXML at 0x131A the next value is 0x131D. Values only need to stay
    /// ascending, not consecutive, so the next entry's value may jump.
    /// </summary>
    public static HRESULT SCHED_E_TOO_MANY_NODES
    { get { return (HRESULT)0x8004131Du; } }
    public static HRESULT SCHED_E_PAST_END_BOUNDARY
    { get { return (HRESULT)0x8004131Eu; } }
    public static HRESULT SCHED_E_ALREADY_RUNNING
    { get { return (HRESULT)0x8004131Fu; } }
    public static HRESULT SCHED_E_USER_NOT_LOGGED_ON
    { get { return (HRESULT)0x80041320u; } }
    public static HRESULT SCHED_E_INVALID_TASK_HASH
    { get { return (HRESULT)0x80041321u; } }
    public static HRESULT SCHED_E_SERVICE_NOT_AVAILABLE
    { get { return (HRESULT)0x80041322u; } }
    public static HRESULT SCHED_E_SERVICE_TOO_BUSY
    { get { return (HRESULT)0x80041323u; } }
    public static HRESULT SCHED_E_TASK_ATTEMPTED
    { get { return (HRESULT)0x80041324u; } }
    /// <summary>
    /// In 0x8004D000 the code 0xD000 (53248) has its own top bit set. That is bit 15 of the code,
    /// not the severity bit. The value is negative as an int only because of bit 31, the same as
    /// every other entry.
    /// </summary>
    public static HRESULT XACT_E_ALREADYOTHERSINGLEPHASE
    { get { return (HRESULT)0x8004D000u; } }
    public static HRESULT XACT_E_CANTRETAIN
    { get { return (HRESULT)0x8004D001u; } }
    public static HRESULT XACT_E_COMMITFAILED
    { get { return (HRESULT)0x8004D002u; } }
    public static HRESULT XACT_E_COMMITPREVENTED
    { get { return (HRESULT)0x8004D003u; } }
    public static HRESULT XACT_E_HEURISTICABORT
    { get { return (HRESULT)0x8004D004u; } }
    public static HRESULT XACT_E_HEURISTICCOMMIT
    { get { return (HRESULT)0x8004D005u; } }
    public static HRESULT XACT_E_HEURISTICDAMAGE
    { get { return (HRESULT)0x8004D006u; } }
    public static HRESULT XACT_E_HEURISTICDANGER
    { get { return (HRESULT)0x8004D007u; } }
    public static HRESULT XACT_E_ISOLATIONLEVEL
    { get { return (HRESULT)0x8004D008u; } }
    public static HRESULT XACT_E_NOASYNC
    { get { return (HRESULT)0x8004D009u; } }
    public static HRESULT XACT_E_NOENLIST
    { get { return (HRESULT)0x8004D00Au; } }
    public static HRESULT XACT_E_NOISORETAIN
    { get { return (HRESULT)0x8004D00Bu; } }
    public static HRESULT XACT_E_NORESOURCE
    { get { return (HRESULT)0x8004D00Cu; } }
    public static HRESULT XACT_E_NOTCURRENT
    { get { return (HRESULT)0x8004D00Du; } }
    public static HRESULT XACT_E_NOTRANSACTION
    { get { return (HRESULT)0x8004D00Eu; } }
    public static HRESULT XACT_E_NOTSUPPORTED
    { get { return (HRESULT)0x8004D00Fu; } }
    public static HRESULT XACT_E_UNKNOWNRMGRID
    { get { return (HRESULT)0x8004D010u; } }
    public static HRESULT XACT_E_WRONGSTATE
    { get { return (HRESULT)0x8004D011u; } }
    public static HRESULT XACT_E_WRONGUOW
    { get { return (HRESULT)0x8004D012u; } }
    public static HRESULT XACT_E_XTIONEXISTS
    { get { return (HRESULT)0x8004D013u; } }
    public static HRESULT XACT_E_NOIMPORTOBJECT
    { get { return (HRESULT)0x8004D014u; } }
    public static HRESULT XACT_E_INVALIDCOOKIE
    { get { return (HRESULT)0x8004D015u; } }
    public static HRESULT XACT_E_INDOUBT
    { get { return (HRESULT)0x8004D016u; } }
    public static HRESULT XACT_E_NOTIMEOUT
    { get { return (HRESULT)0x8004D017u; } }
    public static HRESULT XACT_E_ALREADYINPROGRESS
    { get { return (HRESULT)0x8004D018u; } }
    /// <summary>
    /// XACT_E_ABORTED at 0x8004D019 is 25 steps above XACT_E_ALREADYOTHERSINGLEPHASE at 0x8004D000.
    /// From 0x8004D000 to 0x8004D029 the XACT entries are consecutive, one per low-word step.
    /// </summary>
    public static HRESULT XACT_E_ABORTED
    { get { return (HRESULT)0x8004D019u; } }
    public static HRESULT XACT_E_LOGFULL
    { get { return (HRESULT)0x8004D01Au; } }
    public static HRESULT XACT_E_TMNOTAVAILABLE
    { get { return (HRESULT)0x8004D01Bu; } }
    public static HRESULT XACT_E_CONNECTION_DOWN
    { get { return (HRESULT)0x8004D01Cu; } }
    public static HRESULT XACT_E_CONNECTION_DENIED
    { get { return (HRESULT)0x8004D01Du; } }
    public static HRESULT XACT_E_REENLISTTIMEOUT
    { get { return (HRESULT)0x8004D01Eu; } }
    public static HRESULT XACT_E_TIP_CONNECT_FAILED
    { get { return (HRESULT)0x8004D01Fu; } }
    public static HRESULT XACT_E_TIP_PROTOCOL_ERROR
    { get { return (HRESULT)0x8004D020u; } }
    public static HRESULT XACT_E_TIP_PULL_FAILED
    { get { return (HRESULT)0x8004D021u; } }
    public static HRESULT XACT_E_DEST_TMNOTAVAILABLE
    { get { return (HRESULT)0x8004D022u; } }
    public static HRESULT XACT_E_TIP_DISABLED
    { get { return (HRESULT)0x8004D023u; } }
    public static HRESULT XACT_E_NETWORK_TX_DISABLED
    { get { return (HRESULT)0x8004D024u; } }
    public static HRESULT XACT_E_PARTNER_NETWORK_TX_DISABLED
    { get { return (HRESULT)0x8004D025u; } }
    public static HRESULT XACT_E_XA_TX_DISABLED
    { get { return (HRESULT)0x8004D026u; } }
    public static HRESULT XACT_E_UNABLE_TO_READ_DTC_CONFIG
    { get { return (HRESULT)0x8004D027u; } }
    public static HRESULT XACT_E_UNABLE_TO_LOAD_DTC_PROXY
    { get { return (HRESULT)0x8004D028u; } }
    public static HRESULT XACT_E_ABORTING
    { get { return (HRESULT)0x8004D029u; } }
    /// <summary>
    /// 0x8004D080 is the highest value in the file. Any new entry above it belongs after this one
    /// to keep the declarations in ascending order.
    /// </summary>
    public static HRESULT XACT_E_CLERKNOTFOUND
    { get { return (HRESULT)0x8004D080u; } }
  }
}
