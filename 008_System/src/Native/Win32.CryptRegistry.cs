using System.Runtime.InteropServices;

using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Text;

namespace System.Native {
	public static partial class Win32 {
		/// <summary>
		/// Create a cryptographic hash object.
		/// </summary>
		/// <param name="hProvider">Handle to a cryptographic service provider (CSP) created by CryptAcquireContext.</param>
		/// <param name="algorithm">Algorithm identifier (ALG_ID)</param>
		/// <param name="hKey">Handle to a cryptographic key that needs to be hashed.  This parameter is used for hash algorithms that require a key in the process, such as the message authentication code (MAC) algorithms.  This parameter can be set to 0 for other hash algorithms.</param>
		/// <returns>Returns a SafeHandle for a newly created hash object.</returns>
		internal static SafeHandle CryptCreateHash(SafeHandle hProvider, CALG algorithm, SafeHandle hKey) {
			IntPtr hHash;
			// MustEqual requires the call to return true. The returned wrapper owns the new hash
			// handle.
			MustEqual(CryptCreateHash(hProvider.DangerousGetHandle(), algorithm, hKey.DangerousGetHandle(), 0, out hHash), true);
			return new SafeHashHandle(hHash, true);
		}
		/// <summary>
		/// Create a cryptographic hash object.
		/// </summary>
		/// <param name="hProvider">Handle to a cryptographic service provider (CSP) created by CryptAcquireContext.</param>
		/// <param name="algorithm">Algorithm identifier (ALG_ID)</param>
		/// <returns>Returns a SafeHandle for a newly created hash object.</returns>
		internal static SafeHandle CryptCreateHash(SafeHandle hProvider, CALG algorithm) {
			IntPtr hHash;
			MustEqual(CryptCreateHash(hProvider.DangerousGetHandle(), algorithm, IntPtr.Zero, 0, out hHash), true);
			return new SafeHashHandle(hHash, true);
		}
		/// <summary>
		/// The CryptDecrypt function decrypts data previously encrypted by using the CryptEncrypt function.
		/// </summary>
		/// <param name="hKey">Handle to the decryption key.</param>
		/// <param name="hHash">Handle to a hash object.</param>
		/// <param name="final">Boolean indicating whether this is the final block.</param>
		/// <param name="flags">Bitwise flags. This parameter is reserved for future use and all uses of this function should specify 0 for its value.</param>
		/// <param name="data">The encrypted data.  On exit, the decrypted data.</param>
		/// <param name="dataLength">The length of data.</param>
		/// <returns>Length of the decrypted data.</returns>
		internal static int CryptDecrypt(SafeHandle hKey, SafeHandle hHash, bool final, CRYPT_DECRYPT flags, byte[] data, int dataLength) {
			// length goes in as the number of ciphertext bytes and comes back as the plaintext
			// length, which can be shorter after padding is removed.
			var length = dataLength;
			MustEqual(CryptDecrypt(hKey.DangerousGetHandle(), hHash.DangerousGetHandle(), final, flags, data, ref length), true);
			return length;
		}
		/// <summary>
		/// The CryptDeriveKey function generates a cryptographic session key derived from a base data value.
		/// </summary>
		/// <param name="hProv">Cryptographic service provider</param>
		/// <param name="hBaseData">Hash Object from which to drive the key.</param>
		/// <param name="flags">Flags options.</param>
		/// <returns>Handle to a key object.</returns>
		internal static SafeHandle CryptDeriveKey(SafeHandle hProv, CALG algorithm, IntPtr hBaseData, CRYPT_DERIVE_KEY flags) {
			var hKey = IntPtr.Zero;
			// The derived key handle is owned by the returned wrapper.
			MustEqual(CryptDeriveKey(hProv.DangerousGetHandle(), algorithm, hBaseData, flags, out hKey), true);
			return new SafeKeyHandle(hKey, true);
		}
		/// <summary>
		/// The CryptEncrypt function encrypts data.
		/// </summary>
		/// <param name="hKey">Handle to the encryption key.</param>
		/// <param name="hHash">Handle to a hash object.</param>
		/// <param name="final">Boolean indicating whether this is the final block.</param>
		/// <param name="data">The data to encrypt.  On exit, the encrypted data.</param>
		/// <param name="dataLength">The length of data.</param>
		/// <returns>Length of the final encrypted payload.</returns>
		internal static int CryptEncrypt(SafeHandle hKey, SafeHandle hHash, bool final, byte[] data, int dataLength) {
			var length = dataLength;
			// length goes in as the number of plaintext bytes and comes back as the ciphertext
			// length. data.Length is passed as the buffer capacity, so the array must have room
			// for any padding.
			MustEqual(CryptEncrypt(hKey.DangerousGetHandle(), hHash.DangerousGetHandle(), final, 0, data, ref length, data.Length), true);
			return length;
		}
		/// <summary>
		/// The CryptGenKey function generates a random cryptographic session key or a public/private key pair.
		/// </summary>
		/// <param name="hProv">Cryptographic service provider</param>
		/// <param name="algorithm">Algorighm identifier</param>
		/// <param name="flags">Flags options.</param>
		/// <returns>Handle to a key object.</returns>
		internal static SafeHandle CryptGenKey(SafeHandle hProv, CALG algorighm, CRYPT_GEN_KEY flags) {
			IntPtr hKey;
			MustEqual(CryptGenKey(hProv.DangerousGetHandle(), algorighm, flags, out hKey), true);
			return new SafeKeyHandle(hKey, true);
		}
		/// <summary>
		/// The CryptGetDefaultProvider function is used to retrieve the default CSP name available for a particular provider type.
		/// </summary>
		/// <param name="providerType">Type of CSP</param>
		/// <param name="flags">Flags</param>
		/// <returns>Default CSP name.</returns>
		internal static string CryptGetDefaultProvider(PROV providerType, CRYPT_DEFAULT_PROVIDER flags) {
			var pdwReserved = 0;
			// The first call passes no buffer and only receives the size in bytes in pdwReserved.
			// The second call fills a buffer of that size.
			MustEqual(CryptGetDefaultProvider(providerType, IntPtr.Zero, flags, IntPtr.Zero, ref pdwReserved), true);
			string providerName;
			using (var mem = Alloc(pdwReserved)) {
				MustEqual(CryptGetDefaultProvider(providerType, IntPtr.Zero, flags, mem.DangerousGetHandle(), ref pdwReserved), true);
				providerName = MarshalSafe.ToStringUni(mem);
			}
			return providerName;
		}
		/// <summary>
		/// The CryptGetDefaultProvider function is used to retrieve the default CSP name available for a particular provider type.
		/// </summary>
		/// <param name="providerType">Type of CSP</param>
		/// <returns>Default CSP name.</returns>
		internal static string CryptGetDefaultProvider(PROV providerType) {
			string providerName;
			// The machine default provider name is cached per provider type after the first
			// lookup. Later calls return the cached name without querying the system.
			if (!DefaultMachineCryptProviders.TryGetValue(providerType, out providerName)) {
				providerName = CryptGetDefaultProvider(providerType, CRYPT_DEFAULT_PROVIDER.MACHINE_DEFAULT);
				DefaultMachineCryptProviders[providerType] = providerName;
			}
			return providerName;
		}
		/// <summary>
		/// The CryptGetHashParam function retrieves data that governs the operations of a hash object.
		/// The actual hash value can be obtained by using the CryptGetHashParam function with dwParam = CRYPT_HP.VALUE.
		/// </summary>
		/// <param name="hHash">Handle to a hash object.</param>
		/// <param name="param">Parameter number.</param>
		/// <returns>Value of specified parameter.</returns>
		internal static byte[] CryptGetHashParam(SafeHandle hHash, CRYPT_HP param) {
			// The first call is expected to fail. Its only use is the length written back, so its
			// result is not checked.
			var buffer = new byte[0];
			var length = 0u;
			// Two step call: The first call determines the length of the buffer needed in pdwDataLen.
			CryptGetHashParam(hHash.DangerousGetHandle(), param, buffer, ref length, 0);
			// The second call allocates the buffer and retrieves the data.
			buffer = new byte[length];
			MustEqual(CryptGetHashParam(hHash.DangerousGetHandle(), param, buffer, ref length, 0), true);
			return buffer;
		}
		/// <summary>
		/// The CryptGetKeyParam function gets a key parameter.
		/// </summary>
		/// <param name="hKey">Handle to the key.</param>
		/// <param name="param">Parameter number.</param>
		/// <returns>Value of specified parameter.</returns>
		internal static byte[] CryptGetKeyParam(SafeHandle hKey, CRYPT_KP param) {
			// The result of the first call is ignored for the same reason. Only the length it
			// reports is used.
			var buffer = new byte[0];
			var length = 0u;
			// Two step call: The first call determines the length of the buffer needed in pdwDataLen.
			CryptGetKeyParam(hKey.DangerousGetHandle(), param, buffer, ref length, 0);
			// The second call allocates the buffer and retrieves the data.
			buffer = new byte[length];
			MustEqual(CryptGetKeyParam(hKey.DangerousGetHandle(), param, buffer, ref length, 0), true);
			return buffer;
		}
		/// <summary>
		/// The CryptGetProvParam function retrieves parameters that govern the operations of a cryptographic service provider (CSP).
		/// </summary>
		/// <param name="prov">Handle to a CSP. This handle is obtained by a previous call to the CryptAcquireContext function.</param>
		/// <param name="param">Parameter number.</param>
		/// <param name="flags">Flags options.</param>
		/// <returns>Value of specified parameter.</returns>
		internal static byte[] CryptGetProvParam(IntPtr prov, CRYPT_PP param, uint flags) {
			// The length here is signed, unlike the unsigned lengths in the hash and key variants.
			var buffer = new byte[0];
			var length = 0;
			// Two step call: The first call determines the length of the buffer needed in pdwDataLen.
			CryptGetProvParam(prov, param, buffer, ref length, flags);
			// The second call allocates the buffer and retrieves the data.
			buffer = new byte[length];
			MustEqual(CryptGetProvParam(prov, param, buffer, ref length, flags), true);
			return buffer;
		}
		/// <summary>
		/// Handle to the HKEY_CLASSES_ROOT key.
		/// </summary>
		internal static SafeHandle HKEY_CLASSES_ROOT {
			get {
				// The wrapper does not own the predefined root handle, so disposing it never
				// closes the key. Each access creates a new wrapper.
				return new SafeRegistryHandle(HKEY_CLASSES_ROOT_PTR, false);
			}
		}
		/// <summary>
		/// Handle to the HKEY_CURRENT_CONFIG key.
		/// </summary>
		internal static SafeHandle HKEY_CURRENT_CONFIG {
			get {
				return new SafeRegistryHandle(HKEY_CURRENT_CONFIG_PTR, false);
			}
		}
		/// <summary>
		/// Handle to the HKEY_CURRENT_USER key.
		/// </summary>
		internal static SafeHandle HKEY_CURRENT_USER {
			get {
				return new SafeRegistryHandle(HKEY_CURRENT_USER_PTR, false);
			}
		}
		/// <summary>
		/// Handle to the HKEY_DYN_DATA key.
		/// </summary>
		internal static SafeHandle HKEY_DYN_DATA {
			get {
				return new SafeRegistryHandle(HKEY_DYN_DATA_PTR, false);
			}
		}
		/// <summary>
		/// Handle to the HKEY_LOCAL_MACHINE key.
		/// </summary>
		internal static SafeHandle HKEY_LOCAL_MACHINE {
			get {
				return new SafeRegistryHandle(HKEY_LOCAL_MACHINE_PTR, false);
			}
		}
		/// <summary>
		/// Handle to the HKEY_PERFORMANCE_DATA key.
		/// </summary>
		internal static SafeHandle HKEY_PERFORMANCE_DATA {
			get {
				return new SafeRegistryHandle(HKEY_PERFORMANCE_DATA_PTR, false);
			}
		}
		/// <summary>
		/// Handle to the HKEY_USERS key.
		/// </summary>
		internal static SafeHandle HKEY_USERS {
			get {
				return new SafeRegistryHandle(HKEY_USERS_PTR, false);
			}
		}
		public static int GetSubkeyCount(SafeHandle hKey) {
			// Argument check
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			var classLength = 0u;
			uint cSubKeys, dummy_0, dummy_1, dummy_2, dummy_3, dummy_4, dummy_5;
			System.Runtime.InteropServices.ComTypes.FILETIME dummy_6;
			// Only the subkey count is wanted. A null class buffer with zero length skips the
			// class name, and the other outputs are discarded.
			MustEqual(RegQueryInfoKey(GetHandleOrZero(hKey), null, ref classLength, IntPtr.Zero, out cSubKeys, out dummy_0, out dummy_1, out dummy_2, out dummy_3, out dummy_4, out dummy_5, out dummy_6), ERROR.SUCCESS);
			return (int)cSubKeys;
		}
		public static string[] GetSubkeyNames(SafeHandle hKey) {
			// Argument check
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			// The count is taken once. If subkeys are added or removed during the loop, the
			// enumeration call can fail and MustEqual reports it.
			var cSubKeys = GetSubkeyCount(hKey);
			var names = new string[cSubKeys];
			if (cSubKeys > 0) {
				var cchBufferName = new StringBuilder(MAX_KEY_LENGTH);
				var cchBufferClass = new StringBuilder(MAX_PATH);
				for (uint iSubKey = 0; iSubKey < cSubKeys; iSubKey++) {
					// The capacities are reset on every pass because each call overwrites the
					// in/out lengths with the length it actually wrote.
					var cchBufferNameIn = (uint)cchBufferName.Capacity;
					var cchBufferClassIn = (uint)cchBufferClass.Capacity;
					System.Runtime.InteropServices.ComTypes.FILETIME ft;
					MustEqual(RegEnumKeyEx(GetHandleOrZero(hKey), iSubKey, cchBufferName, ref cchBufferNameIn, IntPtr.Zero, cchBufferClass, ref cchBufferClassIn, out ft), ERROR.SUCCESS);
					names[iSubKey] = cchBufferName.ToString();
				}
			}
			return names;
		}
		internal static string GetSystemKeyName(IntPtr hKey) {
			string keyName;
			// This maps a predefined root pointer back to its name. Any other handle, including an
			// opened subkey, throws ArgumentOutOfRangeException.
			if (hKey == HKEY_CLASSES_ROOT_PTR)
				keyName = "HKEY_CLASSES_ROOT";
			else if (hKey == HKEY_CURRENT_USER_PTR)
				keyName = "HKEY_CURRENT_USER";
			else if (hKey == HKEY_LOCAL_MACHINE_PTR)
				keyName = "HKEY_LOCAL_MACHINE";
			else if (hKey == HKEY_USERS_PTR)
				keyName = "HKEY_USERS";
			else if (hKey == HKEY_PERFORMANCE_DATA_PTR)
				keyName = "HKEY_PERFORMANCE_DATA";
			else if (hKey == HKEY_CURRENT_CONFIG_PTR)
				keyName = "HKEY_CURRENT_CONFIG";
			else if (hKey == HKEY_DYN_DATA_PTR)
				keyName = "HKEY_DYN_DATA";
			else
				throw new ArgumentOutOfRangeException("hKey");
			return keyName;
		}
		public static int GetValueCount(SafeHandle hKey) {
			// Argument check
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			var classLength = 0u;
			uint cValues, dummy_0, dummy_1, dummy_2, dummy_3, dummy_4, dummy_5;
			System.Runtime.InteropServices.ComTypes.FILETIME dummy_6;
			// Unlike the subkey count, the value count is taken from the fourth count output.
			MustEqual(RegQueryInfoKey(GetHandleOrZero(hKey), null, ref classLength, IntPtr.Zero, out dummy_0, out dummy_1, out dummy_2, out cValues, out dummy_3, out dummy_4, out dummy_5, out dummy_6), ERROR.SUCCESS);
			return (int)cValues;
		}
		public static string[] GetValueNames(SafeHandle hKey) {
			// Argument check
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			var cValues = GetValueCount(hKey);
			var names = new string[cValues];
			if (cValues > 0) {
				// The longest value name under the key, in characters without the terminating null,
				// sizes the name buffer for every value.
				var classLength = 0u;
				uint maxNameLength, dummy_0, dummy_1, dummy_2, dummy_3, dummy_4, dummy_5;
				System.Runtime.InteropServices.ComTypes.FILETIME dummy_6;
				MustEqual(RegQueryInfoKey(GetHandleOrZero(hKey), null, ref classLength, IntPtr.Zero, out dummy_0, out dummy_1, out dummy_2, out dummy_3, out maxNameLength, out dummy_4, out dummy_5, out dummy_6), ERROR.SUCCESS);
				for (uint index = 0; index < cValues; index++) {
					RegistryValueKind type;
					// One more character holds the terminating null; the call overwrites length.
					var length = maxNameLength + 1;
					uint dummy;
					var sb = new System.Text.StringBuilder((int)length);
					MustEqual(RegEnumValue(GetHandleOrZero(hKey), index, sb, ref length, IntPtr.Zero, out type, null, out dummy), ERROR.SUCCESS);
					names[index] = sb.ToString();
				}
			}
			return names;
		}
		/// <summary>
		/// The RegConnectRegistry function establishes a connection to a predefined registry handle on another computer.
		/// </summary>
		/// <param name="machineName">Pointer to a null-terminated string that specifies the name of the remote computer.</param>
		/// <param name="hKey">Predefined registry handle on the remote computer.</param>
		/// <returns>Handle to a connected key on the remote computer.</returns>
		public static SafeHandle RegConnectRegistry(string machineName, SafeHandle hKey) {
			// Argument check
			if (machineName == null) {
				throw new ArgumentNullException("machineName");
			}
			else if (machineName == string.Empty) {
				throw new ArgumentException("Value is empty", "machineName");
			}
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			IntPtr hkResult;
			MustEqual(RegConnectRegistry(machineName, GetHandleOrZero(hKey), out hkResult), ERROR.SUCCESS);
			return new SafeRegistryHandle(hkResult, true);
		}
		static string RegConvertRawValueToString(byte[] data) {
			string value;
			// Null or zero-length data reads as an empty string, not null.
			if (data == null || data.Length == 0) {
				value = string.Empty;
			}
			else if (IsUnicode(data)) {
				// Trailing NULs from the stored terminator are trimmed. NULs inside the string
				// stay, and MultiString relies on them as separators.
				value = Encoding.Unicode.GetString(data).TrimEnd('\0');
			}
			else {
				value = Encoding.ASCII.GetString(data).TrimEnd('\0');
			}
			return value;
		}
		static byte[] RegConvertToRawValue(SafeHandle hKey, string valueName, RegistryValueKind type, object value) {
			if (valueName == null) {
				throw new ArgumentNullException("valueName");
			}
			else if (valueName == string.Empty) {
				throw new ArgumentException("Value is empty", "valueName");
			}
			byte[] data;
			// A null value becomes null data for binary and string kinds. DWord and QWord have no
			// null form, so they throw.
			if (value == null) {
				// Value can/must be null
				switch (type) {
					case RegistryValueKind.Binary:
					case RegistryValueKind.Unknown:
					case RegistryValueKind.String:
					case RegistryValueKind.ExpandString:
					case RegistryValueKind.MultiString:
						data = null;
						break;
					case RegistryValueKind.DWord:
					case RegistryValueKind.QWord:
						throw new ArgumentOutOfRangeException("value", "Value type does not support null");
					default:
						System.Diagnostics.Debug.Fail("Unexpected Enum value");
						throw new ArgumentOutOfRangeException("type");
				}
			}
			else {
				var valueType = value.GetType();
				var valueData = value as byte[];
				switch (type) {
					case RegistryValueKind.Binary:
					case RegistryValueKind.Unknown:
						// Value must be a byte[]
						if (valueData == null)
							throw new ArgumentOutOfRangeException("value", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cannot convert value of type '{0}' to {1}", valueType.Name, "a byte array"));
						data = valueData;
						break;
					case RegistryValueKind.DWord: {
						// IsAssignableFrom with typeof(int) accepts only a boxed Int32, so a boxed
						// short or long is rejected here. A byte array is used only when its
						// length is exactly 4.
						var isValueAnInt32 = (valueData == null) && (typeof(int)).IsAssignableFrom(valueType);
						// Value can be an int32 or data
						if (!isValueAnInt32 && valueData == null)
							throw new ArgumentOutOfRangeException("value", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cannot convert value of type '{0}' to {1}", valueType.Name, "an Int32"));
						// Value is an int32 so convert
						if (isValueAnInt32)
							data = BitConverter.GetBytes((int)value);
						else {
							if (valueData.Length != 4)
								throw new ArgumentOutOfRangeException("value", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cannot convert byte array to {0}.  Invalid array length", "an Int32"));
							data = valueData;
						}
					}
					break;
					case RegistryValueKind.String:
					case RegistryValueKind.ExpandString:
						// Value can be a string or data
						var valueString = (valueData == null) ? (value as string) : null;
						if (valueString == null && valueData == null)
							throw new ArgumentOutOfRangeException("value", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cannot convert value of type '{0}' to {1}", valueType.Name, "a string"));
						if (valueString != null) {
							// A new string is written in the same encoding as any existing string
							// value of that name, ASCII or Unicode. When the value does not exist,
							// it is written as Unicode. If the existing value is binary, DWord or
							// QWord, RegIsExistingValueAscii throws InvalidOperationException.
							if (RegIsExistingValueAscii(hKey, valueName))
								data = Encoding.ASCII.GetBytes(valueString);
							else
								data = Encoding.Unicode.GetBytes(valueString);
						}
						else {
							data = valueData;
						}
						break;
					case RegistryValueKind.MultiString:
						// Value can be string[], string or data
						var valueString_2 = (valueData == null) ? (value as string) : null;
						var valueString_3 = ((valueData == null) && (valueString_2 == null)) ? (value as string[]) : null;
						if (valueString_2 == null && valueData == null && valueString_3 == null)
							throw new ArgumentOutOfRangeException("value", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cannot convert value of type '{0}' to {1}", valueType.Name, "a string"));
						if (valueString_3 != null)
							valueString_2 = string.Join("\0", valueString_3);
						if (valueString_2 != null) {
							if (RegIsExistingValueAscii(hKey, valueName))
								data = Encoding.ASCII.GetBytes(valueString_2);
							else
								data = Encoding.Unicode.GetBytes(valueString_2);
						}
						else {
							data = valueData;
						}
						break;
					case RegistryValueKind.QWord: {
						// Only a boxed Int64 is converted directly. A byte array must be 4 or 8
						// bytes long.
						var isValueAnInt64 = (valueData == null) && (typeof(long)).IsAssignableFrom(valueType);
						// Value can be an int64 or data
						if (!isValueAnInt64 && valueData == null)
							throw new ArgumentOutOfRangeException("value", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cannot convert value of type '{0}' to {1}", valueType.Name, "an Int64"));
						// Value is an int64 so convert
						if (isValueAnInt64) {
							data = BitConverter.GetBytes((long)value);
						}
						else {
							switch (valueData.Length) {
								case 4:
									// A 4-byte array is read as an Int32 and widened to 8 bytes,
									// so the bytes of 5 become the bytes of the 64-bit value 5.
									data = BitConverter.GetBytes((long)BitConverter.ToInt32(valueData, 0));
									break;
								case 8:
									data = valueData;
									break;
								default:
									throw new ArgumentOutOfRangeException("value", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Cannot convert byte array to {0}.  Invalid array length", "an Int64"));
							}
						}
					}
					break;
					default:
						System.Diagnostics.Debug.Fail("Unexpected Enum value");
						throw new ArgumentOutOfRangeException("type");
				}
			}
			return data;
		}
		internal static object RegConvertValue(RegistryValueKind valueType, byte[] buffer) {
			return RegConvertValue(valueType, buffer, true);
		}
		internal static object RegConvertValue(RegistryValueKind valueType, byte[] buffer, bool doNotExpand) {
			object value;
			switch (valueType) {
				case RegistryValueKind.Unknown:
				case RegistryValueKind.Binary:
					value = buffer;
					break;
				case RegistryValueKind.DWord:
					// DWord and QWord need at least 4 and 8 bytes respectively. Shorter data makes
					// BitConverter throw.
					value = BitConverter.ToInt32(buffer, 0);
					break;
				case RegistryValueKind.String: {
						var bufferAsString = RegConvertRawValueToString(buffer);
						value = bufferAsString;
						break;
					}
				case RegistryValueKind.MultiString: {
						var bufferAsString = RegConvertRawValueToString(buffer);
						// RemoveEmptyEntries also drops empty strings between separators, so a
						// stored list with an empty element does not read back the same.
						value = bufferAsString.Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
					}
					break;
				case RegistryValueKind.QWord:
					value = BitConverter.ToInt64(buffer, 0);
					break;
				case RegistryValueKind.ExpandString: {
						var bufferAsString = RegConvertRawValueToString(buffer);
						value = bufferAsString;
						break;
					}
				default:
					throw new ArgumentException("Invalid Enum value", "valueType");
			}
			return value;
		}
		public static SafeHandle RegCreateKeyEx(SafeHandle hKey, string subkeyName, REG_OPTION options, REGSAM desired, SECURITY_ATTRIBUTES securityAttributes) {
			// Argument check
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			else if (subkeyName == null) {
				throw new ArgumentNullException("subkeyName");
			}
			else if (subkeyName == string.Empty) {
				throw new ArgumentException("Value is empty", "subkeyName");
			}
			IntPtr hkResult;
			REG dwDisposition;
			MustEqual(RegCreateKeyEx(GetHandleOrZero(hKey), subkeyName, 0, null, options, desired, ref securityAttributes, out hkResult, out dwDisposition), ERROR.SUCCESS);
			return new SafeRegistryHandle(hkResult, true);
		}
		public static SafeHandle RegCreateKeyEx(SafeHandle hKey, string subkeyName) {
			// Argument check
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			else if (subkeyName == null) {
				throw new ArgumentNullException("subkeyName");
			}
			else if (subkeyName == string.Empty) {
				throw new ArgumentException("Value is empty", "subkeyName");
			}
			// The handle is inheritable, and the key is created non-volatile with full access.
			var sa = new SECURITY_ATTRIBUTES {
				Length = Marshal.SizeOf(typeof(SECURITY_ATTRIBUTES)),
				InheritHandle = true
			};
			return RegCreateKeyEx(hKey, subkeyName, REG_OPTION.NON_VOLATILE, REGSAM.ALL_ACCESS, sa);
		}
		public static void RegDeleteKey(SafeHandle hKey, string subkeyName) {
			// Argument check
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			else if (subkeyName == null) {
				throw new ArgumentNullException("subkeyName");
			}
			else if (subkeyName == string.Empty) {
				throw new ArgumentException("Value is empty", "subkeyName");
			}
			MustEqual(RegDeleteKey(GetHandleOrZero(hKey), subkeyName), ERROR.SUCCESS);
		}
		public static void RegDeleteKeyEx(SafeHandle hKey, string subkeyName, REGSAM desired) {
			// Argument check
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			else if (subkeyName == null) {
				throw new ArgumentNullException("subkeyName");
			}
			else if (subkeyName == string.Empty) {
				throw new ArgumentException("Value is empty", "subkeyName");
			}
			MustEqual(RegDeleteKeyEx(GetHandleOrZero(hKey), subkeyName, desired, 0), ERROR.SUCCESS);
		}
		public static void RegFlushKey(SafeHandle hKey) {
			// Argument check
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			MustEqual(RegFlushKey(GetHandleOrZero(hKey)), ERROR.SUCCESS);
		}
		public static SafeHandle RegGetSystemKey(string keyName) {
			// Argument check
			if (keyName == null) {
				throw new ArgumentNullException("keyName");
			}
			else if (keyName == string.Empty) {
				throw new ArgumentException("Value is empty", "keyName");
			}
			SafeHandle key;
			// Names match without regard to case, so "hkey_local_machine" resolves to the same
			// root key.
			switch (keyName.ToUpper(System.Globalization.CultureInfo.CurrentCulture)) {
				case "HKEY_CLASSES_ROOT":
					key = HKEY_CLASSES_ROOT;
					break;
				case "HKEY_CURRENT_USER":
					key = HKEY_CURRENT_USER;
					break;
				case "HKEY_LOCAL_MACHINE":
					key = HKEY_LOCAL_MACHINE;
					break;
				case "HKEY_USERS":
					key = HKEY_USERS;
					break;
				case "HKEY_PERFORMANCE_DATA":
					key = HKEY_PERFORMANCE_DATA;
					break;
				case "HKEY_CURRENT_CONFIG":
					key = HKEY_CURRENT_CONFIG;
					break;
				case "HKEY_DYN_DATA":
					key = HKEY_DYN_DATA;
					break;
				default:
					throw new ArgumentOutOfRangeException("keyName");
			}
			return key;
		}
		static bool RegIsExistingValueAscii(SafeHandle hKey, string valueName) {
			if (valueName == null) {
				throw new ArgumentNullException("valueName");
			}
			else if (valueName == string.Empty) {
				throw new ArgumentException("Value is empty", "valueName");
			}
			bool existingRawValueIsAscii;
			RegistryValueKind valueKind;
			byte[] existingValue;
			if (RegTryQueryValueExImpl(hKey, valueName, out valueKind, out existingValue)) {
				switch (valueKind) {
					case RegistryValueKind.Binary:
					case RegistryValueKind.DWord:
					case RegistryValueKind.Unknown:
					case RegistryValueKind.QWord:
						throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Value '{0}' is not a string", valueName));
					case RegistryValueKind.ExpandString:
					case RegistryValueKind.MultiString:
					case RegistryValueKind.String:
						// The raw bytes of the existing value decide the encoding that later
						// string writes use.
						existingRawValueIsAscii = !IsUnicode(existingValue);
						break;
					default:
						System.Diagnostics.Debug.Fail("Unexpected Enum value");
						throw new InvalidOperationException();
				}
			}
			else {
				// A value that does not exist counts as not ASCII, so new values default to
				// Unicode.
				existingRawValueIsAscii = false;
			}
			return existingRawValueIsAscii;
		}
		/// <summary>
		/// The RegOpenKeyEx function opens the specified registry key.
		/// </summary>
		/// <param name="hKey">Handle to the registry key.</param>
		/// <param name="subkeyName">Pointer to a null-terminated string containing the name of the registry subkey to be opened.</param>
		/// <param name="options">This parameter is reserved and must be zero.</param>
		/// <param name="desired">Desired access rights.</param>
		/// <returns>Handle to the opened key.</returns>
		public static SafeHandle RegOpenKeyEx(SafeHandle hKey, string subkeyName, REG_OPTION options, REGSAM desired) {
			// Argument check
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			else if (subkeyName == null) {
				throw new ArgumentNullException("subkeyName");
			}
			else if (subkeyName == string.Empty) {
				throw new ArgumentException("Value is empty", "subkeyName");
			}
			IntPtr rhkey;
			MustEqual(RegOpenKeyEx(GetHandleOrZero(hKey), subkeyName, options, desired, out rhkey), ERROR.SUCCESS);
			return new SafeRegistryHandle(rhkey, true);
		}
		/// <summary>
		/// The RegOpenKeyEx function opens the specified registry key.
		/// </summary>
		/// <param name="hKey">Handle to the registry key.</param>
		/// <param name="subkeyName">Pointer to a null-terminated string containing the name of the registry subkey to be opened.</param>
		/// <param name="desired">Desired access rights.</param>
		/// <returns>Handle to the opened key.</returns>
		public static SafeHandle RegOpenKeyEx(SafeHandle hKey, string subkeyName, REGSAM desired) {
			// Argument check
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			else if (subkeyName == null) {
				throw new ArgumentNullException("subkeyName");
			}
			else if (subkeyName == string.Empty) {
				throw new ArgumentException("Value is empty", "subkeyName");
			}
			// REG_OPTION.NON_VOLATILE is passed into the reserved options slot.
			return RegOpenKeyEx(hKey, subkeyName, REG_OPTION.NON_VOLATILE, desired);
		}
		/// <summary>
		/// The RegOpenKeyEx function opens the specified registry key.
		/// </summary>
		/// <param name="keyPath">The path name of the registry key to be opened.</param>
		/// <param name="desired">Desired access rights.</param>
		/// <returns>Handle to the opened key.</returns>
		public static SafeHandle RegOpenKeyEx(string keyPath, REGSAM desired) {
			// Argument check
			if (keyPath == null) {
				throw new ArgumentNullException("keyPath");
			}
			else if (keyPath == string.Empty) {
				throw new ArgumentException("Value is empty", "keyPath");
			}
			// Locate the parent key
			var astrKeyNames = keyPath.Split(new[] { '\\' });
			var key = RegGetSystemKey(astrKeyNames[0]);
			try {
				// Get the final key by traversing the name array
				for(int idx = 1; idx < astrKeyNames.Length; idx++) {
					// Each level is opened from the handle of the level above, and then the parent
					// handle is released. Only the last handle is returned, so the caller owns
					// exactly one handle. Disposing the root here never closes the predefined key,
					// because the root wrapper does not own its handle.
					var next = RegOpenKeyEx(key, astrKeyNames[idx], desired);
					key.Dispose();
					// Clearing the variable before reassigning means the catch block never
					// disposes a handle that has already been disposed.
					key = null;
					key = next;
				}
			}
			catch {
				if(key != null)
					key.Dispose();
				throw;
			}
			return key;
		}
		public static object RegQueryValueEx(SafeHandle hKey, string valueName, out RegistryValueKind type) {
			// Argument check
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			else if (valueName == null) {
				throw new ArgumentNullException("valueName");
			}
			else if (valueName == string.Empty) {
				throw new ArgumentException("Value is empty", "valueName");
			}
			// Query for the buffer size
			uint length = 0;
			// The first query passes no buffer and only gets the data size and type. The second
			// query reads exactly that many bytes.
			MustEqual(RegQueryValueEx(GetHandleOrZero(hKey), valueName, System.IntPtr.Zero, out type, null, ref length), ERROR.SUCCESS);
			// Retrieve the data
			var buffer = new byte[length];
			MustEqual(RegQueryValueEx(GetHandleOrZero(hKey), valueName, System.IntPtr.Zero, out type, buffer, ref length), ERROR.SUCCESS);
			// Convert the value and return
			return RegConvertValue(type, buffer);
		}
		public static object RegQueryValueEx(string keyPath, string valueName, out RegistryValueKind type) {
			// Argument check
			if (keyPath == null) {
				throw new ArgumentNullException("keyPath");
			}
			else if (keyPath == string.Empty) {
				throw new ArgumentException("Value is empty.", "keyPath");
			}
			else if (valueName == null) {
				throw new ArgumentNullException("valueName");
			}
			else if (valueName == string.Empty) {
				throw new ArgumentException("Value is empty", "valueName");
			}
			// Locate the key
			using (var key = RegOpenKeyEx(keyPath, REGSAM.READ)) {
				// Query for the key value
				return RegQueryValueEx(key, valueName, out type);
			}
		}
		public static object RegQueryValueEx(string valuePath, out RegistryValueKind type) {
			// Argument check
			if (valuePath == null) {
				throw new ArgumentNullException("valuePath");
			}
			else if (valuePath == string.Empty) {
				throw new ArgumentException("Value is empty.", "valuePath");
			}
			// Locate the split point between the key's path and value
			var dwSlash = valuePath.LastIndexOf('\\');
			// -1 = no slash (no path) => valuePath = valueName
			//  0 = no beginning (valuePath = \valueName)
			if(dwSlash < 1)
				throw new ArgumentException("Value path does not specify a value.", "valuePath");
			// Split the value and path and then recurse
			var keyPath = valuePath.Substring(0, dwSlash);
			var valueName = valuePath.Substring(dwSlash + 1);
			return RegQueryValueEx(keyPath, valueName, out type);
		}
		public static object RegQueryValueEx(SafeHandle hKey, string valueName) {
			// Argument check
			if (hKey == null) {
				throw new ArgumentNullException("hKey");
			}
			else if (hKey.IsInvalid) {
				throw new ArgumentException("Handle is invalid", "hKey");
			}
			else if (valueName == null) {
				throw new ArgumentNullException("valueName");
			}
			else if (valueName == string.Empty) {
				throw new ArgumentException("Value is empty", "valueName");
			}
			RegistryValueKind dummy;
			return RegQueryValueEx(hKey, valueName, out dummy);
		}
		public static object RegQueryValueEx(string keyPath, string valueName) {
			// Argument check
			if (keyPath == null) {
				throw new ArgumentNullException("keyPath");
			}
			else if (keyPath == string.Empty) {
				throw new ArgumentException("Value is empty.", "keyPath");
			}
			else if (valueName == null) {
				throw new ArgumentNullException("valueName");
			}
			else if (valueName == string.Empty) {
				throw new ArgumentException("Value is empty", "valueName");
			}
			RegistryValueKind dummy;
			return RegQueryValueEx(keyPath, valueName, out dummy);
		}
	}
}
