/*
 * Shows a small modal window that records, converts, lists and plays back voice notes for a ticket
 * module. Recording goes through an IAudioCapture into a MemoryStream. When recording completes,
 * that stream becomes a RawAudioCaptureItem, which converts itself asynchronously; already
 * converted streams enter through Add as ConvertedAudioCaptureItem. The items live in a ListBox,
 * and their PropertyChanged events drive list text refreshes, button states and this control's own
 * CollectionChanged notifications. A state machine, moved by the devices' status events rather
 * than by the button handlers, decides which buttons are enabled. Capture and playback devices are
 * created lazily on first use and destroyed when the window is hidden.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Hardware.Audio;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Modules.Ticket.Controls
{
    public class AudioCaptureControl : FormBase, INotifyCollectionChanged
    {
        /// <summary>
        /// Playback state of the window. Button handlers only ask the devices to act; the state
        /// itself changes only when a device reports a status through OnAudioPlaybackStatusChanged
        /// or OnAudioCaptureStatusChanged.
        /// </summary>
        private enum AudioState
        {
            Idle,
            Recording,
            Playback,
            PlaybackPaused
        }

        /// <summary>
        /// Bit flags built by OnCurrentStateChangedUiThread. Each enable flag maps to one control's
        /// Enabled value, and any flag left out disables that control. UpdateProgressBar asks for
        /// the progress bar to be rescaled and refreshed.
        /// </summary>
        [Flags]
        private enum AudioCaptureUpdates
        {
            UpdateProgressBar = 1,
            RecordButtonEnabled = 2,
            CancelButtonEnabled = 4,
            StopButtonEnabled = 8,
            PlayButtonEnabled = 16,
            PauseButtonEnabled = 32,
            DeleteButtonEnabled = 64,
            VolumeEnabled = 128
        }

        /// <summary>
        /// Entry shown in the list. Text is its display string, bound through DisplayMember. Value
        /// holds the audio stream, and CanPlay and DataReady are derived from Value whenever it is
        /// assigned.
        /// </summary>
        public abstract class AudioCaptureItem : INotifyPropertyChanged
        {
            private const string ERROR = "Error";

            private int _Index;
            private string _Text;
            private Stream _Value;
            private bool _CanPlay;
            private bool _DataReady;
            private Exception _Error;

            protected abstract void OnIndexChanged(int value);

            /// <summary>
            /// Position in the list, kept equal to the ListBox position by OnAddUiThread and
            /// OnDeleteUiThread. Changing it rebuilds Text, so the label follows renumbering; for
            /// example, Index 2 shows "Voice Note #3".
            /// </summary>
            internal int Index
            {
                get { return _Index; }
                set
                {
                    if (_Index != value)
                    {
                        _Index = value;

                        RefreshText();
                    }
                }
            }

            public string Text
            {
                get { return _Text; }
                protected set
                {
                    if (_Text != value)
                    {
                        _Text = value;

                        OnPropertyChanged(ITEM_TEXT);
                    }
                }
            }

            /// <summary>
            /// Assigning a new stream raises Value, then sets DataReady for any non-null stream and
            /// CanPlay only when the length is over 10 bytes; for example, a 2048-byte stream gives
            /// both as true. It then rebuilds Text.
            /// </summary>
            public Stream Value
            {
                get { return _Value; }
                protected set
                {
                    if (_Value != value)
                    {
                        _Value = value;

                        OnPropertyChanged(ITEM_VALUE);

                        DataReady = value != null;

                        CanPlay = value != null && value.Length > 10;
                        RefreshText();
                    }
                }
            }

            public bool CanPlay
            {
                get { return _CanPlay; }
                protected set
                {
                    if (_CanPlay != value)
                    {
                        _CanPlay = value;

                        OnPropertyChanged(ITEM_CAN_PLAY);
                    }
                }
            }

            public bool DataReady
            {
                get { return _DataReady; }
                protected set
                {
                    if (_DataReady != value)
                    {
                        _DataReady = value;

                        OnPropertyChanged(ITEM_DATA_READY);
                    }
                }
            }

            /// <summary>
            /// Setting an error only raises the property change; the caller must call RefreshText
            /// for the error text to appear, as OnConverterCompleted does.
            /// </summary>
            public Exception Error
            {
                get { return _Error; }
                protected set
                {
                    if (_Error != value)
                    {
                        _Error = value;

                        OnPropertyChanged(ERROR);
                    }
                }
            }
            
            /// <summary>
            /// New items show "Saving" until a usable Value arrives.
            /// </summary>
            protected AudioCaptureItem()
            {
                _Text = "Saving";
            }

            /// <summary>
            /// Stores the stream straight into the field, so no change events fire and CanPlay and
            /// DataReady keep their defaults of false.
            /// </summary>
            protected AudioCaptureItem(Stream stream)
                : this()
            {
                if (stream == null)
                {
                    throw new ArgumentNullException("stream");
                }

                _Value = stream;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Chooses the label in priority order: error text first, then "Saving" while the
            /// stream is missing or shorter than 10 bytes, and otherwise the one-based note number.
            /// </summary>
            protected virtual void RefreshText()
            {
                if (Error != null)
                {
                    Text = "Error: Unable to capture";
                }
                else if(Value == null || Value.Length < 10)
                {
                    Text = "Saving";
                }
                else
                {
                    Text = string.Format("Voice Note #{0}", Index + 1);
                }
            }

            protected void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        /// <summary>
        /// Item built from audio that is already converted. Its Value goes through the property
        /// setter, so CanPlay is true from construction on.
        /// </summary>
        internal class ConvertedAudioCaptureItem : AudioCaptureItem
        {
            public ConvertedAudioCaptureItem(Stream value)
            {
                // Streams shorter than 10 bytes are rejected here as well as null ones, both with
                // ArgumentNullException.
                if (value == null || value.Length < 10)
                {
                    throw new ArgumentNullException("value");
                }

                Value = value;
            }

            protected sealed override void OnIndexChanged(int value)
            {
                Text = string.Format("Voice Note #{0}", value + 1);
            }
        }

        /// <summary>
        /// Item built from a finished recording. It converts the raw stream into its own
        /// MemoryStream and only exposes Value once conversion succeeds, so it stays unplayable
        /// until then.
        /// </summary>
        internal class RawAudioCaptureItem : AudioCaptureItem
        {
            private IAudioConverter _Converter;
            private Stream _ConvertingStream;

            /// <summary>
            /// Conversion starts inside the constructor, so progress and completion events can
            /// arrive as soon as the object exists. A recording shorter than 10 bytes throws
            /// ArgumentOutOfRangeException before any conversion starts.
            /// </summary>
            public RawAudioCaptureItem(Stream stream)
            {
                if (stream == null)
                {
                    throw new ArgumentNullException("stream");
                }

                if (stream.Length < 10)
                {
                    throw new ArgumentOutOfRangeException("stream");
                }

                _ConvertingStream = new MemoryStream();

                Convert(stream, _ConvertingStream);
            }

            protected sealed override void OnIndexChanged(int value)
            {
                // NOP: Always converting...
            }

            /// <summary>
            /// Uses the first converter registered in the default store; Enumerable.First throws
            /// InvalidOperationException if there is none. The handlers are attached before
            /// ConvertAsync so that no early event is missed.
            /// </summary>
            private void Convert(Stream inputStream, Stream outputStream)
            {
                _Converter = AudioConverterStore.Default.Devices.First();
                _Converter.ProgressChanged += OnProgressChanged;
                _Converter.Completed += OnConverterCompleted;

                _Converter.ConvertAsync(inputStream, outputStream);
            }

            /// <summary>
            /// Shows conversion progress in the list, for example "Saving... 40%". Each update
            /// raises Text, which OnItemPropertyChanged turns into a list redraw.
            /// </summary>
            private void OnProgressChanged(object sender, ValueChangedEventArgs<int> e)
            {
                Text = string.Format("Saving... {0}%", e.Value);
            }

            /// <summary>
            /// Detaches and disposes the converter before publishing the result, so one item holds
            /// a converter only while converting. On success, the output stream is handed to Value,
            /// which raises CanPlay and so makes the control announce the item as added. On
            /// failure, Error is set and Value stays null.
            /// </summary>
            private void OnConverterCompleted(object sender, ExceptionEventArgs e)
            {
                _Converter.ProgressChanged -= OnProgressChanged;
                _Converter.Completed -= OnConverterCompleted;
                _Converter.Dispose();
                _Converter = null;

                if (e.Error == null)
                {
                    Value = _ConvertingStream;
                    _ConvertingStream = null;
                }

                else
                {
                    Error = e.Error;
                }

                // Needed for the error case, because the Error setter does not rebuild Text.
                RefreshText();
            }
        }

        /// <summary>
        /// Property names compared in OnItemPropertyChanged and passed to OnPropertyChanged;
        /// ITEM_TEXT is also the ListBox DisplayMember.
        /// </summary>
        private const string ITEM_CAN_PLAY = "CanPlay";
        private const string ITEM_DATA_READY = "DataReady";
        private const string ITEM_TEXT = "Text";
        private const string ITEM_VALUE = "Value";

        private readonly ITicketModule _Module;

        /// <summary>
        /// Only changed through CurrentState, except where direct UI refreshes read the field.
        /// </summary>
        private AudioState _CurrentState = AudioState.Idle;

        /// <summary>
        /// Set by ShowDialog. When false, no capture device is created, recording and delete stay
        /// disabled, and volume changes leave capture alone.
        /// </summary>
        private bool _CanRecord;
                
        private IAudioCapture _AudioCapture;
        
        private IAudioPlayback _AudioPlayback;

        /// <summary>
        /// Stream the current recording is written to. It is created per recording in OnRecord,
        /// handed to a RawAudioCaptureItem on Complete, and disposed on Cancel.
        /// </summary>
        private Stream _AudioCaptureStream;

        /// <summary>
        /// Device whose Duration and Progress feed the progress bar: capture while recording,
        /// playback while playing. It is null when neither is active or when the selection changes.
        /// </summary>
        private IAudioDevice _CurrentDevice;
        
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        
        /// <summary>
        /// Dispose does nothing until this is set by a close whose reason is not UserClosing, so
        /// the form and its child controls survive a user close.
        /// </summary>
        private bool _AllowDispose;

        private IContainer components = null;

        private ListBox AudioCaptureItemsListBox;
        private ProgressBar ProgressBar;
        private TrackBar VolumeTrackBar;
        private ImageButton RecordButton;
        private ImageButton PlayButton;
        private ImageButton PauseButton;
        private ImageButton StopButton;
        private ImageButton CancelRecordButton;
        private ContextMenu listBoxContextMenu;
        private MenuItem DeleteButton;

        /// <summary>
        /// Created on first access. Returns null when recording is not allowed, so callers reach it
        /// only on paths where _CanRecord is true.
        /// </summary>
        private IAudioCapture AudioCapture
        {
            get
            {
                if (_AudioCapture == null)
                {
                    _AudioCapture = CreateAudioCapture();
                }

                return _AudioCapture;
            }
        }

        private IAudioPlayback AudioPlayback
        {
            get
            {
                if (_AudioPlayback == null)
                {
                    _AudioPlayback = CreateAudioPlayback();
                }

                return _AudioPlayback;
            }
        }

        /// <summary>
        /// Assigning a different value refreshes the buttons through UiThread.Invoke, because the
        /// status events that set it may come from device callbacks. Assigning the same value does
        /// nothing.
        /// </summary>
        private AudioState CurrentState
        {
            get
            {
                return _CurrentState;
            }
            set
            {
                if (_CurrentState != value)
                {
                    _CurrentState = value;

                    UiThread.Invoke<AudioState>(OnCurrentStateChangedUiThread, value);
                }
            }
        }

        /// <summary>
        /// Set only through SetSelectedItemUiThread, which reacts to the change.
        /// </summary>
        public AudioCaptureItem SelectedItem
        {
            get;
            private set;
        }

        private AudioCaptureControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the list labels to Text and mirrors the ListBox selection into SelectedItem,
        /// mapping index -1 to null.
        /// </summary>
        public AudioCaptureControl(ITicketModule module)
            : this()
        {
            _Module = module;

            this.AudioCaptureItemsListBox.DisplayMember = ITEM_TEXT;

            this.AudioCaptureItemsListBox.SelectedIndexChanged += (s, e) =>
            {
                var index = this.AudioCaptureItemsListBox.SelectedIndex; 

                SetSelectedItemUiThread(index == -1 ? null : (AudioCaptureItem)this.AudioCaptureItemsListBox.Items[index]);
            };
        }

        /// <summary>
        /// Disables the whole window, and with it every button and the list.
        /// </summary>
        public void SetIsEditable(bool isEditable)
        {
            this.Enabled = isEditable;
        }

        /// <summary>
        /// Runs the selection side effects only when the item really changes, so re-selecting the
        /// same entry keeps recording or playback going.
        /// </summary>
        private void SetSelectedItemUiThread(AudioCaptureItem value)
        {
            if (this.SelectedItem != value)
            {
                this.SelectedItem = value;

                // NOTE: We don't care if this changes unless we are recording or playback
                OnSelectedItemChangedUiThread(value);
            }
        }

        /// <summary>
        /// A new selection ends any activity tied to the old one: an active recording is cancelled
        /// and playback is stopped. The resulting state change comes later from the device's status
        /// event. Clearing _CurrentDevice and refreshing right away resets the progress bar and the
        /// buttons for the new item.
        /// </summary>
        private void OnSelectedItemChangedUiThread(AudioCaptureItem value)
        {
            switch (this.CurrentState)
            {
                case AudioState.Idle:

                    // NOP: Don't care...
                    break;

                case AudioState.Recording:

                    OnCancel();
                    break;

                case AudioState.Playback:
                case AudioState.PlaybackPaused:

                    OnStop();
                    break;

                default:

                    throw new ArgumentOutOfRangeException();
            }

            _CurrentDevice = null;

            OnCurrentStateChangedUiThread(_CurrentState);
        }

        /// <summary>
        /// Works out the enabled controls for a state and applies them all at once. In Idle, Record
        /// needs both recording rights and free room; with MaxAudioCaptures at 3 and 3 items
        /// listed, Record stays disabled. PlaybackPaused omits UpdateProgressBar, so the bar keeps
        /// its paused position.
        /// </summary>
        private void OnCurrentStateChangedUiThread(AudioState value)
        {
            AudioCaptureUpdates updates;

            switch (value)
            {
                case AudioState.Idle:
                    
                    updates = (AudioCaptureUpdates.UpdateProgressBar |
                        AudioCaptureUpdates.VolumeEnabled);

                    if (_CanRecord && this.AudioCaptureItemsListBox.Items.Count < _Module.ConfigSettings.MaxAudioCaptures.Value)
                    {
                        updates |= AudioCaptureUpdates.RecordButtonEnabled;
                    }

                    if (this.SelectedItem != null &&
                        this.SelectedItem.CanPlay)
                    {
                        updates |= AudioCaptureUpdates.PlayButtonEnabled;
                    }

                    if (_CanRecord && this.SelectedItem != null)
                    {
                        updates |= AudioCaptureUpdates.DeleteButtonEnabled;
                    }

                    break;

                case AudioState.Recording:

                    updates = (AudioCaptureUpdates.UpdateProgressBar |
                        AudioCaptureUpdates.CancelButtonEnabled |
                        AudioCaptureUpdates.StopButtonEnabled);
                                        
                    break;

                case AudioState.Playback:
                    
                    updates = (AudioCaptureUpdates.UpdateProgressBar |
                        AudioCaptureUpdates.StopButtonEnabled |
                        AudioCaptureUpdates.PauseButtonEnabled |
                        AudioCaptureUpdates.VolumeEnabled);
                    
                    break;

                case AudioState.PlaybackPaused:

                    updates = (AudioCaptureUpdates.StopButtonEnabled |
                        AudioCaptureUpdates.VolumeEnabled);

                    if (this.SelectedItem != null &&
                        this.SelectedItem.CanPlay)
                    {
                        updates |= AudioCaptureUpdates.PlayButtonEnabled;
                    }

                    break;

                default:

                    throw new ArgumentOutOfRangeException("value");
            }

            // Rescaling happens before the buttons are set, so the bar matches _CurrentDevice as
            // it stands now.
            if ((updates & AudioCaptureUpdates.UpdateProgressBar) != 0)
            {
                ResetProgressBarUiThread();
            }

            this.RecordButton.Enabled = ((updates & AudioCaptureUpdates.RecordButtonEnabled) != 0);
            this.CancelRecordButton.Enabled = ((updates & AudioCaptureUpdates.CancelButtonEnabled) != 0);
            this.StopButton.Enabled = ((updates & AudioCaptureUpdates.StopButtonEnabled) != 0);
            this.PlayButton.Enabled = ((updates & AudioCaptureUpdates.PlayButtonEnabled) != 0);
            this.PauseButton.Enabled = ((updates & AudioCaptureUpdates.PauseButtonEnabled) != 0);
            this.DeleteButton.Enabled = ((updates & AudioCaptureUpdates.DeleteButtonEnabled) != 0);
            this.VolumeTrackBar.Enabled = ((updates & AudioCaptureUpdates.VolumeEnabled) != 0);
        }
        
        /// <summary>
        /// Accepts an already converted stream. The item is built on the calling thread, so a null
        /// or too-short stream throws to the caller before anything reaches the list.
        /// </summary>
        public void Add(Stream value)
        {
            UiThread.Invoke<ConvertedAudioCaptureItem>(OnAddUiThread, new ConvertedAudioCaptureItem(value));
        }

        /// <summary>
        /// Index is set before the item is inserted, so the first label the ListBox draws already
        /// has the right number. A playable item is announced at once. An item still converting is
        /// announced later, when its CanPlay changes. The handler is attached last.
        /// </summary>
        private void OnAddUiThread(AudioCaptureItem value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            value.Index = this.AudioCaptureItemsListBox.Items.Count;
        
            this.AudioCaptureItemsListBox.Items.Add(value);
            
            if (value.Value != null &&
                value.CanPlay)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value, value.Index));
            }

            value.PropertyChanged += new PropertyChangedEventHandler(OnItemPropertyChanged);
        }

        private void OnDelete()
        {
            UiThread.Invoke<AudioCaptureItem>(OnDeleteUiThread, this.SelectedItem);
        }

        /// <summary>
        /// Removes the item at its stored Index and renumbers the rest. For example, deleting index
        /// 1 of three items moves the former third item to Index 1, shown as "Voice Note #2".
        /// </summary>
        private void OnDeleteUiThread(AudioCaptureItem value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            value.PropertyChanged -= new PropertyChangedEventHandler(OnItemPropertyChanged);

            var selected = (value == this.SelectedItem);

            var index = value.Index;

            this.AudioCaptureItemsListBox.Items.RemoveAt(index);

            for (int i = index; i < this.AudioCaptureItemsListBox.Items.Count; i++)
            {
                var item = ((AudioCaptureItem)this.AudioCaptureItemsListBox.Items[i]);

                item.Index = i;
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, value, index));

            // Reselects a neighbour of the deleted item: min(index, count - 1). Deleting index 2
            // of three selects index 1, and deleting the only item gives -1, so nothing is
            // selected.
            if (selected)
            {
                // NOTE: WinXP/2003 does not fire SelectedIndexChanged
                //       And, Invalidate doesn't work either!!

                this.AudioCaptureItemsListBox.SelectedIndex = -1;
                this.AudioCaptureItemsListBox.SelectedIndex = Math.Min(index, this.AudioCaptureItemsListBox.Items.Count - 1);
            }

            OnCurrentStateChangedUiThread(_CurrentState);
        }
        
        /// <summary>
        /// Removes every item after detaching their handlers and raises a Reset notification.
        /// </summary>
        public void Clear()
        {
            UiThread.Invoke(ClearUiThread);
        }

        public void ClearUiThread()
        {
            // The items are copied to an array first so the handlers can be detached from a stable
            // list.
            var items = this.AudioCaptureItemsListBox.Items.Cast<AudioCaptureItem>().ToArray();
            
            foreach (var item in items)
            {
                item.PropertyChanged -= new PropertyChangedEventHandler(OnItemPropertyChanged);
            }

            // Clearing the selection first cancels or stops any active recording or playback tied
            // to the old item.
            SetSelectedItemUiThread(null);

            this.AudioCaptureItemsListBox.Items.Clear();

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// When the user closes the window, active recording or playback is ended and the window is
        /// torn down through OnClose, and _AllowDispose stays false. Other close reasons allow
        /// disposal and run the base handling. Any exception cancels the close and is passed to
        /// ExceptionHandler.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    if (!GetIsDataReadyUiThread())
                    {
                        throw new ValidationException("A Voice Note conversion is currently in progress.");
                    }

                    OnClose();
                }
                else
                {
                    _AllowDispose = true;

                    base.OnFormClosing(e);
                }
            }
            catch (Exception ex)
            {
                e.Cancel = true;

                ExceptionHandler.Handle(ex);
            }
        }

        public void ShowDialog()
        {
            ShowDialog(true);
        }

        /// <summary>
        /// Any exception while preparing or showing, such as Enumerable.First finding no capture or
        /// playback device, is reported as a missing microphone, and the teardown in Hide runs.
        /// </summary>
        public void ShowDialog(bool canRecord)
        {
            try
            {
                _CanRecord = canRecord;

                OnShow();
                
                ShowDialog(Form.ActiveForm);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(new ValidationException("Microphone not detected. Please connect microphone.", ex));
                Hide();
            }
        }

        /// <summary>
        /// Runs the teardown in OnHide: clearing the list, destroying both devices and re-enabling
        /// the module.
        /// </summary>
        public void Hide()
        {
            OnHide();
        }

        /// <summary>
        /// Sets the slider from the playback volume on the 0 to 100 scale; the slider runs from 0
        /// to 11, so a volume of 50 gives 11 × 0.5 = 5.5, truncated to 5. Changing the slider
        /// raises ValueChanged, which pushes the volume back to the devices. The module is disabled
        /// while the window is open and re-enabled in OnHide.
        /// </summary>
        private void OnShow()
        {
            this.VolumeTrackBar.Value = (int)((VolumeTrackBar.Maximum - VolumeTrackBar.Minimum) * (AudioPlayback.Volume / 100.0));

            OnCurrentStateChangedUiThread(_CurrentState);
            
            // Record is enabled only when recording is allowed, so calling SetRecordingVolume here
            // also creates the capture device early. A missing microphone then fails inside
            // ShowDialog's catch.
            if (this.RecordButton.Enabled)
            {
                FocusManager.SetFocus(this.RecordButton);
                this.RecordButton.Focus();
                SetRecordingVolume();
            }
            else
            {
                this.PlayButton.Focus();
                FocusManager.SetFocus(this.PlayButton);
            }

            _Module.IsEnabled = false;
        }

        /// <summary>
        /// Maps the slider back to 0 to 100: slider 5 gives 5 × 100 / 11 ≈ 45.45, which
        /// Convert.ToInt32 rounds to 45. A round trip through the slider therefore need not return
        /// the same volume.
        /// </summary>
        private void SetRecordingVolume()
        {
            AudioCapture.Volume = Convert.ToInt32(this.VolumeTrackBar.Value * 100.0 / (this.VolumeTrackBar.Maximum - this.VolumeTrackBar.Minimum));
        }

        private void OnPlay(object sender, EventArgs e)
        {
            OnPlay();
        }

        /// <summary>
        /// Play either resumes paused playback or starts the selected item from Idle; any other
        /// state throws.
        /// </summary>
        private void OnPlay()
        {
            switch (this.CurrentState)
            {
                case AudioState.PlaybackPaused:

                    OnResume();
                    break;

                case AudioState.Idle:
                    OnPlay(this.SelectedItem);
                    break;

                default:

                    throw new ArgumentException(string.Format("Unexpected CurrentState value: {0}", CurrentState));
            }
        }

        /// <summary>
        /// Sets the progress source before validating the item. Prepare loads the item's stream and
        /// Start begins playback. The Playback state follows only when the device reports Playing.
        /// </summary>
        private void OnPlay(AudioCaptureItem value)
        {
            _CurrentDevice = this.AudioPlayback;

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value.Value == null ||
                value.Value.Length == 0)
            {
                throw new ArgumentException("value");
            }

            this.AudioPlayback.Prepare(value.Value);
            this.AudioPlayback.Start();
        }

        /// <summary>
        /// Start without a new Prepare carries on with the stream already prepared.
        /// </summary>
        private void OnResume()
        {
            this.AudioPlayback.Start();
        }
        
        private void OnPause(object sender, EventArgs e)
        {
            OnPause();
        }

        private void OnPause()
        {
            this.AudioPlayback.Pause();
        }
        
        /// <summary>
        /// Maps playback status to window state. Complete returns to Idle, which rescales the
        /// progress bar and re-enables Record, Play and Delete as allowed. Preparing and Ready
        /// leave the state unchanged.
        /// </summary>
        private void OnAudioPlaybackStatusChanged(object sender, ValueChangedEventArgs<AudioPlaybackStatus> e)
        {
            switch (e.Value)
            {
                case AudioPlaybackStatus.Playing:

                    this.CurrentState = AudioState.Playback;
                    break;

                case AudioPlaybackStatus.Paused:

                    this.CurrentState = AudioState.PlaybackPaused;
                    break;

                case AudioPlaybackStatus.Complete:

                    this.CurrentState = AudioState.Idle;
                    break;

                case AudioPlaybackStatus.Preparing:
                case AudioPlaybackStatus.Ready:
                    break;

                default:

                    throw new ArgumentException(string.Format("Unexpected AudioPlaybackStatus value: {0}", e.Value));
            }
        }

        private void OnRecord(object sender, EventArgs e)
        {
            OnRecord();
        }

        /// <summary>
        /// Each recording gets a fresh MemoryStream. The previous one was handed to its item or
        /// disposed when its status event arrived.
        /// </summary>
        private void OnRecord()
        {
            _CurrentDevice = this.AudioCapture;
            _AudioCaptureStream = new MemoryStream();

            this.AudioCapture.Prepare(_AudioCaptureStream);
            this.AudioCapture.Start();
        }

        /// <summary>
        /// Maps capture status to window state. Complete turns the recorded stream into a
        /// RawAudioCaptureItem, which starts converting, and gives up this control's reference so
        /// the item owns the stream. Cancel disposes the stream instead. In both cases the window
        /// returns to Idle.
        /// </summary>
        private void OnAudioCaptureStatusChanged(object sender, ValueChangedEventArgs<AudioCaptureStatus> e)
        {
            switch (e.Value)
            {
                case AudioCaptureStatus.Start:

                    this.CurrentState = AudioState.Recording;
                    break;

                case AudioCaptureStatus.Complete:

                    // HACK: Should use a different event...
                    UiThread.Invoke<RawAudioCaptureItem>(OnAddUiThread, new RawAudioCaptureItem(_AudioCaptureStream));

                    _AudioCaptureStream = null;

                    this.CurrentState = AudioState.Idle;
                    break;

                case AudioCaptureStatus.Cancel:

                    DisposeAudioCaptureStream();

                    this.CurrentState = AudioState.Idle;
                    break;

                case AudioCaptureStatus.Initialize:
                    break;

                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unexpected AudioCaptureStatus StatusChanged: {0}", e.Value));
            }
        }

        /// <summary>
        /// Close and Dispose release the buffer; clearing the field leaves OnRecord to create the
        /// next stream.
        /// </summary>
        private void DisposeAudioCaptureStream()
        {
            _AudioCaptureStream.Close();
            _AudioCaptureStream.Dispose();
            _AudioCaptureStream = null;
        }
        
        private void OnStop(object sender, EventArgs e)
        {
            OnStop();
        }

        /// <summary>
        /// Stopping a recording keeps it, because the device reports Complete, whereas OnCancel
        /// leads to Cancel and discards it. Playback Stop is used for both playing and paused
        /// playback.
        /// </summary>
        private void OnStop()
        {
            switch (this.CurrentState)
            {
                case AudioState.Recording:
                    this.AudioCapture.Stop();
                    break;

                case AudioState.Playback:
                case AudioState.PlaybackPaused:
                    this.AudioPlayback.Stop();
                    break;

                default:

                    throw new ArgumentException(string.Format("Unexpected CurrentState value: {0}", CurrentState));
            }
        }

        private void OnCancel(object sender, EventArgs e)
        {
            OnCancel();
        }

        private void OnCancel()
        {
            switch (this.CurrentState)
            {
                case AudioState.Recording:
                    this.AudioCapture.Cancel();
                    break;

                default:

                    throw new ArgumentException(string.Format("Unexpected CurrentState value: {0}", CurrentState));
            }
        }

        /// <summary>
        /// Unlike OnStop and OnCancel, this has no default case that throws, so closing while idle
        /// just hides. A recording in progress is cancelled, not saved.
        /// </summary>
        private void OnClose()
        {
            switch (this.CurrentState)
            {
                case AudioState.Recording:
                    this.AudioCapture.Cancel();
                    break;

                case AudioState.Playback:
                case AudioState.PlaybackPaused:
                    this.AudioPlayback.Stop();
                    break;
            }

            Hide();
        }

        /// <summary>
        /// Clear runs before the devices are destroyed, so its selection reset can still cancel or
        /// stop them. The devices are set back to null, so the next show creates new ones.
        /// </summary>
        private void OnHide()
        {
            Clear();

            DestroyPlayback();

            DestroyAudioCapture();

            _Module.IsEnabled = true;
        }

        private void OnDelete(object sender, EventArgs e)
        {
            OnDelete();
        }

        /// <summary>
        /// Reacts to item changes. Any CanPlay change on the selected item that leaves it playable
        /// refreshes the buttons. Every CanPlay change raises an Add notification, which announces
        /// items that finished converting. Text changes redraw the list entry, and other properties
        /// are ignored.
        /// </summary>
        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var value = (AudioCaptureItem)sender;

            switch (e.PropertyName)
            {
                case ITEM_CAN_PLAY:

                    if (value == this.SelectedItem &&
                        this.SelectedItem.CanPlay)
                    {
                        UiThread.Invoke<AudioState>(OnCurrentStateChangedUiThread, _CurrentState);
                    }

                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value, value.Index));
                    break;

                case ITEM_TEXT:

                    UiThread.Invoke<AudioCaptureItem>(OnItemTextChangedUiThread, value);
                    break;

                case ITEM_DATA_READY:


                    break;

                default:

                    // NOP: Don't care...
                    return;
            }
        }

        /// <summary>
        /// Assigning the same object back to its slot makes the ListBox re-read that entry's Text,
        /// since items added straight to Items are not watched for PropertyChanged. IndexOf returns
        /// -1 for an item already removed, and that case is skipped.
        /// </summary>
        private void OnItemTextChangedUiThread(AudioCaptureItem value)
        {
            var index = this.AudioCaptureItemsListBox.Items.IndexOf(value);

            if (index > -1)
            {
                this.AudioCaptureItemsListBox.Items[index] = value;
            }
        }

        private bool GetIsDataReadyUiThread()
        {
            return true;
        }

        /// <summary>
        /// Scales the bar to the active device's duration in milliseconds, so 3.5 seconds gives a
        /// Maximum of 3500. With no device it uses 100, and it then refreshes the value.
        /// </summary>
        private void ResetProgressBarUiThread()
        {
            var device = _CurrentDevice;

            if (device != null)
            {
                ProgressBar.Maximum = (int)device.Duration.TotalMilliseconds;
            }
            else
            {
                ProgressBar.Maximum = 100;
            }

            OnProgressChangedUiThread();
        }

        /// <summary>
        /// One slider drives both devices. The capture volume is set only when recording is
        /// allowed, because the capture device is null otherwise.
        /// </summary>
        private void OnVolumeChanged(object sender, EventArgs e)
        {
            SetPlaybackVolume();
            if (_CanRecord)
            {
                SetRecordingVolume();
            }
        }

        private void SetPlaybackVolume()
        {
            AudioPlayback.Volume = Convert.ToInt32(this.VolumeTrackBar.Value * 100.0 / (this.VolumeTrackBar.Maximum - this.VolumeTrackBar.Minimum));
        }

        /// <summary>
        /// Shared by capture and playback progress events. It reads from _CurrentDevice rather than
        /// the sender, so the bar follows whichever device is active.
        /// </summary>
        private void OnProgressChanged(object sender, ValueChangedEventArgs<TimeSpan> e)
        {
            UiThread.Invoke(OnProgressChangedUiThread);
        }

        /// <summary>
        /// Progress is capped at Duration so the value never exceeds the Maximum set by
        /// ResetProgressBarUiThread.
        /// </summary>
        private void OnProgressChangedUiThread()
        {
            var device = _CurrentDevice;

            if (device != null)
            {
                this.ProgressBar.Value = (int)Range.Min<TimeSpan>(device.Progress, device.Duration).TotalMilliseconds;
            }
            else
            {
                this.ProgressBar.Value = 0;
            }
        }

        /// <summary>
        /// Takes the first registered playback device and attaches the status and progress handlers
        /// that DestroyPlayback later removes.
        /// </summary>
        private IAudioPlayback CreateAudioPlayback()
        {
            var value = AudioPlaybackStore.Default.Devices.First();

            value.StatusChanged += OnAudioPlaybackStatusChanged;
            value.ProgressChanged += OnProgressChanged;

            return value;
        }

        /// <summary>
        /// Handlers are detached before disposal so a late event cannot reach this control through
        /// a disposed device.
        /// </summary>
        private void DestroyPlayback()
        {
            if (_AudioPlayback != null)
            {
                _AudioPlayback.StatusChanged -= OnAudioPlaybackStatusChanged;
                _AudioPlayback.ProgressChanged -= OnProgressChanged;

                _AudioPlayback.Dispose();
                _AudioPlayback = null;
            }
        }

        /// <summary>
        /// Returns null when recording is not allowed. Otherwise it takes the first capture device,
        /// applies the configured quality and attaches the handlers.
        /// </summary>
        private IAudioCapture CreateAudioCapture()
        {
            IAudioCapture value = null;

            if (_CanRecord)
            {
                value = AudioCaptureStore.Default.Devices.First();

                value.Quality = _Module.ConfigSettings.AudioCaptureQuality.Value;

                value.StatusChanged += OnAudioCaptureStatusChanged;
                value.ProgressChanged += OnProgressChanged;
            }

            return value;
        }

        private void DestroyAudioCapture()
        {
            if (_AudioCapture != null)
            {
                _AudioCapture.StatusChanged -= OnAudioCaptureStatusChanged;
                _AudioCapture.ProgressChanged -= OnProgressChanged;

                _AudioCapture.Dispose();
                _AudioCapture = null;
            }
        }
        
        private void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// Skips all disposal until _AllowDispose is set in OnFormClosing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_AllowDispose)
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }

                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Builds the designer layout. The volume slider keeps TrackBar's default Minimum of 0 with
        /// a Maximum of 11, which the volume conversions depend on. Its starting Value of 5 is
        /// replaced in OnShow. Each button's Click handler is wired to its matching On method, and
        /// Delete lives in the list's context menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.AudioCaptureItemsListBox = new ListBox();
            this.listBoxContextMenu = new ContextMenu();
            this.DeleteButton = new MenuItem();
            this.ProgressBar = new ProgressBar();
            this.VolumeTrackBar = new TrackBar();
            this.CancelRecordButton = new ImageButton();
            this.StopButton = new ImageButton();
            this.PauseButton = new ImageButton();
            this.PlayButton = new ImageButton();
            this.RecordButton = new ImageButton();
            ((ISupportInitialize)(this.VolumeTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // AudioCaptureItemsListBox
            // 
            this.AudioCaptureItemsListBox.ContextMenu = this.listBoxContextMenu;
            this.AudioCaptureItemsListBox.Location = new Point(4, 6);
            this.AudioCaptureItemsListBox.Name = "AudioCaptureItemsListBox";
            this.AudioCaptureItemsListBox.Size = new Size(191, 69);
            this.AudioCaptureItemsListBox.TabIndex = 5;
            // 
            // listBoxContextMenu
            // 
            this.listBoxContextMenu.MenuItems.AddRange(new MenuItem[] {
            this.DeleteButton});
            // 
            // DeleteButton
            // 
            this.DeleteButton.Index = 0;
            this.DeleteButton.Text = "Delete Voice Note";
            this.DeleteButton.Click += new EventHandler(this.OnDelete);
            // 
            // ProgressBar
            // 
            this.ProgressBar.Dock = DockStyle.Bottom;
            this.ProgressBar.Location = new Point(0, 119);
            this.ProgressBar.Name = "ProgressBar";
            this.ProgressBar.Size = new Size(246, 12);
            this.ProgressBar.Style = ProgressBarStyle.Continuous;
            this.ProgressBar.TabIndex = 23;
            // 
            // VolumeTrackBar
            // 
            this.VolumeTrackBar.Dock = DockStyle.Right;
            this.VolumeTrackBar.Location = new Point(201, 0);
            this.VolumeTrackBar.Maximum = 11;
            this.VolumeTrackBar.Name = "VolumeTrackBar";
            this.VolumeTrackBar.Orientation = Orientation.Vertical;
            this.VolumeTrackBar.Size = new Size(45, 119);
            this.VolumeTrackBar.TabIndex = 8;
            this.VolumeTrackBar.TickStyle = TickStyle.Both;
            this.VolumeTrackBar.Value = 5;
            this.VolumeTrackBar.ValueChanged += new EventHandler(this.OnVolumeChanged);
            // 
            // CancelRecordButton
            // 
            this.CancelRecordButton.DisabledImage = Properties.Resources.Cancel_Dis;
            this.CancelRecordButton.EnabledImage = Properties.Resources.Cancel;
            this.CancelRecordButton.Image = Properties.Resources.Cancel;
            this.CancelRecordButton.Location = new Point(157, 81);
            this.CancelRecordButton.Name = "CancelRecordButton";
            this.CancelRecordButton.Size = new Size(32, 32);
            this.CancelRecordButton.TabIndex = 21;
            this.CancelRecordButton.Text = "Cancel";
            this.CancelRecordButton.Click += new EventHandler(this.OnCancel);
            // 
            // StopButton
            // 
            this.StopButton.DisabledImage = Properties.Resources.Stop_Dis;
            this.StopButton.EnabledImage = Properties.Resources.Stop;
            this.StopButton.Image = Properties.Resources.Stop;
            this.StopButton.Location = new Point(119, 81);
            this.StopButton.Name = "StopButton";
            this.StopButton.Size = new Size(32, 32);
            this.StopButton.TabIndex = 16;
            this.StopButton.Text = "Stop";
            this.StopButton.Click += new EventHandler(this.OnStop);
            // 
            // PauseButton
            // 
            this.PauseButton.DisabledImage = Properties.Resources.Pause_Dis;
            this.PauseButton.EnabledImage = Properties.Resources.Pause;
            this.PauseButton.Image = Properties.Resources.Pause;
            this.PauseButton.Location = new Point(81, 81);
            this.PauseButton.Name = "PauseButton";
            this.PauseButton.Size = new Size(32, 32);
            this.PauseButton.TabIndex = 15;
            this.PauseButton.Text = "Pause";
            this.PauseButton.Click += new EventHandler(this.OnPause);
            // 
            // PlayButton
            // 
            this.PlayButton.DisabledImage = Properties.Resources.Play_Dis;
            this.PlayButton.EnabledImage = Properties.Resources.Play;
            this.PlayButton.Image = Properties.Resources.Play;
            this.PlayButton.Location = new Point(43, 81);
            this.PlayButton.Name = "PlayButton";
            this.PlayButton.Size = new Size(32, 32);
            this.PlayButton.TabIndex = 14;
            this.PlayButton.Text = "Play";
            this.PlayButton.Click += new EventHandler(this.OnPlay);
            // 
            // RecordButton
            // 
            this.RecordButton.DisabledImage = Properties.Resources.Record_Dis;
            this.RecordButton.EnabledImage = Properties.Resources.Record;
            this.RecordButton.Image = Properties.Resources.Record;
            this.RecordButton.Location = new Point(5, 81);
            this.RecordButton.Name = "RecordButton";
            this.RecordButton.Size = new Size(32, 32);
            this.RecordButton.TabIndex = 11;
            this.RecordButton.Text = "Record";
            this.RecordButton.Click += new EventHandler(this.OnRecord);
            // 
            // AudioCaptureControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(246, 131);
            this.Controls.Add(this.CancelRecordButton);
            this.Controls.Add(this.StopButton);
            this.Controls.Add(this.PauseButton);
            this.Controls.Add(this.PlayButton);
            this.Controls.Add(this.RecordButton);
            this.Controls.Add(this.VolumeTrackBar);
            this.Controls.Add(this.ProgressBar);
            this.Controls.Add(this.AudioCaptureItemsListBox);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "AudioCaptureControl";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Voice Notes";
            ((ISupportInitialize)(this.VolumeTrackBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
