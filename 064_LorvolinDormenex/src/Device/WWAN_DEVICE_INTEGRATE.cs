/*
 * Declares the integer codes for an integrated WWAN device, with 0 meaning none, 1 meaning present
 * and each higher value under its own name.
 */
namespace Lorvolin.Dormenex.Device {
    public enum WWAN_DEVICE_INTEGRATE {
        /// <summary>
        /// Zero is the default for any unset field of this enum, so an unset value reads as not
        /// existing.
        /// </summary>
        WWAN_DEVICE_NOT_EXIST = 0,
        WWAN_DEVICE_EXIST = 1,
        /// <summary>
        /// Having no explicit value, this member gets 2, one more than the member above it.
        /// </summary>
        WWAN_DEVICE_GOBIUNKNOWN,
        /// <summary>
        /// Explicit values run without gaps from 3 through 29, so casting any integer from 0 to 29
        /// gives a named member; other integers still cast but match no name.
        /// </summary>
        WWAN_DEVICE_GOBI1000 = 3,
        WWAN_DEVICE_GOBI2000 = 4,
        WWAN_DEVICE_MC5727 = 5,
        WWAN_DEVICE_MC7750_VERIZON = 6,
        WWAN_DEVICE_MC8790 = 7,
        WWAN_DEVICE_AAU = 8,
        WWAN_DEVICE_MC8700 = 9,
        WWAN_DEVICE_F5521GW_GPS = 10,
        WWAN_DEVICE_MC7700_MC7750 = 11,
        WWAN_DEVICE_MC7700_AT_T = 12,
        WWAN_DEVICE_MC7750_VERIZON_WIN8 = 13,
        WWAN_DEVICE_MC7710 = 14,
        WWAN_DEVICE_MO300_R = 15,
        WWAN_DEVICE_F5521GW = 16,
        WWAN_DEVICE_MC7700_DOCOMO = 17,
        WWAN_DEVICE_GOBI3000_DOUBLE = 18,
        WWAN_DEVICE_GOBI3000_SINGLE = 19,
        WWAN_DEVICE_GOBI5000_US_MPCIE = 20,
        WWAN_DEVICE_GOBI5000_EU_MPCIE = 21,
        WWAN_DEVICE_GOBI5000_AUSTRALIA_MPCIE = 22,
        WWAN_DEVICE_GOBI5000_US_M2 = 23,
        WWAN_DEVICE_GOBI5000_CANADA_M2 = 24,
        WWAN_DEVICE_GOBI5000_EU_M2 = 25,
        WWAN_DEVICE_GOBI5000_AUSTRALIA_M2 = 26,
        WWAN_DEVICE_GOBI5000_JAPAN_M2 = 27,
        WWAN_DEVICE_EM8805_LAR_ROW_M2 = 28,
        WWAN_DEVICE_EM8805_EU_M2 = 29,
    }
}
