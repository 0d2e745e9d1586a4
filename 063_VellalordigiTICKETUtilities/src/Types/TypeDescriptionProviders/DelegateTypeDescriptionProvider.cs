/*
 * Lets a TypeDescriptor registration supply custom type descriptors through a delegate.
 * GetTypeDescriptor ignores the type and passes only the instance to that delegate. The optional
 * existing provider is given to the base class as its parent.
 */
using System;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Types.TypeDescriptionProviders
{
    /// <summary>
    /// Hooks into the <see cref="TypeDescriptor"/> with the supplied delegate property
    /// </summary>
    public class DelegateTypeDescriptionProvider : TypeDescriptionProvider
    {
        private Func<object, ICustomTypeDescriptor> _GetTypeDescriptorDelegate;

        public DelegateTypeDescriptionProvider(Func<object, ICustomTypeDescriptor> getTypeDescriptorDelegate)
            : base()
        {
            _GetTypeDescriptorDelegate = getTypeDescriptorDelegate;
        }

        public DelegateTypeDescriptionProvider(TypeDescriptionProvider existingProvider,
                                               Func<object, ICustomTypeDescriptor> getTypeDescriptorDelegate)
            : base(existingProvider)
        {
            _GetTypeDescriptorDelegate = getTypeDescriptorDelegate;
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            // The parent provider is not consulted here; the delegate alone decides the
            // descriptor.
            return _GetTypeDescriptorDelegate.Invoke(instance);
        }
    }
}
