/*
 * Adds no behaviour of its own and only forwards the interface element context to
 * DeviceInterfaceElement.
 */
using System.Native.DeviceManagement;

namespace System.Native.DeviceManagement {
  internal class FallbackDeviceInterfaceElement : DeviceInterfaceElement{
    public FallbackDeviceInterfaceElement(DeviceInterfaceElementContext context): 
      base(context) { }
  }
}
