namespace Vellalor.digiTICKET.Controls.ToolTips
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Windows;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Annotations;

	/// <summary>
	/// Provides programmatic access to <see cref="ToolTip">ToolTips</see>.
	/// </summary>
	public static class ToolTipService
	{
		/// <summary>
		/// Owns one ToolTip component per control; the control is held weakly so this entry alone
		/// does not keep it alive.
		/// </summary>
		private class ToolTipInfo : IDisposable
		{
			private WeakValue<Control>       _Control;
			private ToolTip                 _ToolTip;

			public String Message
			{
				get
				{
					if (_ToolTip == null)
					{
						throw new ObjectDisposedException(typeof(ToolTip).Name);
					}

					// Reads after disposal throw ObjectDisposedException rather than reaching a
					// released ToolTip.
					return _ToolTip.GetToolTip(_Control.Value);
				}
				set
				{
					if (_ToolTip == null)
					{
						throw new ObjectDisposedException(typeof(ToolTip).Name);
					}

					_ToolTip.SetToolTip(_Control.Value, value);
				}
			}

			public ToolTipInfo([NotNull] Control control)
			{
				if (control == null)
				{
					throw new ArgumentNullException("control");
				}

				_Control    = new WeakValue<Control>(control);
				_ToolTip    = ComponentProvider.Default.CreateComponent<ToolTip>();
			}

			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}

			~ToolTipInfo()
			{
				this.Dispose(false);
			}

			private void Dispose(Boolean disposing)
			{
				if (disposing)
				{
					// Exchange clears the field before disposing, so a second Dispose sees null
					// and the using block skips it.
					using (Interlocked.Exchange(ref _ToolTip, null))
					{
					}

					_Control = null;
				}
			}
		}

		/// <summary>
		/// Static and unlocked: it is shared by all callers and is expected to be used from the UI
		/// thread.
		/// </summary>
		private static IDictionary<Control, ToolTipInfo> _ToolTipInfoDictionary = new Dictionary<Control, ToolTipInfo>();

		private static ToolTipInfo GetOrCreateToolTipInfo(Control value)
		{
			ToolTipInfo toolTipInfo;
			if (!_ToolTipInfoDictionary.TryGetValue(value, out toolTipInfo))
			{
				toolTipInfo = _ToolTipInfoDictionary[value] = new ToolTipInfo(value);
				// Disposed is hooked only when the entry is first created, so one control gets one
				// handler however often SetToolTip is called.
				WeakEventManager.AddHandler<Control, EventHandler>(value, "Disposed", OnControlDisposed);
			}

			return toolTipInfo;
		}

		/// <summary>
		/// Gets the text to display when the mouse pointer is positioned over a control.
		/// </summary>
		/// <returns>
		/// If defined, the tool tip text to be shown when the pointer is positioned over a control; otherwise, <see langword="null" />.
		/// </returns>
		/// <param name="control">
		/// The control for which to get the tool tip text.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="control" /> is <see langword="null" />.
		/// </exception>
		public static String GetToolTip([NotNull] Control control)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}

			ToolTipInfo toolTipInfo;
			// A lookup only; reading a tooltip never creates an entry.
			if (_ToolTipInfoDictionary.TryGetValue(control, out toolTipInfo))
			{
				return toolTipInfo.Message;
			}

			return null;
		}

		private static void OnControlDisposed(Object sender, EventArgs e)
		{
			var control = (Control)sender;
			// The handler is removed first, then the entry is dropped and disposed, so the control
			// no longer maps to a disposed ToolTip.
			WeakEventManager.RemoveHandler<Control, EventHandler>(control, "Disposed", OnControlDisposed);

			ToolTipInfo toolTipInfo;
			if (_ToolTipInfoDictionary.TryGetValue(control, out toolTipInfo))
			{
				_ToolTipInfoDictionary.Remove(control);
				toolTipInfo.Dispose();
			}
		}

		/// <summary>
		/// Unlike GetToolTip, a null control is not checked here and reaches the dictionary lookup.
		/// </summary>
		public static void SetToolTip(Control control, String value)
		{
			GetOrCreateToolTipInfo(control).Message = value;
		}
	}
}
