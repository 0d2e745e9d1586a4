/*
 * Handles the Win32 paint messages of Metro components. PreFilterMessage sends WM_PAINT, WM_PRINT
 * and WM_PRINTCLIENT to HandlePaint, and WM_ERASEBKGND to the component's background renderer.
 * HandlePaint obtains a device context through SafeGetOrCreateDcHandle: it takes the DC supplied
 * with the message, or opens one with BeginPaint when none is supplied. The handle wrapper may
 * select the halftone palette and allocate a back buffer. After the component renders, the buffer
 * is copied to the screen, and disposing the wrapper frees the buffer, then restores the palette
 * and calls EndPaint for a DC it opened itself.
 */
using Microsoft.Win32.SafeHandles;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Native;
using System.Threading;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages
{
    internal static class WmPaintHandler
    {
        /// <summary>
        /// Holds everything needed to undo one paint pass: the window, the clip rectangle, the
        /// PAINTSTRUCT from BeginPaint, the palette that was replaced, and an optional back buffer.
        /// </summary>
        private class SafeGetOrCreateDcHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            private BufferedGraphics _BufferedGraphics;
            private Rectangle _Clip;
            private IntPtr _HWnd;
            private IntPtr _OldPalette;
            private bool _OwnsHandle;
            private PAINTSTRUCT _Ps;

            /// <summary>
            /// Reports invalid only while a window is still set and the base check finds a zero or
            /// -1 handle.
            /// </summary>
            public override bool IsInvalid
            {
                get
                {
                    return _HWnd != IntPtr.Zero && base.IsInvalid;
                }
            }

            public bool PaintBackground
            {
                get
                {
                    return _OwnsHandle || _OldPalette != IntPtr.Zero;
                }
            }

            /// <summary>
            /// ownsHandle is true only when the DC comes from BeginPaint, and only then does
            /// SafeHandle call ReleaseHandle.
            /// </summary>
            private SafeGetOrCreateDcHandle(IntPtr hWnd, IntPtr handle, bool ownsHandle)
                : base(ownsHandle)
            {
                this._HWnd = hWnd;
                this._OwnsHandle = ownsHandle;
                base.SetHandle(handle);
            }

            /// <summary>
            /// Draws into the back buffer when one was allocated, otherwise straight to the device
            /// context.
            /// </summary>
            public Graphics CreateGraphics()
            {
                return _BufferedGraphics == null ? Graphics.FromHdcInternal(handle) : _BufferedGraphics.Graphics;
            }

            /// <summary>
            /// Exchanging _HWnd for zero lets the release run once. The old palette is selected
            /// back before EndPaint, because EndPaint ends the use of this DC.
            /// </summary>
            protected override bool ReleaseHandle()
            {
                bool result = false;
                Debug.Assert(_OwnsHandle);
                IntPtr hWnd = Interlocked.Exchange(ref _HWnd, IntPtr.Zero);
                if (hWnd != IntPtr.Zero)
                {
                    IntPtr oldPalette = Interlocked.Exchange(ref _OldPalette, IntPtr.Zero);
                    if (oldPalette != IntPtr.Zero)
                    {
                        Win32.SelectPalette(handle, oldPalette, 0);
                    }
                    result = Win32.EndPaint(hWnd, ref _Ps);
                }
                return result;
            }

            /// <summary>
            /// Copies the finished back buffer onto the real DC; without a buffer, drawing already
            /// went to the DC directly.
            /// </summary>
            public void RenderIfBufferedGraphics()
            {
                if (_BufferedGraphics != null)
                {
                    _BufferedGraphics.Render();
                }
            }

            protected override void Dispose(bool disposing)
            {
                // The back buffer is released before the device context is handed back.
                if (disposing && _BufferedGraphics != null)
                {
                    _BufferedGraphics.Dispose();
                    _BufferedGraphics = null;
                }
                base.Dispose(disposing);
            }

            public static bool TryGetOrCreate(IntPtr hWnd, IntPtr hDc, bool doubleBuffered, out SafeGetOrCreateDcHandle result)
            {
                // A DC passed in by the caller stays the caller's; only a DC from BeginPaint is
                // owned and released here.
                result = new SafeGetOrCreateDcHandle(hWnd, hDc, hDc == IntPtr.Zero);
                if (hDc != IntPtr.Zero)
                {
                    result.SetHandle(hDc);
                    // With a supplied DC there is no update rectangle, so the whole client area is
                    // treated as dirty.
                    result._Clip = Win32.GetClientRect(hWnd);
                }
                else
                {
                    result.SetHandle(Win32.BeginPaint(hWnd, out result._Ps));
                    if (!result.IsInvalid)
                    {
                        // BeginPaint's rcPaint limits drawing to the part of the window that needs
                        // repainting.
                        result._Clip = (Rectangle)result._Ps.rcPaint;
                    }
                }
                if (!result.IsInvalid)
                {
                    // The halftone palette goes in for double buffering or for a DC opened here,
                    // and the replaced palette is kept for ReleaseHandle.
                    if (doubleBuffered || hDc == IntPtr.Zero)
                    {
                        result._OldPalette = Win32.SelectPalette(result.handle, Graphics.GetHalftonePalette(), 0);
                    }
                    if (doubleBuffered)
                    {
                        BufferedGraphics bufferedGraphics;
                        try
                        {
                            // The buffer spans the whole client area and the clip then limits
                            // drawing to the dirty part, so Render copies into the same
                            // coordinates.
                            bufferedGraphics = BufferedGraphicsManager.Current.Allocate(result.handle, Win32.GetClientRect(result._HWnd));
                            bufferedGraphics.Graphics.SetClip(result._Clip);
                        }
                        catch (OutOfMemoryException)
                        {
                            bufferedGraphics = null;
                        }
                        result._BufferedGraphics = bufferedGraphics;
                    }
                }
                return !result.IsInvalid;
            }
        }

        /// <summary>
        /// The nested usings dispose the Graphics first and then the handle, so the buffer is
        /// rendered and released before the palette is restored and EndPaint runs. This reports the
        /// message as handled even when no DC could be obtained.
        /// </summary>
        public static bool HandlePaint(IntPtr hWnd, IntPtr hdc, bool doubleBuffered)
        {
            var component = MetroComponent.FromHandle(hWnd);
            SafeGetOrCreateDcHandle dc;
            if (SafeGetOrCreateDcHandle.TryGetOrCreate(hWnd, hdc, doubleBuffered, out dc))
            {
                using (dc)
                using (Graphics g = dc.CreateGraphics())
                {
                    component.Render(g, true);
                    dc.RenderIfBufferedGraphics();
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when the message was handled and its Result set, and false to let normal
        /// processing go on.
        /// </summary>
        public static bool PreFilterMessage(ref Message m, bool doubleBuffered)
        {
            bool result = false;
            // Off Windows (Mono) the messages carry no user32 device context: the control paints itself.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return result;
            switch (m.Msg)
            {
                case 0xF: // WM_PAINT
                {
                    result = WmPaint(ref m, doubleBuffered);
                    break;
                }
                case 0x14: // WM_ERASEBKGND
                {
                    result = WmEraseBkGrnd(ref m);
                    break;
                }
                case 0x317: // WM_PRINT
                {
                    result = WmPrint(ref m, doubleBuffered);
                    break;
                }
                case 0x318: // WM_PRINTCLIENT
                {
                    result = WmPrintClient(ref m, doubleBuffered);
                    break;
                }
            }
            return result;
        }

        private static IntPtr SetUpPalette_OLD(IntPtr dc, bool force, bool realizePalette)
        {
            var halftonePalette = Graphics.GetHalftonePalette();
            IntPtr result = Win32.SelectPalette(dc, halftonePalette, force ? 0 : 1);
            if (result != IntPtr.Zero
                && realizePalette)
            {
                Win32.RealizePalette(dc);
            }
            return result;
        }

        private static bool TryCreateBufferedGraphics_OLD(IntPtr hWnd, IntPtr hdc, Rectangle clip, out BufferedGraphics result)
        {
            try
            {
                result = BufferedGraphicsManager.Current.Allocate(hdc, Win32.GetClientRect(hWnd));
                result.Graphics.SetClip(clip);
            }
            catch (OutOfMemoryException)
            {
                result = null;
            }
            return result != null;
        }

        private static bool TryGetOrCreateDc_OLD(IntPtr hWnd, IntPtr dc, out IntPtr hDc, out Rectangle clip, out PAINTSTRUCT ps)
        {
            if (dc != IntPtr.Zero)
            {
                hDc = dc;
                clip = Win32.GetClientRect(hWnd);
                ps = new PAINTSTRUCT();
            }
            else
            {
                ps = new PAINTSTRUCT();
                hDc = Win32.BeginPaint(hWnd, out ps);
                clip = hDc != IntPtr.Zero ? (Rectangle)ps.rcPaint : Rectangle.Empty;
            }
            return hDc != IntPtr.Zero;
        }
        
        /// <summary>
        /// wParam carries the DC to erase. Result 1 tells Windows the background was erased; with
        /// no DC the message is left unhandled.
        /// </summary>
        public static bool WmEraseBkGrnd(ref Message m)
        {
            if (m.WParam != IntPtr.Zero)
            {
                IMetroComponent component = MetroComponent.FromHandle(m.HWnd);
                using (var g = Graphics.FromHdcInternal(m.WParam))
                {
                    component.RenderBackground(g);
                }
                m.Result = new IntPtr(1);
            }
            return m.WParam != IntPtr.Zero;
        }

        /// <summary>
        /// Zero is the result Windows expects from a window that processed WM_PAINT.
        /// </summary>
        public static bool WmPaint(ref Message m, bool doubleBuffered)
        {
            var result = HandlePaint(m.HWnd, m.WParam, doubleBuffered);
            if (result)
            {
                m.Result = IntPtr.Zero;
            }
            return result;
        }

        private static bool WmPaint_OLD(ref Message m, bool doubleBuffered)
        {
            IntPtr hDc;
            Rectangle clip;
            PAINTSTRUCT ps;
            IMetroComponent component = MetroComponent.FromHandle(m.HWnd);
            if (TryGetOrCreateDc_OLD(m.HWnd, m.WParam, out hDc, out clip, out ps))
            {
                try
                {
                    IntPtr oldPalette = doubleBuffered || m.WParam == IntPtr.Zero ? SetUpPalette_OLD(hDc, force: false, realizePalette: false) : IntPtr.Zero;
                    try
                    {
                        BufferedGraphics bufferedGraphics = doubleBuffered && TryCreateBufferedGraphics_OLD(m.HWnd, hDc, clip, out bufferedGraphics)
                            ? bufferedGraphics
                            : null;
                        using (bufferedGraphics)
                        using (Graphics g = bufferedGraphics == null ? Graphics.FromHdcInternal(hDc) : bufferedGraphics.Graphics)
                        {
                            bool paintBackground = doubleBuffered || m.WParam == IntPtr.Zero;
                            if (paintBackground)
                            {
                                component.RenderBackground(g);
                            }
                            component.Render(g, !paintBackground);
                            if (bufferedGraphics != null)
                            {
                                bufferedGraphics.Render();
                            }
                        }
                    }
                    finally
                    {
                        if (oldPalette != IntPtr.Zero)
                        {
                            Win32.SelectPalette(hDc, oldPalette, 0);
                        }
                    }
                }
                finally
                {
                    if (m.WParam == IntPtr.Zero)
                    {
                        Win32.EndPaint(m.HWnd, ref ps);
                    }
                }
            }
            m.Result = IntPtr.Zero;
            return true;
        }

        /// <summary>
        /// Only the client area is drawn here, and only when lParam has the PRF.Client flag, into
        /// the DC given in wParam; returning false leaves the message unhandled so other processing
        /// still runs.
        /// </summary>
        public static bool WmPrint(ref Message m, bool doubleBuffered)
        {
            PRF options = (PRF)(int)m.LParam;
            if ((options & PRF.Client) == PRF.Client)
            {
                HandlePaint(m.HWnd, m.WParam, doubleBuffered);
            }
            return false;
        }

        /// <summary>
        /// Same flag check and drawing as WmPrint, for WM_PRINTCLIENT.
        /// </summary>
        public static bool WmPrintClient(ref Message m, bool doubleBuffered)
        {
            PRF options = (PRF)(int)m.LParam;
            if ((options & PRF.Client) == PRF.Client)
            {
                HandlePaint(m.HWnd, m.WParam, doubleBuffered);
            }
            return false;
        }
    }
}
