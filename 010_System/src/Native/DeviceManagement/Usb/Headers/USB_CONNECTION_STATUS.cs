/*
 * Connection states a hub port can report; NotConnected is zero, so a default-initialised field
 * reads as not connected.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    public enum USB_CONNECTION_STATUS
    {
        NotConnected = 0,
        Connected = 1,
        FailedEnumeration = 2,
        GeneralFailure = 3,
        CausedOvercurrent = 4, 
        NotEnoughPower = 5,
        NotEnoughBandwidth = 6,
        HubNestedTooDeeply = 7,        
        InLegacyHub = 8,
    }
}
