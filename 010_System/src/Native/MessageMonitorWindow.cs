/*
 * Runs one native window whose messages go to a list of registered message monitors. The handle is
 * created when the first monitor is added and destroyed when the list empties. A monitor that is
 * also an IMessageMontitorHandler takes over every registered monitor matching its MonitorType,
 * and later matching monitors join it instead of the top-level list. Removing such a handler puts
 * its children back at the top level. The list is only touched under _SyncRoot, and WndProc
 * dispatches from a copy.
 */
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.Remoting;

namespace System.Native
{
	internal class MessageMonitorWindow : NativeWindow
	{
		/// <summary>
		/// A handler being added takes over each top-level monitor that is an instance of its
		/// MonitorType. For example, with the list [A, B] where only A matches handler H, the
		/// result is [B, H] and H holds A.
		/// </summary>
		public void AddMessageMonitor(IMessageMonitor messageMonitor)
		{
			if (messageMonitor == null)
			{
				throw new ArgumentNullException("messageMonitor");
			}

			lock (_SyncRoot)
			{
				if (_MessageMonitors.Count == 0)
				{
					CreateHandle();
				}

				var messageMontitorHandler = messageMonitor as IMessageMontitorHandler;
				if (messageMontitorHandler != null)
				{
					// ToArray copies the matches first because the loop removes items from
					// _MessageMonitors, and enumerating the live query while removing would throw.
					foreach (var childMonitor in _MessageMonitors.Where(x => messageMontitorHandler.MonitorType.IsInstanceOfType(x)).ToArray())
					{
						messageMontitorHandler.Add(childMonitor);
						_MessageMonitors.Remove(childMonitor);
					}

					_MessageMonitors.Add(messageMonitor);
				}
				else
				{
					// Only the first handler whose MonitorType matches receives the monitor; the
					// monitor goes to the top level only when no handler matches.
					var messageMontitorHandlerTemp = _MessageMonitors.OfType<IMessageMontitorHandler>().FirstOrDefault(x => x.MonitorType.IsInstanceOfType(messageMonitor));
					if (messageMontitorHandlerTemp != null)
					{
						messageMontitorHandlerTemp.Add(messageMonitor);
					}
					else
					{
						_MessageMonitors.Add(messageMonitor);
					}
				}
			}
		}

		private void CreateHandle()
		{
			// Style is left at zero, so the window is never shown; it exists only to receive
			// messages.
			CreateHandle(new CreateParams { Caption = string.Empty });
		}

		/// <summary>
		/// Returns true if the monitor was found, either at the top level or inside a matching
		/// handler. The handle is destroyed only when the list ends up empty. Removing a handler
		/// that held children keeps the handle alive, because those children are re-added first.
		/// </summary>
		public bool RemoveMessageMonitor(IMessageMonitor messageMonitor)
		{
			if (messageMonitor == null)
			{
				throw new ArgumentNullException("messageMonitor");
			}

			bool removed;

			lock (_SyncRoot)
			{
				// Direct membership is checked first, and the first matching handler is asked only
				// when that fails.
				removed = _MessageMonitors.Remove(messageMonitor);
				if (!removed)
				{
					var messageMontitorHandler = _MessageMonitors.OfType<IMessageMontitorHandler>().FirstOrDefault(x => x.MonitorType.IsInstanceOfType(messageMonitor));
					if (messageMontitorHandler != null)
					{
						removed = messageMontitorHandler.Remove(messageMonitor);
					}
				}

				if (removed)
				{
					var messageMontitorHandler = messageMonitor as IMessageMontitorHandler;
					if (messageMontitorHandler != null)
					{
						// The removed handler's children return to the top level so they keep
						// receiving messages.
						foreach (var m in messageMontitorHandler)
						{
							_MessageMonitors.Add(m);
						}
					}

					if (_MessageMonitors.Count == 0)
					{
						DestroyHandle();
					}
				}
			}

			return removed;
		}

		/// <summary>
		/// Every monitor is called, even after one sets handled, and all of them share the same
		/// handled flag by ref. The default processing runs only if no monitor set the flag.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			bool handled = false;
			var hwnd = Handle;

			IMessageMonitor[] messageMonitors;
			lock (_SyncRoot)
			{
				// Copying under the lock lets monitors add or remove monitors during dispatch
				// without changing the array being enumerated.
				messageMonitors = _MessageMonitors.ToArray();
			}

			foreach (var messageMonitor in messageMonitors)
			{
				messageMonitor.OnWindowMessage(hwnd, ref m, ref handled);
			}

			// If the message has not been handled by a message monitor
			// then handle it ourselves.
			if (!handled)
			{
				base.WndProc(ref m);
			}
		}

		public MessageMonitorWindow()
		{
		}

		// Members

		private System.Collections.Generic.IList<IMessageMonitor> _MessageMonitors = new List<IMessageMonitor>();

		// Private Members

		private object _SyncRoot = new object();

		// Public Members

		/// <summary>
		/// Gets the default instance of <see cref="MessageMonitorWindow"/>.
		/// </summary>
		/// <value>
		/// The <see cref="MessageMonitorWindow"/> instance.
		/// </value>
		public static MessageMonitorWindow Default = new MessageMonitorWindow();
	}
}
