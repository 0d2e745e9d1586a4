namespace Lorvolin.Dormenex.Device
{
    /// <summary>
    /// The numbers are explicit device codes. Zero means an unknown device, and the values must not
    /// be renumbered.
    /// </summary>
    public enum DeviceType
    {
        Unknown = 0, 
        Barcode = 1,
        RearCamera = 2,
        GPS = 3,
        BlueTooth = 4,
        FingerPrintReader = 5,
        WLAN = 6,
        WWAN = 7,
        FrontCamera = 8,
        RFID = 9,
        SmartCard = 10,
        UHF_RFID = 11,
        USB_3 = 12,
        TouchScreen = 13,
        Barcode_USB = 14,
        Magstripe = 15,
        AmbientLightSensor = 16,
        DigitalCompass = 17,
        Accelerometer = 18
    }

    /// <summary>
    /// Related with RtcGetModelIntegrateData() function
    /// </summary>
    public enum DEVICE_INTEGRATE
    {
        /// <summary>
        /// Zero always means not present for these integrate values.
        /// </summary>
        DEVICE_NOT_EXIST = 0x00,
        DEVICE_EXIST = 0x01,
    }

    #region//BCR
    /// <summary>
    /// Related with RtcGetModelIntegrateData() function
    /// </summary>
    public enum BCR_DEVICE_INTEGRATE
    {
        /// <summary>
        /// Zero means no barcode reader. Otherwise the value gives the scanner dimension.
        /// </summary>
        BCR_DEVICE_NOT_EXIST = 0x00, 
        BCR_TYPE_1D = 0x01, 
        BCR_TYPE_2D = 0x02,
    }

    /// <summary>
    /// Related with RtcGetModelIntegrateData() function
    /// </summary>
    public enum BCR_USB_DEVICE_INTEGRATE
    {
        /// <summary>
        /// Separate from BCR_DEVICE_INTEGRATE, for barcode readers on USB, with the same 0 to 2
        /// meaning.
        /// </summary>
        BCR_USB_DEVICE_NOT_EXIST = 0x00,
        BCR_USB_TYPE_1D_01 = 0x01,
        BCR_USB_TYPE_2D_01 = 0x02,
    }
    #endregion//BCR

    #region//BLUETOOTH
    #endregion//BLUETOOTH

    #region//CAMERA
    /// <summary>
    /// Related with RtcGetModelIntegrateData() function
    /// </summary>
    public enum CAMERA_FRONT_DEVICE_INTEGRATE
    {
        /// <summary>
        /// Values 0 and 1 mean not present and present. Specific module codes start at 0x03ea
        /// (1002), so they never overlap the generic ones.
        /// </summary>
        CAMERA_FRONT_DEVICE_NOT_EXIST = 0x00,
        CAMERA_FRONT_DEVICE_EXIST = 0x01,

        //Cemurity
        CAMERA_FRONT_DEVICE_SUPERTECH_20M = 0x03ea,         //"SUPERTECH 20M",

        //Sunny
        CAMERA_FRONT_DEVICE_SUNNY_50M = 0x03f2,             //"SUNNY 50M",
        /// <summary>
        /// The codes for a module family are consecutive. For example, 0x03f2 and 0x03f3 are 1010
        /// and 1011.
        /// </summary>
        CAMERA_FRONT_DEVICE_SUNNY_30M = 0x03f3,             //"SUNNY 30M",

        //DMAX
        CAMERA_FRONT_DEVICE_DMAX_50M = 0x03fc,              //"DMAX 50M",
        /// <summary>
        /// 0x03fd is 1021.
        /// </summary>
        CAMERA_FRONT_DEVICE_DMAX_30M = 0x03fd,              //"DMAX 30M",
        /// <summary>
        /// The value is kept in the enum even though it is marked as unused.
        /// </summary>
        CAMERA_FRONT_DEVICE_DMAX_50M_02 = 0x03fe,           //"DMAX 50M 02", Not used on DLL after Kagoshima 2009/05

        //Bison
        CAMERA_FRONT_DEVICE_BISON_50M = 0x0406,             //"BISON 50M", CIS Taiwan LiteOn 5M
        /// <summary>
        /// 0x0407 is 1031.
        /// </summary>
        CAMERA_FRONT_DEVICE_BISON_80M = 0x0407,             //"BISON 80M", CIS Taiwan LiteOn 8M
    }

    /// <summary>
    /// Related with RtcGetModelIntegrateData() function
    /// </summary>
    public enum CAMERA_REAR_DEVICE_INTEGRATE
    {
        /// <summary>
        /// Rear camera codes use small values from 0x02 upward. They can coincide numerically with
        /// other enums, so compare them only within this type.
        /// </summary>
        CAMERA_REAR_DEVICE_NOT_EXIST = 0x00,
        CAMERA_REAR_DEVICE_EXIST = 0x01,

        //Cemurity
        CAMERA_REAR_DEVICE_SUPERTECH_03M = 0x02,            //"SUPERTECH 03M",

        //Sunny
        CAMERA_REAR_DEVICE_SUNNY_13M = 0x0b,                //"SUNNY 13M",

        //Bison
        CAMERA_REAR_DEVICE_BISON_01 = 0x1e,                 //"BISON 01",
        /// <summary>
        /// BISON codes run consecutively from 0x1e (30) to 0x21 (33).
        /// </summary>
        CAMERA_REAR_DEVICE_BISON_02 = 0x1f,                 //"BISON 02",
        /// <summary>
        /// 0x20 is 32.
        /// </summary>
        CAMERA_REAR_DEVICE_BISON_03 = 0x20,                 //"BISON 03",
        /// <summary>
        /// 0x21 is 33.
        /// </summary>
        CAMERA_REAR_DEVICE_BISON_04 = 0x21,                 //"BISON 04",
        
        //Azurewave
        CAMERA_REAR_DEVICE_AZUREWAVE_01 = 0x28              //"AZUREWAVE 01",
    }
    #endregion//CAMERA

    #region//GPS
    #endregion//GPS

    #region//Magnetic_Stripe_Reader
    #endregion//Magnetic_Stripe_Reader

    #region//RFID
    #endregion//RFID

    #region//User_LED
    #endregion//User_LED

    #region//WLAN
    /// <summary>
    /// Related with RtcGetModelIntegrateData() function
    /// Indicates no supported Intel WLAN device
    /// </summary>
    public enum WLAN_INTEL_DEVICE_INTEGRATE
    {
        /// <summary>
        /// Values 0 to 2 are generic states. The specific adapter codes that follow run upward
        /// without gaps to 0x27 (39).
        /// </summary>
        WLAN_DEVICE_NOT_EXIST = 0x00, 
        WLAN_DEVICE_EXIST = 0x01, 
        WLAN_DEVICE_INTEL_UNKNOWN = 0x02,

        //Geriko
        WLAN_DEVICE_INTEL_3945_ABG_GOLAN = 0x03,            //"3945 ABG GOLAN",

        //Kedron
        WLAN_DEVICE_INTEL_4965AG_MOW1_KEDRON     = 0x04,    //"4965AG_abc_MOW1_KEDRON",
        /// <summary>
        /// Kedron variants are 0x04 to 0x07.
        /// </summary>
        WLAN_DEVICE_INTEL_4965AG_MOW2_KEDRON     = 0x05,    //"4965AG_abc_MOW2_KEDRON",
        /// <summary>
        /// 0x06 is 6.
        /// </summary>
        WLAN_DEVICE_INTEL_4965AG_ROW_KEDRON      = 0x06,    //"4965AG_abc_ROW_KEDRON",
        /// <summary>
        /// 0x07 is 7.
        /// </summary>
        WLAN_DEVICE_INTEL_4965AG_JPN_KEDRON      = 0x07,    //"4965AG_abc_JPN_KEDRON",

        //Shirley-Peak
        WLAN_DEVICE_INTEL_5100_FULL_SHIRLEY_PEAK = 0x08,    //"5100_full_SHIRLEY_PEAK",
        /// <summary>
        /// Full and half variants take adjacent codes.
        /// </summary>
        WLAN_DEVICE_INTEL_5100_HALF_SHIRLEY_PEAK = 0x09,    //"5100_half_SHIRLEY_PEAK",  

        //Echo-Peak
        WLAN_DEVICE_INTEL_5150_FULL_ECHO_PEAK = 0x0A,       //"5150_full_ECHO_PEAK",
        /// <summary>
        /// 0x0B is 11.
        /// </summary>
        WLAN_DEVICE_INTEL_5150_HALF_ECHO_PEAK = 0x0B,       //"5150_half_ECHO_PEAK",

        //Shirley-Peak
        WLAN_DEVICE_INTEL_5300_FULL_SHIRLEY_PEAK = 0x0c,    //"5300_full_SHIRLEY_PEAK",
        /// <summary>
        /// 0x0d is 13.
        /// </summary>
        WLAN_DEVICE_INTEL_5300_HALF_SHIRLEY_PEAK = 0x0d,    //"5300_half_SHIRLEY_PEAK",

        //Echo-Peak
        WLAN_DEVICE_INTEL_5350_FULL_ECHO_PEAK = 0x0e,       //"5350_full_ECHO_PEAK",

        //Puma-Peak
        WLAN_DEVICE_INTEL_6300_PUMA_PEAK   = 0x0f,          //"6300_PUMA_PEAK",
        /// <summary>
        /// Puma-Peak codes run from 0x0f to 0x11.
        /// </summary>
        WLAN_DEVICE_INTEL_6200_PUMA_PEAK   = 0x10,          //"6200_PUMA_PEAK",
        /// <summary>
        /// 0x11 is 17.
        /// </summary>
        WLAN_DEVICE_INTEL_6300BG_PUMA_PEAK = 0x11,          //"6300BG_PUMA_PEAK",

        //Condor-Peak
        WLAN_DEVICE_INTEL_1000_FULL_CONDOR_PEAK = 0x12,     //"1000_full_CONDOR_PEAK",
        /// <summary>
        /// 0x13 is 19.
        /// </summary>
        WLAN_DEVICE_INTEL_1000_HALF_CONDOR_PEAK = 0x13,     //"1000_half_CONDOR_PEAK",

        //Kilmer-Peak
        WLAN_DEVICE_INTEL_6250_KILMER_PEAK = 0x14,          //"6250_KILMER_PEAK",

        //Taylor-Peak
        WLAN_DEVICE_INTEL_6205_TAYLOR_PEAK   = 0x15,        //"6205_TAYLOR_PEAK",
        /// <summary>
        /// 0x16 is 22.
        /// </summary>
        WLAN_DEVICE_INTEL_6205BG_TAYLOR_PEAK = 0x16,        //"6205BG_TAYLOR_PEAK",

        //Rainbow-Peak
        WLAN_DEVICE_INTEL_1030_RAINBOW_PEAK = 0x17,         //"1030_RAINBOW_PEAK",
        /// <summary>
        /// 0x18 is 24.
        /// </summary>
        WLAN_DEVICE_INTEL_6230_RAINBOW_PEAK = 0x18,         //"6230_RAINBOW_PEAK",

        // Kelsey-Peak
        WLAN_DEVICE_INTEL_6150_KELSEY_PEAK = 0x19,          //"6150_KELSEY_PEAK",

        //Marble-Peak
        WLAN_DEVICE_INTEL_2200_MARBLE_PEAK = 0x1a,          //"2200_MARBLE_PEAK",
        /// <summary>
        /// The value is kept to preserve the numbering even though it is marked as unused.
        /// </summary>
        WLAN_DEVICE_INTEL_2230_JACKSON_PEAK = 0x1b,         //"2230_JACKSON_PEAK",              Not used on DLL after Kagoshima 2009/05

        /// <summary>
        /// 0x1c is 28.
        /// </summary>
        WLAN_DEVICE_INTEL_6235_JACKSON_PEAK = 0x1c,         //"6235_JACKSON_PEAK",

        //Wilkins-Peak
        WLAN_DEVICE_INTEL_DUAL_AC7260_WILKINS_PEAK = 0x1d,  //"DUAL_AC7260_WILKINS_PEAK",
        /// <summary>
        /// Wilkins-Peak codes run from 0x1d to 0x1f.
        /// </summary>
        WLAN_DEVICE_INTEL_DUAL_N7260_WILKINS_PEAK = 0x1e,   //"DUAL_N7260_WILKINS_PEAK",
        /// <summary>
        /// 0x1f is 31.
        /// </summary>
        WLAN_DEVICE_INTEL_N7260_WILKINS_PEAK = 0x1f,        //"N7260_WILKINS_PEAK",
               
        // Indonesia device
        WLAN_DEVICE_INTEL_6205_INDONESIA_TAYLOR_PEAK = 0x20,        //"6205_INDONESIA_TAYLOR_PEAK",
        /// <summary>
        /// 0x21 is 33.
        /// </summary>
        WLAN_DEVICE_INTEL_6235_INDONESIA_JACKSON_PEAK = 0x21,       //"6235_INDONESIA_JACKSON_PEAK",
        /// <summary>
        /// 0x22 is 34.
        /// </summary>
        WLAN_DEVICE_INTEL_7260_INDONESIA_WILKINS_PEAK = 0x22,       //"7260_INDONESIA_WILKINS_PEAK",

        /// <summary>
        /// The 7265 codes run from 0x23 (35) to 0x27 (39) and carry no label comments.
        /// </summary>
        WLAN_DEVICE_INTEL_AC7265_GENERIC        = 0x23, 
        /// <summary>
        /// 0x24 is 36.
        /// </summary>
        WLAN_DEVICE_INTEL_AC7265_SAR            = 0x24, 
        /// <summary>
        /// 0x25 is 37.
        /// </summary>
        WLAN_DEVICE_INTEL_AC7265_INDONESIA      = 0x25, 
        /// <summary>
        /// 0x26 is 38.
        /// </summary>
        WLAN_DEVICE_INTEL_N7265_GENERIC         = 0x26, 
        /// <summary>
        /// 0x27 is 39, the highest Intel code in this enum.
        /// </summary>
        WLAN_DEVICE_INTEL_N7265_INDONESIA       = 0x27,
    }

    /// <summary>
    /// Related with RtcGetModelIntegrateData() function
    /// Added for support Atheros WLAN device
    /// </summary>
    public enum WLAN_ATHEROS_DEVICE_INTEGRATE
    {
        /// <summary>
        /// Atheros codes start at 0x03ea (1002), which puts them well clear of the Intel range of
        /// 0x00 to 0x27.
        /// </summary>
        WLAN_DEVICE_ATHEROS_TYPE_ATHEROS_UNKNOWN = 0x03ea,          //"ATHEROS_UNKNOWN",
        /// <summary>
        /// The codes run consecutively.
        /// </summary>
        WLAN_DEVICE_ATHEROS_TYPE_ATHEROS_AR5006EGS = 0x03eb,        //"ATHEROS_AR5006EGS",
        /// <summary>
        /// 0x03ec is 1004.
        /// </summary>
        WLAN_DEVICE_ATHEROS_TYPE_ATHEROS_AR9283 = 0x03ec,           //"ATHEROS_AR9283",
        /// <summary>
        /// 0x03ed is 1005.
        /// </summary>
        WLAN_DEVICE_ATHEROS_TYPE_ATHEROS_AR928X_ES = 0x03ed,        //"ATHEROS_AR928X_ES",
        /// <summary>
        /// 0x03ee is 1006.
        /// </summary>
        WLAN_DEVICE_ATHEROS_TYPE_ATHEROS_AR928X_MP = 0x03ee,        //"ATHEROS_AR928X_MP",
        /// <summary>
        /// 0x03ef is 1007.
        /// </summary>
        WLAN_DEVICE_ATHEROS_TYPE_ATHEROS_AR9285  = 0x03ef,          //"ATHEROS_AR9285",
        /// <summary>
        /// 0x03f0 is 1008.
        /// </summary>
        WLAN_DEVICE_ATHEROS_TYPE_ATHEROS_AR9485  = 0x03f0,          //"ATHEROS_AR9485",
        /// <summary>
        /// 0x03f1 is 1009.
        /// </summary>
        WLAN_DEVICE_ATHEROS_TYPE_ATHEROS_AR9485_WIN8  = 0x03f1,     //"ATHEROS_AR9485_WIN8",
        /// <summary>
        /// 0x03f2 is 1010, the same number as CAMERA_FRONT_DEVICE_SUNNY_50M. The enum type decides
        /// the meaning.
        /// </summary>
        WLAN_DEVICE_ATHEROS_TYPE_ATHEROS_AR9485_3012  = 0x03f2,     //"ATHEROS_AR9485_3012",
    }
    #endregion//WLAN

    #region//TOUCH_SCREEN
    /// <summary>
    /// All values have the 0x8000 bit set. The low bits give the touch type, from 0x8001 to 0x8005.
    /// </summary>
    public enum TOUCH_SCREEN__DEVICE_INTEGRATE
    {
        /// <summary>
        /// 0x8000 alone means a touch screen is present, with no type given.
        /// </summary>
        TOUCH_SCREEN_DEVICE_EXIST = 0x8000,                                         //"TOUCH_SCREEN_DEVICE_EXIST", 
        /// <summary>
        /// 0x8001 is 32769.
        /// </summary>
        TOUCH_SCREEN_TYPE_DIGITIZER_ONLY = 0x8001,                                  //"TOUCH_SCREEN_TYPE_DIGITIZER_ONLY",
        /// <summary>
        /// 0x8002 is 32770.
        /// </summary>
        TOUCH_SCREEN_TYPE_SINGLE_TOUCH_ONLY = 0x8002,                               //"TOUCH_SCREEN_TYPE_SINGLE_TOUCH_ONLY",
        /// <summary>
        /// 0x8003 is 32771.
        /// </summary>
        TOUCH_SCREEN_TYPE_SINGLE_TOUCH_AND_DIGITIZER = 0x8003,                      //"TOUCH_SCREEN_TYPE_SINGLE_TOUCH_AND_DIGITIZER",
        /// <summary>
        /// 0x8004 is 32772.
        /// </summary>
        TOUCH_SCREEN_TYPE_MULTI_TOUCH_ONLY = 0x8004,                                //"TOUCH_SCREEN_TYPE_MULTI_TOUCH_ONLY",
        /// <summary>
        /// 0x8005 is 32773.
        /// </summary>
        TOUCH_SCREEN_TYPE_MULTI_TOUCH_AND_DIGITIZER = 0x8005,                       //"TOUCH_SCREEN_TYPE_MULTI_TOUCH_AND_DIGITIZER"
    }
    #endregion
}
