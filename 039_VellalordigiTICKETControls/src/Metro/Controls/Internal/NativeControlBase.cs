/*
 * Wraps a native window that already exists, given by its handle, in a control-like set of
 * properties, events and methods that read and change the window through Win32 calls. WndProc
 * routes message numbers to overridable Wm* hooks. Unlisted numbers, and any hook that leaves
 * handled false, fall through to the base window procedure. The move and position-changed cases
 * also refresh the cached position and size fields that Left, Top, Width, Height, Location and
 * ClientSize read. Invoke and BeginInvoke hand a delegate to a lazily created InvokeMarshaler,
 * which queues a ThreadMethodEntry and either runs the queue at once or posts a registered message
 * to the window. That entry doubles as the IAsyncResult that carries the result or exception back
 * to the caller.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
    using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Native;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    internal partial class NativeControlBase : NativeWindowEx
    {
        /// <summary>
        /// Backing delegates for the public events. Each is null until its first handler is added,
        /// so every On* raiser tests it for null before calling it.
        /// </summary>
        private EventHandler BackColorChangedEvent;
        private EventHandler ClickEvent;
        private EventHandler DoubleClickEvent;
        private EventHandler FontChangedEvent;
        private EventHandler ForeColorChangedEvent;
        private MouseEventHandler MouseClickEvent;
        private MouseEventHandler MouseDoubleClickEvent;
        private EventHandler PaddingChangedEvent;
        private PaintEventHandler PaintEvent;
        private EventHandler TextChangedEvent;
        /// <summary>
        /// _BackColor and _ForeColor hold only explicitly assigned colours. Color.Empty means
        /// unset, and the getters then fall back to DefaultBackColor or DefaultForeColor.
        /// </summary>
        private Color _BackColor;
        /// <summary>
        /// _ClientWidth and _ClientHeight cache the client area size. UpdateBounds refreshes them
        /// from GetClientRect, SetClientSizeCore writes them directly, and ClientSize and
        /// ClientRectangle read them without querying the window.
        /// </summary>
        private int _ClientHeight;
        private int _ClientWidth;
        private Font _Font;
        private Color _ForeColor;
        /// <summary>
        /// _X, _Y, _Width and _Height cache the window rectangle as UpdateBounds computed it. The
        /// position is in the parent's client coordinates for a child window and in screen
        /// coordinates for a window without a parent.
        /// </summary>
        private int _Height;
        /// <summary>
        /// Created on the first Invoke or BeginInvoke and reused afterwards, so every marshaled
        /// call of this object goes through one queue; EndInvoke depends on it existing.
        /// </summary>
        private InvokeMarshaler _Marshaler;
        private int _Width;
        private int _X;
        private int _Y;

        /// <summary>
        /// Raised by OnBackColorChanged, which the BackColor setter calls only when the stored
        /// colour changes.
        /// </summary>
        public event EventHandler BackColorChanged
        {
            add
            {
                // Lock-free add: the inner loop combines value into the delegate last read and
                // publishes the result with CompareExchange. If another thread replaced the field
                // meanwhile, CompareExchange returns that newer delegate and the combine is
                // retried on it. Example: thread A reads null, thread B stores H1 first; A's
                // exchange then returns H1, so A retries and stores H1+H2 instead of dropping H1.
                // The outer while(true) returns after one pass, so only the inner loop retries.
                EventHandler handler = this.BackColorChangedEvent;
                while (true)
                {
                    EventHandler right;
                    EventHandler comparand = handler;
                    do
                    {
                        EventHandler a = comparand;
                        right = (EventHandler) Delegate.Combine(a, value);
                        handler = Interlocked.CompareExchange<EventHandler>(ref this.BackColorChangedEvent, right, a);
                    }
                    while (handler != comparand);
                    return;
                }
            }
            remove
            {
                // Same compare-and-swap retry with Delegate.Remove. Removing a handler that was
                // never added leaves the list unchanged, and removing the last handler sets the
                // field back to null.
                EventHandler handler = this.BackColorChangedEvent;
                while (true)
                {
                    EventHandler right;
                    EventHandler comparand = handler;
                    do
                    {
                        EventHandler a = comparand;
                        right = (EventHandler) Delegate.Remove(a, value);
                        handler = Interlocked.CompareExchange<EventHandler>(ref this.BackColorChangedEvent, right, a);
                    }
                    while (handler != comparand);
                    return;
                }
            }
        }

        /// <summary>
        /// Hidden from the property browser and from editor completion by its attributes; raised by
        /// OnClick with EventArgs.Empty.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler Click
        {
            add
            {
                // Single-loop form of the compare-and-swap add. comparand is the last value seen,
                // and the loop ends only when CompareExchange finds the field still equal to it.
                EventHandler handler = this.ClickEvent;
                EventHandler comparand = null;
                do
                {
                    comparand = handler;
                    EventHandler a = (EventHandler) Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.ClickEvent, a, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                // Mirrors the add loop with Delegate.Remove; the field becomes null again once its
                // last handler is removed.
                EventHandler handler = this.ClickEvent;
                EventHandler comparand = null;
                do
                {
                    comparand = handler;
                    EventHandler a = (EventHandler) Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.ClickEvent, a, comparand);
                }
                while (handler != comparand);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public event EventHandler DoubleClick
        {
            add
            {
                EventHandler handler = this.DoubleClickEvent;
                EventHandler comparand = null;
                do
                {
                    comparand = handler;
                    EventHandler a = (EventHandler) Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.DoubleClickEvent, a, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                EventHandler handler = this.DoubleClickEvent;
                EventHandler comparand = null;
                do
                {
                    comparand = handler;
                    EventHandler a = (EventHandler) Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.DoubleClickEvent, a, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// Raised by OnFontChanged, which the Font setter calls after the comparer reports a
        /// different font.
        /// </summary>
        public event EventHandler FontChanged
        {
            add
            {
                EventHandler handler = this.FontChangedEvent;
                while (true)
                {
                    EventHandler right;
                    EventHandler comparand = handler;
                    do
                    {
                        EventHandler a = comparand;
                        right = (EventHandler) Delegate.Combine(a, value);
                        handler = Interlocked.CompareExchange<EventHandler>(ref this.FontChangedEvent, right, a);
                    }
                    while (handler != comparand);
                    return;
                }
            }
            remove
            {
                EventHandler handler = this.FontChangedEvent;
                while (true)
                {
                    EventHandler right;
                    EventHandler comparand = handler;
                    do
                    {
                        EventHandler a = comparand;
                        right = (EventHandler) Delegate.Remove(a, value);
                        handler = Interlocked.CompareExchange<EventHandler>(ref this.FontChangedEvent, right, a);
                    }
                    while (handler != comparand);
                    return;
                }
            }
        }

        /// <summary>
        /// Raised whenever the stored colour changes, even if the effective colour stays the same.
        /// Example: with nothing stored, assigning DefaultForeColor explicitly raises it although
        /// ForeColor returns the same value before and after.
        /// </summary>
        public event EventHandler ForeColorChanged
        {
            add
            {
                EventHandler handler = this.ForeColorChangedEvent;
                while (true)
                {
                    EventHandler right;
                    EventHandler comparand = handler;
                    do
                    {
                        EventHandler a = comparand;
                        right = (EventHandler) Delegate.Combine(a, value);
                        handler = Interlocked.CompareExchange<EventHandler>(ref this.ForeColorChangedEvent, right, a);
                    }
                    while (handler != comparand);
                    return;
                }
            }
            remove
            {
                EventHandler handler = this.ForeColorChangedEvent;
                while (true)
                {
                    EventHandler right;
                    EventHandler comparand = handler;
                    do
                    {
                        EventHandler a = comparand;
                        right = (EventHandler) Delegate.Remove(a, value);
                        handler = Interlocked.CompareExchange<EventHandler>(ref this.ForeColorChangedEvent, right, a);
                    }
                    while (handler != comparand);
                    return;
                }
            }
        }

        /// <summary>
        /// Carries the MouseEventArgs given to OnMouseClick unchanged; MouseDoubleClick does the
        /// same through OnMouseDoubleClick.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event MouseEventHandler MouseClick
        {
            add
            {
                MouseEventHandler handler = this.MouseClickEvent;
                MouseEventHandler comparand = null;
                do
                {
                    comparand = handler;
                    MouseEventHandler a = (MouseEventHandler) Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<MouseEventHandler>(ref this.MouseClickEvent, a, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                MouseEventHandler handler = this.MouseClickEvent;
                MouseEventHandler comparand = null;
                do
                {
                    comparand = handler;
                    MouseEventHandler a = (MouseEventHandler) Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<MouseEventHandler>(ref this.MouseClickEvent, a, comparand);
                }
                while (handler != comparand);
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event MouseEventHandler MouseDoubleClick
        {
            add
            {
                MouseEventHandler handler = this.MouseDoubleClickEvent;
                MouseEventHandler comparand = null;
                do
                {
                    comparand = handler;
                    MouseEventHandler a = (MouseEventHandler) Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<MouseEventHandler>(ref this.MouseDoubleClickEvent, a, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                MouseEventHandler handler = this.MouseDoubleClickEvent;
                MouseEventHandler comparand = null;
                do
                {
                    comparand = handler;
                    MouseEventHandler a = (MouseEventHandler) Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<MouseEventHandler>(ref this.MouseDoubleClickEvent, a, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// Raised by OnPaddingChanged with EventArgs.Empty.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler PaddingChanged
        {
            add
            {
                EventHandler handler = this.PaddingChangedEvent;
                EventHandler comparand = null;
                do
                {
                    comparand = handler;
                    EventHandler a = (EventHandler) Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.PaddingChangedEvent, a, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                EventHandler handler = this.PaddingChangedEvent;
                EventHandler comparand = null;
                do
                {
                    comparand = handler;
                    EventHandler a = (EventHandler) Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.PaddingChangedEvent, a, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// Raised by OnPaint with the PaintEventArgs passed to it.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event PaintEventHandler Paint
        {
            add
            {
                PaintEventHandler handler = this.PaintEvent;
                PaintEventHandler comparand = null;
                do
                {
                    comparand = handler;
                    PaintEventHandler a = (PaintEventHandler) Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<PaintEventHandler>(ref this.PaintEvent, a, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                PaintEventHandler handler = this.PaintEvent;
                PaintEventHandler comparand = null;
                do
                {
                    comparand = handler;
                    PaintEventHandler a = (PaintEventHandler) Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<PaintEventHandler>(ref this.PaintEvent, a, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// Raised by OnTextChanged with EventArgs.Empty.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler TextChanged
        {
            add
            {
                EventHandler handler = this.TextChangedEvent;
                EventHandler comparand = null;
                do
                {
                    comparand = handler;
                    EventHandler a = (EventHandler) Delegate.Combine(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.TextChangedEvent, a, comparand);
                }
                while (handler != comparand);
            }
            remove
            {
                EventHandler handler = this.TextChangedEvent;
                EventHandler comparand = null;
                do
                {
                    comparand = handler;
                    EventHandler a = (EventHandler) Delegate.Remove(comparand, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.TextChangedEvent, a, comparand);
                }
                while (handler != comparand);
            }
        }

        /// <summary>
        /// Only an existing window can be wrapped: a zero handle throws ArgumentException, and any
        /// other handle is passed to the base class through AssignHandle.
        /// </summary>
        protected NativeControlBase(IntPtr hWnd)
        {
            if (hWnd == IntPtr.Zero)
            {
                throw new ArgumentException("hWnd");
            }
            base.AssignHandle(hWnd);
        }

        /// <summary>
        /// Passes a null argument array. For an EventHandler, the dispatch then uses the caller
        /// window handle as sender and EventArgs.Empty as arguments.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginInvoke(Delegate method)
        {
            return this.BeginInvoke(method, null);
        }

        /// <summary>
        /// Queues method for the window's thread and returns at once. The returned object is a
        /// ThreadMethodEntry, to be passed back to EndInvoke on this same object. The call is
        /// queued even on the window's own thread, because MarshaledInvoke runs inline only for
        /// synchronous calls.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public IAsyncResult BeginInvoke(Delegate method, params object[] args)
        {
            // The scope raises the shared in-call flag for the duration of the call; only the
            // outermost scope lowers it again.
            MultithreadSafeCallScope scope;
            using (scope = new MultithreadSafeCallScope())
            {
                // The marshaler is built for the current Handle on first use and kept for later
                // calls.
                if (this._Marshaler == null)
                {
                    this._Marshaler = new InvokeMarshaler(Handle);
                }
                return (IAsyncResult) this._Marshaler.MarshaledInvoke(Handle, method, args, false);
            }
        }

        /// <summary>
        /// A child window is moved to index 0 among its siblings through SetChildIndex. A window
        /// without a parent goes to the top of the z-order through SetWindowPos, whose NOMOVE and
        /// NOSIZE flags make the zero coordinates and size ignored. A parentless window that is
        /// disabled is left where it is.
        /// </summary>
        public void BringToFront()
        {
            if (Parent != IntPtr.Zero)
            {
                SetChildIndex(Parent, Handle, 0);
            }
            else if (Win32.IsWindowEnabled(Handle))
            {
                Win32.SetWindowPos(Handle, HWND.Top, 0, 0, 0, 0, SWP.NOMOVE | SWP.NOSIZE);
            }
        }

        /// <summary>
        /// Mapping to the zero handle converts this window's client coordinates to screen
        /// coordinates, as Win32 MapWindowPoints does with a null destination window.
        /// </summary>
        public Point ClientToScreen(Point value)
        {
            return Win32.MapWindowPoints(Handle, IntPtr.Zero, value);
        }

        public Rectangle ClientToScreen(Rectangle value)
        {
            return Win32.MapWindowPoints(Handle, IntPtr.Zero, value);
        }

        /// <summary>
        /// Returns a Graphics for this window that the caller must dispose, as GetHRgn does with
        /// its using block.
        /// </summary>
        public Graphics CreateGraphics()
        {
            return Graphics.FromHwndInternal(Handle);
        }

        /// <summary>
        /// Completes a BeginInvoke. It validates the result object, makes sure the queued call has
        /// run, then rethrows the entry's stored exception or returns its result. The call relies
        /// on _Marshaler, which exists once BeginInvoke has been called on this object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public object EndInvoke(IAsyncResult asyncResult)
        {
            MultithreadSafeCallScope scope;
            using (scope = new MultithreadSafeCallScope())
            {
                if (asyncResult == null)
                {
                    throw new ArgumentNullException("asyncResult");
                }
                if (!(asyncResult is ThreadMethodEntry))
                {
                    throw new ArgumentException("ControlBadAsyncResult", "asyncResult");
                }
                ThreadMethodEntry entry = (ThreadMethodEntry) asyncResult;
                Debug.Assert(Handle == entry.Caller, "Called BeginInvoke on one control, and the corresponding EndInvoke on a different control");
                // If the call has not run yet and this is the window's own thread, waiting would
                // block the thread that has to run it, so the queue is drained here instead. From
                // any other thread the caller blocks on the entry's wait handle.
                // GetWindowThreadProcessId returns the window's thread id; the process id it also
                // yields is not used.
                if (!asyncResult.IsCompleted)
                {
                    int processId;
                    if (Win32.GetWindowThreadProcessId(Handle, out processId) == Win32.GetCurrentThreadId())
                    {
                        this._Marshaler.InvokeMarshaledCallbacks();
                    }
                    else
                    {
                        this._Marshaler.WaitForWaitHandle(asyncResult.AsyncWaitHandle);
                    }
                }
                Debug.Assert(asyncResult.IsCompleted, "Why isn't this asyncResult done yet?");
                // The stored exception is thrown again on this thread, so its stack trace now
                // starts at this throw.
                if (entry.Exception != null)
                {
                    throw entry.Exception;
                }
                // Result stays null for EventHandler, MethodInvoker and WaitCallback delegates,
                // which are called directly rather than through DynamicInvoke.
                return entry.Result;
            }
        }

        /// <summary>
        /// Walks the parent's children from the first one (GW.CHILD) along GW.HWNDNEXT, counting
        /// until child is found. It returns that zero-based position, or -1 if child is not among
        /// them. Example: with children A, B and C in that order, asking for C takes two steps and
        /// yields 2.
        /// </summary>
        private static int GetChildIndex(IntPtr parent, IntPtr child)
        {
            int result = -1;
            int index = 0;
            IntPtr window = Win32.GetWindow(parent, GW.CHILD);
            while (window != IntPtr.Zero)
            {
                if (window == child)
                {
                    result = index;
                    break;
                }
                window = Win32.GetWindow(window, GW.HWNDNEXT);
                index++;
            }
            return result;
        }

        /// <summary>
        /// Maps the high word of WParam of an extra-button message to a button: 1 gives XButton1
        /// and 2 gives XButton2. Any other value asserts in debug builds and yields
        /// MouseButtons.None.
        /// </summary>
        private static MouseButtons GetXButton(int wparam)
        {
            switch (wparam)
            {
                case 1:
                    return MouseButtons.XButton1;

                case 2:
                    return MouseButtons.XButton2;

                default:
                    Debug.Fail("Unknown XButton: " + wparam);
                    return MouseButtons.None;
            }
        }

        /// <summary>
        /// Guards members that need a live window and throws InvalidOperationException when Handle
        /// is zero.
        /// </summary>
        private void EnsureHandle()
        {
            if (Handle == IntPtr.Zero)
            {
                throw new InvalidOperationException("Handle has been released");
            }
        }

        /// <summary>
        /// Asks for focus only when CanFocus, meaning visible and enabled, and then reports the
        /// result by reading Focused. The return value is therefore false both when the window
        /// could not take focus and when SetFocus did not take effect.
        /// </summary>
        public bool Focus()
        {
            this.EnsureHandle();
            if (this.CanFocus)
            {
                Win32.SetFocus(Handle);
            }
            return this.Focused;
        }

        /// <summary>
        /// pt is in this window's client coordinates. A skipValue outside 0 to 7, for example 8,
        /// throws; values inside that range are passed as CWP flags to ChildWindowFromPointEx. The
        /// result is zero when the point hits this window itself or a window that is not below it
        /// in the parent chain.
        /// </summary>
        public IntPtr GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue)
        {
            int skip = (int) skipValue;
            if ((skip < 0) || (skip > 7))
            {
                throw new InvalidEnumArgumentException("skipValue", skip, typeof(GetChildAtPointSkip));
            }
            IntPtr child = Win32.ChildWindowFromPointEx(Handle, pt, (CWP) skip);
            return (((child != Handle) && this.IsDescendant(child)) ? child : IntPtr.Zero);
        }

        /// <summary>
        /// Same as the two-argument overload with GetChildAtPointSkip.None, so hidden, disabled and
        /// transparent children are not skipped.
        /// </summary>
        public IntPtr GetChildAtPoint(Point pt)
        {
            return this.GetChildAtPoint(pt, GetChildAtPointSkip.None);
        }

        /// <summary>
        /// Region.GetHrgn needs a Graphics for the target device, so one is created for this window
        /// and disposed right after. The returned HRGN belongs to the caller, who has to free it
        /// with DeleteObject as Invalidate(Region, bool) does.
        /// </summary>
        internal IntPtr GetHRgn(Region region)
        {
            IntPtr hrgn;
            using (Graphics graphics = this.CreateGraphics())
            {
                hrgn = region.GetHrgn(graphics);
            }
            return hrgn;
        }

        /// <summary>
        /// Marks the whole client area of this window, but not its children, for repainting with
        /// background erase.
        /// </summary>
        public void Invalidate()
        {
            this.Invalidate(false);
        }

        /// <summary>
        /// With invalidateChildren, RedrawWindow marks this window and all its descendants invalid
        /// and erased; otherwise only this window is invalidated through InvalidateRect with erase
        /// set. Neither path paints at once; Update forces the pending paint.
        /// </summary>
        public void Invalidate(bool invalidateChildren)
        {
            if (invalidateChildren)
            {
                Win32.RedrawWindow(Handle, (RDW) (RDW.INVALIDATE | RDW.ERASE | RDW.ALLCHILDREN));
            }
            else
            {
                MultithreadSafeCallScope scope;
                using (scope = new MultithreadSafeCallScope())
                {
                    Win32.InvalidateRect(Handle, true);
                }
            }
        }

        public void Invalidate(Rectangle rc)
        {
            this.Invalidate(rc, false);
        }

        /// <summary>
        /// Rectangle.IsEmpty is true only when X, Y, Width and Height are all zero. Only such a
        /// rectangle stands for the whole window and falls through to Invalidate(bool); a zero-size
        /// rectangle at another location is passed on as is. rc is in client coordinates.
        /// </summary>
        public void Invalidate(Rectangle rc, bool invalidateChildren)
        {
            if (!rc.IsEmpty)
            {
                if (invalidateChildren)
                {
                    Win32.RedrawWindow(Handle, rc, (RDW) (RDW.INVALIDATE | RDW.ERASE | RDW.ALLCHILDREN));
                }
                else
                {
                    MultithreadSafeCallScope scope;
                    using (scope = new MultithreadSafeCallScope())
                    {
                        Win32.InvalidateRect(Handle, rc, true);
                    }
                }
            }
            else
            {
                this.Invalidate(invalidateChildren);
            }
        }

        public void Invalidate(Region region)
        {
            this.Invalidate(region, false);
        }

        /// <summary>
        /// A null region stands for the whole window and falls through to Invalidate(bool).
        /// </summary>
        public void Invalidate(Region region, bool invalidateChildren)
        {
            if (region != null)
            {
                // The HRGN is created for this window's device and freed in the finally block
                // whichever branch runs, including when the Win32 call throws.
                IntPtr hRgn = this.GetHRgn(region);
                try
                {
                    Debug.Assert(hRgn != IntPtr.Zero, "Region wasn't null but HRGN is?");
                    if (invalidateChildren)
                    {
                        Win32.RedrawWindow(Handle, hRgn, (RDW) (RDW.INVALIDATE | RDW.ERASE | RDW.ALLCHILDREN));
                    }
                    else
                    {
                        MultithreadSafeCallScope scope;
                        using (scope = new MultithreadSafeCallScope())
                        {
                            Win32.InvalidateRgn(Handle, hRgn, true);
                        }
                    }
                }
                finally
                {
                    Win32.DeleteObject(hRgn);
                }
            }
            else
            {
                this.Invalidate(invalidateChildren);
            }
        }

        /// <summary>
        /// Same as Invoke(method, args) with a null argument array.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return this.Invoke(method, null);
        }

        /// <summary>
        /// Runs method on the window's thread and blocks until it has run, returning its result or
        /// rethrowing its exception. On the window's own thread MarshaledInvoke drains the queue
        /// inline, so calls queued earlier run first. From any other thread it posts a message and
        /// waits.
        /// </summary>
        public object Invoke(Delegate method, params object[] args)
        {
            object result;
            using (new MultithreadSafeCallScope())
            {
                if (this._Marshaler == null)
                {
                    this._Marshaler = new InvokeMarshaler(Handle);
                }
                result = this._Marshaler.MarshaledInvoke(Handle, method, args, true);
            }
            return result;
        }

        /// <summary>
        /// Walks up through GetParent from descendant and returns true as soon as Handle is met, so
        /// the window counts as its own descendant. A zero handle, or a chain that ends without
        /// meeting Handle, gives false.
        /// </summary>
        internal bool IsDescendant(IntPtr descendant)
        {
            for (IntPtr ptr = descendant; ptr != IntPtr.Zero; ptr = Win32.GetParent(ptr))
            {
                if (ptr == Handle)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each On* raiser copies its delegate field into a local before the null test. A handler
        /// removed by another thread between the test and the call therefore cannot leave a null to
        /// invoke.
        /// </summary>
        protected virtual void OnBackColorChanged()
        {
            EventHandler backColorChangedEvent = this.BackColorChangedEvent;
            if (backColorChangedEvent != null)
            {
                backColorChangedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises Click with EventArgs.Empty. A subclass that overrides it without calling the base
        /// version stops the event from reaching its handlers.
        /// </summary>
        protected virtual void OnClick()
        {
            EventHandler clickEvent = this.ClickEvent;
            if (clickEvent != null)
            {
                clickEvent(this, EventArgs.Empty);
            }
        }

        protected virtual void OnDoubleClick()
        {
            EventHandler doubleClickEvent = this.DoubleClickEvent;
            if (doubleClickEvent != null)
            {
                doubleClickEvent(this, EventArgs.Empty);
            }
        }

        protected virtual void OnFontChanged()
        {
            EventHandler fontChangedEvent = this.FontChangedEvent;
            if (fontChangedEvent != null)
            {
                fontChangedEvent(this, EventArgs.Empty);
            }
        }

        protected virtual void OnForeColorChanged()
        {
            EventHandler foreColorChangedEvent = this.ForeColorChangedEvent;
            if (foreColorChangedEvent != null)
            {
                foreColorChangedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Passes the MouseEventArgs to MouseClick handlers as received.
        /// </summary>
        protected virtual void OnMouseClick(MouseEventArgs e)
        {
            MouseEventHandler mouseClickEvent = this.MouseClickEvent;
            if (mouseClickEvent != null)
            {
                mouseClickEvent(this, e);
            }
        }

        protected virtual void OnMouseDoubleClick(MouseEventArgs e)
        {
            MouseEventHandler mouseDoubleClickEvent = this.MouseDoubleClickEvent;
            if (mouseDoubleClickEvent != null)
            {
                mouseDoubleClickEvent(this, e);
            }
        }

        protected virtual void OnPaddingChanged()
        {
            EventHandler paddingChangedEvent = this.PaddingChangedEvent;
            if (paddingChangedEvent != null)
            {
                paddingChangedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Passes the PaintEventArgs to Paint handlers as received; the caller keeps ownership of
        /// its Graphics.
        /// </summary>
        protected virtual void OnPaint(PaintEventArgs e)
        {
            PaintEventHandler paintEvent = this.PaintEvent;
            if (paintEvent != null)
            {
                paintEvent(this, e);
            }
        }

        protected virtual void OnTextChanged()
        {
            EventHandler textChangedEvent = this.TextChangedEvent;
            if (textChangedEvent != null)
            {
                textChangedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Maps from screen coordinates (zero handle as source) into this window's client
        /// coordinates; PointToScreen below is the inverse mapping.
        /// </summary>
        public Point PointToClient(Point p)
        {
            return Win32.MapWindowPoints(IntPtr.Zero, Handle, p);
        }

        public Point PointToScreen(Point p)
        {
            return Win32.MapWindowPoints(Handle, IntPtr.Zero, p);
        }

        /// <summary>
        /// Only the top-left corner is mapped; width and height are returned unchanged.
        /// RectangleToScreen does the same in the other direction.
        /// </summary>
        public Rectangle RectangleToClient(Rectangle r)
        {
            r.Location = this.PointToClient(r.Location);
            return r;
        }

        public Rectangle RectangleToScreen(Rectangle r)
        {
            r.Location = this.PointToScreen(r.Location);
            return r;
        }

        /// <summary>
        /// A child is moved to the last sibling position by passing -1 to SetChildIndex. A
        /// parentless window goes to the bottom of the z-order without moving or resizing. Unlike
        /// BringToFront, the enabled state is not checked.
        /// </summary>
        public void SendToBack()
        {
            if (Parent != IntPtr.Zero)
            {
                SetChildIndex(Parent, Handle, -1);
            }
            else
            {
                Win32.SetWindowPos(Handle, HWND.Bottom, 0, 0, 0, 0, SWP.NOSIZE | SWP.NOMOVE);
            }
        }

        /// <summary>
        /// All four values are applied. Use the overload that takes BoundsSpecified to keep some of
        /// the current values.
        /// </summary>
        public void SetBounds(int x, int y, int width, int height)
        {
            this.SetBoundsCore(x, y, width, height, BoundsSpecified.All);
        }

        /// <summary>
        /// Members not named in specified are taken from the current window instead of the
        /// arguments; see SetBoundsCore.
        /// </summary>
        public void SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            this.SetBoundsCore(x, y, width, height, specified);
        }

        /// <summary>
        /// Converts a screen point, such as the location of Bounds, to the parent's client
        /// coordinates, which SetWindowPos expects for a child window. A parentless window already
        /// uses screen coordinates, so the point is returned as is.
        /// </summary>
        private Point ToParentLocation(Point location)
        {
            if (this.Parent != IntPtr.Zero)
            {
                return Win32.MapWindowPoints(Win32.NullHandleRef, Win32.GetParent(Handle), location);
            }
            return location;
        }

        /// <summary>
        /// Turns a BoundsSpecified mask into one SetWindowPos call. When only one value of a pair
        /// is given, the other is filled from the current Bounds; when both are missing, NOMOVE or
        /// NOSIZE suppresses the pair. NOZORDER keeps the z-order, so the HWND.Top argument has no
        /// effect, and NOACTIVATE avoids activating the window.
        /// </summary>
        protected virtual void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            bool xSpecified = (specified & BoundsSpecified.X) == BoundsSpecified.X;
            bool ySpecified = (specified & BoundsSpecified.Y) == BoundsSpecified.Y;
            bool widthSpecified = (specified & BoundsSpecified.Width) == BoundsSpecified.Width;
            bool heightSpecified = (specified & BoundsSpecified.Height) == BoundsSpecified.Height;
            // Bounds is read at most once and shared between the position and size branches.
            Rectangle? bounds = null;
            SWP swpFlags = SWP.NOZORDER | SWP.NOACTIVATE | SWP.NOOWNERZORDER;
            // With exactly one of X or Y specified, the other coordinate comes from Bounds, mapped
            // to the parent as in UpdateBounds, so the window does not jump on the untouched axis.
            if (xSpecified || ySpecified)
            {
                if (!xSpecified)
                {
                    bounds = new Rectangle?(this.Bounds);
                    x = this.ToParentLocation(bounds.Value.Location).X;
                }
                else if (!ySpecified)
                {
                    bounds = new Rectangle?(this.Bounds);
                    y = this.ToParentLocation(bounds.Value.Location).Y;
                }
            }
            else
            {
                swpFlags |= SWP.NOMOVE;
            }
            // Example: Width = 300 passes only BoundsSpecified.Width. With no X or Y, NOMOVE is
            // added, and the height is copied from Bounds.Height, so only the width changes.
            if (widthSpecified || heightSpecified)
            {
                if (!widthSpecified)
                {
                    if (!bounds.HasValue)
                    {
                        bounds = new Rectangle?(this.Bounds);
                    }
                    width = bounds.Value.Width;
                }
                else if (!heightSpecified)
                {
                    if (!bounds.HasValue)
                    {
                        bounds = new Rectangle?(this.Bounds);
                    }
                    height = bounds.Value.Height;
                }
            }
            else
            {
                swpFlags |= SWP.NOSIZE;
            }
            Win32.SetWindowPos(Handle, HWND.Top, x, y, width, height, swpFlags);
        }

        /// <summary>
        /// Converts the requested client size to a window size with SizeFromClientSize and applies
        /// it through Size. The client cache is then written directly, so ClientSize reports the
        /// new value before the window's next position message triggers UpdateBounds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void SetClientSizeCore(int width, int height)
        {
            this.Size = this.SizeFromClientSize(width, height);
            this._ClientWidth = width;
            this._ClientHeight = height;
        }

        /// <summary>
        /// UpdateWindow paints any pending invalid area right away instead of waiting for the
        /// message loop.
        /// </summary>
        public void Update()
        {
            Win32.UpdateWindow(Handle);
        }

        /// <summary>
        /// Reads the live client and window rectangles and stores them in the cache. GetWindowRect
        /// returns screen coordinates, so for a child the location is mapped into the parent's
        /// client area first; width and height need no mapping. WndProc calls this after the move
        /// and position-changed hooks.
        /// </summary>
        protected void UpdateBounds()
        {
            Rectangle clientRect = Win32.GetClientRect(Handle);
            Rectangle windowRect = Win32.GetWindowRect(Handle);
            IntPtr parent = this.Parent;
            if (parent != IntPtr.Zero)
            {
                windowRect.Location = Win32.MapWindowPoints(Win32.NullHandleRef, Win32.GetParent(Handle), windowRect.Location);
            }
            this.UpdateBounds(windowRect.X, windowRect.Y, windowRect.Width, windowRect.Height, clientRect.Width, clientRect.Height);
        }

        /// <summary>
        /// Plain cache update: each pair is written only when one of its values differs, and no
        /// change raises an event.
        /// </summary>
        protected void UpdateBounds(int x, int y, int width, int height, int clientWidth, int clientHeight)
        {
            if ((this._X != x) || (this._Y != y))
            {
                this._X = x;
                this._Y = y;
            }
            if ((this._Width != width) || (this._Height != height))
            {
                this._Width = width;
                this._Height = height;
            }
            if ((this._ClientWidth != clientWidth) || (this._ClientHeight != clientHeight))
            {
                this._ClientWidth = clientWidth;
                this._ClientHeight = clientHeight;
            }
        }

        /// <summary>
        /// Builds a rectangle of the requested client size at the origin and passes it to
        /// AdjustWindowRectEx together with Style, ExStyle and HasMenu. AdjustWindowRectEx is the
        /// Win32 call that computes the window rectangle needed for a given client rectangle and
        /// window styles.
        /// </summary>
        internal Size SizeFromClientSize(int width, int height)
        {
            Rectangle lpRect = new Rectangle(0, 0, width, height);
            Win32.AdjustWindowRectEx(lpRect, this.Style, this.HasMenu, this.ExStyle);
            return lpRect.Size;
        }

        /// <summary>
        /// The Wm* methods are the per-message hooks that WndProc calls. Each base version sets
        /// handled to false so the message continues to base.WndProc. An override that processes
        /// the message itself sets handled to true to stop that, and as an out parameter it must
        /// assign handled on every path.
        /// </summary>
        protected virtual void WmCaptureChanged(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmChar(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmCharToItem(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmClose(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmCommand(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmCompareItem(ref Message m, out bool handled)
        {
            handled = false;
        }

        /// <summary>
        /// Internal rather than protected, so only code in this assembly can override this hook.
        /// </summary>
        internal virtual void WmContextMenu(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmCreate(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmCtlColor(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmCtlColorBtn(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmCtlColorDlg(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmCtlColorEdit(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmCtlColorListBox(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmCtlColorMsgBox(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmCtlColorScrollBar(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmCtlColorStatic(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmDeleteItem(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmDestroy(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmDisplayChange(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmDpiChangedAfterParent(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmDpiChangedBeforeParent(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmDrawItem(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmEraseBkgnd(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmExitMenuLoop(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmGetControlName(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmGetControlType(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmGetObject(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmHelp(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmHScroll(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmImeChar(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmImeEndComposition(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmImeNotify(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmImeStartComposition(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmInitMenuPopup(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmInputLangChange(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmInputLangChangeRequest(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmKeyDown(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmKeyUp(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmKillFocus(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmMeasureItem(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmMenuChar(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmMenuSelect(ref Message m, out bool handled)
        {
            handled = false;
        }

        /// <summary>
        /// WndProc resolves button from the message number, or from the high word of WParam for the
        /// extra buttons, so overrides need not decode it.
        /// </summary>
        protected virtual void WmMouseDblClick(ref Message m, MouseButtons button, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmMouseDown(ref Message m, MouseButtons button, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmMouseEnter(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmMouseHover(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmMouseLeave(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmMouseMove(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmMouseUp(ref Message m, MouseButtons button, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmMouseWheel(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmMove(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmNotify(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmNotifyFormat(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmPaint(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmParentNotify(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmPrintClient(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmQueryNewPalette(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmSetCursor(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmSetFocus(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmShowWindow(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmSysCommand(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmSysKeyDown(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmSysKeyUp(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmUpdateUIState(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmVKeyToItem(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmVScroll(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmWindowPosChanged(ref Message m, out bool handled)
        {
            handled = false;
        }

        protected virtual void WmWindowPosChanging(ref Message m, out bool handled)
        {
            handled = false;
        }

        /// <summary>
        /// Dispatches by message number to the hooks above; any unlisted number sets handled to
        /// false directly. Whatever a hook decides, base.WndProc runs only when handled is false.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            bool handled;
            switch (m.Msg)
            {
                case 1:
                    this.WmCreate(ref m, out handled);
                    break;

                case 2:
                    this.WmDestroy(ref m, out handled);
                    break;

                // UpdateBounds runs after the hook even when the hook handled the message, so the
                // cached position stays current either way.
                case 3:
                    this.WmMove(ref m, out handled);
                    this.UpdateBounds();
                    break;

                case 7:
                    this.WmSetFocus(ref m, out handled);
                    break;

                case 8:
                    this.WmKillFocus(ref m, out handled);
                    break;

                case 15:
                    this.WmPaint(ref m, out handled);
                    break;

                case 0x10:
                    this.WmClose(ref m, out handled);
                    break;

                case 20:
                    this.WmEraseBkgnd(ref m, out handled);
                    break;

                case 0x18:
                    this.WmShowWindow(ref m, out handled);
                    break;

                // In each colour pair the second number is the first plus 0x2000, and both reach
                // the same hook.
                case 0x19:
                case 0x2019:
                    this.WmCtlColor(ref m, out handled);
                    break;

                case 0x20:
                    this.WmSetCursor(ref m, out handled);
                    break;

                case 0x2b:
                    this.WmDrawItem(ref m, out handled);
                    break;

                case 0x2c:
                    this.WmMeasureItem(ref m, out handled);
                    break;

                case 0x2d:
                    this.WmDeleteItem(ref m, out handled);
                    break;

                case 0x2e:
                    this.WmVKeyToItem(ref m, out handled);
                    break;

                case 0x2f:
                    this.WmCharToItem(ref m, out handled);
                    break;

                case 0x39:
                    this.WmCompareItem(ref m, out handled);
                    break;

                case 0x3d:
                    this.WmGetObject(ref m, out handled);
                    break;

                case 70:
                    this.WmWindowPosChanging(ref m, out handled);
                    break;

                // Same cache refresh as in the move case, so size changes also reach Width, Height
                // and ClientSize.
                case 0x47:
                    this.WmWindowPosChanged(ref m, out handled);
                    this.UpdateBounds();
                    break;

                case 0x4e:
                    this.WmNotify(ref m, out handled);
                    break;

                case 80:
                    this.WmInputLangChangeRequest(ref m, out handled);
                    break;

                case 0x51:
                    this.WmInputLangChange(ref m, out handled);
                    break;

                case 0x53:
                    this.WmHelp(ref m, out handled);
                    break;

                case 0x55:
                case 0x2055:
                    this.WmNotifyFormat(ref m, out handled);
                    break;

                case 0x7b:
                    this.WmContextMenu(ref m, out handled);
                    break;

                case 0x7e:
                    this.WmDisplayChange(ref m, out handled);
                    break;

                case 0x100:
                    this.WmKeyDown(ref m, out handled);
                    break;

                case 0x101:
                    this.WmKeyUp(ref m, out handled);
                    break;

                case 0x102:
                    this.WmChar(ref m, out handled);
                    break;

                case 0x104:
                    this.WmSysKeyDown(ref m, out handled);
                    break;

                case 0x105:
                    this.WmSysKeyUp(ref m, out handled);
                    break;

                case 0x10d:
                    this.WmImeStartComposition(ref m, out handled);
                    break;

                case 0x10e:
                    this.WmImeEndComposition(ref m, out handled);
                    break;

                case 0x111:
                    this.WmCommand(ref m, out handled);
                    break;

                case 0x112:
                    this.WmSysCommand(ref m, out handled);
                    break;

                case 0x114:
                    this.WmHScroll(ref m, out handled);
                    break;

                case 0x115:
                    this.WmVScroll(ref m, out handled);
                    break;

                case 0x117:
                    this.WmInitMenuPopup(ref m, out handled);
                    break;

                case 0x11f:
                    this.WmMenuSelect(ref m, out handled);
                    break;

                case 0x120:
                    this.WmMenuChar(ref m, out handled);
                    break;

                case 0x128:
                    this.WmUpdateUIState(ref m, out handled);
                    break;

                case 0x132:
                case 0x2132:
                    this.WmCtlColorMsgBox(ref m, out handled);
                    break;

                case 0x133:
                case 0x2133:
                    this.WmCtlColorEdit(ref m, out handled);
                    break;

                case 0x134:
                case 0x2134:
                    this.WmCtlColorListBox(ref m, out handled);
                    break;

                case 0x135:
                case 0x2135:
                    this.WmCtlColorBtn(ref m, out handled);
                    break;

                case 0x136:
                case 0x2136:
                    this.WmCtlColorDlg(ref m, out handled);
                    break;

                case 0x137:
                case 0x2137:
                    this.WmCtlColorScrollBar(ref m, out handled);
                    break;

                case 0x138:
                case 0x2138:
                    this.WmCtlColorStatic(ref m, out handled);
                    break;

                case 0x200:
                    this.WmMouseMove(ref m, out handled);
                    break;

                case 0x201:
                    this.WmMouseDown(ref m, MouseButtons.Left, out handled);
                    break;

                case 0x202:
                    this.WmMouseUp(ref m, MouseButtons.Left, out handled);
                    break;

                case 0x203:
                    this.WmMouseDblClick(ref m, MouseButtons.Left, out handled);
                    break;

                // 0x206 joins 0x204 here, so it reaches WmMouseDown with the right button rather
                // than WmMouseDblClick.
                case 0x204:
                case 0x206:
                    this.WmMouseDown(ref m, MouseButtons.Right, out handled);
                    break;

                case 0x205:
                    this.WmMouseUp(ref m, MouseButtons.Right, out handled);
                    break;

                case 0x207:
                    this.WmMouseDown(ref m, MouseButtons.Middle, out handled);
                    break;

                case 0x208:
                    this.WmMouseUp(ref m, MouseButtons.Middle, out handled);
                    break;

                case 0x209:
                    this.WmMouseDblClick(ref m, MouseButtons.Middle, out handled);
                    break;

                case 0x20a:
                    this.WmMouseWheel(ref m, out handled);
                    break;

                // For the three extra-button numbers, the button is taken from the high word of
                // WParam through GetXButton.
                case 0x20b:
                    this.WmMouseDown(ref m, GetXButton(Win32.HIWORD(m.WParam)), out handled);
                    break;

                case 0x20c:
                    this.WmMouseUp(ref m, GetXButton(Win32.HIWORD(m.WParam)), out handled);
                    break;

                case 0x20d:
                    this.WmMouseDblClick(ref m, GetXButton(Win32.HIWORD(m.WParam)), out handled);
                    break;

                case 0x210:
                    this.WmParentNotify(ref m, out handled);
                    break;

                case 0x212:
                    this.WmExitMenuLoop(ref m, out handled);
                    break;

                case 0x215:
                    this.WmCaptureChanged(ref m, out handled);
                    break;

                case 0x282:
                    this.WmImeNotify(ref m, out handled);
                    break;

                case 0x286:
                    this.WmImeChar(ref m, out handled);
                    break;

                case 0x2a1:
                    this.WmMouseHover(ref m, out handled);
                    break;

                case 0x2a3:
                    this.WmMouseLeave(ref m, out handled);
                    break;

                case 0x2e2:
                    this.WmDpiChangedBeforeParent(ref m, out handled);
                    break;

                case 0x2e3:
                    this.WmDpiChangedAfterParent(ref m, out handled);
                    break;

                case 0x30f:
                    this.WmQueryNewPalette(ref m, out handled);
                    break;

                case 0x318:
                    this.WmPrintClient(ref m, out handled);
                    break;

                default:
                    handled = false;
                    break;
            }
            // A hook that sets handled to true takes the message over completely, and the base
            // procedure is skipped.
            if (!handled)
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// The getter falls back to DefaultBackColor while no colour is stored. The setter compares
        /// against the stored value, so assigning Color.Empty resets to the default and raises
        /// BackColorChanged once. Nothing here repaints the window.
        /// </summary>
        public Color BackColor
        {
            get
            {
                if (!this._BackColor.IsEmpty)
                {
                    return this._BackColor;
                }
                return this.DefaultBackColor;
            }
            set
            {
                if (this._BackColor != value)
                {
                    this._BackColor = value;
                    this.OnBackColorChanged();
                }
            }
        }

        /// <summary>
        /// Computed from Bounds and therefore in screen coordinates, unlike Right, which adds the
        /// cached _X and _Width.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int Bottom
        {
            get
            {
                return this.Bounds.Bottom;
            }
        }

        /// <summary>
        /// The getter reads the live window rectangle from GetWindowRect, in screen coordinates;
        /// the setter applies all four values through SetBoundsCore.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle Bounds
        {
            get
            {
                this.EnsureHandle();
                return Win32.GetWindowRect(Handle);
            }
            set
            {
                this.EnsureHandle();
                this.SetBoundsCore(value.X, value.Y, value.Width, value.Height, BoundsSpecified.All);
            }
        }

        /// <summary>
        /// Looks only at this window's own visibility and enabled state; CanSelect also checks
        /// every ancestor.
        /// </summary>
        public bool CanFocus
        {
            get
            {
                this.EnsureHandle();
                return (this.Visible && this.Enabled);
            }
        }

        /// <summary>
        /// Walks from this window up through GetParent until it reaches the desktop window or a
        /// zero handle. It returns false at the first window that is disabled or hidden, and true
        /// if none is.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanSelect
        {
            get
            {
                IntPtr desktopWindow = Win32.GetDesktopWindow();
                IntPtr handle = Handle;
                while ((handle != desktopWindow) && (handle != IntPtr.Zero))
                {
                    if (!Win32.IsWindowEnabled(handle) || !Win32.IsWindowVisible(handle))
                    {
                        return false;
                    }
                    handle = Win32.GetParent(handle);
                }
                return true;
            }
        }

        /// <summary>
        /// True when this window holds the mouse capture. The setter acts only on a change, so
        /// ReleaseCapture is called only while this window holds the capture.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool Capture
        {
            get
            {
                return (Win32.GetCapture() == Handle);
            }
            set
            {
                if (this.Capture != value)
                {
                    if (value)
                    {
                        Win32.SetCapture(Handle);
                    }
                    else
                    {
                        Win32.ReleaseCapture();
                    }
                }
            }
        }

        /// <summary>
        /// Built from the client cache, always at origin 0,0. It reflects the last UpdateBounds or
        /// SetClientSizeCore rather than querying the window.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle ClientRectangle
        {
            get
            {
                this.EnsureHandle();
                return new Rectangle(0, 0, this._ClientWidth, this._ClientHeight);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size ClientSize
        {
            get
            {
                return new Size(this._ClientWidth, this._ClientHeight);
            }
            set
            {
                this.SetClientSizeCore(value.Width, value.Height);
            }
        }

        /// <summary>
        /// True when the focus window is this window or one of its descendants (IsChild). False
        /// when no window of the calling thread has focus.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ContainsFocus
        {
            get
            {
                IntPtr focus = Win32.GetFocus();
                return ((focus != IntPtr.Zero) && ((focus == Handle) || Win32.IsChild(Handle, focus)));
            }
        }

        /// <summary>
        /// Used by BackColor while no explicit colour is set; override it to change the fallback.
        /// </summary>
        protected virtual Color DefaultBackColor
        {
            get
            {
                return SystemColors.Window;
            }
        }

        protected virtual Color DefaultForeColor
        {
            get
            {
                return SystemColors.WindowText;
            }
        }

        protected virtual Padding DefaultMargin
        {
            get
            {
                return Padding.Empty;
            }
        }

        protected virtual Size DefaultSize
        {
            get
            {
                return Size.Empty;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DeviceDpi
        {
            get
            {
                return DpiHelper.DeviceDpi;
            }
        }

        /// <summary>
        /// Reads and writes the window's enabled state directly; nothing is cached and no event is
        /// raised.
        /// </summary>
        public bool Enabled
        {
            get
            {
                this.EnsureHandle();
                return Win32.IsWindowEnabled(Handle);
            }
            set
            {
                this.EnsureHandle();
                Win32.EnableWindow(Handle, value);
            }
        }

        /// <summary>
        /// Read live from the window on every access; SizeFromClientSize uses it together with
        /// Style.
        /// </summary>
        protected WS_EX ExStyle
        {
            get
            {
                return Win32.GetWindowStyleEx(Handle);
            }
        }

        /// <summary>
        /// Compares the calling thread's focus window with Handle, so from a thread other than the
        /// window's it is normally false.
        /// </summary>
        public virtual bool Focused
        {
            get
            {
                this.EnsureHandle();
                return (Win32.GetFocus() == Handle);
            }
        }

        /// <summary>
        /// The font is only stored here. The setter raises FontChanged when MetroComparerProvider's
        /// default comparer reports a different value.
        /// </summary>
        public Font Font
        {
            get
            {
                return this._Font;
            }
            set
            {
                if (!MetroComparerProvider<Font>.Default.Equals(this._Font, value))
                {
                    this._Font = value;
                    this.OnFontChanged();
                }
            }
        }

        /// <summary>
        /// Same fallback and change rule as BackColor, using DefaultForeColor and ForeColorChanged.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                if (!this._ForeColor.IsEmpty)
                {
                    return this._ForeColor;
                }
                return this.DefaultForeColor;
            }
            set
            {
                if (this._ForeColor != value)
                {
                    this._ForeColor = value;
                    this.OnForeColorChanged();
                }
            }
        }

        /// <summary>
        /// True when GetWindow finds a first child window.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChildren
        {
            get
            {
                return (Win32.GetWindow(Handle, GW.CHILD) != IntPtr.Zero);
            }
        }

        /// <summary>
        /// Passed to AdjustWindowRectEx by SizeFromClientSize. It is false here, so a subclass
        /// whose window has a menu bar needs to override it.
        /// </summary>
        protected virtual bool HasMenu
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The getter reads the cache. The setter passes only BoundsSpecified.Height, so
        /// SetBoundsCore adds NOMOVE and copies the width from Bounds; the cached _X, _Y and _Width
        /// arguments have no effect.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Height
        {
            get
            {
                return this._Height;
            }
            set
            {
                this.SetBounds(this._X, this._Y, this._Width, value, BoundsSpecified.Height);
            }
        }

        /// <summary>
        /// True when the calling thread differs from the thread that created the window, as
        /// reported by GetWindowThreadProcessId.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InvokeRequired
        {
            get
            {
                int processId;
                using (new MultithreadSafeCallScope())
                {
                    int windowThreadProcessId = Win32.GetWindowThreadProcessId(Handle, out processId);
                    int currentThreadId = Win32.GetCurrentThreadId();
                    return !(windowThreadProcessId == currentThreadId);
                }
            }
        }

        /// <summary>
        /// The setter passes BoundsSpecified.X, so SetBoundsCore keeps the current vertical
        /// position from Bounds and, with neither size flag set, adds NOSIZE.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Left
        {
            get
            {
                return this._X;
            }
            set
            {
                this.SetBounds(value, this._Y, this._Width, this._Height, BoundsSpecified.X);
            }
        }

        /// <summary>
        /// Read from the cache, so for a child it is in parent client coordinates. The setter
        /// passes both coordinates and no size flag, so the window moves without being resized.
        /// </summary>
        [Localizable(true)]
        public Point Location
        {
            get
            {
                return new Point(this._X, this._Y);
            }
            set
            {
                this.SetBounds(value.X, value.Y, this._Width, this._Height, BoundsSpecified.Location);
            }
        }

        /// <summary>
        /// Returns whatever GetParent reports, and every "has a parent" test in this class
        /// (BringToFront, SendToBack, ToParentLocation, UpdateBounds) depends on it.
        /// </summary>
        public IntPtr Parent
        {
            get
            {
                this.EnsureHandle();
                return Win32.GetParent(Handle);
            }
            set
            {
                this.EnsureHandle();
                Win32.SetParent(Handle, value);
            }
        }

        /// <summary>
        /// _X + _Width from the cache; for example, X 10 and width 80 give 90.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Right
        {
            get
            {
                return (this._X + this._Width);
            }
        }

        /// <summary>
        /// The getter reads the live window rectangle. The setter passes zeros for the position
        /// together with BoundsSpecified.Size, and SetBoundsCore then adds NOMOVE, so those zeros
        /// never reach the window. Example: Size = (200, 100) resizes to 200 by 100 at the current
        /// place.
        /// </summary>
        public Size Size
        {
            get
            {
                return this.Bounds.Size;
            }
            set
            {
                this.EnsureHandle();
                this.SetBoundsCore(0, 0, value.Width, value.Height, BoundsSpecified.Size);
            }
        }

        protected WS Style
        {
            get
            {
                return Win32.GetWindowStyle(Handle);
            }
        }

        /// <summary>
        /// The value is the window's position in its parent's child list as GetChildIndex counts
        /// it, or -1 when it is not found there. The setter reorders through SetChildIndex.
        /// </summary>
        [Localizable(true), MergableProperty(false)]
        public int TabIndex
        {
            get
            {
                return GetChildIndex(this.Parent, Handle);
            }
            set
            {
                SetChildIndex(this.Parent, Handle, value);
            }
        }

        /// <summary>
        /// The setter passes BoundsSpecified.Y, so the horizontal position comes from Bounds and
        /// NOSIZE is added.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int Top
        {
            get
            {
                return this._Y;
            }
            set
            {
                this.SetBounds(this._X, value, this._Width, this._Height, BoundsSpecified.Y);
            }
        }

        /// <summary>
        /// The setter shows the window with SHOWNOACTIVATE, so showing it does not take activation
        /// from the active window. The getter uses IsWindowVisible, which is false when an ancestor
        /// is hidden.
        /// </summary>
        public bool Visible
        {
            get
            {
                return Win32.IsWindowVisible(Handle);
            }
            set
            {
                Win32.ShowWindow(Handle, value ? SW.SHOWNOACTIVATE : SW.HIDE);
            }
        }

        /// <summary>
        /// The setter passes BoundsSpecified.Width; see the worked example in SetBoundsCore.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Width
        {
            get
            {
                return this._Width;
            }
            set
            {
                this.SetBounds(this._X, this._Y, value, this._Height, BoundsSpecified.Width);
            }
        }

        /// <summary>
        /// Null is stored as an empty string, and SetWindowText is skipped when the current text is
        /// already equal under the ordinal comparison of string.Equals.
        /// </summary>
        protected virtual string WindowText
        {
            get
            {
                return Win32.GetWindowText(Handle);
            }
            set
            {
                value = value ?? string.Empty;
                if (!this.WindowText.Equals(value))
                {
                    Win32.SetWindowText(Handle, value);
                }
            }
        }

        private partial class InvokeMarshaler
        {
            /// <summary>
            /// Cached ContextCallback for the static InvokeMarshaledCallback(object), created on
            /// first need and shared by all marshalers so that ExecutionContext.Run is not handed a
            /// new delegate every time.
            /// </summary>
            private static ContextCallback _InvokeMarshaledCallbackHelperDelegate;
            private readonly IntPtr _Handle;
            /// <summary>
            /// Reflection handle to Application's non-public static WindowMessagesVersion property,
            /// whose string prefixes the name of the registered callback message.
            /// </summary>
            private static readonly PropertyInfo _WindowsMessageVesionProperty = typeof(Application).GetProperty("WindowMessagesVersion", BindingFlags.NonPublic | BindingFlags.Static);
            /// <summary>
            /// Registered message number. It is 0 until the first MarshaledInvoke registers it, and
            /// being static, it makes all marshalers post the same message.
            /// </summary>
            private static int _ThreadCallbackMessage;
            /// <summary>
            /// FIFO of pending calls. It is created lazily under lock(this) and from then on serves
            /// as the lock object for every enqueue and dequeue.
            /// </summary>
            private Queue<ThreadMethodEntry> _ThreadCallbackList;

            /// <summary>
            /// _Handle is read only by CreateThreadId; calls are posted to the caller handle passed
            /// to MarshaledInvoke.
            /// </summary>
            public InvokeMarshaler(IntPtr handle)
            {
                this._Handle = handle;
            }

            /// <summary>
            /// Entries that carry a captured ExecutionContext run inside it through
            /// ExecutionContext.Run. The dispatching thread's current SynchronizationContext is
            /// stored on the entry first, so the static overload can reinstate it inside the run
            /// and the callback still sees it. Entries without a context, which are inline calls,
            /// run directly.
            /// </summary>
            private void InvokeMarshaledCallback(ThreadMethodEntry tme)
            {
                if (tme.ExecutionContext != null)
                {
                    if (_InvokeMarshaledCallbackHelperDelegate == null)
                    {
                        _InvokeMarshaledCallbackHelperDelegate = new ContextCallback(NativeControlBase.InvokeMarshaler.InvokeMarshaledCallback);
                    }
                    tme.SyncContext = SynchronizationContext.Current;
                    ExecutionContext.Run(tme.ExecutionContext, _InvokeMarshaledCallbackHelperDelegate, tme);
                }
                else
                {
                    InvokeMarshaledCallback((object) tme);
                }
            }

            /// <summary>
            /// Installs the entry's SynchronizationContext for the duration of the call and
            /// restores the previous one in finally, even if the callback throws.
            /// </summary>
            private static void InvokeMarshaledCallback(object obj)
            {
                ThreadMethodEntry tme = (ThreadMethodEntry) obj;
                if (tme.SyncContext != null)
                {
                    SynchronizationContext current = SynchronizationContext.Current;
                    try
                    {
                        SynchronizationContext.SetSynchronizationContext(tme.SyncContext);
                        InvokeMarshaledCallbackDo(tme);
                    }
                    finally
                    {
                        SynchronizationContext.SetSynchronizationContext(current);
                    }
                }
                else
                {
                    InvokeMarshaledCallbackDo(tme);
                }
            }

            /// <summary>
            /// Common delegate types are called directly rather than through DynamicInvoke; only
            /// the last branch stores a return value in Result.
            /// </summary>
            private static void InvokeMarshaledCallbackDo(ThreadMethodEntry tme)
            {
                if (tme.Method is EventHandler)
                {
                    EventHandler method = (EventHandler) tme.Method;
                    // EventHandler argument rules: no arguments gives (caller handle,
                    // EventArgs.Empty), and one argument gives (args[0], EventArgs.Empty). Two or
                    // more give (args[0], (EventArgs)args[1]) and ignore the rest, and a second
                    // argument that is not EventArgs throws InvalidCastException.
                    if ((tme.Args == null) || (tme.Args.Length < 1))
                    {
                        method(tme.Caller, EventArgs.Empty);
                    }
                    else if (tme.Args.Length < 2)
                    {
                        method(tme.Args[0], EventArgs.Empty);
                    }
                    else
                    {
                        method(tme.Args[0], (EventArgs) tme.Args[1]);
                    }
                }
                else if (tme.Method is MethodInvoker)
                {
                    ((MethodInvoker) tme.Method)();
                }
                else if (tme.Method is WaitCallback)
                {
                    // A WaitCallback receives exactly the first argument as its state.
                    Debug.Assert(tme.Args.Length == 1, "Arguments are wrong for WaitCallback");
                    ((WaitCallback) tme.Method)(tme.Args[0]);
                }
                else
                {
                    // Other delegates go through DynamicInvoke, which checks args against the
                    // parameter list. Exceptions from the target arrive wrapped in
                    // TargetInvocationException, and for synchronous calls GetBaseException in
                    // InvokeMarshaledCallbacks unwraps them.
                    tme.Result = tme.Method.DynamicInvoke(tme.Args);
                }
            }

            /// <summary>
            /// Drains the queue one entry at a time. Each entry is dequeued under the lock but run
            /// outside it, so a callback can queue further calls without deadlocking, and entries
            /// queued meanwhile are picked up by the same loop.
            /// </summary>
            public void InvokeMarshaledCallbacks()
            {
                ThreadMethodEntry entry = null;
                lock (this._ThreadCallbackList)
                {
                    if (this._ThreadCallbackList.Count > 0)
                    {
                        entry = this._ThreadCallbackList.Dequeue();
                    }
                }
                while (entry != null)
                {
                    if (entry.Method != null)
                    {
                        try
                        {
                            // A synchronous caller is waiting for the outcome, so its exception is
                            // caught and stored as the innermost exception for MarshaledInvoke to
                            // rethrow on the waiting thread. An asynchronous entry's exception is
                            // not caught here and leaves this method after the finally block has
                            // run.
                            if (!entry.Synchronous)
                            {
                                this.InvokeMarshaledCallback(entry);
                            }
                            else
                            {
                                try
                                {
                                    this.InvokeMarshaledCallback(entry);
                                }
                                catch (Exception exception)
                                {
                                    entry.Exception = exception.GetBaseException();
                                }
                            }
                        }
                        finally
                        {
                            // Complete runs even when the callback throws, so a thread blocked on
                            // the entry's wait handle is released in every case.
                            entry.Complete();
                            if ((entry.Exception != null) && !entry.Synchronous)
                            {
                                Application.OnThreadException(entry.Exception);
                            }
                        }
                    }
                    // The next entry is fetched under the lock again; the loop ends once the queue
                    // is found empty.
                    lock (this._ThreadCallbackList)
                    {
                        if (this._ThreadCallbackList.Count > 0)
                        {
                            entry = this._ThreadCallbackList.Dequeue();
                        }
                        else
                        {
                            entry = null;
                        }
                    }
                }
            }

            /// <summary>
            /// Core of Invoke and BeginInvoke. A synchronous call made on the window's own thread
            /// runs inline. Every other call captures the caller's ExecutionContext, is queued, and
            /// is announced by posting the registered message to caller. Synchronous calls then
            /// wait and return the result or rethrow, while asynchronous calls return their entry
            /// as the IAsyncResult.
            /// </summary>
            public object MarshaledInvoke(IntPtr caller, Delegate method, object[] args, bool synchronous)
            {
                bool runInline = false;
                int processId;
                // Example: Invoke from a worker thread finds different thread ids, so runInline
                // stays false; the context is captured, the message is posted and the worker
                // blocks on AsyncWaitHandle. BeginInvoke from the window's thread also stays
                // queued, because synchronous is false.
                if (Win32.GetWindowThreadProcessId(caller, out processId) == Win32.GetCurrentThreadId())
                {
                    if (synchronous)
                    {
                        runInline = true;
                    }
                }
                ExecutionContext executionContext = null;
                if (!runInline)
                {
                    executionContext = ExecutionContext.Capture();
                }
                ThreadMethodEntry tme = new ThreadMethodEntry(caller, method, args, synchronous, executionContext);
                // lock(this) guards only the lazy creation of the queue, which becomes the lock
                // object from then on.
                lock (this)
                {
                    if (this._ThreadCallbackList == null)
                    {
                        this._ThreadCallbackList = new Queue<ThreadMethodEntry>();
                    }
                }
                lock (this._ThreadCallbackList)
                {
                    // The message is registered once, under the queue lock, with a name formed
                    // from WindowMessagesVersion plus a fixed suffix. RegisterWindowMessage
                    // returns the same number for the same name within a session.
                    if (_ThreadCallbackMessage == 0)
                    {
                        string windowMessagesVersion = (string) _WindowsMessageVesionProperty.GetValue(null, null);
                        _ThreadCallbackMessage = Win32.RegisterWindowMessage(windowMessagesVersion + "_ThreadCallbackMessage");
                    }
                    this._ThreadCallbackList.Enqueue(tme);
                }
                if (runInline)
                {
                    // An inline run drains the whole queue, so calls queued earlier and not yet
                    // processed run first, in order.
                    this.InvokeMarshaledCallbacks();
                }
                else
                {
                    Win32.PostMessage(caller, (uint)_ThreadCallbackMessage, IntPtr.Zero, IntPtr.Zero);
                }
                if (synchronous)
                {
                    // IsCompleted is checked before AsyncWaitHandle is touched, so a call that
                    // already finished inline never creates the event.
                    if (!tme.IsCompleted)
                    {
                        this.WaitForWaitHandle(tme.AsyncWaitHandle);
                    }
                    if (tme.Exception != null)
                    {
                        throw tme.Exception;
                    }
                    return tme.Result;
                }
                return tme;
            }

            /// <summary>
            /// Id of the thread that created the window this marshaler was built for.
            /// </summary>
            private int CreateThreadId
            {
                get
                {
                    int processId;
                    return Win32.GetWindowThreadProcessId(this._Handle, out processId);
                }
            }
        }

        /// <summary>
        /// Marks, through a static flag shared by all instances, that a call using it is under way.
        /// The first scope sets the flag and records that in _ResultedInSet; scopes opened while
        /// the flag is set leave it alone, so only the outermost Dispose clears it. Example: an
        /// Invoke inside an outer scope leaves the flag set when its own scope ends.
        /// </summary>
        private sealed class MultithreadSafeCallScope : IDisposable
        {
            private bool _ResultedInSet;
            private static bool _InCrossThreadSafeCall;

            internal MultithreadSafeCallScope()
            {
                if (!_InCrossThreadSafeCall)
                {
                    _InCrossThreadSafeCall = true;
                    this._ResultedInSet = true;
                }
                else
                {
                    this._ResultedInSet = false;
                }
            }

            void IDisposable.Dispose()
            {
                if (this._ResultedInSet)
                {
                    _InCrossThreadSafeCall = false;
                }
            }
        }

        /// <summary>
        /// One queued call and its outcome, handed to BeginInvoke callers as the IAsyncResult.
        /// Completion shows in IsCompleted and in a ManualResetEvent that is created only when
        /// someone asks for AsyncWaitHandle.
        /// </summary>
        private class ThreadMethodEntry : IAsyncResult
        {
            /// <summary>
            /// Guards IsCompleted and _ResetEvent together, so Complete and AsyncWaitHandle cannot
            /// miss each other's update.
            /// </summary>
            private object _InvokeSyncObject = new object();
            private ManualResetEvent _ResetEvent;
            private object[] _Args;
            private IntPtr _Caller;
            private Exception _Exception;
            private ExecutionContext _ExecutionContext;
            private Delegate _Method;
            private object _Result;
            private SynchronizationContext _SyncContext;
            private bool _Synchronous;
            private bool _IsCompleted;

            /// <summary>
            /// Captures everything the dispatch needs up front. executionContext is null for inline
            /// calls, which makes InvokeMarshaledCallback skip ExecutionContext.Run.
            /// </summary>
            internal ThreadMethodEntry(IntPtr caller, Delegate method, object[] args, bool synchronous, ExecutionContext executionContext)
            {
                this.Caller = caller;
                this.Method = method;
                this.Args = args;
                this.Exception = null;
                this.Result = null;
                this.Synchronous = synchronous;
                this.IsCompleted = false;
                this._ResetEvent = null;
                this.ExecutionContext = executionContext;
            }

            /// <summary>
            /// Sets IsCompleted and signals the event if a waiter has created one. Because this
            /// runs under the same lock as AsyncWaitHandle, a concurrently created event is either
            /// signalled here or created already set.
            /// </summary>
            internal void Complete()
            {
                lock (this._InvokeSyncObject)
                {
                    this.IsCompleted = true;
                    if (this._ResetEvent != null)
                    {
                        this._ResetEvent.Set();
                    }
                }
            }

            /// <summary>
            /// Closes the wait handle when the entry is collected; nothing else in this class
            /// closes it.
            /// </summary>
            ~ThreadMethodEntry()
            {
                if (this._ResetEvent != null)
                {
                    this._ResetEvent.Close();
                }
            }

            /// <summary>
            /// Always null, because Invoke and BeginInvoke take no state object.
            /// </summary>
            public object AsyncState
            {
                get
                {
                    return null;
                }
            }

            /// <summary>
            /// Double-checked creation: the unlocked null test skips the lock once the event
            /// exists. Inside the lock the event is created already set if the call has completed,
            /// so a late waiter returns at once instead of blocking.
            /// </summary>
            public WaitHandle AsyncWaitHandle
            {
                get
                {
                    if (this._ResetEvent == null)
                    {
                        lock (this._InvokeSyncObject)
                        {
                            if (this._ResetEvent == null)
                            {
                                this._ResetEvent = new ManualResetEvent(false);
                                if (this.IsCompleted)
                                {
                                    this._ResetEvent.Set();
                                }
                            }
                        }
                    }
                    return this._ResetEvent;
                }
            }

            /// <summary>
            /// True only for a synchronous entry that has completed.
            /// </summary>
            public bool CompletedSynchronously
            {
                get
                {
                    if (this.IsCompleted && this.Synchronous)
                    {
                        return true;
                    }
                    return false;
                }
            }

            internal object[] Args
            {
                get
                {
                    return this._Args;
                }
                private set
                {
                    this._Args = value;
                }
            }

            internal IntPtr Caller
            {
                get
                {
                    return this._Caller;
                }
                private set
                {
                    this._Caller = value;
                }
            }

            /// <summary>
            /// Written by InvokeMarshaledCallbacks, which stores the base exception of a failed
            /// synchronous call here.
            /// </summary>
            internal Exception Exception
            {
                get
                {
                    return this._Exception;
                }
                set
                {
                    this._Exception = value;
                }
            }

            internal ExecutionContext ExecutionContext
            {
                get
                {
                    return this._ExecutionContext;
                }
                private set
                {
                    this._ExecutionContext = value;
                }
            }

            public bool IsCompleted
            {
                get
                {
                    return this._IsCompleted;
                }
                private set
                {
                    this._IsCompleted = value;
                }
            }

            internal Delegate Method
            {
                get
                {
                    return this._Method;
                }
                private set
                {
                    this._Method = value;
                }
            }

            /// <summary>
            /// Written only on the DynamicInvoke path; it stays null for delegates that are called
            /// directly.
            /// </summary>
            internal object Result
            {
                get
                {
                    return this._Result;
                }
                set
                {
                    this._Result = value;
                }
            }

            /// <summary>
            /// Set just before ExecutionContext.Run, so the callback runs under the dispatching
            /// thread's SynchronizationContext.
            /// </summary>
            internal SynchronizationContext SyncContext
            {
                get
                {
                    return this._SyncContext;
                }
                set
                {
                    this._SyncContext = value;
                }
            }

            public bool Synchronous
            {
                get
                {
                    return this._Synchronous;
                }
                private set
                {
                    this._Synchronous = value;
                }
            }
        }
    }
}
