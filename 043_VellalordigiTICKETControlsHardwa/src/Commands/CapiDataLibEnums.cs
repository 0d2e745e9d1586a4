/*
 * Declares internal enums that name the numeric codes used by the scanner command layer: status
 * results, scanner and protocol kinds, serial line settings, attribute operations, event
 * subscriptions and event kinds, image formats, LED and beeper settings, host variants and barcode
 * symbologies. The numbers carry the meaning, so renumbering a member changes every value cast to
 * or from it. Several enums use short as their underlying type.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning.Commands
{
    /// <summary>
    /// Success (0) is the only success code. Failures are grouped by hundreds: 100s cover handles
    /// and arguments, 200s open and close state, 300s XML, 500s updates. Casting an unlisted
    /// integer gives an unnamed value, so Enum.IsDefined should be checked before relying on its
    /// name.
    /// </summary>
    enum ScannerStatus
    {
        Success = 0,

        Failed = 1,

        Locked = 10,

        InvalidAppHandle = 100,

        CommLibUnavailable = 101,

        NullBufferPointer = 102,

        InvalidBufferPointer = 103,

        IncorrectBufferSize = 104,

        DuplicateTypes = 105,

        IncorrectNumberOfTypes = 106,

        InvalidArgument = 107,

        InvalidScannerId = 108,

        IncorrectNumberOfEvents = 109,

        DuplicateEventId = 110,

        InvalidEventId = 111,

        DeviceUnavailable = 112,

        InvalidOpCode = 113,

        InvalidType = 114,

        AsyncNotSupported = 115,

        OpCodeNotSupported = 116,

        OperationFailed = 117,

        RequestFailed = 118,

        AlreadyOpened = 200,

        AlreadyClosed = 201,

        Closed = 202,

        InvalidInXml = 300,

        XmlReaderNotCreated = 301,

        XmlReaderInputNotSet = 302,

        XmlReaderPropertyNotSet = 303,

        XmlWriterNotCreated = 304,

        XmlWriterOutputNotSet = 305,

        XmlWriterPropertyNotSet = 306,

        CantReadXmlElement = 307,

        InvalidArgumentInXml = 308,

        WriteXmlFail = 309,

        InXmlExceedLength = 310,

        ExceedBufferLength = 311,

        NullPointer = 400,

        DuplicateClient = 401,

        InvalidDatFile = 500,

        UpdateFailedInScanner = 501,

        ReadFailedDatFile = 502,

        UpdateInProgress = 503,

        UpdateAlreadyAborted = 504,

        UpdateAborted = 505,

        ScannerDettached = 506,

        SoftwareComponentResident = 600
    }

    /// <summary>
    /// Stored as short. All is 1, so default(ScannerType) is 0 and matches no member. By contrast,
    /// Protocol.All is 0.
    /// </summary>
    enum ScannerType : short
    {
        All = 1,

        Snapi = 2,

        Ssi = 3,

        Rsm = 4,

        Imaging = 5,

        IbmHid = 6,

        NixdorfModeB = 7,

        HidKeyboard = 8,

        IbmTableTop = 9
    }

    enum Protocol
    {
        All = 0,

        HidKeyboard = 1,

        IbmHandheld = 2,

        Snapi = 3
    }

    enum Parity
    {
        None = 0,

        Odd = 1,

        Even = 2,

        Mark = 3,

        Space = 4

    }

    /// <summary>
    /// The stored number is an index, not a count of stop bits. For example, OneAndOneHalf is 1 and
    /// Two is 2.
    /// </summary>
    enum StopBits
    {
        One = 0,

        OneAndOneHalf = 1,

        Two = 2
    }


    /// <summary>
    /// Names the operation kinds Get, GetAll, GetNext, GetOffset, Set and Store as the codes 1 to
    /// 6.
    /// </summary>
    enum ScannerAttributeType
    {
        GetAll = 1,
        Get = 2,
        GetNext = 3,
        GetOffset = 4,
        Set = 5,
        Store = 6
    }

    /// <summary>
    /// Values are distinct powers of two, so several subscriptions can be OR-ed into one value. For
    /// example, Barcode | Pnp is 1 | 16 = 17. Without a Flags attribute, ToString on 17 prints the
    /// number rather than the names.
    /// </summary>
    enum SubscriptionType
    {
        Barcode = 1,
        Image = 2,
        Video = 4,
        Rmd = 8,
        Pnp = 16,
        Other = 32
    }

    /// <summary>
    /// ErrorOrStatus is 2 here but 16 in RmdEventType, so a received code must be compared against
    /// the enum that matches its event family.
    /// </summary>
    enum ImageEventType : short
    {
        Complete = 1,
        ErrorOrStatus = 2
    }

    enum VideoEventType : short
    {
        Complete = 1
    }

    enum RmdEventType : short
    {
        SessionStart = 11,
        DownloadStart = 12,
        DownloadProgress = 13,
        DownloadEnd = 14,
        SessionEnd = 15,
        ErrorOrStatus = 16
    }
    enum NotificationEventType : short
    {
        DecodeMode=1,
        SnapshotMode =2,
        VideoMode =3
    }

    /// <summary>
    /// No explicit values, so Attached is 0 and Detached is 1. A default-initialised value reads as
    /// Attached.
    /// </summary>
    enum PnpEventType : short
    {
        Attached,
        Detached
    }

    /// <summary>
    /// Value 2 has no member, so casting 2 gives an unnamed ImageFormat.
    /// </summary>
    enum ImageFormat
    {
        Jpeg = 1,
        Bmp = 3,
        Tiff = 4
    }

    /// <summary>
    /// Implicit numbering gives Yellow 1 and Red 2.
    /// </summary>
    enum LedType
    {
        Green = 0,
        Yellow,
        Red
    }

    /// <summary>
    /// Implicit numbering runs from Off 0 to High 3, so larger numbers mean louder.
    /// </summary>
    enum SpeakerVolume
    {
        Off = 0,
        Low,
        Medium,
        High
    }

    enum HostVariant
    {
        UsbIbmHid = 0,
        UsbHidKB = 1,
        UsbSnapiWithImaging = 2,
        UsbSnapiWithoutImaging = 3,
        UsbCdcSerialEmulation = 4
    }

    /// <summary>
    /// Members are not in ascending order: MICRO_QR_CODE (44) and AZTEC (45) come last. This is
    /// harmless because every value is explicit. Numbers in the gaps, such as 41, cast to unnamed
    /// values.
    /// </summary>
    enum SymbologyType
    {
        NOT_APP = 0,
        CODE_39 = 1,
        CODABAR = 2,
        CODE_128 = 3,
        D2OF5 = 4,
        IATA = 5,
        I2OF5 = 6,
        CODE93 = 7,
        UPCA = 8,
        UPCE0 = 9,
        EAN8 = 10,
        EAN13 = 11,
        CODE11 = 12,
        CODE49 = 13,
        MSI = 14,
        EAN128 = 15,
        UPCE1 = 16,
        PDF417 = 17,
        CODE16K = 18,
        C39FULL = 19,
        UPCD = 20,
        TRIOPTIC = 21,
        BOOKLAND = 22,
        COUPON = 23,
        NW7 = 24,
        ISBT128 = 25,
        MICRO_PDF = 26,
        DATAMATRIX = 27,
        QR_CODE = 28,
        MICRO_PDF_CCA = 29,
        POSTNET_US = 30,
        PLANET_CODE = 31,
        CODE_32 = 32,
        ISBT128_CON = 33,
        JAPAN_POSTAL = 34,
        AUS_POSTAL = 35,
        DUTCH_POSTAL = 36,
        MAXICODE = 37,
        CANADIN_POSTAL = 38,
        UK_POSTAL = 39,
        MACRO_PDF = 40,
        RSS14 = 48,
        RSS_LIMITET = 49,
        RSS_EXPANDED = 50,
        SCANLET = 55,
        UPCA_2 = 72,
        UPCE0_2 = 73,
        EAN8_2 = 74,
        EAN13_2 = 75,
        UPCE1_2 = 80,
        CCA_EAN128 = 81,
        CCA_EAN13 = 82,
        CCA_EAN8 = 83,
        CCA_RSS_EXPANDED = 84,
        CCA_RSS_LIMITED = 85,
        CCA_RSS14 = 86,
        CCA_UPCA = 87,
        CCA_UPCE = 88,
        CCC_EAN128 = 89,
        TLC39 = 90,
        CCB_EAN128 = 97,
        CCB_EAN13 = 98,
        CCB_EAN8 = 99,
        CCB_RSS_EXPANDED = 100,
        CCB_RSS_LIMITED = 101,
        CCB_RSS14 = 102,
        CCB_UPCA = 103,
        CCB_UPCE = 104,
        SIGNATURE_CAPTURE = 105,
        MATRIX2OF5 = 113,
        CHINESE2OF5 = 114,
        UPCA_5 = 136,
        UPCE0_5 = 137,
        EAN8_5 = 138,
        EAN13_5 = 139,
        UPCE1_5 = 144,
        MACRO_MICRO_PDF = 154,
        MICRO_QR_CODE = 44,
        AZTEC = 45
    }
}
