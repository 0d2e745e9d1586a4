/*
 * Supplies the default attributes for a descriptor, given the owning ICustomTypeDescriptor.
 */
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Types.TypeDescriptors
{
  public interface IDefaultAttributesProvider<in TDescriptor>
  {
    AttributeCollection GetDefaultAttributes(ICustomTypeDescriptor owningTypeDescriptor, TDescriptor descriptor);
  }
}
