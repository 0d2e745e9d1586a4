/// <remarks>
/// http://www.pinvoke.net/default.aspx/advapi32.regsetvalueex
/// http://www.pinvoke.net/default.aspx/advapi32.regqueryvalueex
/// </remarks>

using System;
using System.Text;
using System.Diagnostics.Contracts;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Globalization;
using Microsoft.Win32;
using System.Runtime.ConstrainedExecution;

namespace System.Native
{
    public static partial class Win32
    {
        #region Internal Static Properties

        #region HKEY_LOCAL_MACHINE

        /// <summary>
        /// The getter builds a new SafeRegistryHandle around the predefined root pointer on every
        /// access, with ownsHandle false. Disposing the wrapper therefore does not close the
        /// predefined key. The path-walking overloads rely on this when they dispose the root
        /// handle they start from. HKEY_USERS, HKEY_PERFORMANCE_DATA, HKEY_CURRENT_CONFIG and
        /// HKEY_DYN_DATA below follow the same pattern.
        /// </summary>
        internal static SafeHandle HKEY_LOCAL_MACHINE
        {
            get
            {
                return new SafeRegistryHandle(
                    Win32.HKEY_LOCAL_MACHINE_PTR
                    , false
                    );
            }
        }

        #endregion

        #region HKEY_USERS

        internal static SafeHandle HKEY_USERS
        {
            get
            {
                return new SafeRegistryHandle(
                    Win32.HKEY_USERS_PTR
                    , false
                    );
            }
        }

        #endregion

        #region HKEY_PERFORMANCE_DATA

        internal static SafeHandle HKEY_PERFORMANCE_DATA
        {
            get
            {
                return new SafeRegistryHandle(
                    Win32.HKEY_PERFORMANCE_DATA_PTR
                    , false
                    );
            }
        }

        #endregion

        #region HKEY_CURRENT_CONFIG

        internal static SafeHandle HKEY_CURRENT_CONFIG
        {
            get
            {
                return new SafeRegistryHandle(
                    Win32.HKEY_CURRENT_CONFIG_PTR
                    , false
                    );
            }
        }

        #endregion

        #region HKEY_DYN_DATA

        internal static SafeHandle HKEY_DYN_DATA
        {
            get
            {
                return new SafeRegistryHandle(
                    Win32.HKEY_DYN_DATA_PTR
                    , false
                    );
            }
        }

        #endregion

        #endregion

        #region RegGetSystemKey

        /// <summary>
        /// Maps a root key name to its handle wrapper. The name is upper-cased with the current
        /// culture and then compared with the property names, so "hkey_users" and "HKEY_USERS" both
        /// select HKEY_USERS. Abbreviations such as "HKLM" match no case and reach the
        /// ArgumentOutOfRangeException at the end.
        /// </summary>
        public static SafeHandle RegGetSystemKey(string keyName)
        {
            #region Parameter Validation

            if (keyName == null)
            {
                throw new ArgumentNullException("keyName");
            }
            if (keyName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "keyName");
            }

            #endregion

            // nameof yields the property identifiers as compile-time constants, which lets them
            // serve as case labels. Renaming one of those properties therefore also changes the
            // spelling this method accepts.
            switch (keyName.ToUpper(CultureInfo.CurrentCulture))
            {
                case nameof(HKEY_CLASSES_ROOT):
                    return HKEY_CLASSES_ROOT;

                case nameof(HKEY_CURRENT_USER):
                    return HKEY_CURRENT_USER;

                case nameof(HKEY_LOCAL_MACHINE):
                    return HKEY_LOCAL_MACHINE;

                case nameof(HKEY_USERS):
                    return HKEY_USERS;

                case nameof(HKEY_PERFORMANCE_DATA):
                    return HKEY_PERFORMANCE_DATA;

                case nameof(HKEY_CURRENT_CONFIG):
                    return HKEY_CURRENT_CONFIG;

                case nameof(HKEY_DYN_DATA):
                    return HKEY_DYN_DATA;
            }

            // Reached only when no case returned, that is, when the upper-cased name matches none
            // of the seven root names above.
            throw new ArgumentOutOfRangeException("keyName");
        }

        #endregion

        #region RegTryGetSystemKey

        /// <summary>
        /// Non-throwing twin of RegGetSystemKey. Null, empty or unrecognised names leave retVal
        /// null and return false instead of raising. Success is read from whether a handle was
        /// assigned, so the returned flag and retVal agree on every path.
        /// </summary>
        public static bool RegTryGetSystemKey(string keyName, out SafeHandle retVal)
        {
            retVal = null;

            // IsNullOrEmpty guards the ToUpper call, which cannot run on a null string, and lets
            // an empty name fall straight through to false.
            if (!String.IsNullOrEmpty(keyName))
            {
                switch (keyName.ToUpper(CultureInfo.CurrentCulture))
                {
                    case nameof(HKEY_CLASSES_ROOT):
                        retVal = HKEY_CLASSES_ROOT;
                        break;

                    case nameof(HKEY_CURRENT_USER):
                        retVal = HKEY_CURRENT_USER;
                        break;

                    case nameof(HKEY_LOCAL_MACHINE):
                        retVal = HKEY_LOCAL_MACHINE;
                        break;

                    case nameof(HKEY_USERS):
                        retVal = HKEY_USERS;
                        break;

                    case nameof(HKEY_PERFORMANCE_DATA):
                        retVal = HKEY_PERFORMANCE_DATA;
                        break;

                    case nameof(HKEY_CURRENT_CONFIG):
                        retVal = HKEY_CURRENT_CONFIG;
                        break;

                    case nameof(HKEY_DYN_DATA):
                        retVal = HKEY_DYN_DATA;
                        break;

                    default:
                        break;
                }
            }

            return (retVal != null);
        }

        #endregion

        #region RegGetSystemKeyName

