/*
 * Builds and lays out the audio capture page from WinForms controls. These are a single-select
 * list bound through adapters, six buttons whose commands go through commanding adapters, a
 * progress bar and a volume track bar. The controls exist only between OnCreateControls and
 * OnDestroyControls, and the command, progress and volume members call EnsureNotDisposed before
 * using them. Layout stacks the controls from the bottom up and gives the list whatever height is
 * left. Changes on the track bar are raised as VolumeChanged with the new byte value.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Input;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.Modules.MultiCapture.Views;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Modules.AudioCapture.Views
{
	/// <summary>
	/// The voice notes of a module in a list, the record/play/pause/stop/cancel/delete buttons, a
	/// progress bar and a volume bar.
	/// </summary>
	public class AudioCaptureView : MultiCaptureViewBase
	{
		private static readonly Size _InnerMargin = new Size(5, 5);
		/// <summary>
		/// The order of these texts is the command index: Record is 0 and Delete is 5, matching the
		/// command properties below.
		/// </summary>
		private static readonly string[] _ButtonTexts = { "Record", "Play", "Pause", "Stop", "Cancel", "Delete" };

		private Button[] _Buttons;
		private ICommandingAdapter[] _CommandingAdapters;
		private bool _CanAdjustVolume = true;
		private IItemProviderAdapter _ItemProviderAdapter;
		private IItemsSourceAdapter _ItemsSourceAdapter;
		private ListView _ListView;
		private ProgressBar _ProgressBar;
		private ISelectedItemAdapter _SelectedItemAdapter;
		private TrackBar _VolumeTrackBar;

		public event EventHandler<ValueChangedEventArgs<byte>> VolumeChanged;

		public AudioCaptureView([NotNull] ViewContext context) : base(context)
		{
		}

		public bool CanAdjustVolume
		{
			get { return _CanAdjustVolume; }
			set
			{
				_CanAdjustVolume = value;
				// The flag is stored so a track bar created later takes it, and an existing one is
				// updated at once.
				if (_VolumeTrackBar != null) _VolumeTrackBar.Enabled = value;
			}
		}

		public ICommand RecordCommand { get { return GetCommand(0); } set { SetCommand(0, value); } }
		public ICommand PlayCommand { get { return GetCommand(1); } set { SetCommand(1, value); } }
		public ICommand PauseCommand { get { return GetCommand(2); } set { SetCommand(2, value); } }
		public ICommand StopCommand { get { return GetCommand(3); } set { SetCommand(3, value); } }
		public ICommand CancelCommand { get { return GetCommand(4); } set { SetCommand(4, value); } }
		public ICommand DeleteCommand { get { return GetCommand(5); } set { SetCommand(5, value); } }

		/// <summary>
		/// Percent of the running recording, playback or conversion.
		/// </summary>
		public byte Progress
		{
			get { this.EnsureNotDisposed(); return (byte)_ProgressBar.Value; }
			// Clamped to the bar's maximum of 100, so a value of 150 shows as 100.
			set { this.EnsureNotDisposed(); _ProgressBar.Value = Math.Min((int)value, _ProgressBar.Maximum); }
		}

		public byte Volume
		{
			get { this.EnsureNotDisposed(); return (byte)_VolumeTrackBar.Value; }
			// The track bar's maximum is byte.MaxValue, so every byte value is in range.
			set { this.EnsureNotDisposed(); _VolumeTrackBar.Value = value; }
		}

		protected override IItemProviderAdapter ItemProviderAdapter
		{
			get { return _ItemProviderAdapter; }
		}

		protected override IItemsSourceAdapter ItemsSourceAdapter
		{
			get { return _ItemsSourceAdapter; }
		}

		protected override bool LayoutControlOnResize
		{
			get { return true; }
		}

		protected override ISelectedItemAdapter SelectedItemAdapter
		{
			get { return _SelectedItemAdapter; }
		}

		protected override void OnCreateControls(ViewContext context)
		{
			_ListView = ComponentProvider.Default.CreateComponent<ListView>();
			_ListView.View = System.Windows.Forms.View.List;
			_ListView.MultiSelect = false;
			_ListView.HideSelection = false;
			// These adapters are attached to the list here and removed from it in
			// OnDestroyControls before the list is disposed.
			_ItemProviderAdapter = ListViewItemProviderAdapter.AddItemProviderAdapter(_ListView);
			_ItemsSourceAdapter = ListViewItemsSourceAdapter.AddItemsSourceAdapter(_ListView);
			_SelectedItemAdapter = ListViewSelectedItemAdapter.AddSelectedItemAdapter(_ListView);
			Controls.Add(_ListView);

			_Buttons = new Button[_ButtonTexts.Length];
			_CommandingAdapters = new ICommandingAdapter[_ButtonTexts.Length];
			for (var i = 0; i < _Buttons.Length; i++)
			{
				_Buttons[i] = ComponentProvider.Default.CreateComponent<Button>();
				_Buttons[i].Text = _ButtonTexts[i];
				// Each button gets its adapter at the same index, which GetCommand and SetCommand
				// rely on.
				_CommandingAdapters[i] = ControlCommandingAdapter.AddCommandingAdapter(_Buttons[i]);
				Controls.Add(_Buttons[i]);
			}

			_ProgressBar = ComponentProvider.Default.CreateComponent<ProgressBar>();
			_ProgressBar.Maximum = 100;
			Controls.Add(_ProgressBar);

			_VolumeTrackBar = ComponentProvider.Default.CreateComponent<TrackBar>();
			_VolumeTrackBar.Maximum = byte.MaxValue;
			_VolumeTrackBar.TickStyle = TickStyle.None;
			_VolumeTrackBar.Enabled = _CanAdjustVolume;
			// Raises VolumeChanged for every change of the bar's value, including one made by
			// setting Volume.
			_VolumeTrackBar.ValueChanged += OnVolumeTrackBarValueChanged;
			Controls.Add(_VolumeTrackBar);

			Size = new Size(480, 360);
		}

		protected override void OnDestroyControls()
		{
			// Each field is taken and nulled in one step, so a second call finds null and skips
			// the disposal.
			var trackBar = Interlocked.Exchange(ref _VolumeTrackBar, null);
			if (trackBar != null)
			{
				// The handler is detached before disposal so the bar raises no more events into
				// this view.
				trackBar.ValueChanged -= OnVolumeTrackBarValueChanged;
				trackBar.Dispose();
			}
			using (var listView = Interlocked.Exchange(ref _ListView, null))
			{
				if (listView != null)
				{
					ListViewItemProviderAdapter.RemoveItemProviderAdapter(listView);
					ListViewItemsSourceAdapter.RemoveItemsSourceAdapter(listView);
					ListViewSelectedItemAdapter.RemoveSelectedItemAdapter(listView);
				}
			}
			var buttons = Interlocked.Exchange(ref _Buttons, null);
			if (buttons != null)
			{
				foreach (var button in buttons)
				{
					ControlCommandingAdapter.RemoveCommandingAdapter(button);
					button.Dispose();
				}
			}
			using (Interlocked.Exchange(ref _ProgressBar, null)) { }
			_CommandingAdapters = null;
			base.OnDestroyControls();
		}

		/// <summary>
		/// The list fills the view above one row of buttons, the progress bar and the volume bar.
		/// </summary>
		protected override void OnLayoutControls(Rectangle targetBounds)
		{
			// Every button takes the first button's preferred size, so the controls must already
			// exist when layout runs.
			var buttonSize = _Buttons[0].GetPreferredSize(Size.Empty);
			var barHeight = _VolumeTrackBar.GetPreferredSize(Size.Empty).Height;
			var bottom = targetBounds.Bottom;

			// Worked from the bottom: with bounds from Y 0 to 300, a bar height of 45 and buttons
			// 30 high, the track bar takes 255 to 300. The progress bar takes 235 to 250, the
			// buttons 200 to 230 and the list 0 to 195.
			_VolumeTrackBar.Bounds = new Rectangle(targetBounds.X, bottom - barHeight, targetBounds.Width, barHeight);
			bottom -= barHeight + _InnerMargin.Height;
			_ProgressBar.Bounds = new Rectangle(targetBounds.X, bottom - buttonSize.Height / 2, targetBounds.Width, buttonSize.Height / 2);
			bottom -= buttonSize.Height / 2 + _InnerMargin.Height;

			var x = targetBounds.X;
			foreach (var button in _Buttons)
			{
				button.Bounds = new Rectangle(x, bottom - buttonSize.Height, buttonSize.Width, buttonSize.Height);
				// Buttons go left to right with 5 pixels between them and are neither wrapped nor
				// shrunk to fit the width.
				x += buttonSize.Width + _InnerMargin.Width;
			}
			bottom -= buttonSize.Height + _InnerMargin.Height;

			// Math.Max keeps the list height at zero when the bounds are too short for the
			// controls below it.
			_ListView.Bounds = new Rectangle(targetBounds.X, targetBounds.Y, targetBounds.Width, Math.Max(0, bottom - targetBounds.Y));
		}

		private ICommand GetCommand(int index)
		{
			this.EnsureNotDisposed();
			return _CommandingAdapters[index].Command;
		}

		private void SetCommand(int index, ICommand value)
		{
			this.EnsureNotDisposed();
			_CommandingAdapters[index].Command = value;
		}

		private void OnVolumeTrackBarValueChanged(object sender, EventArgs e)
		{
			// The handler is copied first, so a subscriber leaving between the check and the call
			// cannot cause a call on null.
			var eh = VolumeChanged;
			if (eh != null) eh(this, new ValueChangedEventArgs<byte>((byte)_VolumeTrackBar.Value));
		}
	}
}
