/*
 * Static, non-instantiable counterpart of SystemInformation that answers screen, window, input and
 * session queries. Most properties read a value through Win32.GetSystemMetrics, and those
 * returning a Size pair the CX metric as the width with the CY metric as the height. A few
 * properties forward to SystemInformation or SystemParameters, call Win32 display and caret
 * functions, or read the registry through GetRegistryValue. Members marked Obsolete with the error
 * flag set cannot be compiled against, so their bodies are out of reach for ordinary callers.
 * Multi-monitor support and the power status are fetched on first read and then kept in static
 * fields.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Native;
using System.Text;

namespace System.Windows.Forms
{
	public class SystemInformationCF
	{
		#region Private Members

		/// <summary>
		/// _CheckMultiMonitorSupport records whether _MultiMonitorSupport has been filled in yet;
		/// the two are used only through the MultiMonitorSupport property.
		/// </summary>
		private static bool _CheckMultiMonitorSupport;
		private static bool _MultiMonitorSupport;

    /// <summary>
    /// Stays null until PowerStatus is first read; after that, the same object reference is handed
    /// back on every read.
    /// </summary>
    private static PowerStatus _PowerStatus;

		#endregion

		#region Public Properties

		/// <summary>
		/// The true argument turns any reference to this member into a compile-time error; every
		/// member marked this way below behaves the same.
		/// </summary>
		[ObsoleteAttribute("Not Supported", true)]
		public static int ActiveWindowTrackingDelay
		{
			get
			{ return 0; } // This stub always return zero
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static ArrangeDirection ArrangeDirection
		{
			// ANDing the ARRANGE metric with the Down value keeps only the bits that Down has set,
			// and discards every other bit of the metric.
			get
			{ return (ArrangeDirection)((int)ArrangeDirection.Down & Win32.GetSystemMetrics(SM.ARRANGE)); }
		}

    [ObsoleteAttribute("Not Supported", true)]
    public static ArrangeStartingPosition ArrangeStartingPosition
		{
			// ANDing with the union of the five starting-position values keeps only the ARRANGE
			// bits that belong to one of them, so the cast yields a combination of those flags or
			// zero.
			get
			{ return (ArrangeStartingPosition)((int)(ArrangeStartingPosition.BottomLeft | ArrangeStartingPosition.BottomRight | ArrangeStartingPosition.Hide | ArrangeStartingPosition.TopLeft | ArrangeStartingPosition.TopRight) & Win32.GetSystemMetrics(SM.ARRANGE)); }
		}

		public static BootMode BootMode
		{
			// The CLEANBOOT metric is cast directly, so the BootMode value equals the raw integer
			// the metric returns.
			get
			{ return (BootMode)Win32.GetSystemMetrics(SM.CLEANBOOT); }
		}

		public static Size Border3DSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXEDGE), Win32.GetSystemMetrics(SM.CYEDGE)); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int BorderMultiplierFactor
		{
			get
			{ return 0; }
		}

		public static Size BorderSize
		{
			// Forwards to SystemInformation instead of reading a metric here; DoubleClickTime and
			// MenuHeight below do the same.
			get
			{ return SystemInformation.BorderSize; }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static Size CaptionButtonSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXSIZE), Win32.GetSystemMetrics(SM.CYSIZE)); }
		}

		public static int CaptionHeight
		{
			get
      { return Win32.GetSystemMetrics(SM.CYCAPTION); }
		}

		public static int CaretBlinkTime
		{
			// Win32.GetCaretBlinkTime yields a TimeSpan here; the int cast truncates any
			// fractional milliseconds, so 530.7 ms becomes 530.
			get
      { return (int)Win32.GetCaretBlinkTime().TotalMilliseconds; }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int CaretWidth
		{
			get
			{ return 0; } // This stub always return zero
		}

    public static string ComputerName
    {
      get
      {
        // Reads the Name value under the Ident key of the local machine hive, and gets null when
        // either the key or the value is absent.
        return GetRegistryValue<string>(Registry.LocalMachine, @"Ident", "Name");
      }
    }

		public static Size CursorSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXCURSOR), Win32.GetSystemMetrics(SM.CYCURSOR)); }
		}

		public static bool DbcsEnabled
		{
			// Like the other boolean metric properties, any nonzero metric counts as true and only
			// zero counts as false.
			get
			{ return Win32.GetSystemMetrics(SM.DBCSENABLED) != 0; }
		}

		public static bool DebugOS
		{
			get
			{ return Win32.GetSystemMetrics(SM.DEBUG) != 0; }
		}

		public static Size DoubleClickSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXDOUBLECLK), Win32.GetSystemMetrics(SM.CYDOUBLECLK)); }
		}

    public static int DoubleClickTime
    {
      get { return SystemInformation.DoubleClickTime; }
    }

		[ObsoleteAttribute("Not Supported", true)]
		public static bool DragFullWindows
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static Size DragSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXDRAG), Win32.GetSystemMetrics(SM.CYDRAG)); }
		}

		public static Size FixedFrameBorderSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXDLGFRAME), Win32.GetSystemMetrics(SM.CYDLGFRAME)); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int FontSmoothingContrast
		{
			// Unlike most stubs, this one forwards to SystemParameters, but the obsolete error
			// still keeps callers from compiling against it.
			get
      { return SystemParameters.FontSmoothingContrast; }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int FontSmoothingType
		{
			get
			{ return 0; }
		}

		public static Size FrameBorderSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXFRAME), Win32.GetSystemMetrics(SM.CYFRAME)); }
		}

		public static bool HighContrast
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int HorizontalFocusThickness
		{
			get
			{ return Win32.GetSystemMetrics(SM.CXFOCUSBORDER); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int HorizontalResizeBorderThickness
		{
			get
			{ return Win32.GetSystemMetrics(SM.CXFRAME); }
		}

		public static int HorizontalScrollBarArrowWidth
		{
			get
			{ return Win32.GetSystemMetrics(SM.CXHSCROLL); }
		}

		public static int HorizontalScrollBarHeight
		{
			get
			{ return Win32.GetSystemMetrics(SM.CYHSCROLL); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int HorizontalScrollBarThumbWidth
		{
			get
			{ return Win32.GetSystemMetrics(SM.CXHTHUMB); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int IconHorizontalSpacing
		{
			get
			{ return 0; } // This stub always returns zero.
		}

		public static Size IconSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXICON), Win32.GetSystemMetrics(SM.CYICON)); }
		}

		public static Size IconSpacingSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXICONSPACING), Win32.GetSystemMetrics(SM.CYICONSPACING)); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int IconVerticalSpacing
		{
			get
			{ return 0; } // This stub always returns zero.
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsActiveWindowTrackingEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsComboBoxAnimationEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}


		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsDropShadowEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsFlatMenuEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}

    public static bool IsFontSmoothingEnabled
    {
      get
      { return SystemParameters.FontSmoothing; }
    }

		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsHotTrackingEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsIconTitleWrappingEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsKeyboardPreferred
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsListBoxSmoothScrollingEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsMenuAnimationEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsMenuFadeEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}

    public static bool IsMinimizeRestoreAnimationEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsSelectionFadeEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsSnapToDefaultEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsTitleBarGradientEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool IsToolTipAnimationEnabled
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int KanjiWindowHeight
		{
			get
			{ return Win32.GetSystemMetrics(SM.CYKANJIWINDOW); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int KeyboardDelay
		{
			get
			{ return 0; } // This stub always returns zero
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int KeyboardSpeed
		{
			get
			{ return 0; } // This stub always returns zero
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static Size MaxWindowTrackSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXMAXTRACK), Win32.GetSystemMetrics(SM.CYMAXTRACK)); }
		}

		public static bool MenuAccessKeysUnderlined
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static Size MenuBarButtonSize
		{
			get
			{ return Size.Empty; }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static Size MenuButtonSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXMENUSIZE), Win32.GetSystemMetrics(SM.CYMENUSIZE)); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static Size MenuCheckSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXMENUCHECK), Win32.GetSystemMetrics(SM.CYMENUCHECK)); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static System.Drawing.Font MenuFont
		{
			get
			{ return null; }
		}

		public static int MenuHeight
		{
			get
			{ return SystemInformation.MenuHeight; }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int MenuShowDelay
		{
			get
			{ return 0; } // This stub always returns zero.
		}

		public static bool MidEastEnabled
		{
			get
			{ return Win32.GetSystemMetrics(SM.MIDEASTENABLED) != 0; }
		}

		public static Size MinimizedWindowSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXMINIMIZED), Win32.GetSystemMetrics(SM.CYMINIMIZED)); }
		}

		public static Size MinimizedWindowSpacingSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXMINSPACING), Win32.GetSystemMetrics(SM.CYMINSPACING)); }
		}

		public static Size MinimumWindowSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXMIN), Win32.GetSystemMetrics(SM.CYMIN)); }
		}

		public static Size MinWindowTrackSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXMINTRACK), Win32.GetSystemMetrics(SM.CYMINTRACK)); }
		}

		public static int MonitorCount
		{
			// Clamps the monitor count to at least 1, so a CMONITORS metric of 0 or less still
			// reports one monitor.
			get
			{ return Math.Max(1, Win32.GetSystemMetrics(SM.CMONITORS)); }
		}

		public static bool MonitorsSameDisplayFormat
		{
			// MonitorCount is clamped to at least 1, so the first test is always false and the
			// result depends only on whether the SAMEDISPLAYFORMAT metric is nonzero.
			get
			{ return MonitorCount < 1 || Win32.GetSystemMetrics(SM.SAMEDISPLAYFORMAT) != 0; }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int MouseButtons
		{
			get
			{ return Win32.GetSystemMetrics(SM.CMOUSEBUTTONS); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool MouseButtonsSwapped
		{
			get
			{ return Win32.GetSystemMetrics(SM.SWAPBUTTON) != 0; }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static Size MouseHoverSize
		{
      get { return new Size(0, 0); } // This stub always returns an empty Size
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int MouseHoverTime
		{
      get { return 0; } // This stub always returns zero
		}

		/// <summary>
		/// Hidden from editor completion but still callable, unlike the members carrying the
		/// obsolete error.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static bool MousePresent
		{
			get
			{ return Win32.GetSystemMetrics(SM.MOUSEPRESENT) != 0; }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int MouseSpeed
		{
			get
      { return 0; } // This stub always returns zero
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool MouseWheelPresent
		{
			get
			{ return Win32.GetSystemMetrics(SM.MOUSEWHEELPRESENT) != 0; }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int MouseWheelScrollDelta
		{
			get
			{ return 120; } // Per Microsoft Documentation, this is how37 many
							// "credits" (or clicks) of the scrolling wheel 
							// have to happen before WHEEL_DELTA 
							// occurs, which is documented to be 120.

		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int MouseWheelScrollLines
		{
			get
			{ return SystemParameters.WheelScrollLines; }
		}

		/// <summary>
		/// Unlike MonitorCount, this property is not clamped: a CMONITORS metric of 0 gives false
		/// here, which sends VirtualScreen to its primary-monitor branch.
		/// </summary>
		private static bool MultiMonitorSupport
		{
			get
			{
				// The metric is queried only on the first read; later reads return the stored
				// answer even if the monitor setup has changed since.
				if (!_CheckMultiMonitorSupport)
				{
					_MultiMonitorSupport = (Win32.GetSystemMetrics(SM.CMONITORS) != 0);
					_CheckMultiMonitorSupport = true;
				}
				return _MultiMonitorSupport;
			}
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool NativeMouseWheelSupport
		{
			get
			{ return false; } // This stub always returns 'false'
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool Network
		{
			// Only bit 0 of the NETWORK metric decides the result; TerminalServerSession tests bit
			// 0 of REMOTESESSION the same way.
			get
			{ return (Win32.GetSystemMetrics(SM.NETWORK) & 1) != 0; }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool PenWindows
		{
			get
			{ return Win32.GetSystemMetrics(SM.PENWINDOWS) != 0; }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static LeftRightAlignment PopupMenuAlignment
		{
      // This stub always returns 'Left'.
			get
			{ return LeftRightAlignment.Left; }
		}

		public static PowerStatus PowerStatus
		{
			// Lazily fetches the power status from SystemInformation once and then returns that
			// same instance on every later read.
			get
			{
				if (_PowerStatus == null)
					_PowerStatus = SystemInformation.PowerStatus;
				return _PowerStatus;
			}
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static Size PrimaryMonitorMaximizedWindowSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXMAXIMIZED), Win32.GetSystemMetrics(SM.CYMAXIMIZED)); }
		}

		public static Size PrimaryMonitorSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXSCREEN), Win32.GetSystemMetrics(SM.CYSCREEN)); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool RightAlignedMenus
		{
			get
			{ return Win32.GetSystemMetrics(SM.MENUDROPALIGNMENT) != 0; }
		}

    /// <summary>
    /// Gets a value indicating whether the display is in portrait or landscape orientation.
    /// </summary>
    public static ScreenOrientation ScreenOrientation
    {
      get
      {
        // Angle0 is the result whenever the query throws or the returned settings do not report an
        // orientation.
        ScreenOrientation orientation = ScreenOrientation.Angle0;

        // Following the Win32 DEVMODE contract, Size is set to the structure's marshalled size so
        // the callee knows the layout, and a DriverExtra of 0 means no driver-specific bytes
        // follow it.
        DEVMODE dm; dm = new DEVMODE { Size = (short)Marshal.SizeOf(typeof(DEVMODE)), DriverExtra = 0 };
        try
        {
          // The current display settings are written into dm; Fields starts at zero from the
          // initializer, so if it comes back without the orientation bit, the default stays.
          Win32.EnumDisplaySettings(null, DEVMODE_ENUM.CURRENT_SETTINGS, ref dm);

          // Only PORTRAIT maps to Angle0; every other reported orientation maps to Angle90.
          if ((dm.Fields & DM_Fields.DISPLAYORIENTATION) != 0)
			      orientation = dm.Orientation == DMORIENT.PORTRAIT ? ScreenOrientation.Angle0 : ScreenOrientation.Angle90;
        }
        catch
        { } // Skip failure and return default result.

        return orientation;
			}
    }

		public static bool Secure
		{
			get
			{ return Win32.GetSystemMetrics(SM.SECURE) != 0; }
		}

		public static bool ShowSounds
		{
			get
			{ return (Win32.GetSystemMetrics(SM.SHOWSOUNDS) != 0); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int SizingBorderWidth
		{
			get
    // This stub always returns zero.
			{ return 0; }
		}

    [ObsoleteAttribute("Not Supported", true)]
    public static Size SmallCaptionButtonSize
		{
			get
			{ return Size.Empty; }
		}

		public static Size SmallIconSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXSMICON), Win32.GetSystemMetrics(SM.CYSMICON)); }
		}

		public static bool TerminalServerSession
		{
			get
			{ return (Win32.GetSystemMetrics(SM.REMOTESESSION) & 1) != 0; }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static Size ToolWindowCaptionButtonSize
		{
			get
			{ return new Size(Win32.GetSystemMetrics(SM.CXSMSIZE), Win32.GetSystemMetrics(SM.CYSMSIZE)); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static int ToolWindowCaptionHeight
		{
			get
			{ return Win32.GetSystemMetrics(SM.CYSMCAPTION); }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static bool UIEffectsEnabled
		{
      // This stub always return 'false'
			get
			{ return false; }
		}

		[ObsoleteAttribute("Not Supported", true)]
		public static string UserDomainName
		{
			get
			{ return null; }
		}

    /// <summary>
    /// Gets the user name.
    /// </summary>
    /// <value>The user name.
    /// </value>
    public static string UserName
    {
      get
      {
        // The Name string under ControlPanel\Owner in the current user hive is tried first; null
        // comes back when the key or the value is missing.
        string safeValue = GetRegistryValue<string>(Registry.CurrentUser, @"ControlPanel\Owner", "Name");

        // If the Name value is empty or null, fall back to the binary
        // "Owner" value and decode the name from it.
        if (String.IsNullOrEmpty(safeValue))
        {
          byte[] owner = GetRegistryValue<byte[]>(Registry.CurrentUser, @"ControlPanel\Owner", "Owner");

          if (owner != null)
          {
            // Decodes the first 72 bytes as UTF-16, which gives 36 characters, and then cuts at
            // the first NUL; for example, "Ann\0…" yields "Ann". GetString needs at least 72 bytes
            // in owner, and Substring needs a NUL among those 36 characters; otherwise these lines
            // throw.
            safeValue = System.Text.Encoding.Unicode.GetString(owner, 0, 72);
            safeValue = safeValue.Substring(0, safeValue.IndexOf("\0"));
          }
        }

        return safeValue;
        // returns "" or null if all attempts failed to return a value.
      }
    }

    // These members do not appear to be supported under WinCE.
    [ObsoleteAttribute("Not Supported", true)]
    public static int VerticalFocusThickness
    {
      get
      { return Win32.GetSystemMetrics(SM.CYFOCUSBORDER); }
    }

    [ObsoleteAttribute("Not Supported", true)]
    public static int VerticalResizeBorderThickness
    {
      get
      { return Win32.GetSystemMetrics(SM.CYFRAME); }
    }

    public static int VerticalScrollBarArrowHeight
    {
      get
      { return Win32.GetSystemMetrics(SM.CYVSCROLL); }
    }

    [ObsoleteAttribute("Not Supported", true)]
    public static int VerticalScrollBarThumbHeight
    {
      get
      { return Win32.GetSystemMetrics(SM.CYVTHUMB); }
    }

    public static int VerticalScrollBarWidth
    {
      get
      { return Win32.GetSystemMetrics(SM.CXVSCROLL); }
    }

    public static Rectangle VirtualScreen
    {
      get
      {
        // With multi-monitor support, the rectangle uses the virtual-screen origin and extent;
        // otherwise it starts at 0,0 and matches the primary monitor's size.
        return MultiMonitorSupport ?
          new Rectangle(Win32.GetSystemMetrics(SM.XVIRTUALSCREEN),
                        Win32.GetSystemMetrics(SM.YVIRTUALSCREEN),
                        Win32.GetSystemMetrics(SM.CXVIRTUALSCREEN),
                        Win32.GetSystemMetrics(SM.CYVIRTUALSCREEN))
          :
          // This path gets the width/height of the monitor that
          // is selected as the 'primary monitor' in the monitor control panel.
          new Rectangle(0, 0, PrimaryMonitorSize.Width, PrimaryMonitorSize.Height);
      }
    }

    public static Rectangle WorkingArea
    {
      get
      {
        RECT rect;
        // The flag returned by TryWorkAreaGet is not consulted; whatever it writes into rect is
        // converted below.
        SystemParameters.TryWorkAreaGet(out rect);

        // FromLTRB takes edges rather than a size; for example, left 0, top 26, right 240, bottom
        // 294 gives width 240 and height 268.
        return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
      }
    }
    #endregion

    #region private

    /// <summary>
    /// The class is not declared static, so this private constructor is what stops code outside it
    /// from creating an instance.
    /// </summary>
    private SystemInformationCF()
    {
      // This class should not be instantiated.
    }

    /// <summary>
    /// Opens subKey under root read-only and returns valueName's data cast to T. It returns
    /// default(T) when the key or the value is absent. The cast is unchecked, so T must match the
    /// stored type, for example string for a string value and byte[] for a binary value; otherwise
    /// it throws InvalidCastException.
    /// </summary>
    private static T GetRegistryValue<T>(RegistryKey root, string subKey, string valueName)
    {
      T tvalue;
      tvalue = default(T);

      // The using block disposes the opened key even when the cast throws.
      using (RegistryKey key = root.OpenSubKey(subKey))
      {
        if (key != null)
          tvalue = (T)key.GetValue(valueName, default(T));
      }

      return tvalue;
    }

    #endregion
  }
}