        /// <summary>
        /// Reverse lookup from a raw root pointer to its name, comparing against each predefined
        /// pointer in turn. The nameof texts are already upper-case, so ToUpper leaves them
        /// unchanged; the HKEY_USERS pointer, for example, gives "HKEY_USERS". A pointer that is
        /// none of the seven roots, such as an opened subkey's handle, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static string GetSystemKeyName(System.IntPtr hKey)
        {
            if (hKey == Win32.HKEY_CLASSES_ROOT_PTR)
            {
                return nameof(HKEY_CLASSES_ROOT).ToUpper(CultureInfo.CurrentCulture);
            }
            if (hKey == Win32.HKEY_CURRENT_USER_PTR)
            {
                return nameof(HKEY_CURRENT_USER).ToUpper(CultureInfo.CurrentCulture);
            }
            if (hKey == Win32.HKEY_LOCAL_MACHINE_PTR)
            {
                return nameof(HKEY_LOCAL_MACHINE).ToUpper(CultureInfo.CurrentCulture);
            }
            if (hKey == Win32.HKEY_USERS_PTR)
            {
                return nameof(HKEY_USERS).ToUpper(CultureInfo.CurrentCulture);
            }
            if (hKey == Win32.HKEY_PERFORMANCE_DATA_PTR)
            {
                return nameof(HKEY_PERFORMANCE_DATA).ToUpper(CultureInfo.CurrentCulture);
            }
            if (hKey == Win32.HKEY_CURRENT_CONFIG_PTR)
            {
                return nameof(HKEY_CURRENT_CONFIG).ToUpper(CultureInfo.CurrentCulture);
            }
            if (hKey == Win32.HKEY_DYN_DATA_PTR)
            {
                return nameof(HKEY_DYN_DATA).ToUpper(CultureInfo.CurrentCulture);
            }

            throw new ArgumentOutOfRangeException("hKey");
        }

        #endregion

        #region RegConnectRegistry

