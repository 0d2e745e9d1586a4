namespace System.Native.DeviceManagement.Hid.Headers
{
    /// <summary>
    /// Usages on the generic desktop page. Implicit members follow the member written just before
    /// them, not numeric order. Because SYSTEM_CTL is 0x80 and is listed before X, the values of X
    /// and the members after it depend on their own explicit starts.
    /// </summary>
    internal enum HID_USAGE_GENERIC_DESKTOP : ushort
    {
        /// <summary>
        /// POINTER is 0x01 and MOUSE follows as 0x02. Code 0x03 has no named member.
        /// </summary>
        POINTER = 0x0001,
        MOUSE,
        /// <summary>
        /// [CA] Collections using the Joystick usage generally are Application collections.
        /// </summary>
        JOYSTICK = 0x0004,
        /// <summary>
        /// GAMEPAD is 0x05, KEYBOARD is 0x06 and KEYPAD is 0x07, all counted from JOYSTICK.
        /// </summary>
        GAMEPAD,
        /// <summary>
        /// [CA] Collections using the Keyboard or Keypad usage classes generally are Application collections.
        /// </summary>
        KEYBOARD,
        /// <summary>
        /// [CA] Collections using the Keyboard or Keypad usage classes generally are Application collections.
        /// </summary>
        KEYPAD,
        /// <summary>
        /// Placed before the axis usages but given 0x80 explicitly. The SYSCTL_ members restart at
        /// 0x81 on their own, so this entry and those members stay consecutive in value even though
        /// they are apart in the source.
        /// </summary>
        SYSTEM_CTL = 0x0080,
        /// <summary>
        /// [DV] Movement is measured in this usage, which is generally represented as a signed integer. The units of measurement depend upon the operating environment and are not specified by the HID class definition. 
        /// </summary>
        X = 0x0030,
        /// <summary>
        /// [DV] Movement is measured in this usage, which is generally represented as a signed integer. The units of measurement depend upon the operating environment and are not specified by the HID class definition. 
        /// </summary>
        Y,
        /// <summary>
        /// [DV] Linear movement along the z-axis, measured in unspecified units
        /// </summary>
        Z,
        /// <summary>
        /// [DV] Rotation on the x-axis, Counter Clockwise. Axis is a ray from origin (l,0,0) to infinity.
        /// </summary>
        RX,
        /// <summary>
        /// [DV] Rotation on the y-axis, Counter Clockwise. Axis is a ray from origin (0,l,0) to infinity.
        /// </summary>
        RY,
        /// <summary>
        /// [DV] Specifies that the usage associated with the same physical collection is rotational motion measured around the z-axis. This usage is also known as twist. For a pointing device rotation around the z-axis is a rotation around the axis that goes into the X/Y surface.
        /// </summary>
        RZ,
        /// <summary>
        /// [DV] This control is in the form of a slider.
        /// </summary>
        SLIDER,
        /// <summary>
        /// [DV] This control is a rotating device, with the HID class-specified characteristics that • it is not self-centering • the zero point can be anywhere • the interface is asynchronous
        /// </summary>
        DIAL,
        /// <summary>
        /// [DV] This control is a rotating device, with the HID class-specified characteristics that • it is self-centering • the zero point is the centered position • the interface is asynchronous
        /// </summary>
        WHEEL,
        /// <summary>
        /// A switch that uses N-ary values or angle measurements, i.e., that can report multiple pressure points, rather than an on/off binary switch, rocker, or other single-pressure-point switch.
        /// </summary>
        HATSWITCH,
        /// <summary>
        /// [CL] This control is used by features where a variable number of fields in a preceding report determine the number of events in the report. In such cases, the Counted Buffer usage is associated with an array preceded by a Buffer Byte Count item definition.
        /// </summary>
        COUNTED_BUFFER,
        /// <summary>
        /// [DV] This control is the actual number of bytes in the Counted Buffer.
        /// </summary>
        BYTE_COUNT,
        /// <summary>
        /// [DV] This device has been sitting idle for a period of time. It has requested the host to wake it up.
        /// </summary>
        MOTION_WAKEUP,
        /// <summary>
        /// [DV] Movement is measured in this usage, which is generally represented as a signed integer. The units of measurement depend upon the operating environment and are not specified by the HID class definition. 
        /// </summary>
        VX = 0x0040,
        /// <summary>
        /// [DV] Movement is measured in this usage, which is generally represented as a signed integer. The units of measurement depend upon the operating environment and are not specified by the HID class definition. 
        /// </summary>
        VY,
        /// <summary>
        /// [DV] This control captures fine control for a precise velocity value along the z-axis and is measured in unspecified units.
        /// </summary>
        VZ,
        /// <summary>
        /// [DV] This control captures fine control for a precise velocity value along the x-axis and is measured in degrees/second.
        /// </summary>
        VBRX,
        /// <summary>
        /// [DV] This control captures fine control for a precise velocity value about y-axis.
        /// </summary>
        VBRY,
        /// <summary>
        /// [DV] This control captures fine control for a precise velocity value about z-axis.
        /// </summary>
        VBRZ,
        /// <summary>
        /// [DV] This control captures fine control for a precise velocity value along the velocity vector.
        /// </summary>
        VNO,
        /// <summary>
        /// [CA] A system control button used in conjunction with other controls to indicate button to power down the computer.
        /// </summary>
        SYSCTL_POWER = 0x0081,
        /// <summary>
        /// [CA] A system control button used in conjunction with other controls to to indicate button to put the computer to sleep.
        /// </summary>
        SYSCTL_SLEEP,
        /// <summary>
        /// [CA] A system control button used in conjunction with other controls to indicate button to wake the computer.
        /// </summary>
        SYSCTL_WAKE,
        /// <summary>
        /// [CA] A system control button used in conjunction with other controls to to indicate button to invoke the action normally associated with the secondary mouse button.
        /// </summary>
        SYSCTL_CONTEXT_MENU,
        /// <summary>
        /// [CA] A system control button used in conjunction with other controls to indicate an invocation of the application’s “main menu” (analogous to selecting the Main Menu on a game console), a universal help request, or other similar command.
        /// </summary>
        SYSCTL_MAIN_MENU,
        /// <summary>
        /// [CA] A system control button used in conjunction with other controls to indicate an invocation of the application’s “menu” feature.
        /// </summary>
        SYSCTL_APP_MENU,
        /// <summary>
        /// [CA] A system control button used in conjunction with other controls to indicate an invocation of the application’s “more” help feature (analogous to selecting the Help button on a game console).
        /// </summary>
        SYSCTL_HELP_MENU,
        /// <summary>
        /// [CA] A system control button used in conjunction with other controls to indicate an invocation of the application’s exit feature (analogous to selecting the Exit button on a game console).
        /// </summary>
        SYSCTL_MENU_EXIT,
        /// <summary>
        /// [CA] A system control button used in conjunction with other controls to indicate the default primary action (non-alterative) and corresponds to a single mouse click.
        /// </summary>
        SYSCTL_MENU_SELECT,
        /// <summary>
        /// [CA] A system control button used in conjunction with other controls for indicating that the user intends to manage the navigation of the application.
        /// </summary>
        SYSCTL_MENU_RIGHT,
        /// <summary>
        /// [CA] A system control button used in conjunction with other controls for indicating that the user intends to manage the navigation of the application.
        /// </summary>
        SYSCTL_MENU_LEFT,
        /// <summary>
        /// [CA] A system control button used in conjunction with other controls for indicating that the user intends to manage the navigation of the application.
        /// </summary>
        SYSCTL_MENU_UP,
        /// <summary>
        /// [CA] A system control button used in conjunction with other controls for indicating that the user intends to manage the navigation of the application.
        /// </summary>
        SYSCTL_MENU_DOWN,
    }
}
