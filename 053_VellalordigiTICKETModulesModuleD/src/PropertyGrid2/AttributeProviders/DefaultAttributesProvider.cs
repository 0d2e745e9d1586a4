/*
 * Builds the attributes a property grid uses for each property. It starts from a base set, adding
 * Browsable false when HideNull is on and the value is null, and merges attributes that an
 * external provider returns for the property's identity and current value. It registers itself
 * with InstanceTypeDescriptor for the selected object and for property values the provider
 * matched. Changing SelectedObject unregisters every tracked object before registering the new
 * one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Types.TypeDescriptors;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders
{
	internal class DefaultAttributesProvider : IDefaultAttributesProvider<PropertyDescriptor>
	{
		#region Fields

		/// <summary>
		/// Objects this instance has registered with InstanceTypeDescriptor; the list prevents
		/// duplicate registration and drives unregistration on a selection change.
		/// </summary>
		private readonly IList<object> _ObjectsWithProviders;

		/// <summary>
		/// Base attributes copied into every result; the array starts empty.
		/// </summary>
		private Attribute[] _DefaultAttributes = new Attribute[0];

		private bool _HideNull;

		private IAssociatedItemProvider<IPropertyIdentifier, object, AttributeCollection> _PropertyAttributesProvider;

		private object _SelectedObject;

		#endregion

		#region Constructors

		public DefaultAttributesProvider()
		{
			// Null-valued properties are hidden by default unless a caller turns HideNull off.
			HideNull = true;
			_ObjectsWithProviders = new List<object>();
		}

		#endregion

		#region Public Properties

		public bool HideNull
		{
			get { return _HideNull; }
			set { _HideNull = value; }
		}

		public IAssociatedItemProvider<IPropertyIdentifier, object, AttributeCollection> PropertyAttributesProvider
		{
			get { return _PropertyAttributesProvider; }
			set { _PropertyAttributesProvider = value; }
		}

		public object SelectedObject
		{
			get { return _SelectedObject; }
			set
			{
				// Reference comparison: assigning the same object again does not tear down and
				// rebuild the registrations.
				if (_SelectedObject != value)
				{
					_SelectedObject = value;
					OnSelectedObjectChanged(value);
				}
			}
		}

		#endregion

		#region IDefaultAttributesProvider Members

		public AttributeCollection GetDefaultAttributes([NotNull]ICustomTypeDescriptor owningTypeDescriptor, [NotNull]PropertyDescriptor descriptor)
		{
			if (owningTypeDescriptor == null)
			{
				throw new ArgumentNullException("owningTypeDescriptor");
			}
			if (descriptor == null)
			{
				throw new ArgumentNullException("descriptor");
			}

			var globalAttributes = GetDefaultAttributesBase(owningTypeDescriptor, descriptor);
			AttributeCollection selectedAttributes;

			// Provider attributes, when found, receive Merge with the global set. With no
			// provider, a null owner or no provider entry, only the global set is returned.
			return TryGetAttributes(PropertyAttributesProvider, owningTypeDescriptor, descriptor, out selectedAttributes) ?
				selectedAttributes.Merge(globalAttributes) :
				globalAttributes;
		}

		#endregion

		#region Protected Methods

		private void AddProviderFor([NotNull] object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			if (_ObjectsWithProviders.Contains(value))
			{
				throw new InvalidOperationException();
			}

			_ObjectsWithProviders.Add(value);
			InstanceTypeDescriptor.AddProviderFor(value, this);
		}

		private AttributeCollection GetDefaultAttributesBase(ICustomTypeDescriptor owningTypeDescriptor, PropertyDescriptor descriptor)
		{
			// Copies the base array, so adding Browsable never changes the shared field.
			var result = new List<Attribute>(_DefaultAttributes);

			if (HideNull)
			{
				// A null value gives Browsable(false) and a non-null value gives Browsable(true);
				// empty strings and zeros still count as values.
				result.Add(new BrowsableAttribute(HasValue(owningTypeDescriptor, descriptor)));
			}

			return new AttributeCollection(result.ToArray());
		}

		private void OnSelectedObjectChanged(object value)
		{
			// RemoveProviderFor deletes the first entry on each pass, so the loop empties the list
			// and ends.
			while (_ObjectsWithProviders.Count > 0)
			{
				RemoveProviderFor(_ObjectsWithProviders[0]);
			}

			// A null or simple value registers nothing.
			TryAddProviderFor(value);
		}

		private void RemoveProviderFor([NotNull] object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			// Unregisters only objects this instance had registered itself.
			if (_ObjectsWithProviders.Remove(value))
			{
				InstanceTypeDescriptor.RemoveProviderFor(value, this);
			}
		}

		private bool TryAddProviderFor(object value)
		{
			var result = false;

			if (value != null)
			{
				var type = value.GetType();

				// Primitives, enums, arrays, structs and strings are not registered; only
				// reference-type objects not already tracked are registered.
				if (!type.IsPrimitive &&
					!type.IsEnum &&
					!type.IsArray &&
					!type.IsValueType &&
					type != typeof(string) &&
					!_ObjectsWithProviders.Contains(value))
				{
					_ObjectsWithProviders.Add(value);
					InstanceTypeDescriptor.AddProviderFor(value, this);
					result = true;
				}
			}

			return result;
		}

		private bool TryGetAttributes(IAssociatedItemProvider<IPropertyIdentifier, object, AttributeCollection> provider, ICustomTypeDescriptor owningTypeDescriptor, PropertyDescriptor descriptor, out AttributeCollection result)
		{
			result = null;

			if (provider != null && owningTypeDescriptor != null && descriptor != null)
			{
				object propertyValue;
				if (TryGetPropertyValue(owningTypeDescriptor, descriptor, out propertyValue))
				{
					var derivedAttributes = (AttributeCollection)null;

					// The lookup key combines the property's component type, name and property
					// type, and the current value is passed alongside it.
					if (provider.TryGetItem(GetPropertyIdentifier(descriptor), propertyValue, out derivedAttributes))
					{
						result = derivedAttributes;
						// The matched value is tracked as well, so the next selection change also
						// unregisters it.
						TryAddProviderFor(propertyValue);
					}
				}
			}

			return (result != null);
		}
		#endregion

		#region Private Methods

		private static PropertyIdentifier GetPropertyIdentifier(PropertyDescriptor descriptor)
		{
			return new PropertyIdentifier(descriptor.ComponentType, descriptor.Name, descriptor.PropertyType);
		}

		private static bool HasValue(ICustomTypeDescriptor owningTypeDescriptor, PropertyDescriptor descriptor)
		{
			var owningInstance = owningTypeDescriptor.GetPropertyOwner(descriptor);

			return (descriptor.GetValue(owningInstance) != null);
		}

		private static bool TryGetPropertyValue(
			ICustomTypeDescriptor owningTypeDescriptor,
			PropertyDescriptor descriptor,
			out object result)
		{
			var success = false;

			result = null;

			if (owningTypeDescriptor != null && descriptor != null)
			{
				var owningInstance = owningTypeDescriptor.GetPropertyOwner(descriptor);

				// A null owner reports failure and skips the provider lookup. A null property
				// value still counts as success and is passed to the provider.
				if (owningInstance != null)
				{
					result = descriptor.GetValue(owningInstance);
					success = true;
				}
			}

			return success;
		}

		#endregion
	}
}
