/*
 * Request-type bytes in which bit 7 set means device-to-host and the low two bits pick device,
 * interface or endpoint, as the _0, _1 and _2 suffixes show.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    public enum WINUSB_SETUP_PACKET_REQUEST_TYPE : byte
    {
        CLEAR_FEATURE_0 = 0,
        CLEAR_FEATURE_1,
        CLEAR_FEATURE_2,
        GET_CONFIGURATION = 0x80,
        /// <summary>
        /// Many names share a value, so compare numerically; ToString of 0x80 may return any of its
        /// aliases.
        /// </summary>
        GET_DESCRIPTOR = 0x80,
        GET_INTERFACE = 0x81,
        GET_STATUS_0 = 0x80,
        GET_STATUS_1 = 0x81,
        GET_STATUS_2 = 130,
        SET_ADDRESS = 0,
        SET_CONFIGURATION = 0,
        SET_DESCRIPTOR = 0,
        SET_FEATURE_0 = 0,
        SET_FEATURE_1 = 1,
        SET_FEATURE_2 = 2,
        SET_INTERFACE = 1,
        SYNCH_FRAME = 130
    }
}
