/*
 * Concrete device info element that adds nothing to its base and only passes the context through.
 */
namespace System.Native.DeviceManagement
{
    internal class FallbackDeviceInfoElement : DeviceInfoElement
    {
        #region Construction

        public FallbackDeviceInfoElement( DeviceInfoElementContext context )
            : base( context )
        {
        }

        #endregion
    }
}
