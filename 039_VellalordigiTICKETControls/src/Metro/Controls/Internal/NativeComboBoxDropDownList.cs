/*
 * Wraps the drop-down list of a combo box. The base class receives the list window's handle, but
 * every property and method here sends combo box messages to the owning combo box's handle, kept
 * in _HComboBoxWnd. Nothing is cached, so each read returns the native control's current state and
 * each write takes effect at once. The top index uses SendMessage with local message constants;
 * everything else goes through Win32 ComboBox helpers.
 */
using System.Native;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	internal class NativeComboBoxDropDownList : NativeControlBase
	{
		#region Constructors (1)

		public NativeComboBoxDropDownList(System.IntPtr hListWnd,
			System.IntPtr hComboBoxWnd)
			: base(hListWnd)
		{
			_HComboBoxWnd = hComboBoxWnd;
		}

		#endregion

		#region Properties (10)

		public bool AutoHScroll
		{
			get { return Win32.ComboBox_GetAutoHScroll(_HComboBoxWnd); }
			set { Win32.ComboBox_SetAutoHScroll(_HComboBoxWnd, value); }
		}

		/// <summary>
		/// Gives subclasses the owning combo box's handle, because the handle held by the base
		/// class is the list window's.
		/// </summary>
		protected System.IntPtr ComboBoxHandle
		{
			get { return _HComboBoxWnd; }
		}

		public int Count
		{
			get { return Win32.ComboBox_GetCount(_HComboBoxWnd); }
		}

		public int FirstVisibleIndex
		{
			get
			{
				// The top index comes back as the IntPtr result of the message and is narrowed to
				// Int32.
				return Win32.IntPtrToInt32(
					Win32.SendMessage(_HComboBoxWnd, CB_GETTOPINDEX, System.IntPtr.Zero,
						System.IntPtr.Zero));
			}
			set
			{
				// The new top index travels in wParam; lParam is not used.
				Win32.SendMessage(_HComboBoxWnd, CB_SETTOPINDEX, new System.IntPtr(value),
					System.IntPtr.Zero);
			}
		}

		public int HorizontalExtent
		{
			get { return Win32.ComboBox_GetHorizontalExtent(_HComboBoxWnd); }
			set { Win32.ComboBox_SetHorizontalExtent(_HComboBoxWnd, value); }
		}

		/// <summary>
		/// Inverts the combo box's no-integral-height flag, so true here means that flag is off.
		/// </summary>
		public bool IntegralHeight
		{
			get { return !Win32.ComboBox_GetNoIntegralHeight(_HComboBoxWnd); }
			set { Win32.ComboBox_SetNoIntegralHeight(_HComboBoxWnd, !value); }
		}

		public int MinItemsVisible
		{
			get { return Win32.ComboBox_GetMinVisible(_HComboBoxWnd); }
			set { Win32.ComboBox_SetMinVisible(_HComboBoxWnd, value); }
		}

		public int MinWidth
		{
			get { return Win32.ComboBox_GetDroppedWidth(_HComboBoxWnd); }
			set { Win32.ComboBox_SetDroppedWidth(_HComboBoxWnd, value); }
		}

		public int SelectedIndex
		{
			get { return Win32.ComboBox_GetCurSel(_HComboBoxWnd); }
			set { Win32.ComboBox_SetCurSel(_HComboBoxWnd, value); }
		}

		public bool Sorted
		{
			get { return Win32.ComboBox_GetSorted(_HComboBoxWnd); }
			set { Win32.ComboBox_SetSorted(_HComboBoxWnd, value); }
		}

		#endregion

		#region Methods (7)

		public void AddString(string value)
		{
			Win32.ComboBox_AddString(_HComboBoxWnd, value);
		}

		public void DeleteString(int index)
		{
			Win32.ComboBox_DeleteString(_HComboBoxWnd, index);
		}

		public int FindString(int startIndex, string value)
		{
			return Win32.ComboBox_FindString(_HComboBoxWnd, startIndex, value);
		}

		public int FindStringExact(int startIndex, string value)
		{
			return Win32.ComboBox_FindStringExact(_HComboBoxWnd, startIndex, value);
		}

        public int GetItemHeight(int index)
		{
			return Win32.ComboBox_GetItemHeight(_HComboBoxWnd, index);
		}

		public string GetItemText(int index)
		{
			return Win32.ComboBox_GetLBText(_HComboBoxWnd, index);
		}

		public void InsertString(int index, string value)
		{
			Win32.ComboBox_InsertString(_HComboBoxWnd, index, value);
		}

		public int SelectString(int startIndex, string value)
		{
			return Win32.ComboBox_SelectString(_HComboBoxWnd, startIndex, value);
		}

		public void SetItemHeight(int index, int value)
		{
			Win32.ComboBox_SetItemHeight(_HComboBoxWnd, index, value);
		}

		#endregion

		#region Fields (3)

		private const uint CB_GETTOPINDEX = 0x015B;
		private const uint CB_SETTOPINDEX = 0x015C;

		/// <summary>
		/// Handle of the combo box that owns the list; it is readonly and set only in the
		/// constructor.
		/// </summary>
		private readonly System.IntPtr _HComboBoxWnd;

		#endregion
	}
}