        /// <summary>
        /// Connects to a root key on another machine through the native RegConnectRegistry. hKey
        /// goes to the native call only as its raw pointer, so its own ownership is untouched. The
        /// result wraps the new remote key with ownsHandle true, so the caller must dispose it, and
        /// disposing it closes that key.
        /// </summary>
        public static SafeHandle RegConnectRegistry(string machineName, SafeHandle hKey)
        {
            #region Parameter Validation

            if (machineName == null)
            {
                throw new ArgumentNullException("machineName");
            }
            if (machineName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "machineName");
            }
            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }

            #endregion

            #region Result Validation

            // These Ensures calls are postconditions for the code-contracts tooling. They take
            // effect only when the assembly is processed by the contracts rewriter, not as
            // ordinary run-time checks.
            Contract.Ensures(Contract.Result<SafeHandle>() != null);
            Contract.Ensures(!Contract.Result<SafeHandle>().IsInvalid);
            Contract.Ensures(!Contract.Result<SafeHandle>().IsClosed);

            #endregion

            // The native call writes the opened key into intPtr, but success is told by the
            // returned code. That is why the code is checked against ERROR.SUCCESS before the
            // pointer is wrapped.
            IntPtr intPtr;
            MustEqual(
                Win32.RegConnectRegistry(
                    machineName
                    , Win32.GetHandleOrZero(hKey)
                    , out intPtr
                    )
                , ERROR.SUCCESS
                );

            // ownsHandle true hands responsibility for closing the native key to the returned
            // SafeRegistryHandle.
            return new SafeRegistryHandle(intPtr, true);
        }

        #endregion

        #region RegCreateKeyEx

        /// <summary>
        /// Creates subkeyName under hKey, or opens it if it already exists, and returns an owning
        /// handle. Reserved is passed as 0 and the class string as null. The native call reports
        /// whether the key was created or merely opened in regDisposition, which is not returned,
        /// so callers cannot tell the two cases apart.
        /// </summary>
        public static SafeHandle RegCreateKeyEx(
            SafeHandle hKey
            , string subkeyName
            , REG_OPTION options
            , REGSAM desired
            , SECURITY_ATTRIBUTES securityAttributes
            )
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (subkeyName == null)
            {
                throw new ArgumentNullException("subkeyName");
            }
            if (subkeyName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "subkeyName");
            }

            // EndContractBlock marks the if-throw checks above as this method's preconditions for
            // the contracts tooling.
            Contract.EndContractBlock();

            #endregion

            #region Result Validation

            Contract.Ensures(Contract.Result<SafeHandle>() != null);
            Contract.Ensures(!Contract.Result<SafeHandle>().IsInvalid);
            Contract.Ensures(!Contract.Result<SafeHandle>().IsClosed);
            #endregion

            IntPtr hKeyIntPtr;
            REG regDisposition;
            // The native RegCreateKeyEx accepts a backslash-separated subkeyName and creates each
            // missing level, so "A\B" can make both A and B in one call.
            MustEqual(
                Win32.RegCreateKeyEx(
                    Win32.GetHandleOrZero(hKey)
                    , subkeyName
                    , 0
                    , null
                    , options
                    , desired
                    , ref securityAttributes
                    , out hKeyIntPtr
                    , out regDisposition
                    )
                , ERROR.SUCCESS
                );

            return new SafeRegistryHandle(hKeyIntPtr, true);
        }

        /// <summary>
        /// Convenience overload that creates a persistent key with full access. The
        /// SECURITY_ATTRIBUTES it builds sets Length to the struct's marshalled size, which the
        /// native side reads to recognise the struct. It also sets InheritHandle true, so the
        /// returned key handle can be inherited by child processes started with handle inheritance.
        /// </summary>
        public static SafeHandle RegCreateKeyEx(
            SafeHandle hKey
            , string subkeyName
            )
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (subkeyName == null)
            {
                throw new ArgumentNullException("subkeyName");
            }
            if (subkeyName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "subkeyName");
            }

            Contract.EndContractBlock();

            #endregion

            #region Result Validation

            Contract.Ensures(Contract.Result<SafeHandle>() != null);
            Contract.Ensures(!Contract.Result<SafeHandle>().IsInvalid);
            Contract.Ensures(!Contract.Result<SafeHandle>().IsClosed);

            #endregion

            return RegCreateKeyEx(
                hKey
                , subkeyName
                , REG_OPTION.NON_VOLATILE
                , REGSAM.ALL_ACCESS
                , new SECURITY_ATTRIBUTES()
                {
                    Length = Marshal.SizeOf(typeof(SECURITY_ATTRIBUTES))
                    ,
                    InheritHandle = true
                }
                );
        }

        #endregion

        #region RegDeleteKey

        /// <summary>
        /// Deletes subkeyName under hKey through the native RegDeleteKey. That call removes only a
        /// key with no subkeys of its own. A key that still has children yields a code other than
        /// ERROR.SUCCESS.
        /// </summary>
        public static void RegDeleteKey(SafeHandle hKey, string subkeyName)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (subkeyName == null)
            {
                throw new ArgumentNullException("subkeyName");
            }
            if (subkeyName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "subkeyName");
            }

            Contract.EndContractBlock();

            #endregion

            MustEqual(
                Win32.RegDeleteKey(
                    Win32.GetHandleOrZero(hKey)
                    , subkeyName
                    )
                , ERROR.SUCCESS
                );
        }

        #endregion

        #region RegDeleteKeyEx

        /// <summary>
        /// Works like RegDeleteKey but also passes desired, with which the native RegDeleteKeyEx
        /// selects the 32-bit or 64-bit registry view for the deletion. The reserved argument is 0.
        /// </summary>
        public static void RegDeleteKeyEx(SafeHandle hKey, string subkeyName, REGSAM desired)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (subkeyName == null)
            {
                throw new ArgumentNullException("subkeyName");
            }
            if (subkeyName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "subkeyName");
            }

            Contract.EndContractBlock();

            #endregion

            MustEqual(
                Win32.RegDeleteKeyEx(
                    Win32.GetHandleOrZero(hKey)
                    , subkeyName
                    , desired
                    , 0
                    )
                , ERROR.SUCCESS
                );
        }

        #endregion

        #region RegRegDeleteValue

        /// <summary>
        /// Deletes one named value under hKey and leaves the key and its subkeys in place. Because
        /// an empty valueName is rejected, the key's unnamed default value cannot be deleted
        /// through this method.
        /// </summary>
        public static void RegRegDeleteValue(SafeHandle hKey, string valueName)
        {

            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            MustEqual(
                Win32.RegDeleteValue(
                    Win32.GetHandleOrZero(hKey)
                    , valueName
                    )
                , ERROR.SUCCESS
                );
        }

        #endregion

        #region GetSubkeyCount

        /// <summary>
        /// Reads the number of immediate subkeys of hKey with RegQueryInfoKey. A null class buffer
        /// with lpcClass 0 skips the class string. Every other out value (name lengths, value
        /// counts, descriptor size, last write time) is received into throwaway locals. The count
        /// reflects the key at the moment of the call.
        /// </summary>
        public static int GetSubkeyCount(SafeHandle hKey)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }

            Contract.EndContractBlock();

            #endregion

            // lpcClass must be initialised because it is passed by ref, and the native side reads
            // it as the class buffer size; 0 matches the null buffer.
            uint lpcClass = 0;
            uint lpcSubkeys;
            System.Runtime.InteropServices.ComTypes.FILETIME lastWriteTime;
            uint temp0;
            uint temp1;
            uint temp2;
            uint temp3;
            uint temp4;
            uint temp5;

            MustEqual(
                Win32.RegQueryInfoKey(
                    Win32.GetHandleOrZero(hKey)
                    , null
                    , ref lpcClass
                    , IntPtr.Zero
                    , out lpcSubkeys
                    , out temp0
                    , out temp1
                    , out temp2
                    , out temp3
                    , out temp4
                    , out temp5
                    , out lastWriteTime
                    )
                , ERROR.SUCCESS
                );

            // Only the subkey count, the first counted out argument, is kept.
            return (int)lpcSubkeys;
        }

        #endregion

        #region GetSubkeyNames

        /// <summary>
        /// Lists the immediate subkey names in two steps. GetSubkeyCount counts them first, then
        /// RegEnumKeyEx reads indexes 0 to count-1. A key without subkeys yields an empty array and
        /// makes no enumeration call. The array length is fixed by the up-front count, so changes
        /// made to the key between the count and the enumeration are not reflected.
        /// </summary>
        public static string[] GetSubkeyNames(SafeHandle hKey)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }

            Contract.EndContractBlock();

            #endregion

            var subkeyCount = GetSubkeyCount(hKey);
            string[] retVal = new string[subkeyCount];
            if (subkeyCount > 0)
            {
                // Both builders are allocated once and reused for every index. Their capacities,
                // MAX_KEY_LENGTH for the name and MAX_PATH for the class, bound what a single
                // enumeration call may return.
                var lpName = new StringBuilder(MAX_KEY_LENGTH);
                var lpClass = new StringBuilder(MAX_PATH);

                for (uint i = 0; i < subkeyCount; i++)
                {
                    // Both lengths are reset on every pass because RegEnumKeyEx overwrites them
                    // with the number of characters it wrote. Without the reset, a short name
                    // would shrink the buffer size passed for the next index. After "Foo", for
                    // example, lpName_len would be 3, too small for "Classes".
                    uint lpName_len = (uint)lpName.Capacity;
                    uint lpClass_len = (uint)lpClass.Capacity;
                    System.Runtime.InteropServices.ComTypes.FILETIME temp;

                    MustEqual(
                        Win32.RegEnumKeyEx(
                            Win32.GetHandleOrZero(hKey)
                            , i
                            , lpName
                            , ref lpName_len
                            , IntPtr.Zero
                            , lpClass
                            , ref lpClass_len
                            , out temp
                            )
                        , ERROR.SUCCESS
                        );

                    // The marshaller copies the native text back up to its terminating NUL, so
                    // ToString yields just this subkey's name.
                    retVal[i] = lpName.ToString();
                }
            }

            return retVal;
        }

        #endregion

        #region GetValueCount

        /// <summary>
        /// Same RegQueryInfoKey pattern as GetSubkeyCount, but keeps the value count, the fourth
        /// counted out argument, instead of the subkey count.
        /// </summary>
        public static int GetValueCount(SafeHandle hKey)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }

            Contract.EndContractBlock();

            #endregion

            uint lpcClass = 0;
            uint lpcValues;
            System.Runtime.InteropServices.ComTypes.FILETIME lastWriteTime;
            uint temp0;
            uint temp1;
            uint temp2;
            uint temp3;
            uint temp4;
            uint temp5;

            MustEqual(
                Win32.RegQueryInfoKey(
                    Win32.GetHandleOrZero(hKey)
                    , null
                    , ref lpcClass
                    , IntPtr.Zero
                    , out temp0
                    , out temp1
                    , out temp2
                    , out lpcValues
                    , out temp3
                    , out temp4
                    , out temp5
                    , out lastWriteTime
                    )
                , ERROR.SUCCESS
                );

            return (int)lpcValues;
        }

        #endregion

        #region GetValueNames

        /// <summary>
        /// Lists value names in three steps. GetValueCount fixes the array length, a second
        /// RegQueryInfoKey call supplies the longest name length for sizing buffers, and
        /// RegEnumValue is then called once per index. A key with no values returns an empty array
        /// and makes neither of the last two calls.
        /// </summary>
        public static string[] GetValueNames(SafeHandle hKey)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }

            #endregion

            var valueCount = GetValueCount(hKey);
            string[] retVal = new string[valueCount];
            if (valueCount > 0)
            {
                // The fifth counted out parameter is the longest value name under the key, in
                // characters and without the terminating NUL.
                uint lpcClass = 0;
                uint maxValueNameLen;
                System.Runtime.InteropServices.ComTypes.FILETIME lastWriteTime;
                uint temp0;
                uint temp1;
                uint temp2;
                uint temp3;
                uint temp4;
                uint temp5;

                // This query runs after the count query, so the maximum name length and the count
                // come from two separate reads of the key.
                MustEqual(
                    Win32.RegQueryInfoKey(
                        Win32.GetHandleOrZero(hKey)
                        , null
                        , ref lpcClass
                        , IntPtr.Zero
                        , out temp0
                        , out temp1
                        , out temp2
                        , out temp3
                        , out maxValueNameLen
                        , out temp4
                        , out temp5
                        , out lastWriteTime
                        )
                    , ERROR.SUCCESS
                    );

                for (uint i = 0; i < valueCount; i++)
                {
                    uint lpValueName;
                    uint lpcbData;
                    RegistryValueKind lpType;

                    // The length is reset on every pass, because the enumeration call overwrites
                    // it. The name buffer is sized from the longest value name the key reported plus
                    // one for the terminating NUL, and the same count is passed as the capacity for
                    // the enumeration call.
                    lpValueName = maxValueNameLen + 1;
                    // A fresh builder is created per value. If the longest name is "InstallPath"
                    // (11 characters), maxValueNameLen is 11, lpValueName becomes 12, and each
                    // builder gets capacity 12.
                    var valueName = new StringBuilder((int)lpValueName);
                    // The data buffer argument is null, so only the name is fetched. lpType and
                    // lpcbData receive the value's kind and byte size, and both are discarded.
                    MustEqual(
                        Win32.RegEnumValue(
                            Win32.GetHandleOrZero(hKey)
                            , i
                            , valueName
                            , ref lpValueName
                            , IntPtr.Zero
                            , out lpType
                            , null
                            , out lpcbData
                            )
                        , ERROR.SUCCESS
                        );

                    retVal[i] = valueName.ToString();
                }
            }

            return retVal;
        }

        #endregion

        #region RegFlushKey

        /// <summary>
        /// Asks the native RegFlushKey to write the key's pending changes to disk and returns only
        /// after they are written. Other readers of the registry see changes without this call.
        /// </summary>
        public static void RegFlushKey(SafeHandle hKey)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }

            Contract.EndContractBlock();

            #endregion

            MustEqual(
                Win32.RegFlushKey(
                    Win32.GetHandleOrZero(hKey)
                    )
                , ERROR.SUCCESS
                );
        }

        #endregion

        #region RegOpenKeyEx

        /// <summary>
        /// Opens an existing subkey with the given options and access and returns an owning handle;
        /// it never creates a key. The inner call binds to the native overload because its first
        /// argument is the raw IntPtr from GetHandleOrZero, not a SafeHandle. A missing subkey or
        /// denied access gives a code other than ERROR.SUCCESS; RegTryOpenKeyEx returns false for
        /// those cases instead.
        /// </summary>
        public static SafeHandle RegOpenKeyEx(SafeHandle hKey, string subkeyName, REG_OPTION options, REGSAM desired)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (subkeyName == null)
            {
                throw new ArgumentNullException("subkeyName");
            }
            if (subkeyName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "subkeyName");
            }

            Contract.EndContractBlock();

            #endregion

            #region Result Validation

            Contract.Ensures(Contract.Result<SafeHandle>() != null);
            Contract.Ensures(!Contract.Result<SafeHandle>().IsInvalid);
            Contract.Ensures(!Contract.Result<SafeHandle>().IsClosed);

            #endregion

            IntPtr intPtr;
            MustEqual(
                RegOpenKeyEx(
                    Win32.GetHandleOrZero(hKey)
                    , subkeyName
                    , options
                    , desired, out intPtr
                    )
                , ERROR.SUCCESS
                );

            return new SafeRegistryHandle(intPtr, true);
        }

        /// <summary>
        /// Same as the overload above with options fixed to REG_OPTION.NON_VOLATILE.
        /// </summary>
        public static SafeHandle RegOpenKeyEx(SafeHandle hKey, string subkeyName, REGSAM desired)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (subkeyName == null)
            {
                throw new ArgumentNullException("subkeyName");
            }
            if (subkeyName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "subkeyName");
            }

            Contract.EndContractBlock();

            #endregion

            #region Result Validation

            Contract.Ensures(Contract.Result<SafeHandle>() != null);
            Contract.Ensures(!Contract.Result<SafeHandle>().IsInvalid);
            Contract.Ensures(!Contract.Result<SafeHandle>().IsClosed);

            #endregion

            return RegOpenKeyEx(hKey, subkeyName, REG_OPTION.NON_VOLATILE, desired);
        }

        /// <summary>
        /// Opens a full path such as "HKEY_LOCAL_MACHINE\SOFTWARE\Foo" one level at a time. The
        /// first segment picks the root through RegGetSystemKey. Each later segment is opened
        /// relative to the previous step's handle with the same desired access. A path that is only
        /// a root name returns the non-owning root wrapper itself.
        /// </summary>
        public static SafeHandle RegOpenKeyEx(string keyPath, REGSAM desired)
        {
            #region Parameter Validation

            if (keyPath == null)
            {
                throw new ArgumentNullException("keyPath");
            }
            if (keyPath == string.Empty)
            {
                throw new System.ArgumentException("Value is empty", "keyPath");
            }

            Contract.EndContractBlock();

            #endregion

            #region Result Validation

            Contract.Ensures(Contract.Result<SafeHandle>() != null);
            Contract.Ensures(!Contract.Result<SafeHandle>().IsInvalid);
            Contract.Ensures(!Contract.Result<SafeHandle>().IsClosed);

            #endregion

            // "HKEY_LOCAL_MACHINE\SOFTWARE\Foo" splits into ["HKEY_LOCAL_MACHINE", "SOFTWARE",
            // "Foo"]. A doubled or trailing backslash produces an empty segment, which the
            // per-level RegOpenKeyEx rejects with ArgumentException.
            var subKeys = keyPath.Split('\\');

            // The root lookup sits outside the try because nothing is open yet if it throws for an
            // unknown root name.
            SafeHandle retVal = RegGetSystemKey(subKeys[0]);

            try
            {
                for (int i = 1; i < subKeys.Length; i++)
                {
                    // The child is opened before the parent is disposed, since the parent handle
                    // is the base the child is opened from.
                    SafeHandle tempKey = RegOpenKeyEx(retVal, subKeys[i], desired);

                    // Each intermediate handle is released as soon as its child is open, so at
                    // most two handles are held at once. For the root, disposing only drops the
                    // non-owning wrapper.
                    retVal.Dispose();
                    retVal = null;

                    retVal = tempKey;
                }
            }
            catch
            {
                // On any failure the handle reached so far is disposed before rethrowing, so a
                // failed walk leaves no key open. No tempKey exists when its own open call threw.
                if (retVal != null)
                {
                    retVal.Dispose();
                    retVal = null;
                }

                throw;
            }

            return retVal;
        }

        /// <summary>
        /// Splits a key path into its root handle and the remaining segments without opening
        /// anything. It succeeds only if the first segment names a known root. "HKEY_USERS\A\B"
        /// gives the HKEY_USERS wrapper and ["A", "B"], while "HKEY_USERS" alone gives an empty,
        /// non-null array and still returns true. Null, empty or unknown roots give false with both
        /// outs null.
        /// </summary>
        static bool RegTryParseKeyPath(string keyPath, out SafeHandle systemKey, out string[] subkeys)
        {
            #region Result Validation

            // These postconditions state the pairing the body keeps: true comes only with non-null
            // outs, and false only with null outs.
            Contract.Ensures(
                (
                Contract.Result<bool>()
                && Contract.ValueAtReturn<SafeHandle>(out systemKey) != null
                )
                ||
                (
                !Contract.Result<bool>()
                && Contract.ValueAtReturn<SafeHandle>(out systemKey) == null
                ));
            Contract.Ensures(
                (
                Contract.Result<bool>()
                && Contract.ValueAtReturn<string[]>(out subkeys) != null
                )
                ||
                (
                !Contract.Result<bool>()
                && Contract.ValueAtReturn<string[]>(out subkeys) == null
                ));

            #endregion

            systemKey = null;
            subkeys = null;

            if (!string.IsNullOrEmpty(keyPath))
            {
                var parts = keyPath.Split('\\');
                // RegTryGetSystemKey leaves systemKey null when it fails, so subkeys stays null
                // and the method reports false.
                if (RegTryGetSystemKey(parts[0], out systemKey))
                {
                    subkeys = new string[parts.Length - 1];
                    Array.Copy(parts, 1, subkeys, 0, subkeys.Length);
                }
            }

            return (subkeys != null);
        }

        /// <summary>
        /// Works like RegTryParseKeyPath, but the last segment is taken as a value name, so at
        /// least two segments are needed. "HKEY_CURRENT_CONFIG\X\Name" gives subkeys ["X"] and
        /// valueName "Name". "HKEY_USERS\Name" gives an empty subkeys array and valueName "Name". A
        /// lone root name yields false.
        /// </summary>
        static bool RegTryParseValuePath(string valuePath, out SafeHandle systemKey, out string[] subkeys, out string valueName)
        {
            #region Result Validation

            Contract.Ensures(
                (
                Contract.Result<bool>()
                && Contract.ValueAtReturn<SafeHandle>(out systemKey) != null
                )
                ||
                (
                !Contract.Result<bool>()
                && Contract.ValueAtReturn<SafeHandle>(out systemKey) == null
                ));
            Contract.Ensures(
                (
                Contract.Result<bool>()
                && Contract.ValueAtReturn<string[]>(out subkeys) != null
                )
                ||
                (
                !Contract.Result<bool>()
                && Contract.ValueAtReturn<string[]>(out subkeys) == null
                ));
            Contract.Ensures(
                (
                Contract.Result<bool>()
                && Contract.ValueAtReturn<string>(out valueName) != null
                )
                ||
                (
                !Contract.Result<bool>()
                && Contract.ValueAtReturn<string>(out valueName) == null
                ));

            #endregion

            systemKey = null;
            subkeys = null;
            valueName = null;

            if (!string.IsNullOrEmpty(valuePath))
            {
                var parts = valuePath.Split('\\');

                // The length test comes first, so a single-segment path never reaches
                // RegTryGetSystemKey and systemKey stays null.
                if (parts.Length > 1 && RegTryGetSystemKey(parts[0], out systemKey))
                {
                    // Length minus two leaves out both the root at index 0 and the value name at
                    // the end. Three parts, for example, copy one subkey starting at index 1.
                    subkeys = new string[parts.Length - 2];
                    Array.Copy(parts, 1, subkeys, 0, subkeys.Length);
                    valueName = parts[parts.Length - 1];
                }
            }

            return (subkeys != null);
        }

        #endregion

        #region RegQueryValueEx

        /// <summary>
        /// Reads one named value with a two-call pattern. The first RegQueryValueEx, with a null
        /// buffer and dataLength 0, reports only the kind and the data size in bytes. A buffer of
        /// that size is then allocated and the same call is repeated to fill it, and both calls
        /// must return ERROR.SUCCESS. RegConvertValue turns the bytes into an object, leaving
        /// environment variables unexpanded.
        /// </summary>
        public static object RegQueryValueEx(SafeHandle hKey, string valueName, out RegistryValueKind type)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            byte[] data = null;
            UInt32 dataLength = 0;

            // Determining value buffer size
            MustEqual(
                Win32.RegQueryValueEx(
                    Win32.GetHandleOrZero(hKey)
                    , valueName
                    , IntPtr.Zero
                    , out type
                    , data
                    , ref dataLength
                    )
                , ERROR.SUCCESS
                );

            // Querying value data
            data = new byte[dataLength];
            // dataLength still holds the size from the first call and serves as the buffer
            // capacity. If the value grew in between, the native call returns a code other than
            // ERROR.SUCCESS.
            MustEqual(
                Win32.RegQueryValueEx(
                    Win32.GetHandleOrZero(hKey)
                    , valueName
                    , IntPtr.Zero
                    , out type
                    , data
                    , ref dataLength
                    )
                , ERROR.SUCCESS
                );

            // The result depends on the kind: byte[] for binary or unknown, int for DWord, long
            // for QWord, string for plain and expandable strings, and string[] for multi-strings.
            // Any other kind throws ArgumentException.
            return RegConvertValue(type, data);
        }

        /// <summary>
        /// Opens keyPath with read access, reads the value, and closes the key on the way out, even
        /// if the read throws. The returned object is newly built or is the freshly allocated byte
        /// array, so it stays valid after the handle is disposed.
        /// </summary>
        public static object RegQueryValueEx(string keyPath, string valueName, out RegistryValueKind type)
        {
            #region Parameter Validation

            if (keyPath == null)
            {
                throw new ArgumentNullException("keyPath");
            }
            if (keyPath == string.Empty)
            {
                throw new System.ArgumentException("Value is empty.", "keyPath");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            using (SafeHandle hKey = RegOpenKeyEx(keyPath, REGSAM.READ))
            {
                return RegQueryValueEx(hKey, valueName, out type);
            }
        }

        /// <summary>
        /// Takes the key path and value name as one string and splits them at the last backslash.
        /// "HKEY_LOCAL_MACHINE\SOFTWARE\Foo\Bar" gives key path "HKEY_LOCAL_MACHINE\SOFTWARE\Foo"
        /// and value name "Bar".
        /// </summary>
        public static object RegQueryValueEx(string valuePath, out RegistryValueKind type)
        {
            #region Parameter Validation

            if (valuePath == null)
            {
                throw new ArgumentNullException("valuePath");
            }
            if (valuePath == string.Empty)
            {
                throw new System.ArgumentException("Value is empty.", "valuePath");
            }

            var index = valuePath.LastIndexOf('\\');
            // An index of -1 (no backslash) or 0 (a leading backslash) leaves no key path to open,
            // so both are rejected. A trailing backslash passes this check but yields an empty
            // value name, which the next overload rejects.
            if (index < 1)
            {
                throw new ArgumentException("Value path does not specify a value.", "valuePath");
            }

            Contract.EndContractBlock();

            #endregion

            var keyPath = valuePath.Substring(0, index);
            var valueName = valuePath.Substring(index + 1);

            return RegQueryValueEx(keyPath, valueName, out type);
        }

        /// <summary>
        /// Handle-based read that drops the value kind after it is read.
        /// </summary>
        public static object RegQueryValueEx(SafeHandle hKey, string valueName)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            RegistryValueKind type;
            return RegQueryValueEx(hKey, valueName, out type);
        }

        /// <summary>
        /// Path-based read that drops the value kind; the key is still opened and closed around the
        /// read.
        /// </summary>
        public static object RegQueryValueEx(string keyPath, string valueName)
        {
            #region Parameter Validation

            if (keyPath == null)
            {
                throw new ArgumentNullException("keyPath");
            }
            if (keyPath == string.Empty)
            {
                throw new System.ArgumentException("Value is empty.", "keyPath");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            RegistryValueKind type;
            return RegQueryValueEx(keyPath, valueName, out type);
        }

        /// <summary>
        /// Single-string form: the split at the last backslash happens in the overload it calls,
        /// and the kind is dropped.
        /// </summary>
        public static object RegQueryValueEx(string valuePath)
        {
            #region Parameter Validation

            if (valuePath == null)
            {
                throw new ArgumentNullException("valuePath");
            }
            if (valuePath == string.Empty)
            {
                throw new System.ArgumentException("Value is empty.", "valuePath");
            }

            Contract.EndContractBlock();

            #endregion

            RegistryValueKind type;
            return RegQueryValueEx(valuePath, out type);
        }

        /// <summary>
        /// When T is a value type the cast is an unboxing conversion, so T must match the boxed
        /// type exactly. A DWord value comes back as a boxed int, and asking for long throws
        /// InvalidCastException. A string value needs T to be string or object.
        /// </summary>
        public static T RegQueryValueEx<T>(SafeHandle hKey, string valueName, out RegistryValueKind type)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            return (T)RegQueryValueEx(hKey, valueName, out type);
        }

        /// <summary>
        /// Same exact-type cast rule as the overload above, without reporting the kind.
        /// </summary>
        public static T RegQueryValueEx<T>(SafeHandle hKey, string valueName)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            return (T)RegQueryValueEx(hKey, valueName);
        }

        #endregion

        #region RegSetValueEx

        /// <summary>
        /// RegConvertToRawValue, which also receives hKey and valueName, turns value into raw bytes
        /// for type. Those bytes are written with RegSetValueEx, reserved 0, and data.Length as the
        /// byte count. The value is created if missing and replaced if present, including a change
        /// of kind.
        /// </summary>
        public static void RegSetValueEx(SafeHandle hKey, string valueName, RegistryValueKind type, object value)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            var data = RegConvertToRawValue(hKey, valueName, type, value);
            MustEqual(
                Win32.RegSetValueEx(
                    Win32.GetHandleOrZero(hKey)
                    , valueName
                    , 0
                    , type
                    , data
                    , data.Length
                    )
                , ERROR.SUCCESS
                );
        }

        /// <summary>
        /// Opens keyPath with write access and closes it afterwards. Every key on the path must
        /// already exist, since the path walk only opens keys; RegCreateKeyEx is the way to make
        /// missing ones.
        /// </summary>
        public static void RegSetValueEx(string keyPath, string valueName, RegistryValueKind type, object value)
        {
            #region Parameter Validation

            if (keyPath == null)
            {
                throw new ArgumentNullException("keyPath");
            }
            if (keyPath == string.Empty)
            {
                throw new System.ArgumentException("Value is empty.", "keyPath");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            using (SafeHandle hKey = RegOpenKeyEx(keyPath, REGSAM.WRITE))
            {
                RegSetValueEx(hKey, valueName, type, value);
            }
        }

        #endregion

        /// <summary>
        /// Non-throwing open. Any native result other than ERROR.SUCCESS, such as a missing subkey
        /// or denied access, yields false and a null result. Argument errors still throw. On
        /// success the caller owns the returned handle and must dispose it.
        /// </summary>
        public static bool RegTryOpenKeyEx(SafeHandle hKey, string subkeyName, REG_OPTION options, REGSAM desired, out SafeHandle result)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (subkeyName == null)
            {
                throw new ArgumentNullException("subkeyName");
            }
            if (subkeyName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "subkeyName");
            }

            Contract.EndContractBlock();

            #endregion

            #region Result Validation

            Contract.Ensures(
                (
                Contract.Result<bool>()
                && Contract.ValueAtReturn<SafeHandle>(out result) != null
                && !Contract.ValueAtReturn<SafeHandle>(out result).IsInvalid
                && !Contract.ValueAtReturn<SafeHandle>(out result).IsClosed
                )
                ||
                (
                !Contract.Result<bool>()
                && Contract.ValueAtReturn<SafeHandle>(out result) == null
                )
                );

            #endregion

            IntPtr intPtr;
            // The Win32-qualified call with a raw pointer binds to the native overload, so this
            // does not recurse into the SafeHandle overloads.
            if (Win32.RegOpenKeyEx(Win32.GetHandleOrZero(hKey), subkeyName, options, desired, out intPtr) == ERROR.SUCCESS)
            {
                result = new SafeRegistryHandle(intPtr, true);
            }
            else
            {
                result = null;
            }

            return (result != null);
        }

        /// <summary>
        /// Same as the overload above with options fixed to REG_OPTION.NON_VOLATILE.
        /// </summary>
        public static bool RegTryOpenKeyEx(SafeHandle hKey, string subkeyName, REGSAM desired, out SafeHandle result)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (subkeyName == null)
            {
                throw new ArgumentNullException("subkeyName");
            }
            if (subkeyName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "subkeyName");
            }

            Contract.EndContractBlock();

            #endregion

            #region Result Validation

            Contract.Ensures(
                (
                Contract.Result<bool>()
                && Contract.ValueAtReturn<SafeHandle>(out result) != null
                && !Contract.ValueAtReturn<SafeHandle>(out result).IsInvalid
                && !Contract.ValueAtReturn<SafeHandle>(out result).IsClosed
                )
                ||
                (
                !Contract.Result<bool>()
                && Contract.ValueAtReturn<SafeHandle>(out result) == null
                )
                );

            #endregion

            return RegTryOpenKeyEx(hKey, subkeyName, REG_OPTION.NON_VOLATILE, desired, out result);
        }

        /// <summary>
        /// Tries to open a full path level by level, like RegOpenKeyEx(string, REGSAM), but a level
        /// that fails to open ends the walk with false instead of an exception. Only the subkey
        /// opens are tried. An unknown root name still throws ArgumentOutOfRangeException from
        /// RegGetSystemKey, and an empty segment from a doubled or trailing backslash still throws
        /// ArgumentException.
        /// </summary>
        public static bool RegTryOpenKeyEx(string keyPath, REGSAM desired, out SafeHandle result)
        {
            #region Parameter Validation

            if (keyPath == null)
            {
                throw new ArgumentNullException("keyPath");
            }
            if (keyPath == string.Empty)
            {
                throw new System.ArgumentException("Value is empty", "keyPath");
            }

            Contract.EndContractBlock();

            #endregion

            #region Result Validation

            Contract.Ensures(
              (
              Contract.Result<bool>()
              && Contract.ValueAtReturn<SafeHandle>(out result) != null
              && !Contract.ValueAtReturn<SafeHandle>(out result).IsInvalid
              && !Contract.ValueAtReturn<SafeHandle>(out result).IsClosed
              )
              ||
              (
              !Contract.Result<bool>()
              && Contract.ValueAtReturn<SafeHandle>(out result) == null
              )
              );

            #endregion

            var subKeys = keyPath.Split('\\');
            result = RegGetSystemKey(subKeys[0]);

            try
            {
                SafeHandle tempKey;
                for (int i = 1; i < subKeys.Length; i++)
                {
                    // On failure the parent handle is disposed and result cleared, so false comes
                    // with a null result and nothing left open.
                    if (!RegTryOpenKeyEx(result, subKeys[i], desired, out tempKey))
                    {
                        result.Dispose();
                        result = null;
                        break;
                    }

                    // On success the parent is released and the child becomes the base for the
                    // next segment, so at most two handles are open at once.
                    result.Dispose();
                    result = tempKey;
                }
            }
            catch
            {
                // Reached only through exceptions, such as the empty-segment ArgumentException;
                // the current handle is disposed before rethrowing.
                if (result != null)
                {
                    result.Dispose();
                    result = null;
                }

                throw;
            }

            return (result != null);
        }

        #region RegTryQueryValueEx

        /// <summary>
        /// Reads a value but returns false with a null result, instead of throwing, when the value
        /// does not exist. RegTryQueryValueExImpl supplies the raw bytes, and RegConvertValue turns
        /// them into the same object types that RegQueryValueEx returns.
        /// </summary>
        public static bool RegTryQueryValueEx(SafeHandle hKey, string valueName, out RegistryValueKind type, out object result)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            #region Result Validation

            Contract.Ensures(
                (
                Contract.Result<bool>()
                && Contract.ValueAtReturn<object>(out result) != null
                )
                ||
                (
                !Contract.Result<bool>()
                && Contract.ValueAtReturn<object>(out result) == null
                )
                );

            #endregion

            byte[] data;
            if (RegTryQueryValueExImpl(hKey, valueName, out type, out data))
            {
                result = RegConvertValue(type, data);
            }
            else
            {
                result = null;
            }

            // RegConvertValue returns a non-null object for every kind it accepts, so a found
            // value gives true.
            return (result != null);
        }

        /// <summary>
        /// Drops the value kind and otherwise behaves like the overload above.
        /// </summary>
        public static bool RegTryQueryValueEx(SafeHandle hKey, string valueName, out object result)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            RegistryValueKind type;
            return RegTryQueryValueEx(hKey, valueName, out type, out result);
        }

        /// <summary>
        /// On success the object is cast to T under the same exact-type rule as
        /// RegQueryValueEx&lt;T&gt;, so a mismatch throws InvalidCastException rather than
        /// returning false. When the value is missing, result is default(T), for example 0 for int
        /// and null for string.
        /// </summary>
        public static bool RegTryQueryValueEx<T>(SafeHandle hKey, string valueName, out RegistryValueKind type, out T result)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            object resultObject;
            if (RegTryQueryValueEx(hKey, valueName, out type, out resultObject))
            {
                result = (T)resultObject;
                return true;
            }

            result = default(T);
            return false;
        }

        /// <summary>
        /// Checks only valueName here; hKey is checked by the overload it delegates to.
        /// </summary>
        public static bool RegTryQueryValueEx<T>(SafeHandle hKey, string valueName, out T result)
        {
            #region Parameter Validation

            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            RegistryValueKind type;

            return RegTryQueryValueEx<T>(hKey, valueName, out type, out result);
        }

        /// <summary>
        /// Shared core of the Try queries. The size query may end in ERROR.SUCCESS or in
        /// ERROR.FILE_NOT_FOUND, the code for a missing value, and MustEqual returns whichever one
        /// came back. Only on success is a buffer allocated and filled by a second call. Otherwise
        /// result is null and false is returned.
        /// </summary>
        static bool RegTryQueryValueExImpl(SafeHandle hKey, string valueName, out RegistryValueKind type, out byte[] result)
        {
            #region Parameter Validation

            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new System.ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == String.Empty)
            {
                throw new System.ArgumentException("Value is empty", "valueName");
            }

            Contract.EndContractBlock();

            #endregion

            #region Result Validation

            Contract.Ensures(
                (
                Contract.Result<bool>()
                && Contract.ValueAtReturn<byte[]>(out result) != null
                ) ||
                (!Contract.Result<bool>()
                && Contract.ValueAtReturn<byte[]>(out result) == null
                ));

            #endregion

            // Determining value buffer size
            UInt32 dataLength = 0;
            ERROR error = MustEqual(
                Win32.RegQueryValueEx(
                    Win32.GetHandleOrZero(hKey)
                    , valueName
                    , IntPtr.Zero
                    , out type
                    , null
                    , ref dataLength
                    )
                , ERROR.SUCCESS
                , ERROR.FILE_NOT_FOUND
                );

            if (error == ERROR.SUCCESS)
            {
                // Query value data
                result = new byte[dataLength];
                // A value with no data reports dataLength 0, which gives an empty but non-null
                // array here.
                Win32.RegQueryValueEx(
                    Win32.GetHandleOrZero(hKey)
                    , valueName
                    , IntPtr.Zero
                    , out type
                    , result
                    , ref dataLength
                    );
            }
            else
            {
                result = null;
            }

            return (error == ERROR.SUCCESS);
        }

        #endregion

        #region Internal Value Conversion methods

        /// <summary>
        /// The default conversion keeps expandable strings unexpanded, so "%SystemRoot%\System32"
        /// comes back with its percent markers intact.
        /// </summary>
        internal static object RegConvertValue(RegistryValueKind valueType, byte[] buffer)
        {
            return RegConvertValue(valueType, buffer, true);
        }

        /// <summary>
        /// Turns raw value bytes into an object chosen by valueType. DWord and QWord read only the
        /// leading 4 or 8 bytes, and BitConverter throws if the buffer is shorter. All string kinds
        /// go through RegConvertRawValueToString first.
        /// </summary>
        internal static object RegConvertValue(RegistryValueKind valueType, byte[] buffer, bool doNotExpand)
        {
            switch (valueType)
            {
                // The very array passed in is returned, not a copy.
                case RegistryValueKind.Unknown:
                case RegistryValueKind.Binary:
                    // unknown and binary are to be treated as a byte array
                    return buffer;

                // The bytes 2A 00 00 00, read on a little-endian machine, give 42.
                case RegistryValueKind.DWord:
                    {
                        // For little-endian systems, the least significant byte (LSB) appears first in the sequence of bytes which is reversed for big-endian systems

                        // .NET's BitConverter class' member static property IsLittleEndian specifies whether bytes ordered in little-endian is to be used. This depends on the system architecture.

                        return BitConverter.ToInt32(buffer, 0);
                    }

                case RegistryValueKind.ExpandString:
                    {
                        var val = RegConvertRawValueToString(buffer);
                        // With doNotExpand false, %NAME% references are replaced from the current
                        // process environment, and undefined names are left as written.
                        return (doNotExpand ? val : Environment.ExpandEnvironmentVariables(val));
                    }

                case RegistryValueKind.MultiString:
                    {
                        var resultString = RegConvertRawValueToString(buffer);
                        // The decoded text holds the strings separated by NULs, with trailing NULs
                        // already trimmed. "a\0b\0\0" becomes "a\0b" and then ["a", "b"].
                        // RemoveEmptyEntries also drops empty strings stored between others.
                        return resultString.Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                    }

                case RegistryValueKind.QWord:
                    return BitConverter.ToInt64(buffer, 0);

                case RegistryValueKind.String:
                    return RegConvertRawValueToString(buffer);

                // Any kind outside the six handled above ends here.
                default:
                    throw new ArgumentException("Invalid Enum value", "valueType");
            }
        }

        /// <summary>
        /// Decodes string data as UTF-16 little-endian when IsUnicode says so, and as ASCII
        /// otherwise, then trims the trailing NUL terminators. The bytes 41 00 00 00 decoded as
        /// UTF-16 give "A\0", which is trimmed to "A". Null or empty data yields string.Empty
        /// instead of throwing.
        /// </summary>
        static string RegConvertRawValueToString(byte[] data)
        {
            if (data != null && data.Length > 0)
            {
                return (IsUnicode(data) ? Encoding.Unicode.GetString(data) : Encoding.ASCII.GetString(data)).TrimEnd(new char[] { '\0' });
            }

            return string.Empty;
        }

        #endregion

    }
}
