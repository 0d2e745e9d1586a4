/*
 * Runs a voice-note screen: it records notes from the default audio capture device, converts each
 * finished recording in the background, and plays notes back through the default playback device.
 * Three nested helpers do the device work: Capture, Playback and Encoding. Each holds the
 * controller through a WeakValue and reacts to device events by changing the controller's
 * ActiveDeviceType and calling UpdateCommands. ActiveDeviceType is the shared state that routes
 * Stop, Cancel and Volume to one helper and decides which commands are enabled. A recording goes
 * from Record into a temporary stream, becomes a new selected VoiceNote when capture starts, and
 * on completion passes to Encoding, whose Encoder writes the converted bytes into the note. The
 * controller can close only when no helper is recording, playing or encoding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Modules.Modules.AudioCapture.Views;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.MultiCapture.Controllers;
using Vellalor.digiTICKET.Controls.Hardware;
using Vellalor.digiTICKET.Controls.Hardware.Audio;
using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.IO;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.AudioCapture.Controllers
{
	/// <summary>
	/// Manages a list of VoiceNote items, inherited from MultiCaptureControllerBase, and keeps them
	/// in step with an AudioCaptureView while one exists. Every view update goes through
	/// TryGetExistingView, so state changes made while no view exists are only stored and are
	/// applied when TryCreateMultiCaptureView builds the view.
	/// </summary>
	public class AudioCaptureController : MultiCaptureControllerBase<VoiceNote, AudioCaptureView>,
		IAudioCaptureController
	{
		private const string VIEW_CAPTION = "Voice Notes";
		/// <summary>
		/// Filled in by UpdateProgress, so a note at 42 percent reads "Saving... 42%".
		/// </summary>
		private const string VOICE_NOTE_ENCODING_PROGRESS_FORMAT = "Saving... {0}%";
		private const string VOICE_NOTE_RECORDING = "Recording...";
		private const string VOICE_NOTE_START_ENCODING = "Saving...";

		/// <summary>
		/// Names which helper currently owns the audio. None means idle, and in that state Volume
		/// and UpdateCommands treat both devices as available.
		/// </summary>
		private DeviceType _ActiveDeviceType;
		private bool _CanAdjustVolume = true;
		private bool _IsReadOnly;
		/// <summary>
		/// Position on a 0 to 255 scale rather than a percentage. The playback and capture progress
		/// handlers compute it, and OnProgressChanged pushes it to the view.
		/// </summary>
		private byte _Progress;
		private Encoding _Encoding;
		private Playback _Playback;
		private Capture _Capture;
		/// <summary>
		/// Shared by all instances and created lazily by EnsureIsSupportedListener on its first
		/// use.
		/// </summary>
		private static IsSupportedListener<IAudioCapture> _IsSupportedListener;

		/// <summary>
		/// Every change of device resets Progress to 0 through OnActiveDeviceChanged. Assigning the
		/// current value again does nothing.
		/// </summary>
		private DeviceType ActiveDeviceType {
			get {
				return _ActiveDeviceType;
			}
			set {
				if (_ActiveDeviceType.Equals(value)) {
					return;
				}
				_ActiveDeviceType = value;
				OnActiveDeviceChanged();
			}
		}

		private bool CanAdjustVolume {
			get {
				return _CanAdjustVolume;
			}
			set {
				if (_CanAdjustVolume.Equals(value)) {
					return;
				}
				_CanAdjustVolume = value;
				OnCanAdjustVolumeChanged(value);
			}
		}

		public bool IsReadOnly {
			get {
				return _IsReadOnly;
			}
			set {
				if (_IsReadOnly.Equals(value)) {
					return;
				}
				_IsReadOnly = value;
				OnIsReadOnlyChanged();
			}
		}

		/// <summary>
		/// The setter ignores equal values, so the view is only touched when the position actually
		/// moves.
		/// </summary>
		private byte Progress {
			get {
				return _Progress;
			}
			set {
				if (_Progress.Equals(value)) {
					return;
				}
				_Progress = value;
				OnProgressChanged(value);
			}
		}

		/// <summary>
		/// The helpers are built before AddCommands because the command factories bind to methods
		/// on _Capture and _Playback.
		/// </summary>
		public AudioCaptureController() {
			_Capture = new Capture(this);
			_Playback = new Playback(this);
			_Encoding = new Encoding(this);
			AddCommands();
		}

		public AudioCaptureController(IModule parent)
			: base(parent) {
			_Playback = new Playback(this);
			_Capture = new Capture(this);
			_Encoding = new Encoding(this);
			AddCommands();
		}

		/// <summary>
		/// While idle (None), the getter reports the playback volume and the setter writes both
		/// devices, so whichever device starts next already has the value. In the Capture or
		/// Playback state only that device is read or written. After a successful set, the value is
		/// echoed to the view if one exists.
		/// </summary>
		public byte Volume {
			get {
				switch (_ActiveDeviceType) {
					case DeviceType.None:
					case DeviceType.Playback:
						return _Playback.Volume;
					case DeviceType.Capture:
						return _Capture.Volume;
					default:
						throw new InvalidOperationException("Invalid active device");
				}
			}
			set {
				switch (_ActiveDeviceType) {
					case DeviceType.None:
						_Capture.Volume = value;
						_Playback.Volume = value;
						break;
					case DeviceType.Capture:
						_Capture.Volume = value;
						break;
					case DeviceType.Playback:
						_Playback.Volume = value;
						break;
					default:
						throw new InvalidOperationException("Invalid active device");
				}

				AudioCaptureView view;
				if (TryGetExistingView(out view)) {
					view.Volume = value;
				}
			}
		}

		/// <summary>
		/// A helper that is null, as after Dispose, counts as closable. An exception thrown while
		/// querying a helper is passed to ExceptionHandler and blocks the close by returning false.
		/// </summary>
		public override bool CanClose {
			get {
				try {
					return (_Capture == null || _Capture.CanClose)
						&& (_Playback == null || _Playback.CanClose)
						&& (_Encoding == null || _Encoding.CanClose);
				}
				catch (Exception ex) {
					ExceptionHandler.Handle(ex);
					return false;
				}
			}
		}

		/// <summary>
		/// Registers factories rather than instances. UpdateCommands later retrieves the actual
		/// EnableableCommand objects through GetActual to switch them on and off.
		/// </summary>
		private void AddCommands() {
			Commands.Add(CommandType.Cancel,
				() => new EnableableCommand(Cancel));
			Commands.Add(CommandType.Record,
				() => new EnableableCommand(_Capture.Record));
			Commands.Add(CommandType.Pause,
				() => new EnableableCommand(_Playback.Pause));
			Commands.Add(CommandType.Play,
				() => new EnableableCommand(_Playback.Play));
			Commands.Add(CommandType.Stop,
				() => new EnableableCommand(Stop));
			Commands.Add(CommandType.Delete,
				() => new EnableableCommand(Delete));
		}

		private void Cancel() {
			Cancel(SelectedItem);
		}

		/// <summary>
		/// The note is only used on the Capture path, where Capture.Cancel stops the device and
		/// removes the note. When idle nothing happens, and during playback only playback stops.
		/// </summary>
		private void Cancel([NotNull] VoiceNote item) {
			if (item == null) {
				throw new ArgumentNullException("item");
			}
			switch (_ActiveDeviceType) {
				case DeviceType.None:
					break;
				case DeviceType.Capture:
					_Capture.Cancel(item);
					break;
				case DeviceType.Playback:
					_Playback.Cancel();
					break;
				default:
					throw new InvalidOperationException("Invalid active device");
			}
		}

		/// <summary>
		/// Deletes the item selected in the view, not the controller's SelectedItem. It does
		/// nothing when no view exists or nothing is selected there.
		/// </summary>
		private void Delete() {
			AudioCaptureView view;
			if (TryGetExistingView(out view) && (view.SelectedItem != null)) {
				Delete((VoiceNote) view.SelectedItem);
			}
		}

		/// <summary>
		/// After removal, the remaining notes are renumbered. For example, deleting the first of
		/// three notes turns the other two into "Voice Note #1" and "#2". UpdateCommands then runs
		/// because the note count affects whether Record is enabled.
		/// </summary>
		private void Delete([NotNull] VoiceNote value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}

			Items.Remove(value);
			UpdateDefaultDisplays();
			UpdateCommands();
		}

		/// <summary>
		/// Unbinds commands, items and the volume handler before the base teardown, so the
		/// destroyed view no longer drives this controller.
		/// </summary>
		protected override void DestroyMultiCaptureView(AudioCaptureView value) {
			value.StopCommand = null;
			value.PauseCommand = null;
			value.PlayCommand = null;
			value.RecordCommand = null;
			value.DeleteCommand = null;
			value.CancelCommand = null;
			value.ItemsSource = null;
			value.VolumeChanged -= OnViewVolumeChanged;
			base.DestroyMultiCaptureView(value);
		}

		private void OnActiveDeviceChanged() {
			Progress = 0;
		}

		private void OnCanAdjustVolumeChanged(bool value) {
			AudioCaptureView view;
			if (TryGetExistingView(out view)) {
				view.CanAdjustVolume = value;
			}
		}

		/// <summary>
		/// Stops any recording or playback tied to the selected note before the base class finishes
		/// closing.
		/// </summary>
		protected override void OnClosing(object result, DialogResult dialogResult) {
			if (SelectedItem != null) {
				Cancel(SelectedItem);
			}
			base.OnClosing(result, dialogResult);
		}

		private void OnIsReadOnlyChanged() {
			UpdateCommands();
		}

		private void OnProgressChanged(byte value) {
			AudioCaptureView view;
			if (TryGetExistingView(out view)) {
				view.Progress = value;
			}
		}

		/// <summary>
		/// Cancelling the previously selected note stops a recording or playback that belongs to
		/// it. Its progress is then reset, and the command states are recomputed for the new
		/// selection.
		/// </summary>
		protected override void OnSelectedItemChanged(VoiceNote oldValue, VoiceNote newValue) {
			if (oldValue != null) {
				Cancel(oldValue);
			}
			Progress = 0;
			UpdateCommands();
			base.OnSelectedItemChanged(oldValue, newValue);
		}

		private void OnViewVolumeChanged(object sender, ValueChangedEventArgs<byte> e) {
			Volume = e.Value;
		}

		/// <summary>
		/// Renumbering is skipped when the note was not in the list.
		/// </summary>
		private void RemoveItem(VoiceNote voiceNote) {
			if (voiceNote == null) {
				throw new ArgumentNullException("voiceNote");
			}
			if (Items.Remove(voiceNote)) {
				UpdateDefaultDisplays();
			}
		}

		/// <summary>
		/// Only notes that already hold audio data get a numbered name, taken from their position
		/// in Items: index 0 gives "Voice Note #1". Notes still recording or saving keep the status
		/// text set elsewhere.
		/// </summary>
		private void SetDefaultDisplay(VoiceNote value) {
			if (value.HasBinaryData) {
				var number = Items.IndexOf(value);
				value.Display = string.Format(CultureInfo.InvariantCulture,
					"Voice Note #{0}",
					number + 1);
			}
		}

		/// <summary>
		/// Stop on an idle controller does nothing. Otherwise the active helper stops its device,
		/// and the device's status events then update the controller.
		/// </summary>
		private void Stop() {
			switch (_ActiveDeviceType) {
				case DeviceType.None:
					break;
				case DeviceType.Capture:
					_Capture.Stop();
					break;
				case DeviceType.Playback:
					_Playback.Stop();
					break;
				default:
					throw new InvalidOperationException("Invalid active device");
			}
		}

		/// <summary>
		/// Returns false and creates no view when the context is null. Notes are renumbered before
		/// the view binds to Items, so they appear with their final names.
		/// </summary>
		protected override bool TryCreateMultiCaptureView(ViewContext context, out AudioCaptureView result) {
			result = null;

			if (context != null) {
				foreach (var voiceNote in Items) {
					SetDefaultDisplay(voiceNote);
				}

				result = new AudioCaptureView(context) {
					Caption = VIEW_CAPTION,
					CanAdjustVolume = _CanAdjustVolume,
					StopCommand = Commands[CommandType.Stop],
					PauseCommand = Commands[CommandType.Pause],
					PlayCommand = Commands[CommandType.Play],
					RecordCommand = Commands[CommandType.Record],
					DeleteCommand = Commands[CommandType.Delete],
					CancelCommand = Commands[CommandType.Cancel],
					ItemsSource = Items
				};
				// Connects volume changes made in the view back to the Volume setter, which passes
				// them on to the devices.
				result.VolumeChanged += OnViewVolumeChanged;

				// Runs after the view exists so that the enabled flags and CanAdjustVolume reach
				// it.
				UpdateCommands();
			}
			return result != null;
		}

		/// <summary>
		/// Computes the enabled state of each command from ActiveDeviceType and the device state.
		/// Every flag starts false, so a command not named in a branch stays disabled.
		/// </summary>
		private void UpdateCommands() {
			var play = false;
			var pause = false;
			var record = false;
			var cancel = false;
			var stop = false;
			var delete = false;
			bool canAdjustVolume;
			switch (ActiveDeviceType) {
				case DeviceType.None:
					// Play needs a selected note that already has audio data, so a note that is
					// still saving cannot be played yet.
					play = (SelectedItem != null)
						&& SelectedItem.HasBinaryData
						&& _Playback.DeviceAllocated;
					// For example, with MaxCaptures at 5 and five notes present, Record is
					// disabled until one note is deleted.
					record = !IsReadOnly
						&& (Items.Count < _Capture.MaxCaptures)
						&& _Capture.DeviceAllocated;
					delete = !IsReadOnly;
					canAdjustVolume
						= _Playback.DeviceAllocated
						|| _Capture.DeviceAllocated;
					break;
				case DeviceType.Capture:
					// While recording, only Cancel and Stop can be enabled, and the volume can be
					// adjusted only when the device is not actively capturing.
					var isCapturing = _Capture.DeviceAllocated
						&& (_Capture.Status == AudioCaptureStatus.Capturing);
					cancel = isCapturing;
					stop = isCapturing;
					canAdjustVolume = !stop;
					break;
				case DeviceType.Playback:
					// Play here means resume, so it is enabled only while paused. Pause is enabled
					// only while playing, and Stop in either of those two states.
					play = _Playback.DeviceAllocated
						&& (_Playback.Status == AudioPlaybackStatus.Paused);
					pause = _Playback.DeviceAllocated
						&& (_Playback.Status == AudioPlaybackStatus.Playing);
					stop = _Playback.DeviceAllocated
						&& ((_Playback.Status == AudioPlaybackStatus.Playing)
							|| (_Playback.Status == AudioPlaybackStatus.Paused));
					canAdjustVolume = true;
					break;
				default:
					throw new InvalidOperationException("Invalid active device");
			}

			Commands.GetActual<EnableableCommand>(CommandType.Play)
				.IsEnabled = play;
			Commands.GetActual<EnableableCommand>(CommandType.Pause)
				.IsEnabled = pause;
			Commands.GetActual<EnableableCommand>(CommandType.Record)
				.IsEnabled = record;
			Commands.GetActual<EnableableCommand>(CommandType.Cancel)
				.IsEnabled = cancel;
			Commands.GetActual<EnableableCommand>(CommandType.Stop)
				.IsEnabled = stop;
			Commands.GetActual<EnableableCommand>(CommandType.Delete)
				.IsEnabled = delete;

			// Goes through the property so the view is updated only when the value actually
			// changes.
			CanAdjustVolume = canAdjustVolume;
		}

		private void UpdateDefaultDisplays() {
			foreach (var voiceNote in Items) {
				SetDefaultDisplay(voiceNote);
			}
		}

		/// <summary>
		/// Exchange takes each helper out of its field exactly once. The using block disposes it
		/// and skips it if the field was already null. Afterwards, CanClose treats the null helpers
		/// as closable.
		/// </summary>
		protected override void Dispose(bool disposing) {
            using (Interlocked.Exchange(ref _Capture, null)) { }
            using (Interlocked.Exchange(ref _Playback, null)) { }
            using (Interlocked.Exchange(ref _Encoding, null)) { }

            base.Dispose(disposing);
		}

		/// <summary>
		/// Passed to each Encoder as its progress callback, and rewrites the note's display text
		/// with the percentage.
		/// </summary>
		private static void UpdateProgress(VoiceNote voiceNote, int value) {
			voiceNote.Display = string.Format(CultureInfo.InvariantCulture,
				VOICE_NOTE_ENCODING_PROGRESS_FORMAT,
				value);
		}

		/// <summary>
		/// Holds all six command factories from AddCommands, keyed by CommandType.
		/// </summary>
		private SynchronizedCommandDictionary<CommandType> Commands { get; } = new SynchronizedCommandDictionary<CommandType>();

		private enum CommandType
		{
			Cancel,
			Record,
			Pause,
			Play,
			Stop,
			Delete
		}

		private enum DeviceType
		{
			None,
			Capture,
			Playback
		}

		/// <summary>
		/// Tracks background conversions of finished recordings. As long as any Encoder is still in
		/// _Encoders, CanClose is false.
		/// </summary>
		private class Encoding : Disposable, ICloseApprover
		{
			/// <summary>
			/// Set from 0 to 1 by Close, so only the first call checks the state and raises Closed.
			/// </summary>
			private int _IsClosing;
			private event EventHandler _Closed;
			private readonly WeakValue<AudioCaptureController> _WeakController;

			private AudioCaptureController Controller {
				get {
					return _WeakController.Value;
				}
			}

			private List<Encoder> _Encoders = new List<Encoder>();

			public Encoding(AudioCaptureController controller) {
				_WeakController = new WeakValue<AudioCaptureController>(controller);
			}

			/// <summary>
			/// Adds the handler with a compare-and-swap loop. If another thread replaced the
			/// delegate between the read and the exchange, the loop retries with the new value, so
			/// no subscription is lost.
			/// </summary>
			public event EventHandler Closed {
				add {
					EventHandler handler = _Closed;
					EventHandler assumedHandler;
					do {
						assumedHandler = handler;
						EventHandler newHandler = (EventHandler) Delegate.Combine(assumedHandler, value);
						handler = Interlocked.CompareExchange(ref _Closed, newHandler, assumedHandler);
					} while (!ReferenceEquals(handler, assumedHandler));
				}
				remove {
					EventHandler handler = _Closed;
					EventHandler assumedHandler;
					do {
						assumedHandler = handler;
						EventHandler newHandler = (EventHandler) Delegate.Remove(assumedHandler, value);
						handler = Interlocked.CompareExchange(ref _Closed, newHandler, assumedHandler);
					} while (!ReferenceEquals(handler, assumedHandler));
				}
			}

			public bool CanClose {
				get {
					return _Encoders.Count == 0;
				}
			}

			/// <summary>
			/// Throws ValidationException while any conversion is running. Otherwise it raises
			/// Closed.
			/// </summary>
			public void Close() {
				if (Interlocked.CompareExchange(ref _IsClosing, 1, 0) == 0) {
					if (_Encoders.Count > 0) {
						throw new ValidationException("A Voice Note conversion is currently in progress.");
					}

					OnClosed();
				}
			}

			/// <summary>
			/// Registers the encoder before it starts, so CanClose is already false during the
			/// conversion. The true argument makes the Encoder dispose the recording stream when it
			/// finishes.
			/// </summary>
			public void Encode(VoiceNote voiceNote, Stream inputStream) {
				var encoder = new Encoder(UpdateProgress, OnCompleted);
				_Encoders.Add(encoder);
				voiceNote.Display = VOICE_NOTE_START_ENCODING;
				encoder.Encode(voiceNote, inputStream, true);
			}

			private void OnClosed() {
				var handler = _Closed;
				if (handler != null) {
					handler(this, EventArgs.Empty);
				}
			}

			/// <summary>
			/// Removing the encoder is what allows CanClose to turn true again. On success,
			/// commands are recomputed only if the note is selected, because Play depends on its
			/// HasBinaryData, and the note then gets its numbered name. On failure, the error is
			/// reported and the note is removed from the list.
			/// </summary>
			private void OnCompleted(Encoder encoder, VoiceNote voiceNote, Exception error) {
				_Encoders.Remove(encoder);
				encoder.Dispose();

				if (error == null) {
					if (ReferenceEquals(voiceNote, Controller.SelectedItem)) {
						Controller.UpdateCommands();
					}
					Controller.SetDefaultDisplay(voiceNote);
				} else {
					ExceptionHandler.Handle(error);
					Controller.RemoveItem(voiceNote);
				}
			}

			/// <summary>
			/// Takes the list out of the field once and disposes every encoder still running.
			/// </summary>
			protected override void Dispose(bool disposing) {
				var encoders = Interlocked.Exchange(ref _Encoders, null);
				if (encoders != null) {
					encoders.ForEach(x => x.Dispose());
				}

				base.Dispose(disposing);
			}

			/// <summary>
			/// Runs one conversion: it reads the recorded stream, converts it through an
			/// IAudioConverter into a temporary output stream, and copies the result into the note.
			/// It then reports back through the completion callback exactly once.
			/// </summary>
			private class Encoder : Disposable
			{
				private bool _CloseInput;
				private IAudioConverter _Converter;
				private Stream _InputStream;
				private Action<Encoder, VoiceNote, Exception> _OnCompleteCallback;
				private Action<VoiceNote, int> _OnProgressChanged;
				private Stream _OutputStream;
				private VoiceNote _VoiceNote;

				public Encoder(
					[CanBeNull] Action<VoiceNote, int> onProgressChanged,
					[NotNull] Action<Encoder, VoiceNote, Exception> onCompleteCallback) {
					if (onCompleteCallback == null) {
						throw new ArgumentNullException("onCompleteCallback");
					}
					// The converter is allocated at construction and released in OnEncodeCompleted
					// or Dispose, whichever runs first takes it.
					_Converter = HardwareStores.AudioConverter.Allocate();
					_OnProgressChanged = onProgressChanged;
					_OnCompleteCallback = onCompleteCallback;
				}

				public void Encode(
					[NotNull] VoiceNote voiceNote,
					[NotNull] Stream inputStream,
					bool closeInput) {
					if (voiceNote == null) {
						throw new ArgumentNullException("voiceNote");
					}
					if (inputStream == null) {
						throw new ArgumentNullException("inputStream");
					}
					_VoiceNote = voiceNote;
					_InputStream = inputStream;
					_CloseInput = closeInput;
					// Output goes to a temporary stream and is copied into the note only after a
					// successful conversion.
					_OutputStream = new TemporaryStreamProvider().GetItem();

					// A progress callback is passed to the converter only when one was supplied,
					// so the converter is given null otherwise.
					Action<int> onProgressChanged
						= _OnProgressChanged != null ? OnProgressChanged : (Action<int>) null;
					// The same VoiceNote.Quality value is set on the capture device in
					// Capture.OnDeviceAllocated.
					_Converter.BeginConvert(
						inputStream,
						(AudioCaptureQuality) VoiceNote.Quality,
						_OutputStream,
						onProgressChanged,
						OnEncodeCompleted,
						null);
				}

				/// <summary>
				/// Cleanup steps each have their own try block, so a failure in one does not skip
				/// the others. A failure while copying the output replaces the error, so the note
				/// is treated as failed. The output stream is always disposed before the callback
				/// runs, and the references are cleared afterwards.
				/// </summary>
				private void OnEncodeCompleted(IAsyncResult ar) {
					var error = _Converter.EndConvert(ar);
					try {
						_Converter.Unallocate();
						_Converter = null;
					} catch (Exception ex) {
						ExceptionHandler.Handle(ex);
					}

					try {
						if (_CloseInput && (_InputStream != null)) {
							_InputStream.Dispose();
						}
						_InputStream = null;
					} catch (Exception ex) {
						ExceptionHandler.Handle(ex);
					}

					try {
						if (error == null && _VoiceNote != null) {
							_VoiceNote.Value = _OutputStream.ToByteArray();
						}
					} catch (Exception ex) {
						error = ex;
					} finally {
						if (_OutputStream != null) {
							_OutputStream.Dispose();
							_OutputStream = null;
						}
					}

					_InputStream = null;
					// Always called, with a null error on success. Encoding.OnCompleted then
					// removes and disposes this Encoder.
					_OnCompleteCallback(this, _VoiceNote, error);

					_VoiceNote = null;
					_OnProgressChanged = null;
					_OnCompleteCallback = null;
				}

				private void OnProgressChanged(int value) {
					if (_OnProgressChanged != null) {
						_OnProgressChanged(_VoiceNote, value);
					}
				}

				/// <summary>
				/// Disposes the input only if this Encoder owns it (closeInput). The output stream
				/// and converter are taken out of their fields with Exchange, so each is released
				/// at most once even if OnEncodeCompleted already cleared them.
				/// </summary>
				protected override void Dispose(bool disposing) {
					var inputStream = Interlocked.Exchange(ref _InputStream, null);
					if (_CloseInput && (inputStream != null)) {
						inputStream.Dispose();
					}

					using (Interlocked.Exchange(ref _OutputStream, null)) {}

					var converter = Interlocked.Exchange(ref _Converter, null);
					if (converter != null) {
						converter.Unallocate();
					}

					_VoiceNote = null;
					_OnProgressChanged = null;
					_OnCompleteCallback = null;

					base.Dispose(disposing);
				}
            }
        }

		/// <summary>
		/// Plays the selected note on the default playback device. It changes the controller to
		/// Playback while playing or paused and back to None when playback ends.
		/// </summary>
		private class Playback : Disposable, ICloseApprover
		{
			private DefaultDeviceContainer<IAudioPlayback> _DefaultDeviceContainer;
			private int _IsClosing;
			private byte _Volume;
			private event EventHandler _Closed;
			private readonly WeakValue<AudioCaptureController> _WeakController;

			private AudioCaptureController Controller {
				get {
					return _WeakController.Value;
				}
			}

			/// <summary>
			/// Creates the device container on first access. Status and OnVolumeChanged read the
			/// field directly instead, so they never create it.
			/// </summary>
			private DefaultDeviceContainer<IAudioPlayback> DefaultDeviceContainer {
				get {
					EnsureDefaultDeviceContainer();
					return _DefaultDeviceContainer;
				}
			}

			public bool DeviceAllocated {
				get {
					return DefaultDeviceContainer.DeviceAllocated;
				}
			}

			/// <summary>
			/// Reports Inactive when no container has been created yet or no device is allocated.
			/// </summary>
			public AudioPlaybackStatus Status {
				get {
					return ((_DefaultDeviceContainer == null) || !_DefaultDeviceContainer.DeviceAllocated)
					       	? AudioPlaybackStatus.Inactive
					       	: _DefaultDeviceContainer.Device.Status;
				}
			}

			public byte Volume {
				get {
					return _Volume;
				}
				set {
					if (_Volume.Equals(value)) {
						return;
					}
					_Volume = value;
					OnVolumeChanged(value);
				}
			}

			public Playback(AudioCaptureController controller) {
				// Integer division, so the starting volume is 127.
				_Volume = byte.MaxValue/2;
				_WeakController = new WeakValue<AudioCaptureController>(controller);
			}

			public event EventHandler Closed {
				add {
					EventHandler handler = _Closed;
					EventHandler assumedHandler;
					do {
						assumedHandler = handler;
						EventHandler newHandler = (EventHandler) Delegate.Combine(assumedHandler, value);
						handler = Interlocked.CompareExchange(ref _Closed, newHandler, assumedHandler);
					} while (!ReferenceEquals(handler, assumedHandler));
				}
				remove {
					EventHandler handler = _Closed;
					EventHandler assumedHandler;
					do {
						assumedHandler = handler;
						EventHandler newHandler = (EventHandler) Delegate.Remove(assumedHandler, value);
						handler = Interlocked.CompareExchange(ref _Closed, newHandler, assumedHandler);
					} while (!ReferenceEquals(handler, assumedHandler));
				}
			}

			public bool CanClose {
				get {
					return Status != AudioPlaybackStatus.Playing;
				}
			}

			/// <summary>
			/// Throws ValidationException while playing. A paused playback does not block the
			/// close.
			/// </summary>
			public void Close() {
				if (Interlocked.CompareExchange(ref _IsClosing, 1, 0) == 0) {
					if (Status == AudioPlaybackStatus.Playing) {
						throw new ValidationException("A Voice Note playback is currently in progress.");
					}

					OnClosed();
				}
			}

			public void Cancel() {
				Stop();
			}

			/// <summary>
			/// On creation, if a device is already allocated, its events are hooked up and the
			/// stored volume is applied at once.
			/// </summary>
			private void EnsureDefaultDeviceContainer() {
				EnsureNotDisposed();

				if (_DefaultDeviceContainer == null) {
					_DefaultDeviceContainer = new DefaultDeviceContainer<IAudioPlayback>(
						HardwareStores.AudioPlayback);
					_DefaultDeviceContainer.DeviceChanged += OnDefaultDeviceChanged;
					if (_DefaultDeviceContainer.DeviceAllocated) {
						OnDeviceAllocated(_DefaultDeviceContainer.Device);
					}
				}
			}

			private void OnClosed() {
				var handler = _Closed;
				if (handler != null) {
					handler(this, EventArgs.Empty);
				}
			}

			/// <summary>
			/// Switches to None only if Playback is the active device, so a completed playback
			/// never overrides an active capture.
			/// </summary>
			private void OnCompleted() {
				if (Controller.ActiveDeviceType == DeviceType.Playback) {
					Controller.ActiveDeviceType = DeviceType.None;
				}
			}

			private void OnDefaultDeviceChanged(object sender, ValueChangedFromEventArgs<IAudioPlayback> e) {
			}

			private void OnDeviceAllocated(IAudioPlayback device) {
                device.StatusChanged += OnStatusChanged;
                device.ProgressChanged += OnProgressChanged;
				device.Volume = Volume;
			}

			private void OnDeviceUnallocated(IAudioPlayback device) {
				if (device != null) {
					device.StatusChanged -= OnStatusChanged;
					device.ProgressChanged -= OnProgressChanged;
				}
			}

			private void OnInactive() {
				if (Controller.ActiveDeviceType == DeviceType.Playback) {
					Controller.ActiveDeviceType = DeviceType.None;
				}
			}

			private void OnPaused() {
				Controller.ActiveDeviceType = DeviceType.Playback;
			}

			private void OnPlaying() {
				Controller.ActiveDeviceType = DeviceType.Playback;
			}

			/// <summary>
			/// Scales the elapsed time to 0 to 255. For example, 3000 ms into a 12000 ms note gives
			/// 0.25 × 255 = 63.75, which the cast truncates to 63.
			/// </summary>
			private void OnProgressChanged(object sender, EventArgs e) {
                if ((Controller.ActiveDeviceType == DeviceType.Playback) && DefaultDeviceContainer.DeviceAllocated) {
                    var device = DefaultDeviceContainer.Device;
					Controller.Progress = (byte)(device.Progress.TotalMilliseconds / device.Duration.TotalMilliseconds * byte.MaxValue);
                }
			}

			/// <summary>
			/// Playing and Paused make Playback active, while Completed and Inactive return the
			/// controller to None. Commands are then recomputed for the new state. An unknown
			/// status throws before that point.
			/// </summary>
			private void OnStatusChanged(object sender, ValueChangedEventArgs<AudioPlaybackStatus> e) {
				switch (e.Value) {
					case AudioPlaybackStatus.Inactive:
						OnInactive();
						break;
					case AudioPlaybackStatus.Completed:
						OnCompleted();
						break;
					case AudioPlaybackStatus.Playing:
						OnPlaying();
						break;
					case AudioPlaybackStatus.Paused:
						OnPaused();
						break;
					default:
						throw new InvalidOperationException(string.Format("Invalid audio playback status '{0}'", e.Value));
				}
				Controller.UpdateCommands();
			}

			private void OnVolumeChanged(byte value) {
				// The volume reaches the device only when one is allocated; a device allocated
				// later takes the stored volume.
				if ((_DefaultDeviceContainer != null) && _DefaultDeviceContainer.DeviceAllocated) {
					_DefaultDeviceContainer.Device.Volume = value;
				}
			}

			/// <summary>
			/// Errors, including a call made when not playing, go to ExceptionHandler and are not
			/// thrown to the caller.
			/// </summary>
			public void Pause() {
				if (DefaultDeviceContainer.DeviceAllocated) {
					try {
						var device = DefaultDeviceContainer.Device;
						var status = device.Status;
						if (status != AudioPlaybackStatus.Playing) {
							throw new InvalidOperationException(string.Format(
								CultureInfo.InvariantCulture,
								"Unexpected audio state value: {0}",
								status));
						}
						device.Pause();
					} catch (Exception ex) {
						ExceptionHandler.Handle(ex);
					}
				}
			}

			/// <summary>
			/// From Inactive, playback starts with a stream of the selected note's audio, and fails
			/// when nothing is selected. From Paused, it resumes. Any other status is reported
			/// through ExceptionHandler.
			/// </summary>
			public void Play() {
				if (DefaultDeviceContainer.DeviceAllocated) {
					try {
						var device = DefaultDeviceContainer.Device;
						var status = device.Status;
						if ((status != AudioPlaybackStatus.Inactive)
							&& (status != AudioPlaybackStatus.Paused)) {
							throw new InvalidOperationException(string.Format(
								CultureInfo.InvariantCulture,
								"Unexpected audio state value: {0}",
								status));
						}
						if (status == AudioPlaybackStatus.Inactive) {
							if (Controller.SelectedItem == null) {
								throw new InvalidOperationException();
							}
							device.Start(Controller.SelectedItem.ValueAsStream());
						} else {
							device.Resume();
						}
					} catch (Exception ex) {
						ExceptionHandler.Handle(ex);
					}
				}
			}

			public void Stop() {
				if (DefaultDeviceContainer.DeviceAllocated) {
					try {
						var device = DefaultDeviceContainer.Device;
						var status = device.Status;
						if ((status != AudioPlaybackStatus.Playing)
							&& (status != AudioPlaybackStatus.Paused)) {
							throw new InvalidOperationException(string.Format(
								CultureInfo.InvariantCulture,
								"Unexpected audio state value: {0}",
								status));
						}
						device.Stop();
					} catch (Exception ex) {
						ExceptionHandler.Handle(ex);
					}
				}
			}

			/// <summary>
			/// Unhooks the container and the current device's events before the container is
			/// disposed at the end of the using block.
			/// </summary>
			protected override void Dispose(bool disposing) {
				using (var defaultDeviceContainer = Interlocked.Exchange(ref _DefaultDeviceContainer, null)) {
					if (defaultDeviceContainer != null) {
						defaultDeviceContainer.DeviceChanged -= OnDefaultDeviceChanged;
						if (defaultDeviceContainer.DeviceAllocated) {
							OnDeviceUnallocated(defaultDeviceContainer.Device);
						}
					}
				}

				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Records new notes on the default capture device. The notes themselves are created and
		/// finished in response to the device's status events, not by Record or Stop directly.
		/// </summary>
		private class Capture : Disposable, ICloseApprover
		{
			private DefaultDeviceContainer<IAudioCapture> _DefaultDeviceContainer;
			private int _IsClosing;
			/// <summary>
			/// Temporary stream that receives the current recording. OnComplete hands it over to
			/// Encoding and clears the field, so only an unfinished recording is disposed here.
			/// </summary>
			private Stream _Stream;
			private byte _Volume;
			private event EventHandler _Closed;
			private readonly WeakValue<AudioCaptureController> _WeakController;

			private AudioCaptureController Controller {
				get {
					return _WeakController.Value;
				}
			}

			private DefaultDeviceContainer<IAudioCapture> DefaultDeviceContainer {
				get {
					EnsureDefaultDeviceContainer();
					return _DefaultDeviceContainer;
				}
			}

			public bool DeviceAllocated {
				get {
					return DefaultDeviceContainer.DeviceAllocated;
				}
			}

			/// <summary>
			/// Limits the number of notes. UpdateCommands disables Record once Items.Count reaches
			/// this value.
			/// </summary>
			public int MaxCaptures {
				get {
					return VoiceNote.MaxVoiceNotes;
				}
			}

			public AudioCaptureStatus Status {
				get {
					return ((_DefaultDeviceContainer == null) || !_DefaultDeviceContainer.DeviceAllocated)
					       	? AudioCaptureStatus.Inactive
					       	: _DefaultDeviceContainer.Device.Status;
				}
			}

			public byte Volume {
				get {
					return _Volume;
				}
				set {
					if (_Volume.Equals(value)) {
						return;
					}
					_Volume = value;
					OnVolumeChanged(value);
				}
			}

			public Capture([NotNull] AudioCaptureController controller) {
				if (controller == null) {
					throw new ArgumentNullException("controller");
				}
				_Volume = byte.MaxValue/2;
				_WeakController = new WeakValue<AudioCaptureController>(controller);
			}

			public event EventHandler Closed {
				add {
					EventHandler handler = _Closed;
					EventHandler assumedHandler;
					do {
						assumedHandler = handler;
						EventHandler newHandler = (EventHandler) Delegate.Combine(assumedHandler, value);
						handler = Interlocked.CompareExchange(ref _Closed, newHandler, assumedHandler);
					} while (!ReferenceEquals(handler, assumedHandler));
				}
				remove {
					EventHandler handler = _Closed;
					EventHandler assumedHandler;
					do {
						assumedHandler = handler;
						EventHandler newHandler = (EventHandler) Delegate.Remove(assumedHandler, value);
						handler = Interlocked.CompareExchange(ref _Closed, newHandler, assumedHandler);
					} while (!ReferenceEquals(handler, assumedHandler));
				}
			}

			public bool CanClose {
				get {
					return Status != AudioCaptureStatus.Capturing;
				}
			}

			public void Close() {
				if (Interlocked.CompareExchange(ref _IsClosing, 1, 0) == 0) {
					if (Status == AudioCaptureStatus.Capturing) {
						throw new ValidationException("A Voice Note recording is currently in progress.");
					}

					OnClosed();
				}
			}

			/// <summary>
			/// The note is removed from the controller even when no device is allocated or the
			/// device is not capturing. In those cases only the device call is skipped or reported.
			/// </summary>
			public void Cancel([NotNull] VoiceNote item) {
				if (item == null) {
					throw new ArgumentNullException("item");
				}

				if (DefaultDeviceContainer.DeviceAllocated) {
					try {
						var device = DefaultDeviceContainer.Device;
						var status = device.Status;
						if (status != AudioCaptureStatus.Capturing) {
							throw new InvalidOperationException(string.Format(
								CultureInfo.InvariantCulture,
								"Unexpected audio state value: {0}",
								status));
						}
						device.Cancel();
					} catch (Exception ex) {
						ExceptionHandler.Handle(ex);
					}
				}
				Controller.RemoveItem(item);
			}

			private void EnsureDefaultDeviceContainer() {
				EnsureNotDisposed();

				if (_DefaultDeviceContainer == null) {
					_DefaultDeviceContainer = new DefaultDeviceContainer<IAudioCapture>(
						HardwareStores.AudioCapture);
					_DefaultDeviceContainer.DeviceChanged += OnDefaultDeviceChanged;
					if (_DefaultDeviceContainer.DeviceAllocated) {
						OnDeviceAllocated(_DefaultDeviceContainer.Device);
					}
				}
			}

			/// <summary>
			/// Discards the partial recording and returns the controller to idle.
			/// </summary>
			private void OnCanceling() {
				if (_Stream != null) {
					_Stream.Dispose();
					_Stream = null;
				}
				Controller.ActiveDeviceType = DeviceType.None;
			}

			/// <summary>
			/// The note is added and selected before the controller changes to Capture. The
			/// selection change therefore cancels the previous note under the earlier device state
			/// and does not cancel this new recording.
			/// </summary>
			private void OnCapturing() {
				var voiceNote = new VoiceNote {
					Display = VOICE_NOTE_RECORDING,
					Active = true
				};
				Controller.Items.Add(voiceNote);
				Controller.SelectedItem = voiceNote;

				Controller.ActiveDeviceType = DeviceType.Capture;
			}

			private void OnClosed() {
				var handler = _Closed;
				if (handler != null) {
					handler(this, EventArgs.Empty);
				}
			}

			/// <summary>
			/// Hands the recorded stream and the selected note to Encoding. Clearing _Stream
			/// afterwards passes ownership to the Encoder, so Dispose here will not close it.
			/// </summary>
			private void OnComplete() {
				var voiceNote = Controller.SelectedItem;
				Controller._Encoding.Encode(voiceNote, _Stream);
				_Stream = null;
				Controller.ActiveDeviceType = DeviceType.None;
			}

			/// <summary>
			/// Moves the event subscriptions from the old device to the new one. It also ends any
			/// capture in progress by returning the controller to None and refreshes the commands.
			/// </summary>
			private void OnDefaultDeviceChanged(object sender, ValueChangedFromEventArgs<IAudioCapture> e) {
				if (e.PreviousValue != null) {
					OnDeviceUnallocated(e.PreviousValue);
				}
				if (e.Value != null) {
					OnDeviceAllocated(e.Value);
				}
				if (Controller.ActiveDeviceType == DeviceType.Capture) {
					Controller.ActiveDeviceType = DeviceType.None;
				}
				Controller.UpdateCommands();
			}

			/// <summary>
			/// Gives a newly allocated device the stored volume and the note quality before it can
			/// start recording.
			/// </summary>
			private void OnDeviceAllocated(IAudioCapture device) {
                device.StatusChanged += OnStatusChanged;
                device.ProgressChanged += OnProgressChanged;
				device.Volume = Volume;
				device.Quality = (AudioCaptureQuality) VoiceNote.Quality;
			}

			private void OnDeviceUnallocated(IAudioCapture device) {
				if (device != null) {
					device.StatusChanged -= OnStatusChanged;
					device.ProgressChanged -= OnProgressChanged;
				}
			}

			private void OnInactive() {
				if (Controller.ActiveDeviceType == DeviceType.Capture) {
					Controller.ActiveDeviceType = DeviceType.None;
				}
			}

			/// <summary>
			/// Uses the same 0 to 255 scaling as the playback progress handler.
			/// </summary>
			private void OnProgressChanged(object sender, EventArgs e) {
				if ((Controller.ActiveDeviceType == DeviceType.Capture) && DefaultDeviceContainer.DeviceAllocated) {
				    var device = DefaultDeviceContainer.Device;
					Controller.Progress = (byte) (device.Progress.TotalMilliseconds/device.Duration.TotalMilliseconds*byte.MaxValue);
				}
			}

			/// <summary>
			/// Unlike Playback, errors here, including an unexpected status, are caught, so the
			/// commands are recomputed in every case.
			/// </summary>
			private void OnStatusChanged(object sender, ValueChangedEventArgs<AudioCaptureStatus> e) {
				try {
					switch (e.Value) {
						case AudioCaptureStatus.Capturing:
							OnCapturing();
							break;
						case AudioCaptureStatus.Complete:
							OnComplete();
							break;
						case AudioCaptureStatus.Canceling:
							OnCanceling();
							break;
						case AudioCaptureStatus.Inactive:
							OnInactive();
							break;
						default:
							throw new ArgumentOutOfRangeException(string.Format(
								CultureInfo.InvariantCulture,
								"Unexpected AudioCaptureStatus StatusChanged: {0}",
								e.Value));
					}
				} catch (Exception ex) {
					ExceptionHandler.Handle(ex);
				}

				Controller.UpdateCommands();
			}

			private void OnVolumeChanged(byte value) {
				if ((_DefaultDeviceContainer != null) && _DefaultDeviceContainer.DeviceAllocated) {
					_DefaultDeviceContainer.Device.Volume = value;
				}
			}

			/// <summary>
			/// Starts only from Inactive, recording into a new temporary stream. The matching
			/// VoiceNote is created later in OnCapturing when the device reports Capturing.
			/// </summary>
			public void Record() {
				if (DefaultDeviceContainer.DeviceAllocated) {
					try {
						var device = DefaultDeviceContainer.Device;
						var status = device.Status;
						if (status != AudioCaptureStatus.Inactive) {
							throw new InvalidOperationException(string.Format(
								CultureInfo.InvariantCulture,
								"Unexpected audio state value: {0}",
								status));
						}
						_Stream = new TemporaryStreamProvider().GetItem();
						device.Start(_Stream);
					} catch (Exception ex) {
						ExceptionHandler.Handle(ex);
					}
				}
			}

			/// <summary>
			/// Stop only asks the device to stop. Saving starts when the device reports Complete
			/// and OnComplete runs.
			/// </summary>
			public void Stop() {
				if (DefaultDeviceContainer.DeviceAllocated) {
					try {
						var device = DefaultDeviceContainer.Device;
						var status = device.Status;
						if (status != AudioCaptureStatus.Capturing) {
							throw new InvalidOperationException(string.Format(
								CultureInfo.InvariantCulture,
								"Unexpected audio state value: {0}",
								status));
						}
						device.Stop();
					} catch (Exception ex) {
						ExceptionHandler.Handle(ex);
					}
				}
			}

			/// <summary>
			/// Releases the container and the device event subscriptions, then disposes any
			/// recording stream that has not yet been handed to Encoding.
			/// </summary>
			protected override void Dispose(bool disposing) {
				using (var defaultDeviceContainer = Interlocked.Exchange(ref _DefaultDeviceContainer, null)) {
					if (defaultDeviceContainer != null) {
						defaultDeviceContainer.DeviceChanged -= OnDefaultDeviceChanged;
						if (defaultDeviceContainer.DeviceAllocated) {
							OnDeviceUnallocated(defaultDeviceContainer.Device);
						}
					}
				}
				using (Interlocked.Exchange(ref _Stream, null)) {}
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Subscribes directly on the shared listener, which is created on first access.
		/// </summary>
		public static event EventHandler IsSupportedChanged {
			add {
				IsSupportedListener.IsSupportedChanged += value;
			}
			remove {
				IsSupportedListener.IsSupportedChanged -= value;
			}
		}

		public static bool IsSupported { get { return IsSupportedListener.IsSupported; } }

		private static IsSupportedListener<IAudioCapture> IsSupportedListener {
			get {
				EnsureIsSupportedListener();
				return _IsSupportedListener;
			}
		}

		/// <summary>
		/// Creates the listener once over the capture hardware store and reuses it for every later
		/// call.
		/// </summary>
		private static void EnsureIsSupportedListener() {
			if (_IsSupportedListener == null) {
				_IsSupportedListener = new IsSupportedListener<IAudioCapture>(HardwareStores.AudioCapture);
			}
		}
	}
}
