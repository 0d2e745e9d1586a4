/*
 * Numbers each command opcode passed through ExecCommand, which receives the integer value
 * directly, so every number must stay exactly as listed. Codes are grouped by thousands: 1000s for
 * version and event registration, 1500s for claiming and releasing, 2000s for device control and
 * parameters, 3000 to 4000 for capture, 5000s for attributes and firmware, and 6000s for actions
 * and keyboard emulation.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning.Commands
{
    internal enum CommandCode
    {
        GET_VERSION = 1000,
        REGISTER_FOR_EVENTS = 1001,
        UNREGISTER_FOR_EVENTS = 1002,
        CLAIM_DEVICE = 1500,
        RELEASE_DEVICE = 1501,
        ABORT_MACROPDF = 2000,
        ABORT_UPDATE_FIRMWARE = 2001,
        DEVICE_AIM_OFF = 2002,
        DEVICE_AIM_ON = 2003,
        FLUSH_MACROPDF = 2005,
        GET_ALL_PARAMETERS = 2006,
        GET_PARAMETERS = 2007,
        DEVICE_GET_SCANNER_CAPABILITIES = 2008,
        DEVICE_LED_OFF = 2009,
        DEVICE_LED_ON = 2010,
        DEVICE_PULL_TRIGGER = 2011,
        DEVICE_RELEASE_TRIGGER = 2012,
        DEVICE_SCAN_DISABLE = 2013,
        DEVICE_SCAN_ENABLE = 2014,
        SET_PARAMETER_DEFAULTS = 2015,
        DEVICE_SET_PARAMETERS = 2016,
        SET_PARAMETER_PERSISTANCE = 2017,
        DEVICE_BEEP_CONTROL = 2018,
        REBOOT_SCANNER = 2019,
        DEVICE_CAPTURE_IMAGE = 3000,
        ABORT_IMAGE_XFER = 3001,
        DEVICE_CAPTURE_BARCODE = 3500,
        DEVICE_CAPTURE_VIDEO = 4000,
        RSM_ATTR_GETALL = 5000,
        RSM_ATTR_GET = 5001,
        RSM_ATTR_GETNEXT = 5002,
        RSM_ATTR_SET = 5004,
        RSM_ATTR_STORE = 5005,
        GET_DEVICE_TOPOLOGY = 5006,
        START_NEW_FIRMWARE = 5014,
        UPDATE_ATTRIB_META_FILE = 5015,
        UPDATE_FIRMWARE = 5016,
        UPDATE_FIRMWARE_FROM_PLUGIN = 5017,
        SET_ACTION = 6000,
        KEYBOARD_EMULATOR_ENABLE = 6300,
        KEYBOARD_EMULATOR_SET_LOCALE = 6301,
        KEYBOARD_EMULATOR_GET_CONFIG = 6302
    }
}
