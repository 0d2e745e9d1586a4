/*
 * Builds one DisconnectedMetadataTypeDescriptor from the descriptor of the provider already
 * registered for the type, and hands that same descriptor out on every request.
 */
using System;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Validation
{
    public class DisconnectedMetadataTypeDescriptionProvider : TypeDescriptionProvider
    {
        public DisconnectedMetadataTypeDescriptionProvider(Type type)
            : base(TypeDescriptor.GetProvider(type))
        {
            Descriptor = new DisconnectedMetadataTypeDescriptor(base.GetTypeDescriptor(type, null), type);
        }

        private DisconnectedMetadataTypeDescriptor _Descriptor;
        public DisconnectedMetadataTypeDescriptor Descriptor { get => _Descriptor; private set => _Descriptor = value; }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            // objectType and instance are ignored, so all callers share the descriptor built at
            // construction.
            return Descriptor;
        }
    }
}
