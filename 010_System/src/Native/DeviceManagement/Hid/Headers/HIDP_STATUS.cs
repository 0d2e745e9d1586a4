/*
 * Status codes packed as a severity nibble in bits 28 to 31, 0x11 in bits 16 to 27, and a code
 * number in the low bits. For example, SUCCESS is 0x00110000 and VALUE_OUT_OF_RANGE is 0xC0110005.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HIDP_STATUS : uint
    {
        SUCCESS = (0x0 << 28) | (0x11 << 16) | 0,
        /// <summary>
        /// NULL is 0x80110001 and INVALID_PREPARSED_DATA is 0xC0110001. They share code 1 and
        /// differ only in severity, so compare whole values. The u suffix is needed because
        /// shifting an int by 28 would overflow int.
        /// </summary>
        NULL = (0x8u << 28) | (0x11 << 16) | 1,
        INVALID_PREPARSED_DATA = (0xCu << 28) | (0x11 << 16) | 1,
        INVALID_REPORT_TYPE = (0xCu << 28) | (0x11 << 16) | 2,
        INVALID_REPORT_LENGTH = (0xCu << 28) | (0x11 << 16) | 3,
        USAGE_NOT_FOUND = (0xCu << 28) | (0x11 << 16) | 4,
        VALUE_OUT_OF_RANGE = (0xCu << 28) | (0x11 << 16) | 5,
        BAD_LOG_PHY_VALUES = (0xCu << 28) | (0x11 << 16) | 6,
        BUFFER_TOO_SMALL = (0xCu << 28) | (0x11 << 16) | 7,
        INTERNAL_ERROR = (0xCu << 28) | (0x11 << 16) | 8,
        I8042_TRANS_UNKNOWN = (0xCu << 28) | (0x11 << 16) | 9,
        INCOMPATIBLE_REPORT_ID = (0xCu << 28) | (0x11 << 16) | 10,
        NOT_VALUE_ARRAY = (0xCu << 28) | (0x11 << 16) | 11,
        IS_VALUE_ARRAY = (0xCu << 28) | (0x11 << 16) | 12,
        DATA_INDEX_NOT_FOUND = (0xCu << 28) | (0x11 << 16) | 13,
        DATA_INDEX_OUT_OF_RANGE = (0xCu << 28) | (0x11 << 16) | 14,
        BUTTON_NOT_PRESSED = (0xCu << 28) | (0x11 << 16) | 15,
        REPORT_DOES_NOT_EXIST = (0xCu << 28) | (0x11 << 16) | 16,
        NOT_IMPLEMENTED = (0xCu << 28) | (0x11 << 16) | 32,
    }
}
