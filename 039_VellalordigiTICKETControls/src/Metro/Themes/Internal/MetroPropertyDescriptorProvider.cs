/*
 * Looks up property descriptors by component type and property name and caches them per name, then
 * per type. On a cache miss it finds the public instance property by reflection. For a few aliased
 * names it reads a differently named property but keeps the requested name. A descriptor for an
 * inherited property is also cached under the declaring base type, so derived types share one
 * instance. The descriptors read and write values through reflection and fetch their converter
 * lazily from the Metro type converter provider.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
	using System.ComponentModel;
	using System.Collections.Generic;
	using System;
	using System.Linq;
	using System.Reflection;
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Annotations;
	using Vellalor.digiTICKET.Utilities.Providers;

	internal class MetroPropertyDescriptorProvider : AssociatedItemProviderBase<Type, string, PropertyDescriptor>
	{
		/// <summary>
		/// The outer key is the property name, compared ordinally, and the inner key is the
		/// component type; entries are only ever added.
		/// </summary>
		private IDictionary<string, IDictionary<Type, PropertyDescriptor>> _PropertyDescriptors = new Dictionary<string, IDictionary<Type, PropertyDescriptor>>(StringComparer.Ordinal);

		protected override bool TryGetValue(Type type, string name, out PropertyDescriptor result)
		{
			result = null;
			if (type != null && name != null)
			{
				IDictionary<Type, PropertyDescriptor> descriptors;
				if (!_PropertyDescriptors.TryGetValue(name, out descriptors))
				{
					// The inner map is stored even if no descriptor is found, but a failed lookup
					// is not cached, so it is retried on every call.
					_PropertyDescriptors[name] = descriptors = new Dictionary<Type, PropertyDescriptor>();
				}
				if (!descriptors.TryGetValue(type, out result))
				{
					string aliasName;
					// An aliased name such as "Padding" is served by the "MetroPadding" property,
					// while the descriptor still reports the name "Padding".
					if (_Aliases.TryGetValue(name, out aliasName))
					{
						if (TryGetPropertyDescriptor(type, name, aliasName, descriptors, out result))
						{
							descriptors[type] = result;
						}
					}
					else
					{
						if (TryCreatePropertyDescriptor(type, name, descriptors, out result))
						{
							descriptors[type] = result;
						}
					}
				}
			}

			return result != null;
		}

		private static IDictionary<string, string> _Aliases = new Dictionary<string, string>(StringComparer.Ordinal)
		{
			{"Padding", "MetroPadding"},
			{"BorderThickness", "MetroBorderThickness"},
			{"DefaultImageSize", "MetroDefaultImageSize"}
		};

		private static bool TryCreatePropertyDescriptor(Type type, string propertyName, IDictionary<Type, PropertyDescriptor> descriptors, out PropertyDescriptor result)
		{
			result = null;
			PropertyInfo property;
			if (TryGetProperty(type, propertyName, out property))
			{
				var declaringType = property.DeclaringType;
				if (declaringType == null)
				{
					throw new InvalidOperationException();
				}
				// For an inherited property, the descriptor stored under the declaring base type
				// is reused or created there, so every derived type shares it.
				if (declaringType != type)
				{
					if (!descriptors.TryGetValue(declaringType, out result))
					{
						descriptors[declaringType] = result = new MetroPropertyDescriptor(propertyName, property);
					}
				}
				else
				{
					result = new MetroPropertyDescriptor(propertyName, property);
				}
			}

			return result != null;
		}
		private static bool TryGetProperty(Type type, string name, out PropertyInfo result)
		{
			result = null;
			if (type != null && name != null)
			{
				// Several matches arise when a derived class hides a base property with the same
				// name.
				var properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(x => x.Name == name).ToArray();
				if (properties.Length > 1)
				{
					result = properties[0];
					for (var i = 1; i < properties.Length; i++)
					{
						var property = properties[i];
						// This keeps the most derived declaration: a candidate wins when its
						// declaring type is, or derives from, the current one's. For Base.X and
						// Derived.X, Derived.X is chosen in either order.
						if (result.DeclaringType != null && result.DeclaringType.IsAssignableFrom(property.DeclaringType))
						{
							result = property;
						}
					}
				}
				else if (properties.Length == 1)
				{
					result = properties[0];
				}
			}

			return result != null;
		}
		private static bool TryGetPropertyDescriptor(Type type, string propertyName, string aliasName, IDictionary<Type, PropertyDescriptor> descriptors, out PropertyDescriptor result)
		{
			result = null;
			PropertyInfo property;
			PropertyInfo alias;
			// Both properties must exist; the requested one is used only to check that its type
			// matches the alias.
			if (TryGetProperty(type, propertyName, out property) && TryGetProperty(type, aliasName, out alias))
			{
				var declaringType = alias.DeclaringType;
				if (declaringType == null)
				{
					throw new InvalidOperationException();
				}
				// The descriptor exposes the alias's type under the requested name, so a type
				// mismatch throws instead of producing a misleading descriptor.
				if (property.PropertyType != alias.PropertyType)
				{
					throw new InvalidOperationException();
				}
				if (declaringType != type)
				{
					if (!descriptors.TryGetValue(declaringType, out result))
					{
						descriptors[declaringType] = result = new MetroPropertyDescriptor(propertyName, alias);
					}
				}
				else
				{
					result = new MetroPropertyDescriptor(propertyName, alias);
				}
			}

			return result != null;
		}

		/// <summary>
		/// A single shared instance whose cache lasts as long as the process.
		/// </summary>
		private static IAssociatedItemProvider<Type, string, PropertyDescriptor> _Default = new MetroPropertyDescriptorProvider();
		public static IAssociatedItemProvider<Type, string, PropertyDescriptor> Default
		{
			get
			{
				return _Default;
			}
		}

		/// <summary>
		/// Reflection-backed descriptor with no attributes, whose ComponentType is the property's
		/// declaring type.
		/// </summary>
		private class MetroPropertyDescriptor : PropertyDescriptor
		{
			private PropertyInfo _Property;
			private TypeConverter _Converter;

			public MetroPropertyDescriptor([NotNull] string name, [NotNull] PropertyInfo property)
				: base(name, null)
			{
				if (property == null)
				{
					throw new ArgumentNullException("property");
				}
				_Property = property;
			}

			public override Type ComponentType
			{
				get
				{
					return _Property.DeclaringType;
				}
			}

			public override TypeConverter Converter
			{
				get
				{
					EnsureConverter();
					return _Converter;
				}
			}

			public override bool IsReadOnly
			{
				get
				{
					return !_Property.CanWrite;
				}
			}

			public override Type PropertyType
			{
				get
				{
					return _Property.PropertyType;
				}
			}

			public override bool SupportsChangeEvents
			{
				get
				{
					return false;
				}
			}

			public override bool CanResetValue(object component)
			{
				if (component == null)
				{
					throw new ArgumentNullException("component");
				}
				return _Property.CanWrite;
			}

			/// <summary>
			/// The converter is resolved from the Metro provider by property type; if no converter
			/// exists, nothing is stored, so every access throws again.
			/// </summary>
			private void EnsureConverter()
			{
				if (_Converter == null)
				{
					TypeConverter converter;
					if (!MetroTypeConverterProvider.Default.TryGetItem(PropertyType, out converter))
					{
						throw new NotSupportedException();
					}
					_Converter = converter;
				}
			}

			public override object GetValue(object component)
			{
				if (component == null)
				{
					throw new ArgumentNullException("component");
				}
				return _Property.GetValue(component, null);
			}

			public override void ResetValue(object component)
			{
				if (component == null)
				{
					throw new ArgumentNullException("component");
				}
				// Reset writes null for reference types and a default instance for value types,
				// for example 0 for int.
				object value = PropertyType.IsClass ? null : Activator.CreateInstance(PropertyType);
				SetValue(component, value);
			}

			public override void SetValue([NotNull] object component, object value)
			{
				if (component == null)
				{
					throw new ArgumentNullException("component");
				}
				_Property.SetValue(component, value, null);
			}

			/// <summary>
			/// Values are never reported as needing serialization, whatever the component holds.
			/// </summary>
			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
		}
	}
}
