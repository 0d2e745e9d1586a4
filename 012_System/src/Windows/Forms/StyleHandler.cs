/*
 * Caches a window's style and extended style, read once at construction, and tracks edits to each
 * one separately. Setters flag a change only when the value actually differs. AcceptChanges writes
 * back just the flagged values and clears their flags, so calling it again without edits does
 * nothing.
 */
using System.ComponentModel;
using System.Native;

namespace System.Windows.Forms
{
	internal class StyleHandler : IChangeTracking
	{
		private readonly IntPtr _Handle;

		public StyleHandler(IntPtr handle)
		{
			_Handle = handle;

			_Style = Win32.GetWindowStyle(_Handle);
			_StyleEx = Win32.GetWindowStyleEx(_Handle);
		}

		private bool _StyleChanged;
		private bool _StyleExChanged;

		private WS _Style;

		public WS Style
		{
			get { return _Style; }
			set
			{
				if (_Style != value)
				{
					_Style = value;
					_StyleChanged = true;
				}
			}
		}

		private WS_EX _StyleEx;

		public WS_EX StyleEx
		{
			get { return _StyleEx; }
			set
			{
				if (_StyleEx != value)
				{
					_StyleEx = value;
					_StyleExChanged = true;
				}
			}
		}

		#region IChangeTracking Implementation

		public void AcceptChanges()
		{
			if (_StyleChanged)
			{
				// Writes the cached value, so any change made to the window after construction is
				// overwritten.
				Win32.SetWindowStyle(_Handle, _Style);
				_StyleChanged = false;
			}

			if (_StyleExChanged)
			{
				Win32.SetWindowStyleEx(_Handle, _StyleEx);
				_StyleExChanged = false;
			}
		}

		public bool IsChanged
		{
			get { return _StyleChanged || _StyleExChanged; }
		}

		#endregion
	}

}
