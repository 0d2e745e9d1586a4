namespace System.Native.DeviceManagement.Hid.Headers
{
    /// <summary>
    /// Usages on the digitizer page, stored as 16-bit values to match the width of a usage code.
    /// Members after each explicit value count up by one. For example, PEN is 0x02, PUCK is 0x21
    /// and TABLET_PICK is 0x46.
    /// </summary>
    internal enum HID_USAGE_DIGITIZER : ushort
    {
        /// <summary>
        /// Zero marks an undefined usage. It is the value a default-initialised field of this type
        /// holds.
        /// </summary>
        UNDEFINED = 0x00,
        /// <summary>
        /// [CA] Defines a digitizer and designates the top-level collection.
        /// </summary>
        DIGITIZER = 0x01,
        /// <summary>
        /// [CA] Defines a pen digitizer and designates the top-level collection.
        /// </summary>
        PEN,
        /// <summary>
        /// [CA] Defines a light pen digitizer and designates the top-level collection.
        /// </summary>
        LIGHT_PEN,
        /// <summary>
        /// [CA] Defines a touch digitizer and designates the top-level collection.
        /// </summary>
        TOUCH_SCREEN,
        /// <summary>
        /// [CA] Defines a touch pad digitizer and designates the top-level collection.
        /// </summary>
        TOUCH_PAD,
        /// <summary>
        /// [CA] Defines a whiteboard digitizer and designates the top-level collection.
        /// </summary>
        WHITE_BOARD,
        /// <summary>
        /// [CA] Defines a coordinate measuring machine digitizer and designates the top-level collection.
        /// </summary>
        COORDINATE_MEASURING_MACHINE,
        /// <summary>
        /// [CA] Defines a 3D digitizer and designates the top-level collection.
        /// </summary>
        DIGITIZER_3D,
        /// <summary>
        /// [CA] Defines a stereo plotter digitizer and designates the top-level collection.
        /// </summary>
        STEREO_PLOTTER,
        /// <summary>
        /// [CA] Defines a articulated arm digitizer and designates the top-level collection.
        /// </summary>
        ARTICULATED_ARM,
        /// <summary>
        /// [CA] Defines a armature digitizer and designates the top-level collection.
        /// </summary>
        ARMATURE,
        /// <summary>
        /// [CA] Defines a multiple point digitizer and designates the top-level collection.
        /// </summary>
        MULTIPLE_POINT_DIGITIZER,
        /// <summary>
        /// [CA] Defines a free space wand digitizer and designates the top-level collection.
        /// </summary>
        FREE_SPACE_WAND,
        /// <summary>
        /// [CL] Defines the logical stylus to system association and designates the stylus collection.
        /// </summary>
        STYLUS = 0x20,
        /// <summary>
        /// [CL] Defines the logical puck to system association.
        /// </summary>
        PUCK,
        /// <summary>
        /// [CL] Defines the logical finger to system association.
        /// </summary>
        FINGER,
        /// <summary>
        /// [DV] Indicates pressure applied by the tip of the device along its principle symmetry axis.
        /// </summary>
        TIP_PRESSURE = 0x30,
        /// <summary>
        /// [DV] Indicates barrel switch pressure.
        /// </summary>
        BARREL_PRESSURE,
        /// <summary>
        /// [MC] Indicates that the device is within proximity of the tool’s sensing range (not in direct contact with the writing surface).
        /// </summary>
        IN_RANGE,
        /// <summary>
        /// [MC] Indicates that the tool is in contact with the writing surface.
        /// </summary>
        TOUCH,
        /// <summary>
        /// [MC] Inverted usage of Touch.
        /// </summary>
        UNTOUCH,
        /// <summary>
        /// [MC] Short-lived usage similar to Touch, except that Tap is not associated with a page 1 Tip Pressure.
        /// </summary>
        TAP,
        /// <summary>
        /// [DV] An element status reporting the quality of the input being reported.
        /// </summary>
        QUALITY,
        /// <summary>
        /// [MC] Indicates that the input reported is calculated from raw data.
        /// </summary>
        DATA_VALID,
        /// <summary>
        /// [DV] Identifies a logical tool device within a set of logical tool devices.
        /// </summary>
        TRANSDUCER_INDEX,
        /// <summary>
        /// [DV] Identifies discrete function keys that are part of a digitizer tablet.
        /// </summary>
        TABLET_FUNCTION_KEYS,
        /// <summary>
        /// [DV] Identifies discrete program keys that are part of a digitizer tablet.
        /// </summary>
        PROGRAM_CHANGE_KEYS,
        /// <summary>
        /// [DF] Indicates the current power level of the tool’s battery or friction brake.
        /// </summary>
        BATTERY_STRENGTH,
        /// <summary>
        /// [MC] Indicates that the tool has reversed polarity. This control allows an eraser control to be provided on a middle pen.
        /// </summary>
        INVERT,
        /// <summary>
        /// [DV] Indicates the X-coordinate of the tip of a stylus.
        /// </summary>
        X_TILT,
        /// <summary>
        /// [DV] Indicates the Y-coordinate of the tip of a stylus.
        /// </summary>
        Y_TILT,
        /// <summary>
        /// [DV] Indicates the clockwise rotation of the tool around the Z-axis.
        /// </summary>
        AZIMUTH,
        /// <summary>
        /// [DV] Indicates the angle to the Z-axis in the Y-Z plane.
        /// </summary>
        ALTITUDE,
        /// <summary>
        /// [DV] Indicates the clockwise rotation of the cursor around the axis through the center of the cursor and perpendicular to the X/Y surface.
        /// </summary>
        TWIST,
        /// <summary>
        /// [MC] Indicates that the tool is in a condition such that a “tap” event should be generated equivalent to a button 1 depression.
        /// </summary>
        TIP_SWITCH,
        /// <summary>
        /// [MC] Indicates that the tool is in a condition such that a “tap” event should be generated equivalent to a button 3 depression.
        /// </summary>
        SECONDARY_TIP_SWITCH,
        /// <summary>
        /// [MC] Indicates that the tool is in a condition such that a “tap” event should be generated equivalent to a button 2 depression.
        /// </summary>
        BARREL_SWITCH,
        /// <summary>
        /// [MC] Indicates that the tool’s invert proximity will generate a button 3 depression instead of button 1.
        /// </summary>
        ERASER,
        /// <summary>
        /// [MC] When set, indicates that the tool is in a condition such that its proximity and select state are of interest despite the tool being out of range.
        /// </summary>
        TABLET_PICK,
    }
}
