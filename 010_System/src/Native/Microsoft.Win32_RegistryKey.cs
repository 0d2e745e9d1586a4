using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using annotation = System.Diagnostics.CodeAnalysis;
using compiler = System.Runtime.CompilerServices;
namespace System.Native {
    public static partial class Win32 {
        /// <summary>Determines whether the specified value exists and holds non-Unicode string data.</summary>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="valueName" /> is empty.</exception>
        /// <exception cref="T:System.InvalidOperationException">The value is not a string.</exception>
        private static bool RegIsExistingValueAscii(SafeHandle hKey, string valueName) {
            // Throws on null or empty names so that a missing value is never confused with the
            // unnamed default value of the key.
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            Boolean retVal;
            RegistryValueKind type;
            Byte[] buffer;

            // A value that does not exist reports false instead of throwing; only a present value
            // of a non-string kind throws.
            if(RegTryQueryValueExImpl(hKey, valueName, out type, out buffer)) {
                switch(type) {
                    case RegistryValueKind.Unknown:
                    case RegistryValueKind.Binary:
                    case RegistryValueKind.DWord:
                    case RegistryValueKind.QWord:
                        // Numeric and binary kinds are rejected rather than answered with false,
                        // so callers learn the value exists but cannot be tested for encoding.
                        throw new InvalidOperationException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "Value '{0}' is not a string", valueName));
                    case RegistryValueKind.String:
                    case RegistryValueKind.ExpandString:
                    case RegistryValueKind.MultiString:
                        // All three string kinds are judged by the raw bytes, so a multi-string is
                        // tested as one buffer including its separators and terminators.
                        retVal = !IsUnicode(buffer);
                        break;
                    default:
                        // Any kind not listed, such as a resource list or a link, also throws, but
                        // without a message naming the value.
                        throw new InvalidOperationException();
                }
            }else {
                retVal = false;
            }
            return retVal;
        }

        /// <summary>Opens the specified registry key relative to a base key, using the specified access.</summary>
        /// <returns>The requested key.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="subkeyName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="subkeyName" /> is empty.</exception>
        public static SafeHandle RegOpenKeyEx(SafeHandle hKey, string subkeyName, REG_OPTION options, REGSAM desired) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == subkeyName) {
                throw new ArgumentNullException("subkeyName");
            }
            if(subkeyName == String.Empty) {
                throw new ArgumentException("Value is empty", "subkeyName");
            }
            IntPtr newKey;
            MustEqual(
                RegOpenKeyEx(
                    GetHandleOrZero(hKey),
                    subkeyName,
                    options,
                    desired,
                    out newKey),
                ERROR.SUCCESS);
            return new SafeRegistryHandle(newKey, true);
        }
        /// <summary>Opens the specified registry key relative to a base key, using the specified access.</summary>
        /// <returns>The requested key.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="subkeyName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="subkeyName" /> is empty.</exception>
        public static SafeHandle RegOpenKeyEx(SafeHandle hKey, string subkeyName, REGSAM desired) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == subkeyName) {
                throw new ArgumentNullException("subkeyName");
            }
            if(subkeyName == String.Empty) {
                throw new ArgumentException("Value is empty", "subkeyName");
            }
            return RegOpenKeyEx(hKey, subkeyName, REG_OPTION.NON_VOLATILE, desired);
        }
        /// <summary>Opens the specified registry key, using the specified access.</summary>
        /// <returns>The requested key.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="keyPath" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="keyPath" /> is empty.</exception>
        public static SafeHandle RegOpenKeyEx(string keyPath, REGSAM desired) {
            if(null == keyPath) {
                throw new ArgumentNullException("keyPath");
            }
            if(keyPath == String.Empty) {
                throw new ArgumentException("Value is empty", "keyPath");
            }
            // take first entry as "HKEY_..." and the rest, if any, as "subkeyName" parameters to OpenSubKey.
            String[] path = keyPath.Split('\\');
            // The first segment must name a predefined root; the rest are opened one level at a
            // time, each relative to the handle from the step before.
            SafeHandle retVal = RegGetSystemKey(path[0]);
            try {
                for(Int32 i = 1; i < path.Length; i++) {
                    // The child is opened before the parent is disposed, because the parent handle
                    // is needed for the open; the parent is released at once so that only one
                    // handle is held at the end.
                    SafeHandle temp = RegOpenKeyEx(retVal, path[i], desired);
                    // Disposing the root handle on the first pass relies on the predefined-key
                    // handle tolerating disposal, since it is the one returned by RegGetSystemKey.
                    retVal.Dispose();
                    retVal = temp;
                }
            }catch {
                if(null != retVal) {
                    retVal.Dispose();
                }
                throw;
            }
            return retVal;
        }

        /// <summary>Retrieves the value associated with the specified name.</summary>
        /// <returns>The value, converted according to its registry type.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="valueName" /> is empty.</exception>
        public static object RegQueryValueEx(SafeHandle hKey, string valueName, out RegistryValueKind type) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            // The first call passes no buffer and a size of 0, so the system writes back only the
            // byte count the data needs.
            UInt32 valueSize = default(UInt32);
            // using 0 as the size to get the number of bytes required in valueType.
            MustEqual(
                RegQueryValueEx(
                    GetHandleOrZero(hKey),
                    valueName,
                    IntPtr.Zero,
                    out type,
                    null,
                    ref valueSize),
                ERROR.SUCCESS);
            // The buffer is sized from the first call; if the value grows between the two calls,
            // the second call fails and MustEqual throws.
            Byte[] buffer = new Byte[valueSize];
            MustEqual(
                RegQueryValueEx(
                    GetHandleOrZero(hKey),
                    valueName,
                    IntPtr.Zero,
                    out type,
                    buffer,
                    ref valueSize),
                ERROR.SUCCESS);
            // The bytes are converted according to the kind returned by the second call, which is
            // the kind of the data actually read.
            return RegConvertValue(type, buffer, true);
        }

        /// <summary>Retrieves the value with the specified name from the key at the specified path.</summary>
        /// <returns>The value, converted according to its registry type.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="keyPath" /> or <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="keyPath" /> or <paramref name="valueName" /> is empty.</exception>
        public static object RegQueryValueEx(string keyPath, string valueName, out RegistryValueKind type) {
            if(null == keyPath) {
                throw new ArgumentNullException("keyPath");
            }
            if(keyPath == String.Empty) {
                throw new ArgumentException("Value is empty.", "keyPath");
            }
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            // The key is opened read-only and disposed when the query returns or throws.
            using(SafeHandle key = RegOpenKeyEx(keyPath, REGSAM.READ)) {
                return RegQueryValueEx(key, valueName, out type);
            }
        }

        /// <summary>Retrieves the value associated with a registry path.</summary>
        /// <returns>The value stored in the specified path, boxed as object.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="valuePath" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="valuePath" /> is empty or does not specify a value.</exception>
        public static object RegQueryValueEx(string valuePath, out RegistryValueKind type) {
            if(null == valuePath) {
                throw new ArgumentNullException("valuePath");
            }
            if(valuePath == String.Empty) {
                throw new ArgumentException("Value is empty.", "valuePath");
            }
            // Splits on the last backslash: "HKEY_CURRENT_USER\Software\x" gives key
            // "HKEY_CURRENT_USER\Software" and value "x".
            var slash = valuePath.LastIndexOf('\\');
            // A slash at index 0 or no slash at all leaves no key path, so both cases are rejected
            // here.
            if(slash < 1) {
                throw new ArgumentException("Value path does not specify a value.", "valuePath");
            }
            String keyPathName = valuePath.Substring(0, slash);
            // A trailing backslash leaves an empty value name, which the inner overload rejects as
            // empty.
            String valueName = valuePath.Substring(slash + 1);
            return RegQueryValueEx(keyPathName, valueName, out type);
        }

        /// <summary>Retrieves the value associated with the specified name.</summary>
        /// <returns>The value associated with <paramref name="valueName" />.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="valueName" /> is empty.</exception>
        public static object RegQueryValueEx(SafeHandle hKey, string valueName) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            RegistryValueKind type;
            return RegQueryValueEx(hKey, valueName, out type);
        }

        /// <summary>Retrieves the value with the specified name from the key at the specified path.</summary>
        /// <returns>The value associated with <paramref name="valueName" />.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="keyPath" /> or <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="keyPath" /> or <paramref name="valueName" /> is empty.</exception>
        public static object RegQueryValueEx(string keyPath, string valueName) {
            if(null == keyPath) {
                throw new ArgumentNullException("keyPath");
            }
            if(keyPath == String.Empty) {
                throw new ArgumentException("Value is empty.", "keyPath");
            }
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            RegistryValueKind type;
            return RegQueryValueEx(keyPath, valueName, out type);
        }
        /// <summary>Retrieves the value associated with a registry path.</summary>
        /// <returns>The value stored in the specified path.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="valuePath" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="valuePath" /> is empty or does not specify a value.</exception>
        public static object RegQueryValueEx(string valuePath) {
            if(null == valuePath) {
                throw new ArgumentNullException("valuePath");
            }
            if(valuePath == String.Empty) {
                throw new ArgumentException("Value is empty.", "valuePath");
            }
            RegistryValueKind type;
            return RegQueryValueEx(valuePath, out type);
        }
        /// <summary>Retrieves the value associated with the specified name.</summary>
        /// <returns>The value associated with <paramref name="valueName" />, cast to <typeparamref name="T" />.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="valueName" /> is empty.</exception>
        /// <exception cref="T:System.InvalidCastException">
        /// <typeparamref name="T" /> does not match the type of the stored value.</exception>
        public static T RegQueryValueEx<T>(SafeHandle hKey, string valueName, out RegistryValueKind type) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            // The cast unboxes exactly, so asking for Int64 when the stored value is a DWord boxed
            // as Int32 throws InvalidCastException.
            return (T)RegQueryValueEx(hKey, valueName, out type);
        }
        /// <summary>Retrieves the value associated with the specified name.</summary>
        /// <returns>The value associated with <paramref name="valueName" />, cast to <typeparamref name="T" />.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="valueName" /> is empty.</exception>
        /// <exception cref="T:System.InvalidCastException">
        /// <typeparamref name="T" /> does not match the type of the stored value.</exception>
        public static T RegQueryValueEx<T>(SafeHandle hKey, string valueName) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            return (T)RegQueryValueEx(hKey, valueName);
        }
        /// <summary>Removes the specified value from this key.</summary>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="valueName" /> is empty.</exception>
        public static void RegRegDeleteValue(SafeHandle hKey, string valueName) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            MustEqual(
                RegDeleteValue(
                    GetHandleOrZero(hKey),
                    valueName),
                ERROR.SUCCESS);
        }
        /// <summary>Sets the specified name/value pair.</summary>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="valueName" /> is empty.</exception>
        public static void RegSetValueEx(
            SafeHandle hKey,
            string valueName,
            RegistryValueKind type,
            object value) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            // The raw bytes are produced before the call so that the length passed to the system
            // always matches the buffer.
            Byte[] buffer = RegConvertToRawValue(hKey, valueName, type, value);
            MustEqual(
                RegSetValueEx(
                    GetHandleOrZero(hKey),
                    valueName,
                    0,
                    type,
                    buffer,
                    buffer.Length),
                ERROR.SUCCESS);
        }
        /// <summary>Sets the specified name/value pair in the key at the specified path.</summary>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="keyPath" /> or <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="keyPath" /> or <paramref name="valueName" /> is empty.</exception>
        public static void RegSetValueEx(
            string keyPath,
            string valueName,
            RegistryValueKind type,
            object value) {
            if(null == keyPath) {
                throw new ArgumentNullException("keyPath");
            }
            if(keyPath == String.Empty) {
                throw new ArgumentException("Value is empty.", "keyPath");
            }
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            // Write access only is requested, which is enough for setting a value but not for
            // reading the key.
            using(SafeHandle key = RegOpenKeyEx(keyPath, REGSAM.WRITE)) {
                RegSetValueEx(key, valueName, type, value);
            }
        }

        /// <summary>Opens the specified registry key relative to a base key, using the specified access.</summary>
        /// <returns>
        /// <see langword="true"/> if the key was opened; otherwise, false.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="subkeyName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="subkeyName" /> is empty.</exception>
        public static Boolean RegTryOpenKeyEx(SafeHandle hKey, string subkeyName, REG_OPTION options, REGSAM desired, out SafeHandle result) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == subkeyName) {
                throw new ArgumentNullException("subkeyName");
            }
            if(subkeyName == String.Empty) {
                throw new ArgumentException("Value is empty", "subkeyName");
            }
            IntPtr newKey;
            // Any error code, not only file-not-found, gives false with a null result; nothing is
            // thrown for the open itself.
            result =
                ERROR.SUCCESS ==
                RegOpenKeyEx(GetHandleOrZero(hKey), subkeyName, options, desired, out newKey) ?
                (SafeHandle)new SafeRegistryHandle(newKey, true) :
                null;
            return null != result;
        }
        /// <summary>Opens the specified registry key relative to a base key, using the specified access.</summary>
        /// <returns>
        /// <see langword="true"/> if the key was opened; otherwise, false.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="subkeyName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="subkeyName" /> is empty.</exception>
        public static Boolean RegTryOpenKeyEx(SafeHandle hKey, string subkeyName, REGSAM desired, out SafeHandle result) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == subkeyName) {
                throw new ArgumentNullException("subkeyName");
            }
            if(subkeyName == String.Empty) {
                throw new ArgumentException("Value is empty", "subkeyName");
            }
            return RegTryOpenKeyEx(hKey, subkeyName, REG_OPTION.NON_VOLATILE, desired, out result);
        }
        /// <summary>Opens the specified registry key, using the specified access.</summary>
        /// <returns>
        /// <see langword="true"/> if the key was opened; otherwise, false.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="keyPath" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="keyPath" /> is empty.</exception>
        public static Boolean RegTryOpenKeyEx(String keyPath, REGSAM desired, out SafeHandle result) {
            if(null == keyPath) {
                throw new ArgumentNullException("keyPath");
            }
            if(keyPath == String.Empty) {
                throw new ArgumentException("Value is empty", "keyPath");
            }
            // take first entry as "HKEY_..." and the rest, if any, as "subkeyName" parameters to OpenSubKey.
            String[] path = keyPath.Split('\\');
            // Unlike RegOpenKeyEx, an unknown root is not checked here, so whatever
            // RegGetSystemKey does with it decides the outcome.
            result = RegGetSystemKey(path[0]);
            try {
                for(Int32 i = 1; i < path.Length; i++) {
                    SafeHandle temp;
                    // On the first segment that fails, the walk stops and the parent is released,
                    // so false always comes with a null result.
                    if(!RegTryOpenKeyEx(result, path[i], desired, out temp)) {
                        // failure
                        result.Dispose();
                        result = null;
                        break;
                    }else { // success.
                        result.Dispose();
                        result = temp;
                    }
                }
            } catch {
                if(null != result) {
                    result.Dispose();
                    result = null;
                }
                throw;
            }
            return null != result;
        }

        /// <summary>Retrieves the value associated with the specified name.</summary>
        /// <returns>
        /// <see langword="true"/> if the value was retrieved successfully; otherwise, false.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="valueName" /> is empty.</exception>
        public static Boolean RegTryQueryValueEx(
            SafeHandle hKey,
            String valueName,
            out RegistryValueKind type,
            out Object result) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            Boolean retVal;
            Byte[] buffer;

            // Only a missing value gives false; other errors from the size query still throw,
            // through MustEqual.
            if(RegTryQueryValueExImpl(hKey, valueName, out type, out buffer)) {
                result = RegConvertValue(type, buffer, true);
                retVal = true;
            } else {
                result = null;
                retVal = false;
            }
            return retVal;
        }
        /// <summary>Retrieves the value associated with the specified name.</summary>
        /// <returns>
        /// <see langword="true"/> if the value was retrieved successfully; otherwise, false.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="valueName" /> is empty.</exception>
        public static Boolean RegTryQueryValueEx(SafeHandle hKey, string valueName, out Object result) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            RegistryValueKind type;
            return RegTryQueryValueEx(hKey, valueName, out type, out result);
        }
        /// <summary>Retrieves the value associated with the specified name.</summary>
        /// <returns>
        /// <see langword="true"/> if the value was retrieved successfully; otherwise, false.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="valueName" /> is empty.</exception>
        /// <exception cref="T:System.InvalidCastException">
        /// <typeparamref name="T" /> does not match the type of the stored value.</exception>
        public static Boolean RegTryQueryValueEx<T>(
            SafeHandle hKey,
            String valueName,
            out RegistryValueKind type,
            out T result) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            Boolean retVal;
            Object tempResult;
            if((retVal = RegTryQueryValueEx(hKey, valueName, out type, out tempResult))) {
                result = (T)tempResult;
            } else {
                result = default(T);
            }
            return retVal;
        }
        /// <summary>Retrieves the value associated with the specified name.</summary>
        /// <returns>
        /// <see langword="true"/> if the value was retrieved successfully; otherwise, false.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="valueName" /> is empty.</exception>
        /// <exception cref="T:System.InvalidCastException">
        /// <typeparamref name="T" /> does not match the type of the stored value.</exception>
        public static Boolean RegTryQueryValueEx<T>(SafeHandle hKey, string valueName, out T result) {
            // hKey is not checked here; the overload it calls validates it.
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            RegistryValueKind type;
            return RegTryQueryValueEx(hKey, valueName, out type, out result);
        }

        /// <summary>Retrieves the raw data of the value associated with the specified name.</summary>
        /// <returns>
        /// <see langword="true"/> if the value was retrieved successfully; otherwise, false.</returns>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="hKey" /> or <paramref name="valueName" /> is null.</exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="hKey" /> is invalid, or <paramref name="valueName" /> is empty.</exception>
        private static Boolean RegTryQueryValueExImpl(
            SafeHandle hKey, 
            string valueName,
            out RegistryValueKind type,
            out Byte[] result) {
            if(null == hKey) {
                throw new ArgumentNullException("hKey");
            }
            if(hKey.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hKey");
            }
            if(null == valueName) {
                throw new ArgumentNullException("valueName");
            }
            if(valueName == String.Empty) {
                throw new ArgumentException("Value is empty", "valueName");
            }
            UInt32 valueSize = default(UInt32);
            // using 0 as the size to get the number of bytes required in valueType.
            var ev = MustEqual(
                RegQueryValueEx(
                    GetHandleOrZero(hKey),
                    valueName,
                    IntPtr.Zero,
                    out type,
                    null,
                    ref valueSize),
                ERROR.SUCCESS,
                ERROR.FILE_NOT_FOUND);
            if(ev == ERROR.SUCCESS) {
                result = new Byte[valueSize];
                // The result of the second read is not checked, so on a failure here the buffer
                // stays zero-filled at its first size.
                RegQueryValueEx(
                    GetHandleOrZero(hKey),
                    valueName,
                    IntPtr.Zero,
                    out type,
                    result,
                    ref valueSize);
            } else {
                result = null;
            }
            return ev == ERROR.SUCCESS;
        }

        /// <summary>Retrieves the handle of the predefined registry key with the specified name.</summary>
        /// <returns>
        /// <see langword="true"/> if the name identifies a predefined key; otherwise, false.</returns>
        public static Boolean TryRegGetSystemKey(string keyName, out SafeHandle retVal) {
            retVal = null;
            if(!String.IsNullOrEmpty(keyName)) {
                // Root names match without regard to case, so "hkey_local_machine" is found;
                // ToUpper follows the current culture.
                switch(keyName.ToUpper(System.Globalization.CultureInfo.CurrentCulture)) {
                    case "HKEY_CLASSES_ROOT": retVal = HKEY_CLASSES_ROOT; break;
                    case "HKEY_CURRENT_USER": retVal = HKEY_CURRENT_USER; break;
                    case "HKEY_LOCAL_MACHINE": retVal = HKEY_LOCAL_MACHINE; break;
                    case "HKEY_USERS": retVal = HKEY_USERS; break;
                    case "HKEY_PERFORMANCE_DATA": retVal = HKEY_PERFORMANCE_DATA; break;
                    case "HKEY_CURRENT_CONFIG": retVal = HKEY_CURRENT_CONFIG; break;
                    // An unmatched name leaves retVal null, which makes the method return false.
                    case "HKEY_DYN_DATA": retVal = HKEY_DYN_DATA; break;
                }
            }
            return null != retVal;
        }

        /// <summary>Opens the specified registry key relative to a base key, using the specified access.</summary>
        /// <returns>
        /// <see langword="true"/> if successful; otherwise, false.</returns>
        public static Boolean TryRegOpenKeyEx(SafeHandle hKey, string subkeyName, REG_OPTION options, REGSAM desired, out SafeHandle result) {
            result = null;
            // Null or invalid handles and null or empty names give false without calling the
            // system.
            if(null != hKey && !hKey.IsInvalid && !String.IsNullOrEmpty(subkeyName)) {
                IntPtr newKey;
                result =
                    RegOpenKeyEx(
                        GetHandleOrZero(hKey),
                        subkeyName,
                        options,
                        desired,
                        out newKey) == ERROR.SUCCESS ?
                        (SafeHandle)new SafeRegistryHandle(newKey, true) :
                        null;
            }
            return null != result;
        }

        /// <summary>Opens the specified registry key relative to a base key, using the specified access.</summary>
        /// <returns>
        /// <see langword="true"/> if successful; otherwise, false.</returns>
        public static Boolean TryRegOpenKeyEx(SafeHandle hKey, String subkeyName, REGSAM desired, out SafeHandle result) {
            return TryRegOpenKeyEx(hKey, subkeyName, REG_OPTION.NON_VOLATILE, desired, out result);
        }

        /// <summary>Opens the specified registry key, using the specified access.</summary>
        /// <returns>
        /// <see langword="true"/> if successful; otherwise, false.</returns>
        public static Boolean TryRegOpenKeyEx(String keyPath, REGSAM desired, out SafeHandle result) {
            // HKEY_CLASSES_ROOT => PROVIDER_HANDLES.HKEY_CLASSES_ROOT
            // HKEY_CLASSES_ROOT\ => PROVIDER_HANDLES.HKEY_CLASSES_ROOT
            // HKEY_CLASSES_ROOT\foo[\bar] => PROVIDER_HANDLES.HKEY_CLASSES_ROOT\foo\bar
            result = null;
            // Examples above: a trailing backslash yields an empty last segment, which fails
            // TryRegOpenKeyEx and gives false, not the root.
            if(!String.IsNullOrEmpty(keyPath)) {
                // take first entry as "HKEY_..." and the rest, if any, as "subkeyName" parameters to OpenSubKey.
                String[] path = keyPath.Split('\\');
                SafeHandle tempSysKey;
                if(TryRegGetSystemKey(path[0], out tempSysKey)) {
                    Int32 i = 1;
                    SafeHandle tempSubKey;
                    // Stops as soon as one level fails, because the failed step sets the handle to
                    // null.
                    while(null != tempSysKey && i < path.Length) {
                        tempSubKey = TryRegOpenKeyEx(tempSysKey, path[i++], desired, out tempSubKey) ?
                            tempSubKey :
                            null;
                        // Each parent handle is released once its child is opened or fails, so at
                        // most one key stays open.
                        tempSysKey.Dispose();
                        tempSysKey = tempSubKey;
                    }
                    result = tempSysKey;
                }
            }
            return null != result;
        }

        /// <summary>Parses a registry key path into a predefined key and a set of subkeys.</summary>
        /// <returns>
        /// <see langword="true"/> if successful; otherwise, false.</returns>
        private static Boolean TryRegParseKeyPath(string keyPath, out SafeHandle systemKey, out string[] subkeys) {
            systemKey = null;
            subkeys = null;
            if(!String.IsNullOrEmpty(keyPath)) {
                String[] path = keyPath.Split('\\');
                if(TryRegGetSystemKey(path[0], out systemKey)) {
                    // parse all subkeys
                    subkeys = new string[path.Length - 1];
                    Array.Copy(path, 1, subkeys, 0, subkeys.Length);
                }
            }
            return null != subkeys;
        }
        /// <summary>Parses registry value path as a predefined key, a set of subkeys and a value name.</summary>
        /// <returns>
        /// <see langword="true"/> if successful; otherwise, false.</returns>
        private static Boolean TryRegParseValuePath(string valuePath, out SafeHandle systemKey, out string[] subkeys, out string valueName) {
            systemKey = null;
            subkeys = null;
            valueName = null;
            if(!String.IsNullOrEmpty(valuePath)) {
                string[] path = valuePath.Split('\\');
                // At least two segments are needed so that one root and one value name exist;
                // "HKEY_USERS\v" gives no subkeys and value "v".
                if(path.Length > 1 && TryRegGetSystemKey(path[0], out systemKey)) {
                    // parse all subkeys
                    subkeys = new string[path.Length - 2];
                    Array.Copy(path, 1, subkeys, 0, subkeys.Length);
                    valueName = path[path.Length - 1];
                }
            }
            return null != subkeys;
        }
    }
}
