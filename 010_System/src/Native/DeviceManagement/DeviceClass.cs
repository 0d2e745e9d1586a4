/*
 * Wraps one device setup class, identified by its GUID, and reads its name, description, mini-icon
 * index, device properties and registry properties through SetupAPI and CfgMgr32. Most native
 * reads use a two-call pattern: a first call with no buffer reports the needed size, then a buffer
 * of that size is filled. The class type flag needed by property calls is either given at
 * construction or found lazily by probing. The two property dictionaries fetch their keys and
 * values through this class's own lookup methods.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace System.Native.DeviceManagement
{
	public class DeviceClass : IEquatable<DeviceClass>
	{
		/// <summary>
		/// Passed both as the StringBuilder capacity and as the size limit of the description call.
		/// </summary>
		internal const int BUFFER_SIZE = 2048;
		/// <summary>
		/// Win32 error code that the class type probe counts as success, because the probe passes
		/// an empty buffer.
		/// </summary>
		private const int ERROR_INSUFFICIENT_BUFFER = 122;
		private const int CLASS_NAME_SIZE = 32;
		/// <summary>
		/// The first read probes through EnsureClassType, which throws InvalidOperationException if
		/// no class type works for this GUID.
		/// </summary>
		internal DICLASSPROP ClassType { get { EnsureClassType(); return _ClassType; } } 
		public string Description {
			get {
				string result;
				// Falls back to the system device interface table when SetupAPI has no description
				// for the GUID, and gives null if neither has one.
				if (!TryGetDescription(Guid, out result))
				{
					if (!SystemDeviceInterfaces.TryGetDescription(Guid, out result))
					{ 
						result = null;
					}
				}
				return result;
			}
		}
		public Guid Guid { get; private set; } 
		/// <summary>
		/// Gives -1 when SetupAPI returns no bitmap index for the class.
		/// </summary>
		public int MiniIconIndex { get { return GetMiniIconIndex(Guid); } }
		public string Name {
			get {
				string result;
				if (!TryGetName(Guid, out result))
				{ 
					result = null;
				}
				return result;
			}
		}
		public IReadOnlyDictionary<PKEY, object> Properties { get; private set; }
		internal IReadOnlyDictionary<SPCRP, object> RegistryProperties { get; private set; }
		/// <summary>
		/// Builds a fresh enumeration on each read, and every class found is tagged INSTALLER so
		/// its class type needs no probe.
		/// </summary>
		public static IEnumerable<DeviceClass> SetupClasses
		{
			get
			{
				return EnumerateClassGuids(CM_ENUMERATE_CLASSES.INSTALLER)
					.Select(x => new DeviceClass(x, DICLASSPROP.INSTALLER));
			}
		}
		private DICLASSPROP _ClassType;
		/// <summary>
		/// Tracks whether _ClassType has been set, since the default value alone cannot be told
		/// apart from a probed one.
		/// </summary>
		private bool _ClassTypeKnown;


		private DeviceClass()
		{
			// Both dictionaries are wired to this instance's lookups, which read Guid only when
			// called, so every constructor chains here before setting Guid.
			Properties = new PropertyDictionary<PKEY, object>(GetPropertiesKeys, GetPropertyValue);
			RegistryProperties = new LazyReadOnlyDelegateDictionary<SPCRP, object>(TryGetRegistryProperty);
		}
		public DeviceClass(Guid guid)
			: this()
		{
			Guid = guid;
		}
		internal DeviceClass(Guid guid, DICLASSPROP classType)
			: this()
		{
			Guid = guid;
			_ClassType = classType;
			_ClassTypeKnown = true;
		}


		public bool Equals(DeviceClass other)
		{
			// Equality compares Guid only, and class type and cached data are ignored.
			return other != null && Guid == other.Guid;
		}
		private void EnsureClassType()
		{
			if (!_ClassTypeKnown)
			{ 
				_ClassType = GetClassType();
				_ClassTypeKnown = true;
			}
		}
		private static IEnumerable<Guid> EnumerateClassGuids(CM_ENUMERATE_CLASSES flags)
		{
			Guid classGuid;
			// Counts up from 0 and stops at the first non-SUCCESS result, so any error ends the
			// enumeration just as running out of classes does.
			for (uint index = 0;
				cfgmgr32.CM_Enumerate_Classes(index, out classGuid, flags) == CONFIGRET.SUCCESS;
				index++)
			{ yield return classGuid; }
		}
		private DICLASSPROP GetClassType()
		{
			DICLASSPROP result;
			if (!TryGetClassType(Guid, out result))
			{ throw new InvalidOperationException(); }
				
			return result;
		}
		internal static int GetMiniIconIndex(Guid classGuid)
		{
			int index = 0;
			if (!SetupAPI.SetupDiGetClassBitmapIndex(ref classGuid, ref index))
			{ index = -1; }
			return index;
		}
		private IReadOnlyList<PKEY> GetPropertiesKeys()
		{
			IReadOnlyList<PKEY> result;
			if (!TryGetPropertyKeys(Guid, ClassType, out result))
			{ result = new PKEY[0].AsReadOnlyList(); }
			return result;
		}
		private object GetPropertyValue(PKEY key)
		{
			object result;
			if (!TryGetProperty(key, out result))
			// Should never happen, since we use the IReadOnlyDictionary<PKEY, object> Properties.
			{ throw new InvalidOperationException(); }
			return result;
		}
		public override string ToString()
		{
			// Can be null when neither a name nor a description is found.
			return Name ?? Description;
		}
		internal bool TryGetClassType(Guid classGuid, out DICLASSPROP result)
		{
			bool status = false;
			result = default(DICLASSPROP);
			// Tries each flag value from INSTALLER up to 2 in order and keeps the first one whose
			// key query succeeds or reports ERROR_INSUFFICIENT_BUFFER.
			for (uint classTypeCandidate = (uint)DICLASSPROP.INSTALLER;
				classTypeCandidate < 3u;
				classTypeCandidate++)
			{
				int requiredSize;
				if (SetupAPI.SetupDiGetClassPropertyKeys(ref classGuid, null, 0,
					out requiredSize, (DICLASSPROP)classTypeCandidate) || 
					Marshal.GetLastWin32Error() == ERROR_INSUFFICIENT_BUFFER)
				{ 
					result = (DICLASSPROP)classTypeCandidate;
					status = true;
					break;
				}
			}


			return status;
		}
		internal static bool TryGetDescription(Guid classGuid, out string result)
		{
			StringBuilder buffer = new StringBuilder(BUFFER_SIZE);
			int requiredSize;
			result = SetupAPI.SetupDiGetClassDescription(ref classGuid, buffer, BUFFER_SIZE, out requiredSize)
				? buffer.ToString()
				: null;
			return result != null;
		}
		internal static bool TryGetName(Guid classGuid, out string result)
		{
			StringBuilder buffer = new StringBuilder(CLASS_NAME_SIZE);
			result = SetupAPI.SetupDiClassNameFromGuid(ref classGuid, buffer, CLASS_NAME_SIZE, IntPtr.Zero)
				? buffer.ToString()
				: null;
			return result != null;
		}
		private bool TryGetProperty(PKEY key, out object value)
		{ return TryGetProperty(Guid, key, ClassType, out value); }
		internal static bool TryGetProperty(Guid classGuid, PKEY propertyKey, DICLASSPROP flags, out object value)
		{
			DEVPROPKEY propKey = devpropdefExtends.ToDEVPROPKEY(propertyKey);
			value = null;
			DEVPROP_TYPE propType = DEVPROP_TYPE.EMPTY;
			byte[] buffer = new byte[0];
			int requiredSize;
			// Size probe: its return value is ignored, and only requiredSize is used to size the
			// buffer.
			SetupAPI.SetupDiGetClassProperty(ref classGuid, ref propKey, ref propType, null, 0, out requiredSize, flags);
			// If the probe reports 0, the empty buffer is kept and the method returns true with
			// value null.
			if (requiredSize > 0)
			{
				buffer = new byte[requiredSize];
				if (!SetupAPI.SetupDiGetClassProperty(ref classGuid, ref propKey, ref propType, buffer, requiredSize, out requiredSize, flags))
				{ buffer = null; }
				value = devpropdefExtends.AsObject(propType, buffer, requiredSize);
			}
			return buffer != null;
		}
		/// <summary>
		/// Does the same two-call read as the PKEY overload but takes a native key directly, so no
		/// key conversion is done.
		/// </summary>
		internal static bool TryGetProperty(Guid classGuid, ref DEVPROPKEY propKey, DICLASSPROP flags, out object value)
		{
			value = null;
			DEVPROP_TYPE propType = DEVPROP_TYPE.EMPTY;
			byte[] buffer = new byte[0];
			int requiredSize;
			SetupAPI.SetupDiGetClassProperty(ref classGuid, ref propKey, ref propType, null, 0, out requiredSize, flags);
			if (requiredSize > 0)
			{
				buffer = new byte[requiredSize];
				if (!SetupAPI.SetupDiGetClassProperty(ref classGuid, ref propKey, ref propType, buffer, requiredSize, out requiredSize, flags))
				{ buffer = null; }
				value = devpropdefExtends.AsObject(propType, buffer, requiredSize);
			}
			return buffer != null;
		}
		internal static bool TryGetPropertyKeys(Guid classGuid, DICLASSPROP flags, out IReadOnlyList<PKEY> result)
		{
			result = null;
			int requiredCount;
			// Count probe: a zero count leaves result null, so the method returns false even when
			// the class simply has no keys.
			SetupAPI.SetupDiGetClassPropertyKeys(ref classGuid, null, 0, out requiredCount, flags);
			if (requiredCount > 0)
			{
				DEVPROPKEY[] keys = new DEVPROPKEY[requiredCount];
				if (SetupAPI.SetupDiGetClassPropertyKeys(ref classGuid, keys, requiredCount, out requiredCount, flags))
				{ result = keys.Select(x => devpropdefExtends.ToDEVPKEY(x)).AsReadOnlyList(); }
			}
			return result != null;
		}
		private bool TryGetRegistryProperty(SPCRP key, out object result)
		{
			RegistryValueKind regType;
			// A null machine name queries the local computer.
			return TryGetRegistryProperty(null, Guid, key, out regType, out result);
		}
		internal static bool TryGetRegistryProperty(string machineName, Guid classGuid, SPCRP property,
			out RegistryValueKind propertyRegDataType, out object result)
		{
			bool status = false;
			result = null;
			propertyRegDataType = RegistryValueKind.Unknown;
			int requiredSize;
			SetupAPI.SetupDiGetClassRegistryProperty(ref classGuid, property, ref propertyRegDataType,
				null, 0, out requiredSize, machineName, IntPtr.Zero);
			// Unlike TryGetProperty, a zero size here counts as failure and status stays false.
			if (requiredSize > 0)
			{
				byte[] buffer = new byte[requiredSize];
				if (SetupAPI.SetupDiGetClassRegistryProperty(ref classGuid, property, ref propertyRegDataType,
					buffer, requiredSize, out requiredSize, machineName, IntPtr.Zero))
				{
					result = Win32.RegConvertValue(propertyRegDataType, buffer, true);
					status = true;
				}
			}
			return status;
		}
	}
}
