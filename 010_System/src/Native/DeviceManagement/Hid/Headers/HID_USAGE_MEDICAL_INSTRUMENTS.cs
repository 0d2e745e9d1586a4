/*
 * Usage IDs of the HID Medical Instruments page as ushort values, grouped in blocks that each
 * start at an explicit base and count on by one.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_USAGE_MEDICAL_INSTRUMENTS : ushort
    {
        UNDEFINED = 0x00,
        MEDICAL_ULTRASOUND = 0x01,
        VCR_ACQUISITION = 0x20,
        /// <summary>
        /// FREEZE_THAW through MICROPHONE_ENABLE take 0x21 to 0x27.
        /// </summary>
        FREEZE_THAW,
        CLIP_STORE,
        UPDATE,
        NEXT,
        SAVE,
        PRINT,
        MICROPHONE_ENABLE,
        CINE = 0x40,
        TRANSMIT_POWER,
        VOLUME,
        FOCUS,
        DEPTH,
        SOFT_STEP_PRIMARY = 0x60,
        SOFT_STEP_SECONDARY,
        DEPTH_GAIN_COMPENSATION = 0x70,
        ZOOM_SELECT = 0x80,
        /// <summary>
        /// ZOOM_ADJUST through MODE_2D_ADJUST run 0x81 to 0x89, alternating select and adjust
        /// usages.
        /// </summary>
        ZOOM_ADJUST,
        SPECTRAL_DOPPLER_MODE_SELECT,
        SPECTRAL_DOPPLER_ADJUST,
        COLOR_DOPPLER_MODE_SELECT,
        COLOR_DOPPLER_ADJUST,
        MOTION_MODE_SELECT,
        MOTION_MODE_ADJUST,
        MODE_2D_SELECT,
        MODE_2D_ADJUST,
        SOFT_CONTROL_SELECT = 0xA0,
        SOFT_CONTROL_ADJUST,
    }
}
