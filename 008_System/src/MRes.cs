/*
 * Maps named integer resource ids to strings through one shared SRSupport instance, built for this
 * type with the name mscorlib. Callers pass either one of the constants or a string key, plus
 * optional arguments. Each GetString and HasString overload forwards straight to the same g_sr.
 * Nothing here caches results or checks ids, so what a missing id or key yields depends on
 * SRSupport.
 */
namespace System
{
    /// <summary>
    /// Holds only static members and constants. Every lookup goes through g_sr, so its
    /// initialization has to succeed before any GetString or HasString call can work.
    /// </summary>
    internal sealed class MRes
    {
        /// <summary>
        /// Created by the static field initializer before the first use of any static member here.
        /// If the SRSupport constructor throws, every later access fails with
        /// TypeInitializationException. Reading a const does not trigger this initialization, since
        /// const values are compiled into the caller.
        /// </summary>
        private static SRSupport g_sr = new SRSupport(typeof(MRes), "mscorlib");
        /// <summary>
        /// Each constant is a compile-time id that callers pass to GetString(int) or
        /// HasString(int), and only the number reaches g_sr, never the name. The values mix hex and
        /// decimal, e.g. 0x27 is 39 and the next one is written as 40. Names are grouped by prefix,
        /// while the numbers are not in order.
        /// </summary>
        internal const int Arg_AccessException = 130;
        internal const int Arg_ApplicationException = 0x7e;
        internal const int Arg_ArgumentException = 40;
        internal const int Arg_ArgumentOutOfRangeException = 0x27;
        internal const int Arg_BadImageFormatException = 0x3b;
        internal const int Arg_EnumIllegalVal = 0x68;
        internal const int Arg_FormatException = 0x7f;
        internal const int Arg_InvalidBase = 0x2b;
        internal const int Arg_InvalidOperationException = 0x7c;
        internal const int Arg_MissingMemberException = 0x83;
        internal const int Arg_NotSupportedException = 0x7b;
        internal const int Arg_ParamName_Name = 0x26;
        internal const int Arg_PlatformNotSupported = 0x7d;
        /// <summary>
        /// The Arg_Reg ids form a continuous run from 0x69 (105) for Arg_RegBadKeyKind to 0x74
        /// (116) for Arg_RegSubKeyValueAbsent.
        /// </summary>
        internal const int Arg_RegBadKeyKind = 0x69;
        internal const int Arg_RegInvalidKeyName = 0x6a;
        internal const int Arg_RegKeyDelHive = 0x6b;
        internal const int Arg_RegKeyNoRemoteConnect = 0x6c;
        internal const int Arg_RegKeyNotFound = 0x6d;
        internal const int Arg_RegKeyOutOfRange = 110;
        internal const int Arg_RegKeyStrLenBug = 0x6f;
        internal const int Arg_RegSetBadArrType = 0x70;
        internal const int Arg_RegSetMismatchedKind = 0x71;
        internal const int Arg_RegSetStrArrNull = 0x72;
        internal const int Arg_RegSubKeyAbsent = 0x73;
        internal const int Arg_RegSubKeyValueAbsent = 0x74;
        internal const int Arg_TimeoutException = 0x29;
        internal const int Arg_UnauthorizedAccessException = 0x81;
        internal const int Arg_UnknownTypeCode = 0x2a;
        internal const int Argument_EmptyFileName = 0x33;
        internal const int Argument_InvalidFlag = 0x31;
        internal const int Argument_InvalidPermissionState = 0x2c;
        internal const int Argument_InvalidSubPath = 0x34;
        internal const int Argument_InvalidValue = 0x30;
        internal const int Argument_PathEmpty = 50;
        internal const int Argument_StreamNotReadable = 0x2e;
        internal const int Argument_StreamNotWritable = 0x2f;
        internal const int Argument_WrongType = 0x2d;
        internal const int ArgumentNull_Generic = 0x79;
        internal const int ArgumentNull_Key = 0x36;
        internal const int ArgumentNull_WithParamName = 0x7a;
        internal const int ArgumentOutOfRange_NeedNonNegNum = 0x35;
        internal const int AssemblyNotFound_FileName = 0x23;
        internal const int BadImageFormat_ResourceNameCorrupted = 0x3d;
        internal const int BadImageFormat_ResourcesHeaderCorrupted = 0x3e;
        internal const int BadImageFormat_ResourcesNameOutOfSection = 60;
        internal const int Crypt_CertCreationFailed = 0x88;
        internal const int FileNotFound_FileName = 0x22;
        internal const int Format_NeedSingleChar = 0x66;
        internal const int InvalidCast_DBNull = 90;
        internal const int InvalidCast_Empty = 0x5b;
        internal const int InvalidCast_FromTo = 0x67;
        internal const int InvalidCast_IConvertible = 0x5c;
        internal const int InvalidOperation_RegRemoveSubKey = 0x75;
        internal const int InvalidOperation_ResourceNotString_Name = 0x3a;
        internal const int InvalidOperation_ResourceNotString_Type = 0x39;
        internal const int InvalidOperation_TimeoutsNotSupported = 0x38;
        internal const int InvalidOperation_UnknownWin32Error = 0x37;
        internal const int InvalidProgram_Default = 0x80;
        internal const int IO_CannotCreateDirectory = 0x21;
        internal const int IO_InvalidStringLen_Len = 30;
        internal const int IO_SharingViolation_File = 0x1d;
        internal const int IO_SourceDestMustBeDifferent = 0x1f;
        internal const int IO_SourceDestMustHaveSameRoot = 0x20;
        /// <summary>
        /// The IsolatedStorage ids take the low values, 0 through 0x1c (28); for example,
        /// IsolatedStorage_AssemblyMissingIdentity is 0 and IsolatedStorage_QuotaViolation is 28.
        /// </summary>
        internal const int IsolatedStorage_ApplicationGrantSet = 6;
        internal const int IsolatedStorage_ApplicationMissingIdentity = 1;
        internal const int IsolatedStorage_ApplicationNoEvidence = 8;
        internal const int IsolatedStorage_ApplicationUndefined = 0x19;
        internal const int IsolatedStorage_AssemblyGrantSet = 4;
        internal const int IsolatedStorage_AssemblyMissingIdentity = 0;
        internal const int IsolatedStorage_AssemblyNoEvidence = 9;
        internal const int IsolatedStorage_AssemblyUndefined = 0x1a;
        internal const int IsolatedStorage_CreateDirectory = 13;
        internal const int IsolatedStorage_CurrentSizeUndefined = 0x17;
        internal const int IsolatedStorage_DeleteDirectories = 11;
        internal const int IsolatedStorage_DeleteDirectory = 14;
        internal const int IsolatedStorage_DeleteFile = 12;
        internal const int IsolatedStorage_DomainGrantSet = 5;
        internal const int IsolatedStorage_DomainMissingIdentity = 2;
        internal const int IsolatedStorage_DomainNoEvidence = 10;
        internal const int IsolatedStorage_DomainUndefined = 0x18;
        internal const int IsolatedStorage_Exception = 0x15;
        internal const int IsolatedStorage_FileOpenMode = 0x11;
        internal const int IsolatedStorage_Init = 7;
        internal const int IsolatedStorage_NoManifest = 3;
        internal const int IsolatedStorage_Operation = 15;
        internal const int IsolatedStorage_path = 0x10;
        internal const int IsolatedStorage_QuotaIsUndefined = 0x16;
        internal const int IsolatedStorage_QuotaViolation = 0x1c;
        internal const int IsolatedStorage_Scope_Invalid = 20;
        internal const int IsolatedStorage_Scope_U_R_M = 0x13;
        internal const int IsolatedStorage_SeekOrigin = 0x12;
        internal const int IsolatedStorage_StoreNotOpen = 0x1b;
        internal const int NotSupported_Method = 0x44;
        internal const int NotSupported_OpenGenericParameterBaseType = 0x47;
        internal const int NotSupported_OpenGenericParameterGetInterfaces = 0x48;
        internal const int NotSupported_OpenGenericParameterGetNestedTypes = 0x49;
        internal const int NotSupported_OpenGenericParameterIsAssignableFrom = 70;
        internal const int NotSupported_OpenGenericParameterIsSubclassOf = 0x45;
        internal const int NotSupported_OpenGenericParameterReflectedType = 0x4a;
        internal const int NotSupported_OpenMethodCallingConvention = 0x56;
        internal const int NotSupported_OpenMethodInvoke = 0x53;
        internal const int NotSupported_OpenMethodParams = 0x54;
        internal const int NotSupported_OpenMethodReturnType = 0x57;
        internal const int NotSupported_OpenMethodToString = 0x55;
        internal const int NotSupported_OpenTypeGetEvent = 0x4b;
        internal const int NotSupported_OpenTypeGetEvents = 0x4c;
        internal const int NotSupported_OpenTypeGetField = 0x4d;
        internal const int NotSupported_OpenTypeGetFields = 0x4e;
        internal const int NotSupported_OpenTypeGetMember = 0x4f;
        internal const int NotSupported_OpenTypeGetMembers = 80;
        internal const int NotSupported_OpenTypeGetMethods = 0x51;
        internal const int NotSupported_OpenTypeGetProperties = 0x52;
        internal const int NotSupported_UnreadableStream = 0x41;
        internal const int NotSupported_UnseekableStream = 0x42;
        internal const int NotSupported_UnwritableStream = 0x43;
        internal const int ObjectDisposed_Generic = 0x3f;
        internal const int ObjectDisposed_RegKeyClosed = 0x76;
        internal const int ObjectDisposed_ResourceSet = 0x40;
        /// <summary>
        /// The Overflow ids run without gaps from 0x5d (93) for Byte to 0x65 (101) for UInt64, in
        /// the same order as the names.
        /// </summary>
        internal const int Overflow_Byte = 0x5d;
        internal const int Overflow_Char = 0x5e;
        internal const int Overflow_Int16 = 0x5f;
        internal const int Overflow_Int32 = 0x60;
        internal const int Overflow_Int64 = 0x61;
        internal const int Overflow_SByte = 0x62;
        internal const int Overflow_UInt16 = 0x63;
        internal const int Overflow_UInt32 = 100;
        internal const int Overflow_UInt64 = 0x65;
        internal const int PathNotFound_Path = 0x24;
        internal const int PathTooLong = 0x25;
        internal const int Security_RegistryPermission = 0x77;
        internal const int TypeLoad_Assembly = 0x87;
        internal const int TypeLoad_Generic = 0x84;
        internal const int TypeLoad_Type = 0x86;
        internal const int TypeLoad_TypeAssembly = 0x85;
        internal const int UnauthorizedAccess_IODenied_Path = 0x58;
        internal const int UnauthorizedAccess_RegistryKeyGeneric_Key = 0x59;
        /// <summary>
        /// A new id must not reuse a number already listed here, because the int overloads identify
        /// an entry by value alone and two names sharing one value would fetch the same entry.
        /// </summary>
        internal const int UnauthorizedAccess_RegistryNoWrite = 120;

        /// <summary>
        /// Passes the id and args unchanged to g_sr. For example, GetString(Overflow_Int32) sends
        /// 0x60 (96) with a zero-length args array, because a params parameter given no arguments
        /// receives an empty array. An explicit null argument arrives here as a null args.
        /// </summary>
        internal static string GetString(int resource, params object[] args)
        {
            return g_sr.GetString(resource, args);
        }

        /// <summary>
        /// String-key overload for lookups by name. It reaches the same g_sr instance as the int
        /// overload, so ids and keys are resolved by one object.
        /// </summary>
        internal static string GetString(string key, params object[] args)
        {
            return g_sr.GetString(key, args);
        }

        /// <summary>
        /// Lets a caller test an id before calling GetString; for example,
        /// HasString(Arg_ArgumentException) asks g_sr about 40.
        /// </summary>
        internal static bool HasString(int name)
        {
            return g_sr.HasString(name);
        }

        /// <summary>
        /// String-key counterpart of HasString(int), forwarded to the same g_sr. A null name is
        /// passed on as is.
        /// </summary>
        internal static bool HasString(string name)
        {
            return g_sr.HasString(name);
        }
    }
}
