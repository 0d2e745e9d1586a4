using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    public static partial class Win32
    {
        #region Registry APIs

        /// <summary>Retrieves the type and data for a registry value.</summary> 
        /// <returns>Returns the value in the correct data type, otherwise an exception occurs.</returns>
        /// <param name="valuePath">The path to the key to query represented as (KEYNAME\KEYNAME\VALUENAME).</param>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        public static object RegQueryValueEx(string valuePath)
        {
            #region Param validation
            if (valuePath == null)
            {
                throw new ArgumentNullException("valuePath");
            }
            if (valuePath == string.Empty)
            {
                throw new ArgumentException("Value is empty.", "valuePath");
            }
            #endregion

            RegistryValueKind type;
            return RegQueryValueEx(valuePath, out type);
        }

        /// <summary>Retrieves the type and data for the specified value name associated with an open registry key.</summary>
        /// <typeparam name="T">The data type desired, for example PBYTE on arrays since the default wouldn't be the correct mashalling.</typeparam>
        /// <param name="hKey">A handle to an open registry key.</param>
        /// <param name="valueName">The name of the registry value.</param>
        /// <param name="type">A pointer to a variable that receives a code indicating the type of data stored in the specified value.</param>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        /// <returns>Returns the value in the correct data type, otherwise an exception occurs.</returns>
        public static T RegQueryValueEx<T>(SafeHandle hKey, string valueName, out RegistryValueKind type)
        {
            #region Param validation
            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "valueName");
            }
            #endregion

            return (T)RegQueryValueEx(hKey, valueName, out type);
        }

        /// <summary>Retrieves the type and data for the specified value name associated with an open registry key.</summary>
        /// <typeparam name="T">The data type desired, for example PBYTE on arrays since the default wouldn't be the correct mashalling.</typeparam>
        /// <param name="hKey">A handle to an open registry key.</param>
        /// <param name="valueName">The name of the registry value.</param>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        /// <returns>Returns the value in the correct data type, otherwise an exception occurs.</returns>
        public static T RegQueryValueEx<T>(SafeHandle hKey, string valueName)
        {
            #region Param validation
            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "valueName");
            }
            #endregion

            return (T) RegQueryValueEx(hKey, valueName);
        }

        /// <summary>Removes a named value from the specified registry key.</summary>
        /// <param name="hKey">A handle to an open registry key.</param>
        /// <param name="valueName">The name of the registry value.</param>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        public static void RegRegDeleteValue(SafeHandle hKey, string valueName)
        {
            #region Param validation
            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "valueName");
            }
            #endregion

            // Any status other than SUCCESS, including a value that does not exist, is turned into
            // an exception by MustEqual.
            MustEqual(RegDeleteValue(GetHandleOrZero(hKey), valueName), ERROR.SUCCESS);
        }

        /// <summary>Sets the data and type of a value name within a registry key.</summary>
        /// <param name="hKey">Lookup a valid handle by calling RegOpenKeyEx on this class.</param>
        /// <param name="valueName">The name of the value to set.</param>
        /// <param name="type">The type of the value to be set (i.e. REG_SZ, REG_DWORD).</param>
        /// <param name="value">The of value to be written (where REG_SZ == string).</param>
        /// <remarks>http://msdn.microsoft.com/en-us/library/windows/desktop/ms724923(v=vs.85).aspx</remarks>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        public static void RegSetValueEx(SafeHandle hKey, string valueName, RegistryValueKind type, object value)
        {
            #region Param validation
            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "valueName");
            }
            #endregion

            // The value is turned into raw bytes before the native write; buf.Length is passed as
            // the data size, so the converter decides the byte count.
            var buf = RegConvertToRawValue(hKey, valueName, type, value);
            MustEqual(RegSetValueEx(GetHandleOrZero(hKey), valueName, 0, type, buf, buf.Length), ERROR.SUCCESS);
        }

        /// <summary>Sets the data and type of a value name within a registry key.</summary>
        /// <param name="keyPath">The path to the key (e.g. HKEY_LOCAL_MACHINE\PATH\TO\SUBKEY\KEYNAME)</param>
        /// <param name="valueName">The name of the value to set.</param>
        /// <param name="type">The type of the value to be set (i.e. REG_SZ, REG_DWORD).</param>
        /// <param name="value">The of value to be written (where REG_SZ == string).</param>
        /// <remarks>http://msdn.microsoft.com/en-us/library/windows/desktop/ms724923(v=vs.85).aspx</remarks>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        public static void RegSetValueEx(string keyPath, string valueName, RegistryValueKind type, object value)
        {
            #region Param validation
            if (keyPath == null)
            {
                throw new ArgumentNullException("keyPath");
            }
            if (keyPath == string.Empty)
            {
                throw new ArgumentException("Value is empty.", "keyPath");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "valueName");
            }
            #endregion

            // The key is opened with write access only for this call and is closed when the using
            // block ends, even if the write throws.
            using (var key = RegOpenKeyEx(keyPath, REGSAM.WRITE))
            {
                RegSetValueEx(key, valueName, type, value);
            }
        }

        /// <summary>Opens the specified registry key.</summary>
        /// <param name="hKey">A handle to an open or predefined key.</param>
        /// <param name="subkeyName">The name of the registry subkey to be opened.</param>
        /// <param name="options">Optional, use default by calling the other overload.</param>
        /// <param name="desired">REGSAM access desired.</param>
        /// <param name="result">A SafeHandle to the requested key if return value is true, otherwise null.</param>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        /// <returns>false = Key not found, true = Success.</returns>
        public static bool RegTryOpenKeyEx(SafeHandle hKey, string subkeyName, REG_OPTION options, REGSAM desired, out SafeHandle result)
        {
            #region Param validation
            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if (subkeyName == null)
            {
                throw new ArgumentNullException("subkeyName");
            }
            if (subkeyName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "subkeyName");
            }
            #endregion

            IntPtr rawResult;
            var status = RegOpenKeyEx(GetHandleOrZero(hKey), subkeyName, options, desired, out rawResult);
            // Only a SUCCESS status produces a handle, and that handle owns the native key; any
            // other status, not just a missing key, returns false.
            result = status == ERROR.SUCCESS ? new SafeRegistryHandle(rawResult, true) : null;
            return result != null;
        }

        /// <summary>Opens the specified registry key.</summary>
        /// <param name="hKey">A handle to an open or predefined key.</param>
        /// <param name="subkeyName">The name of the registry subkey to be opened.</param>
        /// <param name="desired">REGSAM access desired.</param>
        /// <param name="result">A SafeHandle to the requested key if return value is true, otherwise null.</param>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        /// <returns>false = Key not found, true = Success.</returns>
        public static bool RegTryOpenKeyEx(SafeHandle hKey, string subkeyName, REGSAM desired, out SafeHandle result)
        {
            #region Param validation
            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if (subkeyName == null)
            {
                throw new ArgumentNullException("subkeyName");
            }
            if (subkeyName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "subkeyName");
            }
            #endregion

            return RegTryOpenKeyEx(hKey, subkeyName, REG_OPTION.NON_VOLATILE, desired, out result);
        }

        /// <summary>Opens the specified registry key.</summary>
        /// <param name="keyPath">The path to the key (e.g. HKEY_LOCAL_MACHINE\PATH\TO\SUBKEY\KEYNAME)</param>
        /// <param name="desired">REGSAM access desired.</param>
        /// <param name="result">A SafeHandle to the requested key if return value is true, otherwise null.</param>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        /// <returns>false = Key not found, true = Success.</returns>
        public static bool RegTryOpenKeyEx(string keyPath, REGSAM desired, out SafeHandle result)
        {
            #region Param validation
            if (keyPath == null)
            {
                throw new ArgumentNullException("keyPath");
            }
            if (keyPath == string.Empty)
            {
                throw new ArgumentException("Value is empty", "keyPath");
            }
            #endregion

            // A path like HKEY_LOCAL_MACHINE\A\B splits into three names; names[0] must be a root
            // key name, and the rest are opened one level at a time.
            var names = keyPath.Split('\\');
            // RegGetSystemKey is called without the Try form, so an unknown root name is handled
            // by that method, not by this one.
            result = RegGetSystemKey(names[0]);
            try
            {
                for (var i = 1; i < names.Length; i++)
                {
                    SafeHandle working;
                    // Each level is opened from the previous handle, and the previous handle is
                    // disposed only after the child is obtained, so no step uses a closed parent.
                    if (!RegTryOpenKeyEx(result, names[i], desired, out working))
                    {
                        // A missing subkey ends the walk with result null; the intermediate handle
                        // is released here so it does not leak.
                        result.Dispose();
                        result = null;
                        break;
                    }
                    result.Dispose();
                    result = working;
                }
            }
            catch
            {
                // On an exception the handle opened so far is released before rethrowing, so the
                // caller never receives a half-opened key.
                if (result != null)
                {
                    result.Dispose();
                    result = null;
                }
                throw;
            }
            return result != null;
        }

        /// <summary>Retrieves the type and data for the specified value name associated with an open registry key.</summary>
        /// <param name="hKey">A handle to an open registry key.</param>
        /// <param name="valueName">The name of the registry value.</param>
        /// <param name="type">A pointer to a variable that receives a code indicating the type of data stored in the specified value.</param>
        /// <param name="result">An obect that receives the value for the given entry.</param>
        /// <returns>false = Value not found, true = Success.</returns>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        public static bool RegTryQueryValueEx(SafeHandle hKey, string valueName, out RegistryValueKind type, out object result)
        {
            #region Param validation
            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "valueName");
            }
            #endregion

            object retVal;
            byte[] rendVal;
            bool rc;
            if (RegTryQueryValueExImpl(hKey, valueName, out type, out rendVal))
            {
                // The raw bytes are converted according to the kind the registry reported, not the
                // caller's expected type.
                retVal = RegConvertValue(type, rendVal, true);
                rc = true;
            }
            else
            {
                retVal = null;
                rc = false;
            }
            result = retVal;
            return rc;
        }

        /// <summary>Retrieves the type and data for the specified value name associated with an open registry key.</summary>
        /// <param name="hKey">A handle to an open registry key.</param>
        /// <param name="valueName">The name of the registry value.</param>
        /// <param name="result">An obect that receives the value for the given entry.</param>
        /// <returns>false = Value not found, true = Success.</returns>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        public static bool RegTryQueryValueEx(SafeHandle hKey, string valueName, out object result)
        {
            #region Param validation
            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "valueName");
            }
            #endregion

            RegistryValueKind type;
            return RegTryQueryValueEx(hKey, valueName, out type, out result);
        }

        /// <summary>Retrieves the type and data for the specified value name associated with an open registry key.</summary>
        /// <typeparam name="T">The data type desired, for example PBYTE on arrays since the default wouldn't be the correct mashalling.</typeparam>
        /// <param name="hKey">A handle to an open registry key.</param>
        /// <param name="valueName">The name of the registry value.</param>
        /// <param name="type">A pointer to a variable that receives a code indicating the type of data stored in the specified value.</param>
        /// <param name="result">An obect that receives the value for the given entry.</param>
        /// <returns>false = Value not found, true = Success.</returns>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        public static bool RegTryQueryValueEx<T>(SafeHandle hKey, string valueName, out RegistryValueKind type, out T result)
        {
            #region Param validation
            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "valueName");
            }
            #endregion

            object retVal;
            bool rc;
            if (RegTryQueryValueEx(hKey, valueName, out type, out retVal))
            {
                // The cast throws InvalidCastException when the stored kind does not convert to T;
                // a missing value yields default(T) instead.
                result = (T) retVal;
                rc = true;
            }
            else
            {
                result = default(T);
                rc = false;
            }
            return rc;
        }

        /// <summary>Retrieves the type and data for the specified value name associated with an open registry key.</summary>
        /// <typeparam name="T">The data type desired, for example PBYTE on arrays since the default wouldn't be the correct mashalling.</typeparam>
        /// <param name="hKey">A handle to an open registry key.</param>
        /// <param name="valueName">The name of the registry value.</param>
        /// <param name="result">An obect that receives the value for the given entry.</param>
        /// <returns>false = Value not found, true = Success.</returns>
        /// <exception cref="ArgumentNullException" />
        /// <exception cref="ArgumentException" />
        public static bool RegTryQueryValueEx<T>(SafeHandle hKey, string valueName, out T result)
        {
            #region Param validation
            // hKey is not checked here; the overload called next rejects a null or invalid handle.
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "valueName");
            }
            #endregion

            RegistryValueKind type;
            return RegTryQueryValueEx(hKey, valueName, out type, out result);
        }

        private static bool RegTryQueryValueExImpl(SafeHandle hKey, string valueName, out RegistryValueKind type, out byte[] result)
        {
            #region Param validation
            if (hKey == null)
            {
                throw new ArgumentNullException("hKey");
            }
            if (hKey.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if (valueName == null)
            {
                throw new ArgumentNullException("valueName");
            }
            if (valueName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "valueName");
            }
            #endregion

            var bufferSize = 0U;

            // Determine the proper buffer size before hand
            var status = MustEqual(RegQueryValueEx(GetHandleOrZero(hKey), valueName, IntPtr.Zero, out type, null, ref bufferSize),
                ERROR.SUCCESS, ERROR.FILE_NOT_FOUND);
            if (status == ERROR.SUCCESS)
            {
                // Read the actual raw value
                result = new byte[bufferSize];
                // The second call's status is not checked, so a value that grows between the two
                // calls is not detected here; the buffer is sized from the first call.
                RegQueryValueEx(GetHandleOrZero(hKey), valueName, IntPtr.Zero, out type, result, ref bufferSize);
            }
            else
            {
                result = null;
            }
            return status == ERROR.SUCCESS;
        }

        /// <summary>Obtains the corresponding SafeHandle for given HKEY enumerations ("HKEY_..").</summary>
        /// <param name="keyName">
        /// HKEY_CLASSES_ROOT, 
        /// HKEY_CURRENT_USER,
        /// HKEY_LOCAL_MACHINE,
        /// HKEY_USERS,
        /// HKEY_PERFORMANCE_DATA (don't use),
        /// HKEY_CURRENT_CONFIG (don't use),
        /// HKEY_DYN_DATA (don't use),
        /// </param>
        /// <param name="retVal">Parsed SafeHandle, otherwise null is returned on failure.</param>
        /// <returns>False if unable to retrieve any valid handle, true on success.</returns>
        public static bool TryRegGetSystemKey(string keyName, out SafeHandle retVal)
        {
            retVal = null;

            if (!string.IsNullOrEmpty(keyName))
            {
                // Comparison is case-insensitive, so "hkey_local_machine" maps to the same root;
                // unlisted names leave retVal null.
                switch (keyName.ToUpper(CultureInfo.CurrentCulture))
                {
                    case "HKEY_CLASSES_ROOT":
                        retVal = HKEY_CLASSES_ROOT;
                        break;
                    case "HKEY_CURRENT_USER":
                        retVal = HKEY_CURRENT_USER;
                        break;
                    case "HKEY_LOCAL_MACHINE":
                        retVal = HKEY_LOCAL_MACHINE;
                        break;
                    case "HKEY_USERS":
                        retVal = HKEY_USERS;
                        break;
                    case "HKEY_PERFORMANCE_DATA":
                        retVal = HKEY_PERFORMANCE_DATA;
                        break;
                    case "HKEY_CURRENT_CONFIG":
                        retVal = HKEY_CURRENT_CONFIG;
                        break;
                    case "HKEY_DYN_DATA":
                        retVal = HKEY_DYN_DATA;
                        break;
                }
            }

            return retVal != null;
        }

        /// <summary>Opens a registry key based on the handle given.</summary>
        /// <param name="hKey">An opened SafeHandle to query path from.</param>
        /// <param name="subkeyName">The path (relative to 'hKey') of the key to open.</param>
        /// <param name="options">Options to apply when trying to open.</param>
        /// <param name="desired">Desired access given access rights.</param>
        /// <param name="result">A SafeHandle if access was granted, otherwise null.</param>
        /// <returns>False on failure and result is assigned null.</returns>
        public static bool TryRegOpenKeyEx(SafeHandle hKey, string subkeyName, REG_OPTION options, REGSAM desired, out SafeHandle result)
        {
            result = null;
            if (hKey != null 
                && !hKey.IsInvalid
                && !string.IsNullOrEmpty(subkeyName))
            {
                IntPtr r;
                // Unlike RegTryOpenKeyEx, invalid arguments here return false instead of throwing.
                result = RegOpenKeyEx(GetHandleOrZero(hKey), subkeyName, options, desired, out r) == ERROR.SUCCESS 
                    ? new SafeRegistryHandle(r, true) 
                    : null;
            }
            return result != null;
        }

        /// <summary>Opens a registry key based on the handle given.</summary>
        /// <param name="hKey">An opened SafeHandle to query path from.</param>
        /// <param name="subkeyName">The path (relative to 'hKey') of the key to open.</param>
        /// <param name="desired">Desired access rights.</param>
        /// <param name="result">A SafeHandle if access was granted, otherwise null.</param>
        /// <returns>False on failure and result is assigned null.</returns>
        public static bool TryRegOpenKeyEx(SafeHandle hKey, string subkeyName, REGSAM desired, out SafeHandle result)
        {
            return TryRegOpenKeyEx(hKey, subkeyName, REG_OPTION.NON_VOLATILE, desired, out result);
        }

        /// <summary>Opens the specified registry key.</summary>
        /// <param name="keyPath">The path to the key (e.g. HKEY_LOCAL_MACHINE\PATH\TO\SUBKEY\KEYNAME)</param>
        /// <param name="desired">Desired access for the newly opened key.</param>
        /// <param name="result">An opened SafeHandle to the desired key.</param>
        /// <returns>False on failure and result is assigned null.</returns>
        public static bool TryRegOpenKeyEx(string keyPath, REGSAM desired, out SafeHandle result)
        {
            result = null;
            if (!string.IsNullOrEmpty(keyPath))
            {
                var names = keyPath.Split('\\');
                SafeHandle systemKey;
                // An unknown or empty root name leaves result null and returns false without
                // throwing.
                if (TryRegGetSystemKey(names[0], out systemKey))
                {
                    var i = 1;
                    SafeHandle working;
                    // The loop stops as soon as a level fails, because working is null and becomes
                    // systemKey; the final result is then null.
                    while (systemKey != null && i < names.Length)
                    {
                        if (!TryRegOpenKeyEx(systemKey, names[i++], desired, out working))
                        {
                            // Failure condition exit asap
                            working = null;
                        }
                        // Dispose of currently opened key
                        systemKey.Dispose();
                        systemKey = working;
                    }
                    result = systemKey;
                }
            }
            return result != null;
        }

        /// <summary>Breaks down a keypath given into their subkeys and returns true if parsed successfully.</summary>
        /// <param name="keyPath">The path to open a key to get subkeys.</param>
        /// <param name="systemKey">The root key (e.g. HKEY_LOCAL_MACHINE)</param>
        /// <param name="subkeys">The subkeys parsed, otherwise null returned.</param>
        /// <returns>True if successfully parsed, false otherwise. Out parameters are assigned appropriately.</returns>
        private static bool TryRegParseKeyPath(string keyPath, out SafeHandle systemKey, out string[] subkeys)
        {
            systemKey = null;
            subkeys = null;
            if (!string.IsNullOrEmpty(keyPath))
            {
                var names = keyPath.Split('\\');
                if (TryRegGetSystemKey(names[0], out systemKey))
                {
                    // Only the root name is stripped; "HKEY_CURRENT_USER" alone yields an empty
                    // subkey array, which still counts as parsed.
                    subkeys = new string[names.Length - 1];
                    Array.Copy(names, 1, subkeys, 0, subkeys.Length);
                }
            }
            return subkeys != null;
        }

        /// <summary>Breaks down a keypath given into their subkeys and returns true if parsed successfully.</summary>
        /// <param name="valuePath">The path to open a key to get subkeys (with the last element being the value).</param>
        /// <param name="systemKey">The root key (e.g. HKEY_LOCAL_MACHINE)</param>
        /// <param name="subkeys">The subkeys parsed, otherwise null returned.</param>
        /// <param name="valueName">The value name parsed, otherwise null returned.</param>
        /// <returns>True if successfully parsed, false otherwise. Out parameters are assigned appropriately.</returns> 
        private static bool TryRegParseValuePath(string valuePath, out SafeHandle systemKey, out string[] subkeys, out string valueName)
        {
            systemKey = null;
            subkeys = null;
            valueName = null;
            if (!string.IsNullOrEmpty(valuePath))
            {
                var names = valuePath.Split('\\');
                // At least two names are required so the last can be the value name;
                // "HKEY_LOCAL_MACHINE\X" gives zero subkeys and value name "X".
                if (names.Length > 1 && TryRegGetSystemKey(names[0], out systemKey))
                {
                    subkeys = new string[names.Length - 2];
                    Array.Copy(names, 1, subkeys, 0, subkeys.Length);
                    valueName = names[names.Length - 1];
                }
            }
            return subkeys != null;
        }

        #endregion Registry APIs

        #region WindowsCE.Forms APIs

        public static SafeHandle BeginPaint(IntPtr hwnd, out RECT rect)
        {
            PAINTSTRUCT paintStruct;
            // A zero device context means painting could not start, so it throws before the window
            // rectangle is read.
            var hDC = MustNotEqual(BeginPaint(hwnd, out paintStruct), IntPtr.Zero);

            MustEqual(GetWindowRect(hwnd, out rect), true);

            // The paint structure is handed to the returned handle, so disposing that handle is
            // what ends the paint for this window.
            return new SafeBeginPaintHandle(hwnd, hDC, ref paintStruct, true);
        }

        /// <summary>Zero's out 'size' bytes of 'dest'.</summary>
        private static void ZeroMemory(IntPtr dest, IntPtr size)
        {
            // The size is narrowed to int, so a size above int.MaxValue overflows here; a zeroed
            // managed array of that length is copied over dest.
            var length = size.ToInt32();
            var seq = new byte[length];
            Marshal.Copy(seq, 0, dest, length);
        }
        #endregion WindowsCE.Forms APIs

        public static long VirtualMemoryCommit
        {
            get
            {
                // Sums the sizes of committed regions of the current process; each region size is
                // cast to long, so a 32-bit address space cannot overflow the total.
                return EnumerateVirtualMemoryInfomation(GetCurrentProcessId())
                    .Where(v => v.State == MEM.COMMIT)
                    .Sum(v => (long)v.RegionSize.ToUInt64());
            }
        }

        public static long VirtualMemoryReserved
        {
            get
            {
                return EnumerateVirtualMemoryInfomation(GetCurrentProcessId())
                    .Where(v => v.State == MEM.RESERVE)
                    .Sum(v => (long)v.RegionSize.ToUInt64());
            }
        }

        public static long VirtualMemoryFree
        {
            get
            {
                return EnumerateVirtualMemoryInfomation(GetCurrentProcessId())
                    .Where(v => v.State == MEM.FREE)
                    .Sum(v => (long)v.RegionSize.ToUInt64());
            }
        }

        private static IEnumerable<MEMORY_BASIC_INFORMATION> EnumerateVirtualMemoryInfomation(int processId)
        {
            var buf = new MEMORY_BASIC_INFORMATION();
            // The walk starts one byte below SECURE_VM_BASE and advances by each returned region's
            // size, so every step lands on the next region reported by VirtualQueryEx.
            for (var p = (IntPtr)(SECURE_VM_BASE - 1);
                /* Set a break at the address of the last byte in memory to avoid an exception on the VirtualQueryEx wrapper */
                p.ToInt64() < 0xffffffff - 1;
                p = new IntPtr(p.ToInt64() + (long)buf.RegionSize.ToUInt64()))
            {
                // buf is assigned before yielding so the for-increment can read the size of the
                // region just returned; the sequence is lazy and queries the process again on
                // every enumeration.
                yield return (buf = VirtualQueryEx(processId, p));
            }
        }

        /// <summary>Get .NET to call _PtrToStringAnsi (it's hidden as internal (what?..) in System.Runtime.InteropServices.Marshal class).</summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/fd41sb2e(v=vs.90).aspx </remarks>
        private static string _PtrToStringAnsi(IntPtr value)
        {
            var bytes = new List<byte>();
            int i = 0;
            byte b;
            // Reads bytes until the first zero byte; the memory must contain a terminator or the
            // read runs past the intended data.
            while ((b = Marshal.ReadByte(value, i)) != 0)
            {
                bytes.Add(b);
                ++i;
            }
            // ASCII decoding turns bytes above 127 into '?', so this is not a full ANSI code page
            // conversion.
            return Encoding.ASCII.GetString(bytes.ToArray(), 0, bytes.Count).TrimEnd('\0');
        }

        /// <summary>Get .NET to call _PtrToStringAnsi (it's hidden as internal (what?..) in System.Runtime.InteropServices.Marshal class).</summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/fd41sb2e(v=vs.90).aspx </remarks>
        private static string _PtrToStringAnsi(IntPtr value, int length)
        {
            var bytes = MarshalIntPtr.ToBinary(value, length);
            // The length is a byte count; trailing zero characters from a fixed-size buffer are
            // trimmed away.
            return Encoding.ASCII.GetString(bytes, 0, bytes.Length).TrimEnd('\0');
        }

        /// <summary>Get .NET to call _PtrToStringAuto (it's hidden as internal (what?..) in System.Runtime.InteropServices.Marshal class).</summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/fd41sb2e(v=vs.90).aspx </remarks>
        private static string _PtrToStringAuto(IntPtr value, int len)
        {
            return Marshal.PtrToStringUni(value, len);
        }

        /// <summary>Get .NET to call _PtrToStringAuto (it's hidden as internal (what?..) in System.Runtime.InteropServices.Marshal class).</summary>
        /// <remarks>http://msdn.microsoft.com/en-us/library/fd41sb2e(v=vs.90).aspx </remarks>
        private static string _PtrToStringAuto(IntPtr value)
        {
            return Marshal.PtrToStringUni(value);
        }

        private static bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX result)
        {
            // Length must be set before the call because the native structure is size-checked; on
            // failure the result is an all-default structure.
            var tmp = new MEMORYSTATUS { Length = Marshal.SizeOf(typeof(MEMORYSTATUS)) };
            var rc = GlobalMemoryStatus(ref tmp);
            result = rc ? (MEMORYSTATUSEX)tmp : new MEMORYSTATUSEX();
            return rc;
        }

        public static IntPtr CallWindowProc(IntPtr prevWndFunc, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            return CallWindowProc_(prevWndFunc, hWnd, msg, wParam, lParam);
        }

        public static void CallWindowProc(IntPtr prevWndFunc, ref Message msg)
        {
            msg.Result = CallWindowProc(prevWndFunc, msg.HWnd, msg.Msg, msg.WParam, msg.LParam);
        }

        public static void DefWindowProc(ref Message msg)
        {
            msg.Result = DefWindowProc(msg.HWnd, msg.Msg, msg.WParam, msg.LParam);
        }

        private static COLORREF GetSysColor_(COLOR color)
        {
            // Color.FromSysIcv is internal, so it is reached through reflection
            return (COLORREF)(Color)typeof(Color).GetMethod("FromSysIcv", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { (int)color });
        }

        internal static AUXCAPS AuxGetDevCaps(uint deviceId)
        {
            var pac = new AUXCAPS();
            MustEqual(auxGetDevCaps(deviceId, ref pac, Marshal.SizeOf(typeof(AUXCAPS))), MMSYSERR.NOERROR);
            return pac;
        }

        internal static int AuxGetNumDevs()
        {
            var rc = auxGetNumDevs();

            // A count of zero is ambiguous, so the last Win32 error decides: zero means there
            // really are no devices, anything else throws.
            if (rc == 0)
            {
                MustEqual(Marshal.GetLastWin32Error(), 0);
            }

            return rc;
        }

        internal static uint AuxGetVolume(uint deviceId)
        {
            uint ret;
            MustEqual(auxGetVolume(deviceId, out ret), MMSYSERR.NOERROR);
            return ret;
        }

        internal static uint AuxOutMessage(uint deviceId, uint msg, IntPtr param1, IntPtr param2)
        {
            return auxOutMessage(deviceId, msg, param1, param2);
        }

        private static void HandleWaveInResult(MMSYSERR result)
        {
            if (result != MMSYSERR.NOERROR)
            {
                // Any non-success wave-in result becomes an InvalidOperationException carrying the
                // native error text.
                throw new InvalidOperationException(WaveInGetErrorText(result));
            }
        }

        private static void HandleWaveOutResult(MMSYSERR result)
        {
            if (result != MMSYSERR.NOERROR)
            {
                // Wave-out failures are turned into exceptions with the matching wave-out error
                // text.
                throw new InvalidOperationException(WaveOutGetErrorText(result));
            }
        }

        internal static uint MAKEFOURCC(char c0, char c1, char c2, char c3)
        {
            // Packs four characters little-endian into one code, low byte first; each char is
            // truncated to its low byte, so 'A','B','C','D' gives 0x44434241.
            return (byte)c0 | ((uint)(byte)c1) << 8 | ((uint)(byte)c2) << 16 | ((uint)(byte)c3) << 24;
        }

        internal static bool MixerClose(IntPtr hMixer)
        {
            return mixerClose(hMixer) == MMSYSERR.NOERROR;
        }

        internal static void MixerGetControlDetails(IntPtr hMixer, ref MIXERCONTROLDETAILS pmxcd, MIXER_OBJECTF flags)
        {
            MustEqual(mixerGetControlDetails(hMixer, ref pmxcd, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetControlDetails(int mixerId, ref MIXERCONTROLDETAILS pmxcd, MIXER_OBJECTF flags)
        {
            MustEqual(mixerGetControlDetails((IntPtr)mixerId, ref pmxcd, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetControlDetails(SafeHandle hMixer, ref MIXERCONTROLDETAILS pmxcd, MIXER_OBJECTF flags)
        {
            if (hMixer == null)
            {
                throw new ArgumentNullException("hMixer");
            }

            MixerGetControlDetails(hMixer.DangerousGetHandle(), ref pmxcd, flags);
        }

        internal static MIXERCAPS MixerGetDevCaps(IntPtr hMixer)
        {
            MIXERCAPS mixerCaps;
            // Mixer errors are reported through the wave-in error text lookup, so their messages
            // come from that table.
            HandleWaveInResult(mixerGetDevCaps(new UIntPtr((uint)hMixer.ToInt32()), out mixerCaps, Marshal.SizeOf(typeof(MIXERCAPS))));
            return mixerCaps;
        }

        internal static MIXERCAPS MixerGetDevCaps(int deviceId)
        {
            MIXERCAPS mixerCaps;
            HandleWaveInResult(mixerGetDevCaps(new UIntPtr((uint)deviceId), out mixerCaps, Marshal.SizeOf(typeof(MIXERCAPS))));
            return mixerCaps;
        }

        internal static int MixerGetID(IntPtr hDevice, MIXER_OBJECTF flags)
        {
            uint mixerId;
            MustEqual(mixerGetID(hDevice, out mixerId, flags), MMSYSERR.NOERROR);
            return (int)mixerId;
        }

        internal static int MixerGetID(SafeHandle hDevice, MIXER_OBJECTF flags)
        {
            if (hDevice == null)
            {
                throw new ArgumentNullException("hDevice");
            }

            return MixerGetID(hDevice.DangerousGetHandle(), flags);
        }

        internal static void MixerGetLineControls(IntPtr hMixer, ref MIXERLINECONTROLS mixerLineControls, MIXER_OBJECTF flags)
        {
            MustEqual(mixerGetLineControls(hMixer, ref mixerLineControls, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetLineControls(int mixerId, ref MIXERLINECONTROLS mixerLineControls, MIXER_OBJECTF flags)
        {
            MustEqual(mixerGetLineControls((IntPtr)mixerId, ref mixerLineControls, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetLineControls(SafeHandle hMixer, ref MIXERLINECONTROLS mixerLineControls, MIXER_OBJECTF flags)
        {
            if (hMixer == null)
            {
                throw new ArgumentNullException("hMixer");
            }

            MixerGetLineControls(hMixer.DangerousGetHandle(), ref mixerLineControls, flags);
        }

        internal static void MixerGetLineControls(IntPtr hMixer, ref MIXERLINECONTROLS mixerLineControls, MIXER_GETLINECONTROLSF flags)
        {
            MustEqual(mixerGetLineControls(hMixer, ref mixerLineControls, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetLineControls(int mixerId, ref MIXERLINECONTROLS mixerLineControls, MIXER_GETLINECONTROLSF flags)
        {
            MustEqual(mixerGetLineControls((IntPtr)mixerId, ref mixerLineControls, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetLineControls(SafeHandle hMixer, ref MIXERLINECONTROLS mixerLineControls, MIXER_GETLINECONTROLSF flags)
        {
            if (hMixer == null)
            {
                throw new ArgumentNullException("hMixer");
            }

            MixerGetLineControls(hMixer.DangerousGetHandle(), ref mixerLineControls, flags);
        }

        internal static void MixerGetLineInfo(IntPtr hMixer, ref MIXERLINE pmxl, MIXER_GETLINEINFOF flags)
        {
            MustEqual(mixerGetLineInfo(hMixer, ref pmxl, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetLineInfo(SafeHandle hMixer, ref MIXERLINE pmxl, MIXER_GETLINEINFOF flags)
        {
            if (hMixer == null)
            {
                throw new ArgumentNullException("hMixer");
            }

            MixerGetLineInfo(hMixer.DangerousGetHandle(), ref pmxl, flags);
        }

        internal static void MixerGetLineInfo(IntPtr hMixer, ref MIXERLINE pmxl, MIXER_OBJECTF flags)
        {
            MustEqual(mixerGetLineInfo(hMixer, ref pmxl, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetLineInfo(int mixerId, ref MIXERLINE pmxl, MIXER_OBJECTF flags)
        {
            MustEqual(mixerGetLineInfo((IntPtr)mixerId, ref pmxl, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerGetLineInfo(SafeHandle hMixer, ref MIXERLINE pmxl, MIXER_OBJECTF flags)
        {
            if (hMixer == null)
            {
                throw new ArgumentNullException("hMixer");
            }

            MixerGetLineInfo(hMixer.DangerousGetHandle(), ref pmxl, flags);
        }

        internal static int MixerGetNumDevs()
        {
            return (int)mixerGetNumDevs();
        }

        internal static uint MixerMessage(int mixerIndex, uint msg, IntPtr param1, IntPtr param2)
        {
            return mixerMessage(new IntPtr(mixerIndex), msg, param1, param2);
        }

        internal static uint MixerMessage(IntPtr hMixer, uint msg, IntPtr param1, IntPtr param2)
        {
            return mixerMessage(hMixer, msg, param1, param2);
        }

        internal static SafeHandle MixerOpen(uint mixerId, uint callback, uint instance, uint open)
        {
            var mixerHandle = IntPtr.Zero;
            // The native call writes the opened handle into the unmanaged slot passed to it, and
            // the handle is read back from there.
            var phmx = Marshal.AllocHGlobal(IntPtr.Size);
            try
            {
                Marshal.WriteIntPtr(phmx, IntPtr.Zero);
                MustEqual(mixerOpen(phmx, mixerId, callback, instance, open), MMSYSERR.NOERROR);
                mixerHandle = Marshal.ReadIntPtr(phmx);
            }
            finally
            {
                Marshal.FreeHGlobal(phmx);
            }
            return new SafeMixerHandle(mixerHandle, true);
        }

        internal static void MixerSetControlDetails(IntPtr hMixer, ref MIXERCONTROLDETAILS pmxcd, MIXER_OBJECTF flags)
        {
            MustEqual(mixerSetControlDetails(hMixer, ref pmxcd, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerSetControlDetails(int mixerId, ref MIXERCONTROLDETAILS pmxcd, MIXER_OBJECTF flags)
        {
            MustEqual(mixerSetControlDetails((IntPtr)mixerId, ref pmxcd, flags), MMSYSERR.NOERROR);
        }

        internal static void MixerSetControlDetails(SafeHandle hMixer, ref MIXERCONTROLDETAILS pmxcd, MIXER_OBJECTF flags)
        {
            if (hMixer == null)
            {
                throw new ArgumentNullException("hMixer");
            }

            MixerSetControlDetails(hMixer.DangerousGetHandle(), ref pmxcd, flags);
        }

        private static readonly object soundDataLock = new object();
        private static GCHandle soundDataHandle;

        public static void PlaySound(byte[] soundData)
        {
            if (soundData == null)
            {
                throw new ArgumentNullException("soundData");
            }
            // ASYNC returns before playback ends; the byte array must stay unchanged while it
            // plays because MEMORY plays from the caller's buffer. The array stays pinned until
            // the next call replaces the playing sound.
            lock (soundDataLock)
            {
                var previous = soundDataHandle;
                soundDataHandle = GCHandle.Alloc(soundData, GCHandleType.Pinned);
                PlaySound(soundData, IntPtr.Zero, SND.ASYNC | SND.MEMORY);
                if (previous.IsAllocated)
                {
                    previous.Free();
                }
            }
        }

        internal static void WaveInAddBuffer(IntPtr hWaveIn, ref WAVEHDR waveHeader)
        {
            HandleWaveInResult(waveInAddBuffer(hWaveIn, ref waveHeader, Marshal.SizeOf(waveHeader)));
        }

        internal static void WaveInAddBuffer(IntPtr hWaveIn, IntPtr waveHeader, int size)
        {
            HandleWaveInResult(waveInAddBuffer(hWaveIn, waveHeader, size));
        }

        internal static void WaveInAddBuffer(SafeHandle hWaveIn, SafeHandle waveHeader, int size)
        {
            if (hWaveIn == null)
            {
                throw new ArgumentNullException("hWaveIn");
            }
            if (waveHeader == null)
            {
                throw new ArgumentNullException("waveHeader");
            }

            HandleWaveInResult(waveInAddBuffer(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle(), size));
        }

        internal static void WaveInAddBuffer(IntPtr hWaveIn, IntPtr waveHeader)
        {
            WaveInAddBuffer(hWaveIn, waveHeader, Marshal.SizeOf(typeof(WAVEHDR)));
        }

        internal static void WaveInAddBuffer(SafeHandle hWaveIn, SafeHandle waveHeader)
        {
            if (hWaveIn == null)
            {
                throw new ArgumentNullException("hWaveIn");
            }
            if (waveHeader == null)
            {
                throw new ArgumentNullException("waveHeader");
            }

            WaveInAddBuffer(hWaveIn.DangerousGetHandle(), waveHeader.DangerousGetHandle());
        }

        internal static bool WaveInClose(IntPtr hDevice)
        {
            return waveInClose(hDevice) == MMSYSERR.NOERROR;
        }

        internal static WAVEINCAPS WaveInGetDevCaps(PRODUCT_ID deviceId)
        {
            WAVEINCAPS waveInCaps;
            HandleWaveInResult(waveInGetDevCaps(new UIntPtr((uint)deviceId), out waveInCaps, Marshal.SizeOf(typeof(WAVEINCAPS))));
            return waveInCaps;
        }

        internal static WAVEINCAPS WaveInGetDevCaps(IntPtr hWaveIn)
        {
            WAVEINCAPS waveInCaps;
            HandleWaveInResult(waveInGetDevCaps(new UIntPtr((uint)hWaveIn.ToInt32()), out waveInCaps, Marshal.SizeOf(typeof(WAVEINCAPS))));
            return waveInCaps;
        }

        internal static WAVEINCAPS WaveInGetDevCaps(SafeHandle hWaveIn)
        {
            // A null handle throws NullReferenceException here instead of ArgumentNullException.
            return WaveInGetDevCaps(hWaveIn.DangerousGetHandle());
        }

        private static string WaveInGetErrorText(MMSYSERR error)
        {
            var buf = new StringBuilder(256);
            // 256 characters is the buffer handed to the native call; a longer message text would
            // be cut to that size.
            MustEqual(waveInGetErrorText(error, buf, buf.Capacity), MMSYSERR.NOERROR);
            return buf.ToString();
        }

    }
}
