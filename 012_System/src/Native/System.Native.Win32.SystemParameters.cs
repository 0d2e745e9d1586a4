/*
 * Wraps the Win32 SystemParametersInfo call in typed Try methods that read or change global system
 * settings, each returning whether the call succeeded. Public getters go through a few private
 * helpers. Scalar and string readers allocate an unmanaged buffer, let the system fill it and
 * decode it with a callback. Structure readers first copy a preset value into the buffer so that a
 * size field can reach the system. Setters send the value as the integer argument, as the pointer
 * parameter itself, or as a byte array or structure passed as data. Reads always pass SPIF.NONE,
 * and a few settings also have properties that throw InvalidOperationException when the Try call
 * fails.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>Exposes methods for retrieving and setting global system parameters.</summary>
        public static partial class SystemParameters
        {
            public static Boolean TryGetIconTitleWrap(out Boolean result)
            {
                // TryGetBoolean passes uiParam 0 and a 4-byte buffer. Any nonzero value becomes
                // true, and a failed read leaves result false.
                return TryGetBoolean(SPI.GETICONTITLEWRAP, out result);
            }

            public static Boolean TrySetIconTitleWrap(SPIF winIni, Boolean value)
            {
                // TrySetBoolean sends the flag as the integer argument, 1 for true and 0 for
                // false, with null as the data.
                return TrySetBoolean(SPI.SETICONTITLEWRAP, winIni, value);
            }

            public static Boolean TryGetMenuDropAlignment(out Boolean result)
            {
                return TryGetBoolean(SPI.GETMENUDROPALIGNMENT, out result);
            }

            public static Boolean TrySetMenuDropAlignment(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETMENUDROPALIGNMENT, winIni, value);
            }

            public static Boolean TryGetIconTitleLogFont(out LOGFONT result)
            {
                // No Size field is preset here, so a default value is what TryGetStruct copies
                // into the buffer before the call.
                var value = default(LOGFONT);
                return TryGetStruct(SPI.GETICONTITLELOGFONT, ref value, out result);
            }

            public static Boolean TrySetIconTitleLogFont(SPIF winIni, LOGFONT value)
            {
                // TrySetStruct sends the structure's marshaled size as the integer argument and
                // the structure itself as data.
                return TrySetStruct(SPI.SETICONTITLELOGFONT, winIni, value);
            }

            public static Boolean TryGetDragFullWindows(out Boolean result)
            {
                return TryGetBoolean(SPI.GETDRAGFULLWINDOWS, out result);
            }

            public static Boolean TrySetDragFullWindows(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETDRAGFULLWINDOWS, winIni, value);
            }

            public static Boolean TryGetNonClientMetrics(out NONCLIENTMETRICS result)
            {
                // The Size field must hold the marshaled size before the call, because
                // TryGetStruct copies this initial value into the buffer that the system reads and
                // then fills.
                var value = new NONCLIENTMETRICS { Size = Marshal.SizeOf(typeof(NONCLIENTMETRICS)) };
                return TryGetStruct(SPI.GETNONCLIENTMETRICS, ref value, out result);
            }

            public static Boolean TrySetNonClientMetrics(SPIF winIni, NONCLIENTMETRICS value)
            {
                // Size is not filled in on the write path, so the caller's value must already
                // carry it. A value obtained from TryGetNonClientMetrics does.
                return TrySetStruct(SPI.SETNONCLIENTMETRICS, winIni, value);
            }

            public static Boolean TryGetMinimizedMetrics(out MINIMIZEDMETRICS result)
            {
                // Same preset-size pattern as the non-client metrics read: the size travels inside
                // the structure and again as uiParam.
                var value = new MINIMIZEDMETRICS { Size = Marshal.SizeOf(typeof(MINIMIZEDMETRICS)) };
                return TryGetStruct(SPI.GETMINIMIZEDMETRICS, ref value, out result);
            }

            public static Boolean TrySetMinimizedMetrics(SPIF winIni, MINIMIZEDMETRICS value)
            {
                return TrySetStruct(SPI.SETMINIMIZEDMETRICS, winIni, value);
            }

            public static Boolean TryGetHighContrast(out HIGHCONTRAST result)
            {
                // The check runs before any buffer is allocated. In a 64-bit process the method
                // throws NotSupportedException instead of returning false, so callers cannot rely
                // on the Try pattern there.
                if (IntPtr.Size == 8)
                {
                    throw new NotSupportedException();
                }
                var value = new HIGHCONTRAST { Size = Marshal.SizeOf(typeof(HIGHCONTRAST)) };
                return TryGetStruct(SPI.GETHIGHCONTRAST, ref value, out result);
            }

            public static Boolean TrySetHighContrast(SPIF winIni, HIGHCONTRAST value)
            {
                // Same pointer-size check as the getter. In a 64-bit process the write is refused
                // with an exception and no system call is made.
                if (IntPtr.Size == 8)
                {
                    throw new NotSupportedException();
                }
                return TrySetStruct(SPI.SETHIGHCONTRAST, winIni, value);
            }

            public static Boolean TryGetKeyboardPreference(out Boolean result)
            {
                return TryGetBoolean(SPI.GETKEYBOARDPREF, out result);
            }

            public static Boolean TrySetKeyboardPreference(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETKEYBOARDPREF, winIni, value);
            }

            public static Boolean TryGetScreenReader(out Boolean result)
            {
                return TryGetBoolean(SPI.GETSCREENREADER, out result);
            }

            public static Boolean TrySetScreenReader(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETSCREENREADER, winIni, value);
            }

            public static Boolean TryGetAnimation(out ANIMATIONINFO result)
            {
                var value = new ANIMATIONINFO { Size = Marshal.SizeOf(typeof(ANIMATIONINFO)) };
                return TryGetStruct(SPI.GETANIMATION, ref value, out result);
            }

            public static Boolean TrySetAnimation(SPIF winIni, ANIMATIONINFO value)
            {
                return TrySetStruct(SPI.SETANIMATION, winIni, value);
            }

            public static Boolean TryGetLowPowerTimeout(out Int32 result)
            {
                // TryGetInt32 reads a 4-byte buffer with uiParam 0. On failure result is 0, which
                // cannot be told apart from a stored 0 without the return value.
                return TryGetInt32(SPI.GETLOWPOWERTIMEOUT, out result);
            }

            public static Boolean TrySetLowPowerTimeout(SPIF winIni, Int32 value)
            {
                // The timeout goes out as the integer argument with no data attached. Negative
                // numbers pass through unchanged.
                return TrySetInt32(SPI.SETLOWPOWERTIMEOUT, winIni, value);
            }

            public static Boolean TryGetPowerOffTimeout(out Int32 result)
            {
                return TryGetInt32(SPI.GETPOWEROFFTIMEOUT, out result);
            }

            public static Boolean TrySetPowerOffTimeout(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETPOWEROFFTIMEOUT, winIni, value);
            }

            public static Boolean TryGetPowerOffActive(out Boolean result)
            {
                return TryGetBoolean(SPI.GETPOWEROFFACTIVE, out result);
            }

            public static Boolean TrySetPowerOffActive(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETPOWEROFFACTIVE, winIni, value);
            }

            public static Boolean TryGetLowPowerActive(out Boolean result)
            {
                return TryGetBoolean(SPI.GETLOWPOWERACTIVE, out result);
            }

            public static Boolean TrySetLowPowerActive(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETLOWPOWERACTIVE, winIni, value);
            }

            public static Boolean TryGetMouseTrails(out Int32 result)
            {
                // Read as a plain Int32 from a 4-byte buffer, like the other integer settings.
                return TryGetInt32(SPI.GETMOUSETRAILS, out result);
            }

            public static Boolean TrySetMouseTrails(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETMOUSETRAILS, winIni, value);
            }

            public static Boolean TryGetFilterKeys(out FILTERKEYS result)
            {
                // Each accessibility structure below gets its Size preset the same way before the
                // read. Without it the buffer would not carry the size the structure reports.
                var value = new FILTERKEYS { Size = Marshal.SizeOf(typeof(FILTERKEYS)) };
                return TryGetStruct(SPI.GETFILTERKEYS, ref value, out result);
            }

            public static Boolean TrySetFilterKeys(SPIF winIni, FILTERKEYS value)
            {
                // As with the other structure setters, the caller's value must already carry its
                // Size field.
                return TrySetStruct(SPI.SETFILTERKEYS, winIni, value);
            }

            public static Boolean TryGetToggleKeys(out TOGGLEKEYS result)
            {
                var value = new TOGGLEKEYS { Size = Marshal.SizeOf(typeof(TOGGLEKEYS)) };
                return TryGetStruct(SPI.GETTOGGLEKEYS, ref value, out result);
            }

            public static Boolean TrySetToggleKeys(SPIF winIni, TOGGLEKEYS value)
            {
                return TrySetStruct(SPI.SETTOGGLEKEYS, winIni, value);
            }

            public static Boolean TryGetMouseKeys(out MOUSEKEYS result)
            {
                var value = new MOUSEKEYS { Size = Marshal.SizeOf(typeof(MOUSEKEYS)) };
                return TryGetStruct(SPI.GETMOUSEKEYS, ref value, out result);
            }

            public static Boolean TrySetMouseKeys(SPIF winIni, MOUSEKEYS value)
            {
                return TrySetStruct(SPI.SETMOUSEKEYS, winIni, value);
            }

            public static Boolean TryGetStickyKeys(out STICKYKEYS result)
            {
                var value = new STICKYKEYS { Size = Marshal.SizeOf(typeof(STICKYKEYS)) };
                return TryGetStruct(SPI.GETSTICKYKEYS, ref value, out result);
            }

            public static Boolean TrySetStickyKeys(SPIF winIni, STICKYKEYS value)
            {
                return TrySetStruct(SPI.SETSTICKYKEYS, winIni, value);
            }

            public static Boolean TryGetAccessTimeout(out ACCESSTIMEOUT result)
            {
                var value = new ACCESSTIMEOUT { Size = Marshal.SizeOf(typeof(ACCESSTIMEOUT)) };
                return TryGetStruct(SPI.GETACCESSTIMEOUT, ref value, out result);
            }

            public static Boolean TrySetAccessTimeout(SPIF winIni, ACCESSTIMEOUT value)
            {
                return TrySetStruct(SPI.SETACCESSTIMEOUT, winIni, value);
            }

            public static Boolean TryGetSnapToDefaultButton(out Boolean result)
            {
                return TryGetBoolean(SPI.GETSNAPTODEFBUTTON, out result);
            }

            public static Boolean TrySetSnapToDefaultButton(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETSNAPTODEFBUTTON, winIni, value);
            }

            public static Boolean TryGetMouseHoverWidth(out Int32 result)
            {
                return TryGetInt32(SPI.GETMOUSEHOVERWIDTH, out result);
            }

            public static Boolean TrySetMouseHoverWidth(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETMOUSEHOVERWIDTH, winIni, value);
            }

            public static Boolean TryGetMouseHoverHeight(out Int32 result)
            {
                return TryGetInt32(SPI.GETMOUSEHOVERHEIGHT, out result);
            }

            public static Boolean TrySetMouseHoverHeight(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETMOUSEHOVERHEIGHT, winIni, value);
            }

            public static Boolean TryGetMouseHoverTime(out UInt32 result)
            {
                // The hover time is decoded as unsigned, so a stored 0xFFFFFFFF reads as
                // 4294967295 rather than -1.
                return TryGetUInt32(SPI.GETMOUSEHOVERTIME, out result);
            }

            public static Boolean TrySetMouseHoverTime(SPIF winIni, UInt32 value)
            {
                // TrySetUInt32 reinterprets the value as Int32 before handing it to TrySet.
                return TrySetUInt32(SPI.SETMOUSEHOVERTIME, winIni, value);
            }

            public static Boolean TryGetMenuShowDelay(out Int32 result)
            {
                return TryGetInt32(SPI.GETMENUSHOWDELAY, out result);
            }

            public static Boolean TrySetMenuShowDelay(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETMENUSHOWDELAY, winIni, value);
            }

            public static Boolean TryGetShowImeUi(out Boolean result)
            {
                return TryGetBoolean(SPI.GETSHOWIMEUI, out result);
            }

            public static Boolean TrySetShowImeUi(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETSHOWIMEUI, winIni, value);
            }

            public static Boolean TryGetMouseSpeed(out Int32 result)
            {
                return TryGetInt32(SPI.GETMOUSESPEED, out result);
            }

            public static Boolean TrySetMouseSpeed(SPIF winIni, Int32 value)
            {
                // Unlike TrySetInt32, the number itself is sent as the pointer parameter. A speed
                // of 10 becomes an IntPtr holding 10, not the address of a buffer, while the
                // getter still reads through a buffer.
                return TrySetPvParam(SPI.SETMOUSESPEED, winIni, new IntPtr(value));
            }

            public static Boolean TryGetActiveWindowTracking(out Boolean result)
            {
                return TryGetBoolean(SPI.GETACTIVEWINDOWTRACKING, out result);
            }

            public static Boolean TrySetActiveWindowTracking(SPIF winIni, Boolean value)
            {
                // The flag is carried in the pointer parameter as 1 or 0, while the matching
                // getter reads it back from a 4-byte buffer. Most of the Boolean settings below
                // follow this same split.
                return TrySetPvParam(SPI.SETACTIVEWINDOWTRACKING, winIni, value);
            }

            public static Boolean TryGetMenuAnimation(out Boolean result)
            {
                return TryGetBoolean(SPI.GETMENUANIMATION, out result);
            }

            public static Boolean TrySetMenuAnimation(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETMENUANIMATION, winIni, value);
            }

            public static Boolean TryGetComboBoxAnimation(out Boolean result)
            {
                return TryGetBoolean(SPI.GETCOMBOBOXANIMATION, out result);
            }

            public static Boolean TrySetComboBoxAnimation(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETCOMBOBOXANIMATION, winIni, value);
            }

            public static Boolean TryGetListBoxSmoothScrolling(out Boolean result)
            {
                return TryGetBoolean(SPI.GETLISTBOXSMOOTHSCROLLING, out result);
            }

            public static Boolean TrySetListBoxSmoothScrolling(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETLISTBOXSMOOTHSCROLLING, winIni, value);
            }

            public static Boolean TryGetGradientCaptions(out Boolean result)
            {
                return TryGetBoolean(SPI.GETGRADIENTCAPTIONS, out result);
            }

            public static Boolean TrySetGradientCaptions(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETGRADIENTCAPTIONS, winIni, value);
            }

            public static Boolean TryGetMenuUnderlines(out Boolean result)
            {
                // The menu-underline pair is backed by the keyboard cues actions, both for reading
                // and for writing.
                return TryGetBoolean(SPI.GETKEYBOARDCUES, out result);
            }

            public static Boolean TrySetMenuUnderlines(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETKEYBOARDCUES, winIni, value);
            }

            /// <summary>
            /// Reads the z-order setting of active window tracking (SPI_GETACTIVEWNDTRKZORDER).
            /// </summary>
            public static Boolean TryGetActiveWindowTrackingZOrder(out Boolean result)
            {
                return TryGetBoolean(SPI.GETACTIVEWNDTRKZORDER, out result);
            }

            /// <summary>
            /// Writes the z-order setting of active window tracking (SPI_SETACTIVEWNDTRKZORDER).
            /// </summary>
            public static Boolean TrySetActiveWindowTrackingZOrder(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETACTIVEWNDTRKZORDER, winIni, value);
            }

            public static Boolean TryGetHotTracking(out Boolean result)
            {
                return TryGetBoolean(SPI.GETHOTTRACKING, out result);
            }

            public static Boolean TrySetHotTracking(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETHOTTRACKING, winIni, value);
            }

            public static Boolean TryGetMenuFade(out Boolean result)
            {
                return TryGetBoolean(SPI.GETMENUFADE, out result);
            }

            public static Boolean TrySetMenuFade(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETMENUFADE, winIni, value);
            }

            public static Boolean TryGetSelectionFade(out Boolean result)
            {
                return TryGetBoolean(SPI.GETSELECTIONFADE, out result);
            }

            public static Boolean TrySetSelectionFade(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETSELECTIONFADE, winIni, value);
            }

            public static Boolean TryGetToolTipAnimation(out Boolean result)
            {
                return TryGetBoolean(SPI.GETTOOLTIPANIMATION, out result);
            }

            public static Boolean TrySetToolTipAnimation(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETTOOLTIPANIMATION, winIni, value);
            }

            public static Boolean TryGetToolTipFade(out Int32 result)
            {
                // Although the neighbouring animation settings are Boolean, this one is read and
                // written as an Int32.
                return TryGetInt32(SPI.GETTOOLTIPFADE, out result);
            }

            public static Boolean TrySetToolTipFade(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETTOOLTIPFADE, winIni, value);
            }

            public static Boolean TryGetCursorShadow(out Boolean result)
            {
                return TryGetBoolean(SPI.GETCURSORSHADOW, out result);
            }

            public static Boolean TrySetCursorShadow(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETCURSORSHADOW, winIni, value);
            }

            public static Boolean TryGetMouseSonar(out Boolean result)
            {
                return TryGetBoolean(SPI.GETMOUSESONAR, out result);
            }

            public static Boolean TrySetMouseSonar(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETMOUSESONAR, winIni, value);
            }

            public static Boolean TryGetMouseClickLock(out Boolean result)
            {
                return TryGetBoolean(SPI.GETMOUSECLICKLOCK, out result);
            }

            public static Boolean TrySetMouseClickLock(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETMOUSECLICKLOCK, winIni, value);
            }

            public static Boolean TryGetMouseVanish(out Boolean result)
            {
                return TryGetBoolean(SPI.GETMOUSEVANISH, out result);
            }

            public static Boolean TrySetMouseVanish(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETMOUSEVANISH, winIni, value);
            }

            public static Boolean TryGetFlatMenu(out Boolean result)
            {
                return TryGetBoolean(SPI.GETFLATMENU, out result);
            }

            public static Boolean TrySetFlatMenu(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETFLATMENU, winIni, value);
            }

            public static Boolean TryGetDropShadow(out Boolean result)
            {
                return TryGetBoolean(SPI.GETDROPSHADOW, out result);
            }

            public static Boolean TrySetDropShadow(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETDROPSHADOW, winIni, value);
            }

            public static Boolean TryGetBlockSendInputResets(out Boolean result)
            {
                return TryGetBoolean(SPI.GETBLOCKSENDINPUTRESETS, out result);
            }

            public static Boolean TrySetBlockSendInputResets(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETBLOCKSENDINPUTRESETS, winIni, value);
            }

            public static Boolean TryGetUiEffects(out Boolean result)
            {
                return TryGetBoolean(SPI.GETUIEFFECTS, out result);
            }

            public static Boolean TrySetUiEffects(SPIF winIni, Boolean value)
            {
                return TrySetPvParam(SPI.SETUIEFFECTS, winIni, value);
            }

            public static Boolean TryGetForegroundLockTimeout(out Int32 result)
            {
                return TryGetInt32(SPI.GETFOREGROUNDLOCKTIMEOUT, out result);
            }

            public static Boolean TrySetForegroundLockTimeout(SPIF winIni, Int32 value)
            {
                // Same pointer-parameter transport as TrySetMouseSpeed. A timeout of 200000 goes
                // out as an IntPtr holding 200000, with uiParam 0.
                return TrySetPvParam(SPI.SETFOREGROUNDLOCKTIMEOUT, winIni, new IntPtr(value));
            }

            public static Boolean TryGetActiveWindowTrackingTimeout(out Int32 result)
            {
                return TryGetInt32(SPI.GETACTIVEWNDTRKTIMEOUT, out result);
            }

            public static Boolean TrySetActiveWindowTrackingTimeout(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETACTIVEWNDTRKTIMEOUT, winIni, value);
            }

            public static Boolean TryGetForegroundFlashCount(out Int32 result)
            {
                return TryGetInt32(SPI.GETFOREGROUNDFLASHCOUNT, out result);
            }

            public static Boolean TrySetForegroundFlashCount(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETFOREGROUNDFLASHCOUNT, winIni, value);
            }

            public static Boolean TryGetCaretWidth(out Int32 result)
            {
                return TryGetInt32(SPI.GETCARETWIDTH, out result);
            }

            public static Boolean TrySetCaretWidth(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETCARETWIDTH, winIni, value);
            }

            public static Boolean TryGetMouseClickLockTimeout(out Int32 result)
            {
                return TryGetInt32(SPI.GETMOUSECLICKLOCKTIME, out result);
            }

            public static Boolean TrySetMouseClickLockTimeout(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETMOUSECLICKLOCKTIME, winIni, value);
            }

            public static Boolean TryGetFontSmoothingType(out UInt32 result)
            {
                // Decoded as unsigned like the hover time, and written back through the same Int32
                // reinterpretation.
                return TryGetUInt32(SPI.GETFONTSMOOTHINGTYPE, out result);
            }

            public static Boolean TrySetFontSmoothingType(SPIF winIni, UInt32 value)
            {
                return TrySetUInt32(SPI.SETFONTSMOOTHINGTYPE, winIni, value);
            }

            public static Boolean TryGetFocusBorderWidth(out Int32 result)
            {
                return TryGetInt32(SPI.GETFOCUSBORDERWIDTH, out result);
            }

            public static Boolean TrySetFocusBorderWidth(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETFOCUSBORDERWIDTH, winIni, value);
            }

            public static Boolean TryGetFocusBorderHeight(out Int32 result)
            {
                return TryGetInt32(SPI.GETFOCUSBORDERHEIGHT, out result);
            }

            public static Boolean TrySetFocusBorderHeight(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETFOCUSBORDERHEIGHT, winIni, value);
            }

            /// <summary>
            /// On failure the out string is null, because TryGet falls back to default(String).
            /// </summary>
            public static Boolean TryGetDesktopWallpaper(out String result)
            {
                // The wallpaper path is read as UTF-16, as SystemParametersInfoW writes it, into a
                // buffer of fixed size.
                return TryGetString(SPI.GETDESKWALLPAPER, Encoding.Unicode, out result);
            }

            public static Boolean TrySetDesktopWallpaper(SPIF winIni, String value)
            {
                // The path is encoded as UTF-16, as SystemParametersInfoW reads it, before it is sent.
                return TrySetString(SPI.SETDESKWALLPAPER, winIni, Encoding.Unicode, value);
            }

            public static Boolean TrySetDesktopPattern(SPIF winIni, Int32 value)
            {
                // The pattern number goes out as the integer argument, with null data.
                return TrySetInt32(SPI.SETDESKPATTERN, winIni, value);
            }

            public static Boolean TrySetDoubleClickWidth(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETDOUBLECLKWIDTH, winIni, value);
            }

            public static Boolean TrySetDoubleClickHeight(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETDOUBLECLKHEIGHT, winIni, value);
            }

            public static Boolean TrySetDoubleClickTime(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETDOUBLECLICKTIME, winIni, value);
            }

            public static Boolean TrySetMouseButtonSwap(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETMOUSEBUTTONSWAP, winIni, value);
            }

            public static Boolean TrySetPenWindows(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETPENWINDOWS, winIni, value);
            }

            public static Boolean TrySetDragWidth(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETDRAGWIDTH, winIni, value);
            }

            public static Boolean TrySetDragHeight(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETDRAGHEIGHT, winIni, value);
            }

            public static Boolean TrySetCursors(SPIF winIni)
            {
                // No value is sent. TrySetNull passes only the action and the flags, and
                // SPI_SETCURSORS makes the system reload its cursors.
                return TrySetNull(SPI.SETCURSORS, winIni);
            }

            public static Boolean TrySetIcons(SPIF winIni)
            {
                // Like TrySetCursors, only the action and the flags are passed.
                return TrySetNull(SPI.SETICONS, winIni);
            }

            /// <summary>
            /// The getter throws InvalidOperationException when the read fails instead of returning
            /// a default. The setter always uses SPIF.NONE, so a caller that needs other winIni
            /// flags must call TrySetScreenSaverTimeout directly.
            /// </summary>
            public static Int32 ScreenSaverTimeout
            {
                get
                {
                    if (!TryGetScreenSaverTimeout(out var result))
                    {
                        throw new InvalidOperationException("Unable to get ScreenSaverTimeout");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetScreenSaverTimeout(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set ScreenSaverTimeout");
                    }
                }
            }

            /// <summary>
            /// Same throw-on-failure pattern. The RECT is read and written as a whole structure
            /// through TryGetStruct and TrySetStruct.
            /// </summary>
            public static RECT WorkArea
            {
                get
                {
                    if (!TryGetWorkArea(out var result))
                    {
                        throw new InvalidOperationException("Unable to get WorkArea");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetWorkArea(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set WorkArea");
                    }
                }
            }

            /// <summary>
            /// The read comes from a 4-byte buffer, so any nonzero stored value shows as true.
            /// </summary>
            public static Boolean FontSmoothing
            {
                get
                {
                    if (!TryGetFontSmoothing(out var result))
                    {
                        throw new InvalidOperationException("Unable to get FontSmoothing");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetFontSmoothing(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set FontSmoothing");
                    }
                }
            }

            /// <summary>
            /// Reads keep only the first byte of the buffer, so the property always lies between 0
            /// and 255, whatever wider value the system stores.
            /// </summary>
            public static Byte DefaultInputLanguage
            {
                get
                {
                    if (!TryGetDefaultInputLanguage(out var result))
                    {
                        throw new InvalidOperationException("Unable to get DefaultInputLanguage");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetDefaultInputLanguage(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set DefaultInputLanguage");
                    }
                }
            }

            public static Boolean ShowSounds
            {
                get
                {
                    if (!TryGetShowSounds(out var result))
                    {
                        throw new InvalidOperationException("Unable to get ShowSounds");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetShowSounds(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set ShowSounds");
                    }
                }
            }

            /// <summary>
            /// A failed set throws as well, so assigning this property either takes effect with
            /// SPIF.NONE or raises InvalidOperationException.
            /// </summary>
            public static Int32 WheelScrollLines
            {
                get
                {
                    if (!TryGetWheelScrollLines(out var result))
                    {
                        throw new InvalidOperationException("Unable to get WheelScrollLines");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetWheelScrollLines(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set WheelScrollLines");
                    }
                }
            }

            /// <summary>
            /// Same pattern: both accessors turn a false result from the Try method into
            /// InvalidOperationException.
            /// </summary>
            public static Int32 FontSmoothingContrast
            {
                get
                {
                    if (!TryGetFontSmoothingContrast(out var result))
                    {
                        throw new InvalidOperationException("Unable to get FontSmoothingContrast");
                    }
                    return result;
                }
                set
                {
                    if (!TrySetFontSmoothingContrast(SPIF.NONE, value))
                    {
                        throw new InvalidOperationException("Unable to set FontSmoothingContrast");
                    }
                }
            }

            public static Boolean TryGetScreenSaverTimeout(out Int32 result)
            {
                return TryGetInt32(SPI.GETSCREENSAVETIMEOUT, out result);
            }

            public static Boolean TrySetScreenSaverTimeout(SPIF winIni, Int32 value)
            {
                // The timeout is sent as the integer argument with no data attached.
                return TrySetInt32(SPI.SETSCREENSAVETIMEOUT, winIni, value);
            }

            public static Boolean TryGetWorkArea(out RECT result)
            {
                var value = default(RECT);
                // A default RECT is copied into the buffer, and uiParam still carries its
                // marshaled size because TryGetStruct always passes it.
                return TryGetStruct(SPI.GETWORKAREA, ref value, out result);
            }

            public static Boolean TrySetWorkArea(SPIF winIni, RECT value)
            {
                // The whole RECT goes as data with its marshaled size as the integer argument.
                return TrySetStruct(SPI.SETWORKAREA, winIni, value);
            }

            public static Boolean TryGetFontSmoothing(out Boolean result)
            {
                return TryGetBoolean(SPI.GETFONTSMOOTHING, out result);
            }

            public static Boolean TrySetFontSmoothing(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETFONTSMOOTHING, winIni, value);
            }

            public static Boolean TryGetDefaultInputLanguage(out Byte result)
            {
                return TryGetByte(SPI.GETDEFAULTINPUTLANG, out result);
            }

            public static Boolean TrySetDefaultInputLanguage(SPIF winIni, Byte value)
            {
                // The byte goes through TrySetByte as data, not as the integer argument.
                return TrySetByte(SPI.SETDEFAULTINPUTLANG, winIni, value);
            }

            public static Boolean TryGetShowSounds(out Boolean result)
            {
                return TryGetBoolean(SPI.GETSHOWSOUNDS, out result);
            }

            public static Boolean TrySetShowSounds(SPIF winIni, Boolean value)
            {
                return TrySetBoolean(SPI.SETSHOWSOUNDS, winIni, value);
            }

            public static Boolean TryGetWheelScrollLines(out Int32 result)
            {
                return TryGetInt32(SPI.GETWHEELSCROLLLINES, out result);
            }

            public static Boolean TrySetWheelScrollLines(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETWHEELSCROLLLINES, winIni, value);
            }

            public static Boolean TryGetFontSmoothingContrast(out Int32 result)
            {
                return TryGetInt32(SPI.GETFONTSMOOTHINGCONTRAST, out result);
            }

            public static Boolean TrySetFontSmoothingContrast(SPIF winIni, Int32 value)
            {
                return TrySetInt32(SPI.SETFONTSMOOTHINGCONTRAST, winIni, value);
            }

            public static Boolean TrySetLanguageToggle(SPIF winIni, Boolean value)
            {
                // The flag goes out as the integer argument, 1 or 0, like the other TrySetBoolean
                // users.
                return TrySetBoolean(SPI.SETLANGTOGGLE, winIni, value);
            }

            /// <summary>
            /// Reads the first byte of a pointer-sized buffer. uiParam is 0 for this read.
            /// </summary>
            private static Boolean TryGetByte(SPI action, out Byte result)
            {
                // The buffer is IntPtr.Size bytes, 4 or 8, even though only one byte is kept.
                return TryGet(action, 0, IntPtr.Size, sp => ReadByte(sp), out result);
            }

            private static Boolean TrySetByte(SPI action, SPIF winIni, Byte value)
            {
                // The integer argument is 0 and the byte goes as data. This is the same shape
                // TrySetStruct uses, and unlike TrySetInt32, which puts the value in the integer
                // argument with null data.
                return TrySet(action, winIni, 0, value);
            }

            private static Boolean TryGetBoolean(SPI action, out Boolean result)
            {
                // For example, a buffer holding 1 yields true and 0 yields false. Any other
                // nonzero value, such as -1, also yields true.
                return TryGet(action, 0, /* int32 */ 4, sp => ReadInt32(sp) != 0, out result);
            }

            private static Boolean TrySetBoolean(SPI action, SPIF winIni, Boolean value)
            {
                // Null as the fourth argument means no data accompanies the call. The only
                // information sent is the 1 or 0 in the integer argument.
                return TrySet(action, winIni, value ? 1 : 0, null);
            }

            private static Boolean TryGetInt32(SPI action, out Int32 result)
            {
                // The 4 is the buffer length in bytes, and uiParam is 0. The whole 32-bit value is
                // returned, signed.
                return TryGet(action, 0, /* int32 */ 4, sp => ReadInt32(sp), out result);
            }

            private static Boolean TrySetInt32(SPI action, SPIF winIni, Int32 value)
            {
                // The value itself is the integer argument, so a negative value is sent unchanged.
                return TrySet(action, winIni, value, null);
            }

            /// <summary>
            /// The value itself is sent as the pointer parameter, with uiParam 0.
            /// </summary>
            private static Boolean TrySetPvParam(SPI action, SPIF winIni, IntPtr value)
            {
                // No buffer is allocated. The IntPtr is handed straight to SystemParametersInfo
                // with uiParam 0, and its Boolean result is returned as is.
                return SystemParametersInfo(action, 0, value, winIni);
            }

            /// <summary>
            /// A Boolean is sent as 1 or 0 in the pointer parameter, with uiParam 0.
            /// </summary>
            private static Boolean TrySetPvParam(SPI action, SPIF winIni, Boolean value)
            {
                return TrySetPvParam(action, winIni, new IntPtr(value ? 1 : 0));
            }

            #region SPI_{GET|SET}MOUSE

            private static Boolean TryGetInt32Array(SPI action, Int32 size, out Int32[] result)
            {
                var state = new w { size = size };
                // The buffer holds 4 bytes per element, so a size of 3 gives 12 bytes. uiParam is
                // 0, and state.sp is passed where TryGet expects its Func<SafeHandle, T>.
                return TryGet(action, 0, /* sizeof(Int32) */ 4 * state.size, state.sp, out result);
            }

            private static Boolean TrySetInt32Array(SPI action, SPIF winIni, Int32[] value)
            {
                // The whole array is passed to TrySet as data, with no separate integer argument.
                return TrySet(action, winIni, value);
            }

            #endregion

            private static Boolean TryGetUInt32(SPI action, out UInt32 result)
            {
                return TryGet(action, 0, /* sizeof(UInt32) */ 4, sp => ReadUInt32(sp), out result);
            }

            private static Boolean TrySetUInt32(SPI action, SPIF winIni, UInt32 value)
            {
                // In an unchecked context the cast keeps all 32 bits, so 4294967295 is sent as -1.
                // In a checked context such values would throw OverflowException instead.
                return TrySet(action, winIni, (Int32)value, null);
            }

            /// <summary>
            /// Reads a string through a fixed-size buffer. Its byte length comes from the
            /// encoding's maximum byte count for MAX_PATH (260) characters. The same length is passed
            /// as uiParam, so the system sees the buffer capacity.
            /// </summary>
            private static Boolean TryGetString(SPI action, Encoding encoding, out String result)
            {
                // For UTF-16 the maximum byte count is two bytes for each of MAX_PATH + 1
                // characters, so the buffer holds 522 bytes.
                var state = new z { encoding = encoding, size = encoding.GetMaxByteCount(/* MAX_PATH */ 260) };
                // The same byte count is used both as uiParam and as the buffer length. state.sq
                // is passed where TryGet expects its Func<SafeHandle, T>.
                return TryGet(action, state.size, state.size, state.sq, out result);
            }

            /// <summary>
            /// The string is encoded into a byte array, with a terminating zero, and sent as the
            /// pointer parameter. A null value makes GetBytes throw before any system call is made.
            /// </summary>
            private static Boolean TrySetString(SPI action, SPIF winIni, Encoding encoding, String value)
            {
                var bytes = encoding.GetBytes(value);
                // Array.Resize fills the new slots with zeros. For UTF-16, "\0" encodes to 2
                // bytes, so "C:\a.bmp" (8 characters, 16 bytes) becomes 18 bytes. An empty string
                // yields just the 2 zero bytes.
                Array.Resize(ref bytes, bytes.Length + encoding.GetByteCount("\0"));
                // The terminated byte array goes to TrySet as data.
                return TrySet(action, winIni, bytes);
            }

            private static Boolean TryGetStruct<T>(SPI action, ref T initialValue, out T result)
            {
                // The marshaled size, not the managed size, is used both for the buffer length and
                // for uiParam.
                var size = Marshal.SizeOf(typeof(T));
                var succeeded = default(Boolean);
                using (var value = Alloc(size))
                {
                    // Copying the initial value first is what lets a preset Size field reach the
                    // system. Without this step, a structure that must state its own size would
                    // not have it set in the buffer.
                    StructToPtr(initialValue, value, true);
                    // Reads never pass caller flags. uiParam carries the structure size, and the
                    // buffer's raw handle is the pointer parameter.
                    succeeded = SystemParametersInfo(action, /* Size of "result" in bytes */ size, value.DangerousGetHandle(), SPIF.NONE);
                    if (succeeded)
                    {
                        // The structure is read inside the using block, before the buffer is
                        // released at its end.
                        result = PtrToStruct<T>(value);
                    }
                    else
                    {
                        // On failure result is default(T), a zeroed structure. The initial value
                        // passed by ref is not modified either way.
                        result = default(T);
                    }
                }
                return succeeded;
            }

            private static Boolean TrySetStruct<T>(SPI action, SPIF winIni, T value)
            {
                // The marshaled size goes as the integer argument and the structure as data. Any
                // Size field inside the structure must already be set by the caller.
                return TrySet(action, winIni, Marshal.SizeOf(typeof(T)), value);
            }

            private static Boolean TryGet<T>(SPI action, Int32 param, Int32 size, Func<SafeHandle, T> getValueDelegate, out T result)
            {
                bool succeeded;
                using (var value = Alloc(size))
                {
                    // param becomes uiParam, while size only sets the buffer length. The string
                    // reader passes the same number for both, and the scalar readers pass 0.
                    succeeded = SystemParametersInfo(action, param, value.DangerousGetHandle(), SPIF.NONE);
                    if (succeeded)
                    {
                        // The callback gets the live handle and must finish reading before the
                        // using block releases the buffer, so it should not keep the handle.
                        result = getValueDelegate.Invoke(value);
                    }
                    else
                    {
                        // On failure the result is default(T): false for Boolean, 0 for the
                        // numeric types and null for String or arrays.
                        result = default(T);
                    }
                }
                // The return value is the only signal of success, since a failed read and a stored
                // default look the same in result.
                return succeeded;
            }
        }
    }
}
