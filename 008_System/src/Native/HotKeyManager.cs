/*
 * Turns Windows hot-key messages into callbacks on HotKeyHandler objects. CreateHandler makes sure
 * a hidden message window gets created once on the UI thread. Register gives each handler an id
 * from 100 upward and passes it to RegisterHotKey right away, or queues it in _Pending until the
 * window handle exists. When a key is pressed, WndProc raises HotKeyPressed, and the static
 * OnHotKeyPressed looks up the id and runs the handler's delegate on the thread pool. Handlers are
 * held only weakly, so a key whose handler has been collected is unregistered the next time it is
 * pressed.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace System.Native
{
    public static class HotKeyManager
    {
        /// <summary>
        /// Message-only window whose WndProc turns WM_HOTKEY into a HotKeyPressed event carrying
        /// the hot-key id; every other message goes to the base WndProc.
        /// </summary>
        internal class HotKeysMessageWindow : MessageWindow
        {
            public event EventHandler<HotKeyPressedEventArgs> HotKeyPressed;

            protected override void WndProc(ref Message m)
            {
                switch (m.Msg)
                {
                    case Win32.WM_HOTKEY:
                        // For WM_HOTKEY, WParam holds the identifier that was given to
                        // RegisterHotKey, which is the key used in _HandlerCallbacks.
                        this.OnHotKeyPressed(((IntPtr)m.WParam).ToInt32());
                        break;
                    default:
                        base.WndProc(ref m);
                        break;
                }
            }

            private void OnHotKeyPressed(int hotKeyId)
            {
                // Copying the delegate to a local keeps a concurrent unsubscribe between the null
                // check and the call from leaving a null to invoke.
                var handler = this.HotKeyPressed;
                if (handler != null)
                {
                    handler(this, new HotKeyPressedEventArgs(hotKeyId));
                }
            }
        }

        internal class HotKeyPressedEventArgs : EventArgs
        {
            public int HotKeyId { get; private set; } 

            public HotKeyPressedEventArgs(int hotKeyId)
            {
                this.HotKeyId = hotKeyId;
            }
        }

        private static HotKeysMessageWindow _HotKeysMessageWindow;
        /// <summary>
        /// Maps each hot-key id to its key and a weak reference to the handler's callback delegate;
        /// the weak reference lets a dropped HotKeyHandler be collected while it is still
        /// registered.
        /// </summary>
        private static Dictionary<int, KeyValuePair<Keys, WeakReference<EventHandler>>> _HandlerCallbacks = new Dictionary<int, KeyValuePair<Keys, WeakReference<EventHandler>>>();
        /// <summary>
        /// Keys already passed to RegisterHotKey; Register uses it to reject a second handler for
        /// the same key, and Unregister removes from it.
        /// </summary>
        private static List<Keys> _MonitoredKeys = new List<Keys>();
        private static IntPtr _MessageWindowHandle = IntPtr.Zero;
        /// <summary>
        /// Id and key pairs registered before the message window handle existed;
        /// CreateHotKeysMessageWindowUiThread registers them once the handle is known.
        /// </summary>
        private static List<KeyValuePair<int, Keys>> _Pending = new List<KeyValuePair<int, Keys>>();
        /// <summary>
        /// Keeps each callback delegate alive exactly as long as its HotKeyHandler, since
        /// _HandlerCallbacks holds the delegate only weakly; GetValue also returns the same
        /// delegate if a handler is registered again.
        /// </summary>
        private static readonly ConditionalWeakTable<HotKeyHandler, EventHandler> _HandlerDelegates = new ConditionalWeakTable<HotKeyHandler, EventHandler>();

        /// <summary>
        /// Set from 0 to 1 by the first EnsureMessageWindow call, so the window is created only
        /// once.
        /// </summary>
        private static int _HasMessageWindow;

        private static void EnsureMessageWindow()
        {
            // Only the caller that swaps 0 for 1 schedules creation; later callers return at once,
            // even if the window is not yet built, which is why Register can fall back to
            // _Pending.
            if (Interlocked.CompareExchange(ref _HasMessageWindow, 1, 0) == 0)
                Win32.InvokeOnUiThread(CreateHotKeysMessageWindowUiThread);
        }

        public static HotKeyHandler CreateHandler(Keys key)
        {
            EnsureMessageWindow();
            return new HotKeyHandler(key);
        }

        internal static int Register(HotKeyHandler handler)
        {
            // A nonzero Id marks a handler that is already registered.
            if (handler.Id != 0)
                throw new InvalidOperationException("HotKey aready registered");

            var monitoredKey = handler.Key;
            if (_MonitoredKeys.Contains(monitoredKey))
                throw new InvalidOperationException("HotKey already montiored");

            // The id is chosen before the dictionary entry is added, so the entry added here
            // reserves it for the next call.
            var hotKeyId = GetNextHotKeyId();
            var callbackDelegate = _HandlerDelegates.GetValue(handler, h => new EventHandler(h.OnHotKeyPressed));
            _HandlerCallbacks.Add(hotKeyId, new KeyValuePair<Keys, WeakReference<EventHandler>>(monitoredKey, new WeakReference<EventHandler>(callbackDelegate)));

            Register(hotKeyId, monitoredKey);
            return hotKeyId;
        }

        private static void Register(int hotKeyId, Keys monitoredKey)
        {
            // The handle stays IntPtr.Zero until the UI thread has created the window.
            if (_MessageWindowHandle != IntPtr.Zero)
            {
                RegisterChecked(hotKeyId, monitoredKey);
            }
            else
            {
                _Pending.Add(new KeyValuePair<int, Keys>(hotKeyId, monitoredKey));
            }
        }

        private static void RegisterChecked(int hotKeyId, Keys monitoredKey)
        {
            // The modifier flags and the virtual key code are both taken from the one Keys value
            // through Win32 helpers.
            Win32.RegisterHotKey(_MessageWindowHandle, hotKeyId, Win32.GetKeyModifiers(monitoredKey), Win32.GetVirtualKeyCode(monitoredKey));
            _MonitoredKeys.Add(monitoredKey);
        }

        private static void UnregisterChecked(int hotKeyId)
        {
            Win32.UnregisterHotKey(_MessageWindowHandle, hotKeyId);
        }

        internal static void Unregister(HotKeyHandler handler)
        {
            // Unregister checks the handler and its key, then removes the callback entry, and only
            // after that releases the Windows registration.
            if(handler.Id == 0)
                throw new InvalidOperationException("HotKey is not registered");

            var monitoredKey = handler.Key;
            if (!_MonitoredKeys.Remove(monitoredKey))
                throw new InvalidOperationException("HotKey is not montiored");

            if (!_HandlerCallbacks.Remove(handler.Id))
                throw new InvalidOperationException("Invalid HotKey Id");

            UnregisterChecked(handler.Id);
        }

        private static int GetNextHotKeyId()
        {
            var availableHotKeyId = -1;
            // Returns the lowest id from 100 up that is not in use; for example, with 100 and 101
            // taken it returns 102, and an id freed by Unregister is reused. It returns -1 only if
            // no id is free.
            for (int attemptId = 100; attemptId < Int32.MaxValue; attemptId++)
            {
                if (!_HandlerCallbacks.ContainsKey(attemptId))
                {
                    availableHotKeyId = attemptId;
                    break;
                }
            }
            return availableHotKeyId;
        }

        private static void CreateHotKeysMessageWindowUiThread()
        {
            // Runs on the UI thread, so the window and its handle belong to that thread.
            _HotKeysMessageWindow = new HotKeysMessageWindow();
            _HotKeysMessageWindow.HotKeyPressed += OnHotKeyPressed;

            _MessageWindowHandle = _HotKeysMessageWindow.Hwnd;
            if (_Pending.Count > 0)
            {
                // Flushes the hot keys that were registered before the handle was known.
                foreach (var pending in _Pending)
                    RegisterChecked(pending.Key, pending.Value);
            }
        }

        private static void OnHotKeyPressed(object sender, HotKeyPressedEventArgs e)
        {
            var hotKeyId = e.HotKeyId;
            KeyValuePair<Keys, WeakReference<EventHandler>> pair;
            if (_HandlerCallbacks.TryGetValue(hotKeyId, out pair))
            {
                var key = pair.Key;
                var callbackReference = pair.Value;
                EventHandler callback;
                // The target is gone only when the HotKeyHandler has been collected, and the
                // ConditionalWeakTable entry went with it.
                if (callbackReference.TryGetTarget(out callback))
                {
                    // The callback runs on a pool thread, so a slow handler does not hold up the
                    // window's message loop.
                    ThreadPool.QueueUserWorkItem(x => callback(null, EventArgs.Empty));
                }
                else
                {
                    // Cleans up after a collected handler: the entry, the key and the Windows
                    // registration are all removed, so the key can be registered again.
                    _HandlerCallbacks.Remove(hotKeyId);
                    _MonitoredKeys.Remove(key);
                    UnregisterChecked(hotKeyId);
                }
            }
        }
    }
}
