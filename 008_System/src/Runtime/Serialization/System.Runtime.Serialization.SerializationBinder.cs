using System;

namespace System.Runtime.Serialization
{
	/// <summary>Allows users to control class loading and mandate what class to load.</summary>
	[Serializable, System.Runtime.InteropServices.ComVisible(true)]
	public abstract class SerializationBinder
	{
		/// <summary>Controls the binding of a serialized object to a type.</summary>
		/// <returns>The type of the object the formatter creates a new instance of.</returns>
		/// <param name="assemblyName">Specifies the assembly name of the serialized object. </param>
		/// <param name="typeName">Specifies the type name of the serialized object.</param>
		public abstract Type BindToType(string assemblyName, string typeName);

		/// <summary>Controls the serialization binding of a serialized object to a type.</summary>
		/// <param name="serializedType">The type of the object the formatter creates a new instance of. </param>
		/// <param name="assemblyName">The assembly name of the serialized object. </param>
		/// <param name="typeName">The type name of the serialized object.</param>
		public virtual void BindToName(Type serializedType, out string assemblyName, out string typeName)
		{
			// Both out values must be set before returning. The base reports null for each, so a
			// derived binder overrides this only to supply names.
			assemblyName = null;
			typeName = null;
		}
	}
}
