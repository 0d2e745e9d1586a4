/*
 * AddProviderFor gives each object one InstanceProvider, registered with TypeDescriptor and
 * chained to the provider the object had before. TypeDescriptor then asks that provider for the
 * object's descriptor and gets an InstanceTypeDescriptor wrapping the parent descriptor.
 * GetProperties rebuilds every property descriptor with the attributes that all attribute
 * providers registered for the object return. RemoveProviderFor drops one provider, and when none
 * are left it unregisters the InstanceProvider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Vellalor.digiTICKET.Utilities.Types.TypeDescriptors
{
    /// <summary>
    /// The type descriptor of one object whose properties take extra attributes from the
    /// default-attributes providers registered for that object (for example by a property grid).
    /// </summary>
    public class InstanceTypeDescriptor : CustomTypeDescriptor
    {
        /// <summary>
        /// ConditionalWeakTable does not keep the key object alive, and an entry disappears with
        /// its object.
        /// </summary>
        private static readonly ConditionalWeakTable<object, InstanceProvider> _Providers = new ConditionalWeakTable<object, InstanceProvider>();

        private readonly InstanceProvider _Provider;

        private InstanceTypeDescriptor(ICustomTypeDescriptor parent, InstanceProvider provider)
            : base(parent)
        {
            _Provider = provider;
        }

        public static void AddProviderFor(object instance, IDefaultAttributesProvider<PropertyDescriptor> provider)
        {
            if (instance == null) throw new ArgumentNullException("instance");
            if (provider == null) throw new ArgumentNullException("provider");
            // The factory runs only when the object has no entry yet, so
            // TypeDescriptor.AddProvider is called once per object however many attribute
            // providers are added. The parent is read before the new provider is added, so it is
            // the previous provider.
            var result = _Providers.GetValue(instance, x =>
            {
                var value = new InstanceProvider(TypeDescriptor.GetProvider(x));
                TypeDescriptor.AddProvider(value, x);
                return value;
            });
            // Adding the same provider twice keeps it twice, so its attributes are given twice,
            // and one Remove drops only one of the copies.
            result.AttributesProviders.Add(provider);
        }

        /// <summary>
        /// Once the object's last provider is gone, the object is described as before.
        /// </summary>
        public static void RemoveProviderFor(object instance, IDefaultAttributesProvider<PropertyDescriptor> provider)
        {
            if (instance == null) throw new ArgumentNullException("instance");
            InstanceProvider result;
            // An unknown object, or a provider that is not registered for it, leaves everything
            // unchanged.
            if (_Providers.TryGetValue(instance, out result) && result.AttributesProviders.Remove(provider) && result.AttributesProviders.Count == 0)
            {
                TypeDescriptor.RemoveProvider(result, instance);
                _Providers.Remove(instance);
            }
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Each property is recreated with the providers' attributes added to its existing
            // ones. For example, if two providers return [A] and [B] for property X, X comes back
            // with both A and B.
            var properties = base.GetProperties(attributes).Cast<PropertyDescriptor>()
                .Select(x => TypeDescriptor.CreateProperty(x.ComponentType, x, _Provider.AttributesProviders.SelectMany(y => y.GetDefaultAttributes(this, x).Cast<Attribute>()).ToArray()));
            return new PropertyDescriptorCollection(properties.ToArray());
        }

        private class InstanceProvider : TypeDescriptionProvider
        {
            public readonly List<IDefaultAttributesProvider<PropertyDescriptor>> AttributesProviders = new List<IDefaultAttributesProvider<PropertyDescriptor>>();

            public InstanceProvider(TypeDescriptionProvider parent)
                : base(parent)
            {
            }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                return new InstanceTypeDescriptor(base.GetTypeDescriptor(objectType, instance), this);
            }
        }
    }
}
