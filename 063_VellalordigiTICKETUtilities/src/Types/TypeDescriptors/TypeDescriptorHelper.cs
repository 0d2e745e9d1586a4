/*
 * Attaches a fixed ICustomTypeDescriptor to one object instance through the TypeDescriptor
 * provider chain, and detaches it again. AddTypeDescriptorProvider wraps the instance's current
 * provider in a SimpleTypeDescriptorProvider, which hands back the stored descriptor for every
 * request, and registers it for that instance. GetActualTypeDescriptionProvider unwraps the node
 * object that TypeDescriptor.GetProvider returns by reading its non-public Provider field through
 * reflection, caching that FieldInfo in a static field. RemoveTypeDescriptorProvider removes the
 * top provider only when it yields the same descriptor reference that was passed in.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Types.TypeDescriptors
{
    /// <summary>
    /// Helper methods for working with TypeDescriptors/TypeDescriptionProviders.
    /// </summary>
    public static class TypeDescriptorHelper
    {
        // Static Fields
        static FieldInfo _TypeDescriptionNodeProvider;

        // Nested Types
        class SimpleTypeDescriptorProvider : TypeDescriptionProvider
        {
            // Fields
            readonly ICustomTypeDescriptor _TypeDescriptor;

            // Constructors
            public SimpleTypeDescriptorProvider(TypeDescriptionProvider existingProvider, ICustomTypeDescriptor typeDescriptor)
                : base(existingProvider)
            { _TypeDescriptor = typeDescriptor; }

            // Methods
            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            { return _TypeDescriptor; }
        }

        // Methods
        /// <summary>
        /// Adds the <see cref="ICustomTypeDescriptor"/> to the specified instance.
        /// </summary>
        /// <param name="typeDescriptor">An <see cref="ICustomTypeDescriptor"/> that describes the instance.</param>
        /// <param name="instance">An object instance.</param>
        /// <returns>The <see cref="TypeDescriptionProvider"/> created.</returns>
        public static TypeDescriptionProvider AddTypeDescriptorProvider(ICustomTypeDescriptor typeDescriptor, object instance)
        {
            // The current provider is read before AddProvider runs, so the new provider's parent
            // is the one in effect beforehand.
            TypeDescriptionProvider provider = CreateTypeDescriptionProvider(typeDescriptor, instance);

            TypeDescriptor.AddProvider(provider, instance);
            // Runs only in debug builds: once unwrapped, the instance's top provider must be the
            // one just created.
            Debug.Assert(ReferenceEquals(GetActualTypeDescriptionProvider(TypeDescriptor.GetProvider(instance)), provider));
            return provider;
        }

        private static TypeDescriptionProvider CreateTypeDescriptionProvider(ICustomTypeDescriptor typeDescriptor, object instance)
        {
            // The parent is the unwrapped provider, not the node wrapper that GetProvider returns.
            TypeDescriptionProvider existingProvider = GetActualTypeDescriptionProvider(TypeDescriptor.GetProvider(instance));
            return new SimpleTypeDescriptorProvider(existingProvider, typeDescriptor);
        }

        internal static TypeDescriptionProvider GetActualTypeDescriptionProvider([NotNull] TypeDescriptionProvider provider)
        {
            if (provider == null)
            { throw new System.ArgumentNullException("provider"); }
            TypeDescriptionProvider p;

            Type typeDescriptionNodeType = provider.GetType();
            // Only the type name is matched; a provider of any other type is returned unchanged.
            if (typeDescriptionNodeType.Name == "TypeDescriptionNode")
            {
                // The FieldInfo is looked up on the first node seen and reused for every later
                // call.
                if (_TypeDescriptionNodeProvider == null)
                {
                    FieldInfo field = typeDescriptionNodeType.GetField("Provider", BindingFlags.Instance | BindingFlags.NonPublic);
                    // If the field cannot be found, the method throws rather than returning the
                    // wrapper itself.
                    if (field == null)
                    { throw new System.InvalidOperationException(); }
                    _TypeDescriptionNodeProvider = field;
                }
                p = (TypeDescriptionProvider)_TypeDescriptionNodeProvider.GetValue(provider);
            }
            else
            { p = provider; }
            return p;
        }

        /// <summary>
        /// Removes the <see cref="ICustomTypeDescriptor"/> from the specified instance.
        /// </summary>
        /// <param name="typeDescriptor">An <see cref="ICustomTypeDescriptor"/> that describes the instance.</param>
        /// <param name="instance">An object instance.</param>
        /// <returns>True if the removal succeded; otherwise false.</returns>
        public static bool RemoveTypeDescriptorProvider(ICustomTypeDescriptor typeDescriptor, object instance)
        {
            bool result = false;
            TypeDescriptionProvider provider = GetActualTypeDescriptionProvider(TypeDescriptor.GetProvider(instance));
            // SimpleTypeDescriptorProvider returns its stored descriptor whatever the arguments.
            // For example, after adding D to obj, passing D returns true and removes it, while
            // passing E returns false and leaves D attached.
            ICustomTypeDescriptor existingDescriptor = provider.GetTypeDescriptor(instance);
            if (ReferenceEquals(existingDescriptor, typeDescriptor))
            { 
                // The unwrapped provider is removed for this instance only.
                TypeDescriptor.RemoveProvider(provider, instance);
                result = true;
            }
            return result;
        }
    }
}
