/*
 * A sequential power status layout: line state, battery flags, charge percent, a reserved byte and
 * two battery times.
 */
namespace System.Native {
  using Runtime.InteropServices;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential)]
  public struct SYSTEM_POWER_STATUS {
    public AC_LINE ACLineStatus;
    public BATTERY_FLAG BatteryFlag;
    /// <summary>
    /// A byte, so the value can range from 0 to 255.
    /// </summary>
    public byte BatteryLifePercent;
    public byte Reserved1;

    /// <summary>
    /// The Description attribute only records the unit as metadata; the field itself is a plain int
    /// count.
    /// </summary>
    [Description("measured in seconds")]
    public int BatteryLifeTime;

    [Description("measured in seconds")]
    public int BatteryFullLifeTime;
  }
}
