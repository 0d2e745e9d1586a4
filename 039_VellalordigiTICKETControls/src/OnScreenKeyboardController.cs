/*
 * Shows or hides the on-screen keyboard when its form is activated or becomes visible, and
 * shortens the form so the keyboard does not cover it. Each controller hooks its form's events on
 * construction and joins a static list. The first controller added subscribes one shared handler
 * to the keyboard's VisibleChanged event, and removing the last one unsubscribes it. When the
 * keyboard changes, that handler picks the first listed controller whose form is the active window
 * and resizes that form on the form's thread. Closing or disposing the form disposes the
 * controller, which unhooks everything and hides the keyboard.
 */
using Vellalor.digiTICKET.Utilities.Annotations;

using SysDraw = System.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Native;
using System.Native.OnScreenKeyboard;
using System.Threading;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls
{
	internal class OnScreenKeyboardController
		: IDisposable
	{
		/// <summary>
		/// Lifecycle values shared by _RunningState and the static listener state. Starting moves
		/// NONE to ADDING to FINISHED, and stopping moves FINISHED to REMOVING to NONE.
		/// </summary>
		private const int STATE_ADDING = 1;

		private const int STATE_FINISHED = 3;

		private const int STATE_NONE = 0;

		private const int STATE_REMOVING = 2;

		private bool _AutoShow = true;

		private Form _Form;

		/// <summary>
		/// Set while ShowHideKeyboard shows the keyboard, so the static UpdateFormSize skips this
		/// controller until the show call returns.
		/// </summary>
		private bool _IgnoreSetFormSize = false;

		private int _RunningState;

		private int _SetFormSizeState;

		/// <summary>
		/// Every started controller, guarded by locking the list itself.
		/// </summary>
		private static IList<OnScreenKeyboardController> _MonitoredControllers = new List<OnScreenKeyboardController>();

		private static int _OnScreenKeyboardListenerState;

		/// <summary>
		/// Set to 1 while a show or hide call runs, so overlapping requests from any controller are
		/// dropped rather than queued.
		/// </summary>
		private static int _ShowOnScreenKeyboardState;

		public bool AutoShow
		{
			get
			{
				return _AutoShow;
			}
			set
			{
				// Subscribing or unsubscribing only on a real change keeps each handler attached
				// to the form at most once.
				if (!Object.Equals(_AutoShow, value))
				{
					_AutoShow = value;

					OnAutoShowChanged(value);
				}
			}
		}

		/// <summary>
		/// True only when the form is live, has a handle, is visible and is the active window of
		/// the GUI thread reported for the message loop. When called from another thread, the form
		/// handle is read on the form's own thread through Invoke.
		/// </summary>
		private bool IsActive
		{
			get
			{
				var result = false;

				if (TryGetForm(out var form)
					&& form.IsHandleCreated
					&& form.Visible
					&& Win32.TryGetMessageLoopThreadId(out var threadId))
				{
					var threadInfo = Win32.GetGUIThreadInfo(threadId);
					bool isCorrectForm = false;

					if (form.InvokeRequired)
					{
						form.Invoke(new Action(() =>
						{
							isCorrectForm = form.Handle == threadInfo.hwndActive;
						}));
					}
					else
					{
						isCorrectForm = form.Handle == threadInfo.hwndActive;
					}

					result = isCorrectForm;
				}

				return result;
			}
		}

		public bool KeyboardVisible
		{
			get
			{
				return OnScreenKeyboard.Visible;
			}
		}

		public OnScreenKeyboardController([NotNull] Form form)
		{
			if (form == null)
			{
				throw new ArgumentNullException(nameof(form));
			}

			_Form = form;

			// Start throws InvalidOperationException if the controller is already started, so this
			// is its one start.
			Start(form);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public void HideKeyboard()
		{
			if (OnScreenKeyboard.Visible)
			{
				ShowHideKeyboard(this, false);
			}
		}

		private void OnAutoShowChanged(bool value)
		{
			if (TryGetForm(out var form))
			{
				if (value)
				{
					form.Activated += OnFormActivated;

					form.VisibleChanged += OnFormVisibleChanged;
				}
				else
				{
					form.Activated -= OnFormActivated;

					form.VisibleChanged -= OnFormVisibleChanged;
				}
			}
		}

		private void OnFormActivated(object sender, EventArgs e)
		{
			ShowKeyboard();
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			Dispose();
		}

		/// <summary>
		/// When the form becomes visible and active, a keyboard already on screen only triggers a
		/// resize; otherwise the keyboard is shown.
		/// </summary>
		private void OnFormVisibleChanged(object sender, EventArgs e)
		{
			if (IsActive)
			{
				if (OnScreenKeyboard.Visible)
				{
					UpdateFormSize((Form)sender);
				}
				else
				{
					ShowKeyboard();
				}
			}
		}

		public void ShowKeyboard()
		{
			if (!OnScreenKeyboard.Visible)
			{
				ShowHideKeyboard(this, true);
			}
		}

		private void Start([NotNull] Form form)
		{
			if (form == null)
			{
				throw new ArgumentNullException(nameof(form));
			}

			// Moves NONE to ADDING atomically, and any other state throws. The finally marks the
			// controller FINISHED even if a subscription throws, so Stop can still run later.
			if (Interlocked.CompareExchange(ref _RunningState, STATE_ADDING, STATE_NONE) != STATE_NONE)
			{
				throw new InvalidOperationException();
			}

			try
			{
				if (AutoShow)
				{
					form.Activated += OnFormActivated;

					form.VisibleChanged += OnFormVisibleChanged;
				}

				form.Disposed += OnFormDisposed;

				form.FormClosed += OnFormClosed;

				Add(this);
			}
			finally
			{
				Interlocked.Exchange(ref _RunningState, STATE_FINISHED);
			}
		}

		private void Stop([NotNull] Form form)
		{
			if (form == null)
			{
				throw new ArgumentNullException(nameof(form));
			}

			// Only a fully started controller can be stopped; afterwards the state returns to
			// NONE.
			if (Interlocked.CompareExchange(ref _RunningState, STATE_REMOVING, STATE_FINISHED) != STATE_FINISHED)
			{
				throw new InvalidOperationException();
			}

			try
			{
				Remove(this);

				form.Activated -= OnFormActivated;

				form.VisibleChanged -= OnFormVisibleChanged;

				form.Disposed -= OnFormDisposed;

				form.FormClosed -= OnFormClosed;
			}
			finally
			{
				Interlocked.Exchange(ref _RunningState, STATE_NONE);
			}
		}

		/// <summary>
		/// Returns the form only while it is neither disposing nor disposed, so handlers and
		/// resizes do nothing once teardown begins.
		/// </summary>
		private bool TryGetForm(out Form result)
		{
			var form = _Form;

			if (form != null && !form.Disposing && !form.IsDisposed)
			{
				result = form;
			}
			else
			{
				result = null;
			}

			return result != null;
		}

		/// <summary>
		/// Must run on the form's thread. A minimized form is left alone, and the CompareExchange
		/// drops a call that arrives while another resize by this controller is running.
		/// </summary>
		private void UpdateFormSize(Form form)
		{
			if (form.InvokeRequired)
			{
				throw new InvalidOperationException();
			}

			if (form.WindowState != FormWindowState.Minimized
				&& Interlocked.CompareExchange(ref _SetFormSizeState, 1, 0) == 0)
			{
				try
				{
					var formBounds = form.Bounds;

					var formNewBounds = formBounds;

					if (KeyboardVisible)
					{
						SysDraw.Rectangle keyboardBounds = new SysDraw.Rectangle();

						// Shortens the form to end where the keyboard begins, but only if the
						// keyboard overlaps the form and starts below its top edge. For example, a
						// form at Y=100 with height 700 and a keyboard top at 500 becomes 400
						// high, keeping its X, Y and width.
						if (OnScreenKeyboard.TryGetBounds(out keyboardBounds)
							&& formBounds.IntersectsWith(keyboardBounds)
							&& keyboardBounds.Top > formBounds.Y)
						{
							formNewBounds =
								new SysDraw.Rectangle(
									formBounds.X,
									formBounds.Y,
									formBounds.Width,
									keyboardBounds.Top - formBounds.Y);
						}
					}
					else
					{
						// With the keyboard hidden, a maximized form is set to the full screen
						// bounds when OverlayTaskBar is true, or to the working area otherwise. A
						// form that is not maximized keeps its bounds.
						if (form.WindowState == FormWindowState.Maximized)
						{
							var formScreen = Screen.FromControl(form);

							formNewBounds = OverlayTaskBar ? formScreen.Bounds : formScreen.WorkingArea;
						}
					}

					UpdateWindowPosition(formBounds, formNewBounds, form.Handle);
				}
				finally
				{
				    Interlocked.Exchange(ref _SetFormSizeState, 0);
				}
			}
		}

		private void OnFormDisposed(object sender, EventArgs e)
		{
			Dispose();
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Taking _Form with Interlocked.Exchange means only the first of Dispose,
				// FormClosed and Disposed runs Stop and hides the keyboard. Later calls see null
				// and do nothing.
				var form = Interlocked.Exchange(ref _Form, null);

				if (form != null)
				{
					Stop(form);

					OnScreenKeyboard.Hide();
				}
			}
		}

		private static void Add([NotNull] OnScreenKeyboardController value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}

			lock (_MonitoredControllers)
			{
				_MonitoredControllers.Add(value);
			}

			// NONE means this is the first controller, so the shared handler is subscribed.
			// FINISHED means it is already subscribed. REMOVING means an unsubscribe is in
			// progress, so adding throws.
			switch (Interlocked.CompareExchange(ref _OnScreenKeyboardListenerState, STATE_ADDING, STATE_NONE))
			{
				case STATE_NONE:
					try
					{
						OnScreenKeyboard.VisibleChanged += OnScreenKeyboardVisibleChanged;
					}
					finally
					{
						Interlocked.Exchange(ref _OnScreenKeyboardListenerState, STATE_FINISHED);
					}
					break;

				case STATE_REMOVING:
					throw new InvalidOperationException();
			}
		}

		private static void OnScreenKeyboardVisibleChanged(object sender, EventArgs e)
		{
			if (TryGetActiveOnScreenKeyboardController(out var controller))
			{
				UpdateFormSize(controller);
			}
		}

		private static bool Remove([NotNull] OnScreenKeyboardController value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}

			bool result;

			lock (_MonitoredControllers)
			{
				result = _MonitoredControllers.Remove(value);
			}

			// Unsubscribes only when this removal left the list empty. A subscribe still in
			// progress (ADDING) makes it throw.
			if (result && _MonitoredControllers.Count == 0)
			{
				switch (Interlocked.CompareExchange(ref _OnScreenKeyboardListenerState, STATE_REMOVING, STATE_FINISHED))
				{
					case STATE_FINISHED:

						try
						{
							OnScreenKeyboard.VisibleChanged -= OnScreenKeyboardVisibleChanged;
						}
						finally
						{
							Interlocked.Exchange(ref _OnScreenKeyboardListenerState, STATE_NONE);
						}
						break;

					case STATE_ADDING:

						throw new InvalidOperationException();
				}
			}

			return result;
		}

		private static void ShowHideKeyboard([NotNull] OnScreenKeyboardController keyboardController, bool show)
		{
			if (keyboardController == null)
			{
				throw new ArgumentNullException(nameof(keyboardController));
			}

			if (keyboardController.TryGetForm(out var form))
			{
				// A call made on the form's thread is re-queued on the thread pool and returns at
				// once, so Show and Hide run off the UI thread.
				if (!form.InvokeRequired)
				{
					ThreadPool.QueueUserWorkItem(x => ShowHideKeyboard(keyboardController, show));

					return;
				}

				if (Interlocked.CompareExchange(ref _ShowOnScreenKeyboardState, 1, 0) == 0)
				{
					try
					{
						if (show)
						{
							keyboardController._IgnoreSetFormSize = true;
							OnScreenKeyboard.Show();
						}
						else
						{
							Thread.Sleep(10);
							OnScreenKeyboard.Hide();
						}
					}
					finally
					{
						keyboardController._IgnoreSetFormSize = false;
						Interlocked.Exchange(ref _ShowOnScreenKeyboardState, 0);
					}

					// After the keyboard has been shown or hidden, the form is resized once with
					// the ignore flag cleared.
					UpdateFormSize(keyboardController);
				}
			}
		}

		private static bool TryGetActiveOnScreenKeyboardController(out OnScreenKeyboardController result)
		{
			OnScreenKeyboardController[] controllers;

			// Copying the list under the lock lets IsActive, which may block on Invoke, run
			// without holding the lock.
			lock (_MonitoredControllers)
			{
				controllers = _MonitoredControllers.ToArray();
			}

			result = controllers.FirstOrDefault(x => x.IsActive);

			return result != null;
		}

		private static void UpdateFormSize(OnScreenKeyboardController keyboardController)
		{
			// Skipped while this controller is showing the keyboard. Otherwise the instance resize
			// runs on the form's thread, synchronously through Invoke when called from another
			// thread.
			if (!keyboardController._IgnoreSetFormSize)
			{
				if (keyboardController.TryGetForm(out var form))
				{
					if (form.InvokeRequired)
					{
						form.Invoke(new Action<Form>(keyboardController.UpdateFormSize), form);
					}
					else
					{
						keyboardController.UpdateFormSize(form);
					}
				}
			}
		}

		private static void UpdateWindowPosition(SysDraw.Rectangle oldBounds, SysDraw.Rectangle newBounds, IntPtr hWnd)
		{
			// Skips SetWindowPos when the bounds are unchanged, and adds NOMOVE or NOSIZE when
			// only the size or only the position differs. The window is not activated and its Z
			// order is kept.
			if (newBounds != oldBounds)
			{
				var flags = SWP.FRAMECHANGED | SWP.NOACTIVATE | SWP.NOOWNERZORDER | SWP.NOZORDER;

				if (oldBounds.Location == newBounds.Location)
				{
					flags = flags | SWP.NOMOVE;
				}

				if (oldBounds.Size == newBounds.Size)
				{
					flags = flags | SWP.NOSIZE;
				}

				Win32.SetWindowPos(hWnd, HWND.TOP, newBounds.X, newBounds.Y, newBounds.Width, newBounds.Height, flags);
			}
		}

		public bool OverlayTaskBar { get; set; }
	}
}
