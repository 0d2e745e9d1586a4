/*
 * Usage IDs of the alphanumeric display page as ushort values with explicit numbers. Members fall
 * in blocks: display types at 0x00 to 0x02, character display controls at 0x20 to 0x4D, bitmap
 * settings at 0x80 to 0x88, blit at 0x8A to 0x8F and soft buttons at 0x90 to 0x95.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_USAGE_ALPHANUMERIC_DISPLAY : ushort
    {
        /// <summary>
        /// Values 0x03 to 0x1F have no member. Casting one of them gives an undefined value whose
        /// ToString is just the number.
        /// </summary>
        UNDEFINED = 0x00,
        ALPHANUMERIC_DISPLAY = 0x01,
        BITMAPPED_DISPLAY = 0x02,

        /// <summary>
        /// Because every value is explicit, reordering lines changes nothing, but editing a number
        /// changes which device usage the name matches.
        /// </summary>
        DISPLAY_ATTRIBUTES_REPORT = 0x20,
        ASCII_CHARACTER_SET = 0x21,
        DATA_READ_BACK = 0x22,
        FONT_READ_BACK = 0x23,
        DISPLAY_CONTROL_REPORT = 0x24,
        CLEAR_DISPLAY = 0x25,
        DISPLAY_ENABLE = 0x26,
        SCREEN_SAVER_DELAY_SV_OR = 0x27,
        SCREEN_SAVER_ENABLE = 0x28,
        VERTICAL_SCROLL_SF_OR = 0x29,
        HORIZONTAL_SCROLL_SF_OR = 0x2A,
        CHARACTER_REPORT = 0x2B,
        DISPLAY_DATA = 0x2C,
        DISPLAY_STATUS = 0x2D,
        STAT_NOT_READY = 0x2E,
        STAT_READY = 0x2F,
        ERR_NOT_A_LOADABLE_CHARACTER = 0x30,
        ERR_FONT_DATA_CANNOT_BE_READ = 0x31,
        CURSOR_POSITION_REPORT = 0x32,
        ROW = 0x33,
        COLUMN = 0x34,
        ROWS = 0x35,
        COLUMNS = 0x36,
        CURSOR_PIXEL_POSITIONING = 0x37,
        CURSOR_MODE = 0x38,
        CURSOR_ENABLE = 0x39,
        CURSOR_BLINK = 0x3A,
        FONT_REPORT = 0x3B,
        FONT_DATA_BUFFERED_BYTE = 0x3C,
        CHARACTER_WIDTH = 0x3D,
        CHARACTER_HEIGHT = 0x3E,
        CHARACTER_SPACING_HORIZONTAL = 0x3F,
        CHARACTER_SPACING_VERTICAL = 0x40,
        UNICODE_CHARACTER_SET = 0x41,
        FONT_SEGMENT_7 = 0x42,
        SEGMENT_7_DIRECT_MAP = 0x43,
        FONT_14_SEGMENT = 0x44,
        SEGMENT_14_DIRECT_MAP = 0x45,
        DISPLAY_BRIGHTNESS = 0x46,
        DISPLAY_CONTRAST = 0x47,
        CHARACTER_ATTRIBUTE = 0x48,
        ATTRIBUTE_READBACK = 0x49,
        ATTRIBUTE_DATA = 0x4A,
        CHAR_ATTR_ENHANCE = 0x4B,
        CHAR_ATTR_UNDERLINE = 0x4C,
        CHAR_ATTR_BLINK = 0x4D,

        /// <summary>
        /// Values 0x4E to 0x7F have no member, and neither does 0x82 inside this block.
        /// </summary>
        BITMAP_SIZE_X = 0x80,
        BITMAP_SIZE_Y = 0x81,
        // Reserved= 0x82
        BIT_DEPTH_FORMAT = 0x83,
        DISPLAY_ORIENTATION = 0x84,
        PALETTE_REPORT = 0x85,
        PALETTE_DATA_SIZE = 0x86,
        PALETTE_DATA_OFFSET = 0x87,
        PALETTE_DATA_BUFFERED_BYTES = 0x88,

        /// <summary>
        /// 0x89 has no member between the palette and blit blocks.
        /// </summary>
        BLIT_REPORT = 0x8A,
        BLIT_RECTANGLE_X1 = 0x8B,
        BLIT_RECTANGLE_Y1 = 0x8C,
        BLIT_RECTANGLE_X2 = 0x8D,
        BLIT_RECTANGLE_Y2 = 0x8E,
        BLIT_DATA_BUFFERED_BYTES = 0x8F,

        /// <summary>
        /// The soft button usages end the page at 0x95.
        /// </summary>
        SOFT_BUTTON = 0x90,
        SOFT_BUTTON_ID = 0x91,
        SOFT_BUTTON_SIDE = 0x92,
        SOFT_BUTTON_OFFSET_1 = 0x93,
        SOFT_BUTTON_OFFSET_2 = 0x94,
        SOFT_BUTTON_REPORT = 0x95,
    }
}
