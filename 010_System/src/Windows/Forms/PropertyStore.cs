/*
 * Reads and writes values in the non-public "Properties" store that Control exposes, reaching
 * every member of that store through reflection. The static constructor resolves the store's
 * property and its methods once, and all calls share those handles. A public member takes one of
 * two paths. It either uses the store bound at construction, or it resolves a store from an owner
 * passed in on each call. Either way, it forwards to a private Impl method that calls
 * MethodInfo.Invoke. String-key overloads first turn a name into an int key by reading a static
 * int field of the owner's type or one of its base types, and cache the field lookups.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Reflection;

namespace System.Windows.Forms
{
	
	public class PropertyStore
	{
		
		/// <summary>
		/// Flags for finding key fields by name. Instance fields are included, so such a field can
		/// be found, but GetFieldValue then rejects it because it is not static.
		/// </summary>
		private const BindingFlags DEFAULT_LOOKUP = BindingFlags.Instance
			| BindingFlags.Static
			| BindingFlags.Public
			| BindingFlags.NonPublic;
		
		/// <summary>
		/// Holds the store bound by the constructor without keeping it alive, so this wrapper does
		/// not extend the store's lifetime.
		/// </summary>
		private WeakReference _WeakPropertyStoreInstance;
		
		/// <summary>
		/// Requires Control to declare a non-public instance property named "Properties". Its
		/// declared type is the store type, and every method handle below is looked up on that
		/// type.
		/// </summary>
		static PropertyStore()
		{
			// The by-reference bool type stands for the trailing "out bool" parameter when an
			// exact overload is matched by its parameter types.
			_BooleanReferenceType = typeof(bool).MakeByRefType();
			_PropertiesProperty = typeof(Control).GetProperty(
				"Properties",
				BindingFlags.Instance
				| BindingFlags.NonPublic);
			_PropertyStoreType = _PropertiesProperty.PropertyType;
			
			_ContainsIntegerMethod = _PropertyStoreType.GetMethod("ContainsInteger", BindingFlags.Instance | BindingFlags.Public);
			_ContainsObjectMethod = _PropertyStoreType.GetMethod("ContainsObject", BindingFlags.Instance | BindingFlags.Public);
			_CreateKeyMethod = _PropertyStoreType.GetMethod("CreateKey", BindingFlags.Static | BindingFlags.Public);
			
			// GetColor, GetInteger, GetObject, GetPadding and GetRectangle each have a
			// one-argument and a two-argument form, so the exact parameter list is given; a lookup
			// by name alone would be ambiguous.
			_GetColorMethod1 = _PropertyStoreType.GetMethod("GetColor", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(int) }, null);
			_GetColorMethod2 = _PropertyStoreType.GetMethod("GetColor", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(int), _BooleanReferenceType }, null);
			_GetIntegerMethod1 = _PropertyStoreType.GetMethod("GetInteger", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(int) }, null);
			_GetIntegerMethod2 = _PropertyStoreType.GetMethod("GetInteger", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(int), _BooleanReferenceType }, null);
			_GetObjectMethod1 = _PropertyStoreType.GetMethod("GetObject", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(int) }, null);
			_GetObjectMethod2 = _PropertyStoreType.GetMethod("GetObject", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(int), _BooleanReferenceType }, null);
			_GetPaddingMethod1 = _PropertyStoreType.GetMethod("GetPadding", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(int) }, null);
			_GetPaddingMethod2 = _PropertyStoreType.GetMethod("GetPadding", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(int), _BooleanReferenceType }, null);
			_GetRectangleMethod1 = _PropertyStoreType.GetMethod("GetRectangle", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(int) }, null);
			_GetRectangleMethod2 = _PropertyStoreType.GetMethod("GetRectangle", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(int), _BooleanReferenceType }, null);
			// Only the two-argument form of GetSize is resolved, so every GetSize overload here
			// reports found.
			_GetSizeMethod2 = _PropertyStoreType.GetMethod("GetSize", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(int), _BooleanReferenceType }, null);
			
			// These lookups use the name alone, which works as long as the store type declares a
			// single public instance method with that name.
			_RemoveIntegerMethod = _PropertyStoreType.GetMethod("RemoveInteger", BindingFlags.Instance | BindingFlags.Public);
			_RemoveObjectMethod = _PropertyStoreType.GetMethod("RemoveObject", BindingFlags.Instance | BindingFlags.Public);
			
			_SetColorMethod = _PropertyStoreType.GetMethod("SetColor", BindingFlags.Instance | BindingFlags.Public);
			_SetIntegerMethod = _PropertyStoreType.GetMethod("SetInteger", BindingFlags.Instance | BindingFlags.Public);
			_SetObjectMethod = _PropertyStoreType.GetMethod("SetObject", BindingFlags.Instance | BindingFlags.Public);
			_SetPaddingMethod = _PropertyStoreType.GetMethod("SetPadding", BindingFlags.Instance | BindingFlags.Public);
			_SetRectangleMethod = _PropertyStoreType.GetMethod("SetRectangle", BindingFlags.Instance | BindingFlags.Public);
			_SetSizeMethod = _PropertyStoreType.GetMethod("SetSize", BindingFlags.Instance | BindingFlags.Public);
		}
		
		/// <summary>
		/// Resolves the store from value once, at construction. A null value throws
		/// ArgumentNullException. A non-Control value without a "Properties" property throws
		/// InvalidOperationException from GetPropertyStore.
		/// </summary>
		public PropertyStore(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			_WeakPropertyStoreInstance = new WeakReference(GetPropertyStore(value));
		}
		
		/// <summary>
		/// Used by every instance member. When the store has been collected, it throws
		/// ObjectDisposedException instead of passing null on to Invoke.
		/// </summary>
		private object PropertyStoreInstance
		{
			get
			{
				// Target is read before IsAlive so that the local holds a strong reference. If
				// Target is non-null here, the store cannot be collected before it is returned. If
				// Target is null, IsAlive is false and the getter throws.
				object target = _WeakPropertyStoreInstance.Target;
				if (!_WeakPropertyStoreInstance.IsAlive)
				{
					throw new ObjectDisposedException(typeof(PropertyStore).Name);
				}
				return target;
			}
		}
		
		#region ContainsInteger
		
		private static readonly MethodInfo _ContainsIntegerMethod;
		
		/// <summary>
		/// Queries the store bound at construction.
		/// </summary>
		public bool ContainsInteger(int key)
		{
			return ContainsIntegerImpl(PropertyStoreInstance, key);
		}
		
		/// <summary>
		/// Resolves the store from owner on each call, so no wrapper instance is needed.
		/// </summary>
		public static bool ContainsInteger(object owner, int key)
		{
			return ContainsIntegerImpl(GetPropertyStore(owner), key);
		}
		
		private static bool ContainsIntegerImpl(object propertyStoreInstance, int key)
		{
			// Invoke returns the result boxed, and the cast unboxes it to bool.
			return (bool) _ContainsIntegerMethod.Invoke(propertyStoreInstance, new object[] { key });
		}
		
		#endregion
		
		#region ContainsObject
		
		private static readonly MethodInfo _ContainsObjectMethod;
		
		public bool ContainsObject(int key)
		{
			return ContainsObjectImpl(PropertyStoreInstance, key);
		}
		
		public static bool ContainsObject(object owner, int key)
		{
			return ContainsObjectImpl(GetPropertyStore(owner), key);
		}
		
		private static bool ContainsObjectImpl(object propertyStoreInstance, int key)
		{
			return (bool) _ContainsObjectMethod.Invoke(propertyStoreInstance, new object[] { key });
		}
		
		#endregion
		
		#region CreateKey
		
		private static readonly MethodInfo _CreateKeyMethod;
		
		/// <summary>
		/// The method is static on the store type, so it is invoked with a null target and no
		/// arguments. Each call returns whatever int key the store hands out.
		/// </summary>
		public static int CreateKey()
		{
			return (int) _CreateKeyMethod.Invoke(null, null);
		}
		
		#endregion
		
		#region FieldInfoCache
		
		// Dictionary: FieldDeclaringType - ( Dictionary: LookupFlags - ( Dictionary: FieldName - FieldInfo ) )
		private static readonly IDictionary<Type, IDictionary<BindingFlags, IDictionary<string, FieldInfo>>> _FieldInfoCache
			= new Dictionary<Type, IDictionary<BindingFlags, IDictionary<string, FieldInfo>>>();
		
		/// <summary>
		/// Strict form of TryGetField. A missing field throws InvalidOperationException that names
		/// both the type and the field, instead of returning null.
		/// </summary>
		private static FieldInfo GetField(Type type, string name, BindingFlags flags)
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			if (String.IsNullOrEmpty(name))
			{
				throw new ArgumentException("name");
			}
			FieldInfo result;
			if (!TryGetField(type, name, flags, out result))
			{
				throw new InvalidOperationException(String.Format("Type '{0}' does not have field '{1}'", type.Name, name));
			}
			return result;
		}
		
		/// <summary>
		/// Walks from type up through its base types until a field with that name is found.
		/// Type.GetField does not return private fields declared on a base type, so a key declared
		/// privately on a base class of the owner is found only by this walk. Returns null once the
		/// chain ends at the type whose BaseType is null.
		/// </summary>
		private static FieldInfo GetFieldImpl(Type type, string name, BindingFlags flags)
		{
			FieldInfo result;
			Type currentType = type;
			do
			{
				result = currentType.GetField(name, flags);
				if (result == null)
				{
					currentType = currentType.BaseType;
				}
			}
			while (result == null && currentType != null);
			return result;
		}
		
		/// <summary>
		/// Caches the lookup in three levels: type, then flags, then name. The same name under
		/// different flags is resolved and stored separately. A miss is stored as null, so a later
		/// call for the same name returns false without walking the hierarchy again.
		/// </summary>
		private static bool TryGetField(Type type, string name, BindingFlags flags, out FieldInfo result)
		{
			result = null;
			if (type != null && !String.IsNullOrEmpty(name))
			{
				IDictionary<BindingFlags, IDictionary<string, FieldInfo>> fieldNames;
				if (!_FieldInfoCache.TryGetValue(
					type,
					out fieldNames))
				{
					// Creates the per-type level on first use, so the later lookups always find a
					// dictionary to read.
					_FieldInfoCache[type] = fieldNames = new Dictionary<BindingFlags, IDictionary<string, FieldInfo>>();
				}
				IDictionary<string, FieldInfo> fieldInfos;
				if (!fieldNames.TryGetValue(
					flags,
					out fieldInfos))
				{
					fieldNames[flags] = fieldInfos = new Dictionary<string, FieldInfo>();
				}
				FieldInfo fieldInfo;
				if (!fieldInfos.TryGetValue(
					name,
					out fieldInfo))
				{
					// The first request for a name fills the cache. Later requests reuse the
					// stored FieldInfo, or the stored null.
					fieldInfos[name] = fieldInfo = GetFieldImpl(type, name, flags);
				}
				result = fieldInfo;
			}
			// A null or empty name, or a null type, skips the cache entirely and yields false with
			// result null.
			return result != null;
		}
		
		#endregion
		
		#region GetColor
		
		private static readonly Type _BooleanReferenceType;
		
		private static readonly MethodInfo _GetColorMethod1;
		private static readonly MethodInfo _GetColorMethod2;
		
		/// <summary>
		/// Uses the one-argument GetColor on the store and returns whatever that returns for an
		/// absent key.
		/// </summary>
		public Color GetColor(int key)
		{
			return GetColorImpl(PropertyStoreInstance, key);
		}
		
		public Color GetColor(int key, out bool found)
		{
			return GetColorImpl(PropertyStoreInstance, key, out found);
		}
		
		public static Color GetColor(object owner, int key)
		{
			return GetColorImpl(GetPropertyStore(owner), key);
		}
		
		public static Color GetColor(object owner, int key, out bool found)
		{
			return GetColorImpl(GetPropertyStore(owner), key, out found);
		}
		
		/// <summary>
		/// The name is resolved against owner's runtime type by GetPropertyKey before the store is
		/// queried. An unknown name throws InvalidOperationException before any store call is made.
		/// </summary>
		public static Color GetColor(object owner, string key)
		{
			return GetColorImpl(GetPropertyStore(owner), GetPropertyKey(owner, key));
		}
		
		public static Color GetColor(object owner, string key, out bool found)
		{
			return GetColorImpl(GetPropertyStore(owner), GetPropertyKey(owner, key), out found);
		}
		
		private static Color GetColorImpl(object propertyStoreInstance, int key)
		{
			// The boxed Color from Invoke is unboxed here.
			return (Color) _GetColorMethod1.Invoke(propertyStoreInstance, new object[] { key });
		}
		
		private static Color GetColorImpl(object propertyStoreInstance, int key, out bool found)
		{
			// The second slot starts as null as a placeholder for the out parameter. Invoke writes
			// the out value back into the array, which is why the array is kept in a local and
			// slot 1 is read after the call.
			object[] arguments = new object[] { key, null };
			Color result = (Color) _GetColorMethod2.Invoke(propertyStoreInstance, arguments);
			found = (bool) arguments[1];
			return result;
		}
		
		#endregion
		
		#region GetFieldValue
		
		/// <summary>
		/// Only a static field can be read without an owner instance, so GetValue receives null as
		/// the target. An instance field with a matching name throws InvalidOperationException
		/// instead.
		/// </summary>
		private static object GetFieldValue(Type type, string name, BindingFlags flags)
		{
			if (type == null)
			{
				throw new ArgumentNullException("type");
			}
			if (String.IsNullOrEmpty(name))
			{
				throw new ArgumentException("name");
			}
			FieldInfo field = GetField(
				type,
				name,
				flags);
			if (!field.IsStatic)
			{
				throw new InvalidOperationException(String.Format("Field '{0}' is not static", field.Name));
			}
			return field.GetValue(null);
		}
		
		#endregion
		
		#region GetInteger
		
		private static readonly MethodInfo _GetIntegerMethod1;
		private static readonly MethodInfo _GetIntegerMethod2;
		
		public int GetInteger(int key)
		{
			// Reads an int through the store bound at construction, using the one-argument form.
			return GetIntegerImpl(PropertyStoreInstance, key);
		}
		
		public int GetInteger(int key, out bool found)
		{
			return GetIntegerImpl(PropertyStoreInstance, key, out found);
		}
		
		public static int GetInteger(object owner, int key, out bool found)
		{
			return GetIntegerImpl(GetPropertyStore(owner), key, out found);
		}
		
		public static int GetInteger(object owner, int key)
		{
			return GetIntegerImpl(GetPropertyStore(owner), key);
		}
		
		public static int GetInteger(object owner, string key, out bool found)
		{
			return GetIntegerImpl(GetPropertyStore(owner), GetPropertyKey(owner, key), out found);
		}
		
		public static int GetInteger(object owner, string key)
		{
			return GetIntegerImpl(GetPropertyStore(owner), GetPropertyKey(owner, key));
		}
		
		private static int GetIntegerImpl(object propertyStoreInstance, int key)
		{
			// The boxed int result is unboxed.
			return (int) _GetIntegerMethod1.Invoke(propertyStoreInstance, new object[] { key });
		}
		
		/// <summary>
		/// Returns both the stored int and whether the key was present, read back from slot 1 of
		/// the argument array.
		/// </summary>
		private static int GetIntegerImpl(object propertyStoreInstance, int key, out bool found)
		{
			object[] arguments = new object[] { key, null };
			int result = (int) _GetIntegerMethod2.Invoke(propertyStoreInstance, arguments);
			found = (bool) arguments[1];
			return result;
		}
		
		#endregion
		
		#region GetObject
		
		private static readonly MethodInfo _GetObjectMethod1;
		private static readonly MethodInfo _GetObjectMethod2;
		
		public object GetObject(int key)
		{
			// Returns the stored object as Invoke returned it, with no cast. The caller has to
			// cast it to the expected type.
			return GetObjectImpl(PropertyStoreInstance, key);
		}
		
		public object GetObject(int key, out bool found)
		{
			return GetObjectImpl(PropertyStoreInstance, key, out found);
		}
		
		public static object GetObject(object owner, int key, out bool found)
		{
			return GetObjectImpl(GetPropertyStore(owner), key, out found);
		}
		
		public static object GetObject(object owner, int key)
		{
			return GetObjectImpl(GetPropertyStore(owner), key);
		}
		
		public static object GetObject(object owner, string key, out bool found)
		{
			return GetObjectImpl(GetPropertyStore(owner), GetPropertyKey(owner, key), out found);
		}
		
		public static object GetObject(object owner, string key)
		{
			return GetObjectImpl(GetPropertyStore(owner), GetPropertyKey(owner, key));
		}
		
		private static object GetObjectImpl(object propertyStoreInstance, int key)
		{
			return _GetObjectMethod1.Invoke(propertyStoreInstance, new object[] { key });
		}
		
		/// <summary>
		/// Same write-back pattern as the other found overloads. The object result is returned
		/// uncast.
		/// </summary>
		private static object GetObjectImpl(object propertyStoreInstance, int key, out bool found)
		{
			object[] arguments = new object[] { key, null };
			object result = _GetObjectMethod2.Invoke(propertyStoreInstance, arguments);
			found = (bool) arguments[1];
			return result;
		}
		
		#endregion
		
		#region GetPadding
		
		private static readonly MethodInfo _GetPaddingMethod1;
		private static readonly MethodInfo _GetPaddingMethod2;
		
		/// <summary>
		/// Reads a Padding through the store bound at construction.
		/// </summary>
		public Padding GetPadding(int key)
		{
			return GetPaddingImpl(PropertyStoreInstance, key);
		}
		
		public Padding GetPadding(int key, out bool found)
		{
			return GetPaddingImpl(PropertyStoreInstance, key, out found);
		}
		
		public static Padding GetPadding(object owner, int key, out bool found)
		{
			return GetPaddingImpl(GetPropertyStore(owner), key, out found);
		}
		
		public static Padding GetPadding(object owner, int key)
		{
			return GetPaddingImpl(GetPropertyStore(owner), key);
		}
		
		public static Padding GetPadding(object owner, string key, out bool found)
		{
			return GetPaddingImpl(GetPropertyStore(owner), GetPropertyKey(owner, key), out found);
		}
		
		public static Padding GetPadding(object owner, string key)
		{
			return GetPaddingImpl(GetPropertyStore(owner), GetPropertyKey(owner, key));
		}
		
		private static Padding GetPaddingImpl(object propertyStoreInstance, int key)
		{
			// Padding is a struct, so this cast unboxes the Invoke result.
			return (Padding) _GetPaddingMethod1.Invoke(propertyStoreInstance, new object[] { key });
		}
		
		private static Padding GetPaddingImpl(object propertyStoreInstance, int key, out bool found)
		{
			// Slot 1 receives the out bool written back by Invoke.
			object[] parameters = new object[] { key, null };
			Padding result = (Padding) _GetPaddingMethod2.Invoke(propertyStoreInstance, parameters);
			found = (bool) parameters[1];
			return result;
		}
		
		#endregion
		
		#region GetPropertyKey
		
		/// <summary>
		/// Uses the runtime type of owner, not its declared type. For a subclass of Control, the
		/// search starts at the subclass and climbs to the field's declaring class.
		/// </summary>
		public static int GetPropertyKey(object owner, string keyName)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}
			return GetPropertyKey(owner.GetType(), keyName);
		}
		
		/// <summary>
		/// Resolves a key from a type known at compile time, without needing an instance.
		/// </summary>
		public static int GetPropertyKey<T>(string name)
		{
			return GetPropertyKey(typeof(T), name);
		}
		
		private static int GetPropertyKey(Type type, string name)
		{
			// The field's value must be a boxed int. Any other field type makes the unboxing cast
			// throw InvalidCastException.
			return (int) GetFieldValue(type, name, DEFAULT_LOOKUP);
		}
		
		#endregion
		
		#region GetPropertyStore
		
		private static readonly Type _PropertyStoreType;
		private static readonly PropertyInfo _PropertiesProperty;
		
		/// <summary>
		/// Shared by the constructor and every static overload.
		/// </summary>
		private static object GetPropertyStore(object owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}
			PropertyInfo propertiesProperty;
			// Any Control, including a subclass, uses the PropertyInfo cached from Control itself,
			// so no lookup happens per call.
			if (owner is Control)
			{
				propertiesProperty = _PropertiesProperty;
			}
			else
			{
				// A non-Control owner is searched for its own "Properties" property, public or
				// non-public, on every call. The value that property returns is then handed to the
				// store type's methods by Invoke.
				propertiesProperty = owner.GetType().GetProperty(
					"Properties",
					BindingFlags.Instance
					| BindingFlags.NonPublic
					| BindingFlags.Public);
				if (propertiesProperty == null)
				{
					// An owner with no such property cannot supply a store.
					throw new InvalidOperationException();
				}
			}
			return propertiesProperty.GetValue(
				owner, null);
		}
		
		#endregion
		
		#region GetRectangle
		
		private static readonly MethodInfo _GetRectangleMethod1;
		private static readonly MethodInfo _GetRectangleMethod2;
		
		public Rectangle GetRectangle(int key)
		{
			// Reads a Rectangle through the store bound at construction.
			return GetRectangleImpl(PropertyStoreInstance, key);
		}
		
		public Rectangle GetRectangle(int key, out bool found)
		{
			return GetRectangleImpl(PropertyStoreInstance, key, out found);
		}
		
		public static Rectangle GetRectangle(object owner, int key, out bool found)
		{
			return GetRectangleImpl(GetPropertyStore(owner), key, out found);
		}
		
		public static Rectangle GetRectangle(object owner, int key)
		{
			return GetRectangleImpl(GetPropertyStore(owner), key);
		}
		
		public static Rectangle GetRectangle(object owner, string key, out bool found)
		{
			return GetRectangleImpl(GetPropertyStore(owner), GetPropertyKey(owner, key), out found);
		}
		
		public static Rectangle GetRectangle(object owner, string key)
		{
			return GetRectangleImpl(GetPropertyStore(owner), GetPropertyKey(owner, key));
		}
		
		private static Rectangle GetRectangleImpl(object propertyStoreInstance, int key)
		{
			// The boxed Rectangle from Invoke is unboxed.
			return (Rectangle) _GetRectangleMethod1.Invoke(propertyStoreInstance, new object[] { key });
		}
		
		private static Rectangle GetRectangleImpl(object propertyStoreInstance, int key, out bool found)
		{
			// Slot 1 carries the out bool back from Invoke.
			object[] arguments = new object[] { key, null };
			Rectangle result = (Rectangle) _GetRectangleMethod2.Invoke(propertyStoreInstance, arguments);
			found = (bool) arguments[1];
			return result;
		}
		
		#endregion
		
		#region GetSize
		
		private static readonly MethodInfo _GetSizeMethod2; // no [Size GetSize(int)]
		
		/// <summary>
		/// Every GetSize overload takes an out bool, because only the two-argument handle exists.
		/// </summary>
		public Size GetSize(int key, out bool found)
		{
			return GetSizeImpl(PropertyStoreInstance, key, out found);
		}
		
		public static Size GetSize(object owner, int key, out bool found)
		{
			return GetSizeImpl(GetPropertyStore(owner), key, out found);
		}
		
		public static Size GetSize(object owner, string key, out bool found)
		{
			return GetSizeImpl(GetPropertyStore(owner), GetPropertyKey(owner, key), out found);
		}
		
		/// <summary>
		/// Calls the only GetSize handle and returns both the Size and the found flag from slot 1.
		/// </summary>
		private static Size GetSizeImpl(object propertyStoreInstance, int key, out bool found)
		{
			object[] arguments = new object[] { key, null };
			Size result = (Size) _GetSizeMethod2.Invoke(propertyStoreInstance, arguments);
			found = (bool) arguments[1];
			return result;
		}
		
		#endregion
		
		#region RemoveInteger
		
		private static readonly MethodInfo _RemoveIntegerMethod;
		
		public void RemoveInteger(int key)
		{
			// Removes the integer entry for key from the store bound at construction. Any return
			// value from Invoke is discarded.
			RemoveIntegerImpl(PropertyStoreInstance, key);
		}
		
		public static void RemoveInteger(object owner, int key)
		{
			RemoveIntegerImpl(GetPropertyStore(owner), key);
		}
		
		public static void RemoveInteger(object owner, string key)
		{
			// Turns the name into a key through the owner's static field, then removes the entry
			// for that key.
			RemoveIntegerImpl(GetPropertyStore(owner), GetPropertyKey(owner, key));
		}
		
		private static void RemoveIntegerImpl(object propertyStoreInstance, int key)
		{
			// Removes whatever integer entry the store holds for key.
			_RemoveIntegerMethod.Invoke(propertyStoreInstance, new object[] { key });
		}
		
		#endregion
		
		#region RemoveObject
		
		private static readonly MethodInfo _RemoveObjectMethod;
		
		public void RemoveObject(int key)
		{
			// Removes the object entry for key from the bound store.
			RemoveObjectImpl(PropertyStoreInstance, key);
		}
		
		public static void RemoveObject(object owner, int key)
		{
			RemoveObjectImpl(GetPropertyStore(owner), key);
		}
		
		public static void RemoveObject(object owner, string key)
		{
			RemoveObjectImpl(GetPropertyStore(owner), GetPropertyKey(owner, key));
		}
		
		private static void RemoveObjectImpl(object propertyStoreInstance, int key)
		{
			// Removes the object entry through the cached handle. Any return value is ignored.
			_RemoveObjectMethod.Invoke(propertyStoreInstance, new object[] { key });
		}
		
		#endregion
		
		#region SetColor
		
		private static readonly MethodInfo _SetColorMethod;
		
		public void SetColor(int key, Color value)
		{
			// Writes a Color through the store bound at construction.
			SetColorImpl(PropertyStoreInstance, key, value);
		}
		
		public static void SetColor(object owner, int key, Color value)
		{
			SetColorImpl(GetPropertyStore(owner), key, value);
		}
		
		public static void SetColor(object owner, string key, Color value)
		{
			SetColorImpl(GetPropertyStore(owner), GetPropertyKey(owner, key), value);
		}
		
		private static void SetColorImpl(object propertyStoreInstance, int key, Color value)
		{
			// The Color is boxed into the argument array in the order the store method takes them:
			// key, then value.
			_SetColorMethod.Invoke(propertyStoreInstance, new object[] { key, value });
		}
		
		#endregion
		
		#region SetInteger
		
		private static readonly MethodInfo _SetIntegerMethod;
		
		public void SetInteger(int key, int value)
		{
			// Writes an int through the store bound at construction.
			SetIntegerImpl(PropertyStoreInstance, key, value);
		}
		
		public static void SetInteger(object owner, int key, int value)
		{
			SetIntegerImpl(GetPropertyStore(owner), key, value);
		}
		
		public static void SetInteger(object owner, string key, int value)
		{
			SetIntegerImpl(GetPropertyStore(owner), GetPropertyKey(owner, key), value);
		}
		
		private static void SetIntegerImpl(object propertyStoreInstance, int key, int value)
		{
			// Passes key and value, both boxed, to the store's SetInteger.
			_SetIntegerMethod.Invoke(propertyStoreInstance, new object[] { key, value });
		}
		
		#endregion
		
		#region SetObject
		
		private static readonly MethodInfo _SetObjectMethod;
		
		public void SetObject(int key, object value)
		{
			// Writes an object reference through the bound store.
			SetObjectImpl(PropertyStoreInstance, key, value);
		}
		
		public static void SetObject(object owner, int key, object value)
		{
			SetObjectImpl(GetPropertyStore(owner), key, value);
		}
		
		public static void SetObject(object owner, string key, object value)
		{
			SetObjectImpl(GetPropertyStore(owner), GetPropertyKey(owner, key), value);
		}
		
		private static void SetObjectImpl(object propertyStoreInstance, int key, object value)
		{
			// The value goes into the argument array unchanged, so a null value reaches the store
			// as null.
			_SetObjectMethod.Invoke(propertyStoreInstance, new object[] { key, value });
		}
		
		#endregion
		
		#region SetPadding
		
		private static readonly MethodInfo _SetPaddingMethod;
		
		public void SetPadding(int key, Padding value)
		{
			// Writes a Padding through the store bound at construction.
			SetPaddingImpl(PropertyStoreInstance, key, value);
		}
		
		public static void SetPadding(object owner, int key, Padding value)
		{
			SetPaddingImpl(GetPropertyStore(owner), key, value);
		}
		
		public static void SetPadding(object owner, string key, Padding value)
		{
			SetPaddingImpl(GetPropertyStore(owner), GetPropertyKey(owner, key), value);
		}
		
		private static void SetPaddingImpl(object propertyStoreInstance, int key, Padding value)
		{
			// The Padding is boxed into the argument array for Invoke.
			_SetPaddingMethod.Invoke(propertyStoreInstance, new object[] { key, value });
		}
		
		#endregion
		
		#region SetRectangle
		
		private static readonly MethodInfo _SetRectangleMethod;
		
		public void SetRectangle(int key, Rectangle value)
		{
			// Writes a Rectangle through the store bound at construction.
			SetRectangleImpl(PropertyStoreInstance, key, value);
		}
		
		public static void SetRectangle(object owner, int key, Rectangle value)
		{
			SetRectangleImpl(GetPropertyStore(owner), key, value);
		}
		
		public static void SetRectangle(object owner, string key, Rectangle value)
		{
			SetRectangleImpl(GetPropertyStore(owner), GetPropertyKey(owner, key), value);
		}
		
		private static void SetRectangleImpl(object propertyStoreInstance, int key, Rectangle value)
		{
			// The Rectangle is boxed into the argument array in key, value order.
			_SetRectangleMethod.Invoke(propertyStoreInstance, new object[] { key, value });
		}
		
		#endregion
		
		#region SetSize
		
		private static readonly MethodInfo _SetSizeMethod;
		
		public void SetSize(int key, Size value)
		{
			// Writes a Size through the store bound at construction.
			SetSizeImpl(PropertyStoreInstance, key, value);
		}
		
		public static void SetSize(object owner, int key, Size value)
		{
			SetSizeImpl(GetPropertyStore(owner), key, value);
		}
		
		public static void SetSize(object owner, string key, Size value)
		{
			SetSizeImpl(GetPropertyStore(owner), GetPropertyKey(owner, key), value);
		}
		
		private static void SetSizeImpl(object propertyStoreInstance, int key, Size value)
		{
			// Passes key and the boxed Size to the store's SetSize.
			_SetSizeMethod.Invoke(propertyStoreInstance, new object[] { key, value });
		}
		#endregion
	}
}
