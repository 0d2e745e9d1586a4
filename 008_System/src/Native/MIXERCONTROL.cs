/*
 * Mirrors the layout of the Windows mixer API's MIXERCONTROL. It holds a control's size field, id,
 * type, flags, item count and names, followed by six bounds slots and six metrics slots that the
 * properties read as the native unions.
 */
using System.Runtime.InteropServices;

namespace System.Native {
  internal struct MIXERCONTROL {
    private const int MIXER_SHORT_NAME_CHARS = 16;
    private const int MIXER_LONG_NAME_CHARS = 64;
    public  int Struct;
    public  int ControlID;
    public  MIXERCONTROL_CONTROLTYPE ControlType;
    public  MIXERCONTROL_CONTROLF Control;
    public  uint MultipleItems;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
    public  string ShortName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public  string Name;
    private int BoundsReserved0;
    private int BoundsReserved1;
    private int BoundsReserved2;
    private int BoundsReserved3;
    private int BoundsReserved4;
    private int BoundsReserved5;
    private int MetricsReserved0;
    private int MetricsReserved1;
    private int MetricsReserved2;
    private int MetricsReserved3;
    private int MetricsReserved4;
    private int MetricsReserved5;
    /// <summary>
    /// Minimum and Maximum use the first two bounds slots, which hold the control's range limits.
    /// </summary>
    public  int Minimum {
      get {
        return this.BoundsReserved0;
      }
      set {
        this.BoundsReserved0 = value;
      }
    }
    public  int Maximum {
      get {
        return this.BoundsReserved1;
      }
      set {
        this.BoundsReserved1 = value;
      }
    }
    /// <summary>
    /// Steps and CustomData read the same metrics slot, as the native union does, so setting one
    /// overwrites the other.
    /// </summary>
    public  int Steps {
      get {
        return this.MetricsReserved0;
      }
      set {
        this.MetricsReserved0 = value;
      }
    }
    public  int CustomData {
      get {
        return this.MetricsReserved0;
      }
      set {
        this.MetricsReserved0 = value;
      }
    }
  }
}
