using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Native;
using System.Native.Audio;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Controls.Hardware.Audio;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Audio {
    /// <summary>
    /// Represents an abstraction of the different audio capture concepts and implementations which are present in the Win32 API .
    /// </summary>
    /// <example>
    /// <para>The following example demonstrates how to capture a sound with an <see cref="AudioCaptureQuality"/> of <see cref="AudioCaptureQuality.Voice"/> using the <see cref="Win32AudioCapture"/> device and converting it into mp3 using <see cref="WavToMp3Converter"/>.</para>
    /// <code>
    /// IAudioCapture capture;
    /// if (new Win32AudioCaptureProvider().TryGetItem(out capture)) {
    ///     capture.Quality = AudioCaptureQuality.Voice;
    ///     capture.Start();
    ///     Thread.Sleep(100);
    ///     capture.Stop();
    ///     IAudioConverter converter = new WavToMp3Converter();
    ///     Stream audio = converter.Convert(new MemoryStream(capture.Read()));
    /// }
    /// </code>
    /// </example>
    /// <seealso cref="System.Native.Audio.WaveRecorder"/>
    /// <seealso cref="WavToMp3Converter"/>
    /// <seealso cref="Win32AudioCaptureProvider"/>
    internal class Win32AudioCapture : AudioCaptureBase {
        internal const string NAME = "Win32AudioCapture";
        private bool _Cancelling;
        private WaveRecorder _WaveRecorder;
        private SafeTimer _MaxRecordDurationTimer;

        /// <summary>
        /// Gets whether the object updates on its own the value of <see cref="HardwareDeviceBase.Progress"/> based on the time remainig for the operation to complete.
        /// </summary>
        protected override bool AutoUpdateProgress {
            get { return true; }
        }

        /// <summary>
        /// Gets the <see cref="System.Native.Audio.WaveRecorder"/> used to record, creating it when needed.
        /// </summary>
        private WaveRecorder WaveRecorder {
            get {
                EnsureWaveRecorder();
                return _WaveRecorder;
            }
        }

        /// <summary>
        /// Gets or sets the sound capture volume, a value ranging from 0 (off) to 255 (100 percent).
        /// </summary>
        public override byte Volume {
            // Scales the recorder's 0..65535 level down to 0..255 with integer math, so 32767
            // reads back as 127 and any level below 257 reads as 0.
            get { return (byte)(WaveRecorder.Volume * 255 / 65535); }
            set {
                // Scales 0..255 up to the recorder's 16-bit range: 255 gives 65535 and 128 gives
                // 32896. A set followed by a get can return one less than the value written,
                // because of truncation.
                ushort ivalue = (ushort)(value * 65535 / 255);
                WaveRecorder.Volume = ivalue;
            }
        } 

        /// <summary>
        /// Only one allocation of this capture device is allowed at a time.
        /// </summary>
        protected override int MaxAllocationCount {
            get { return 1; }
        }

        private SafeTimer MaxRecordDurationTimer {
            get {
                EnsureMaxRecordDurationTimer();
                return _MaxRecordDurationTimer;
            }
        }

        /// <summary>
        /// Creates the <see cref="System.Native.Audio.WaveRecorder"/> if it does not exist yet.
        /// </summary>
        private void EnsureWaveRecorder() {
            EnsureNotDisposed();
            if (_WaveRecorder == null) {
                _WaveRecorder = new WaveRecorder();
                _WaveRecorder.WaveOpen += OnWaveOpen;
                _WaveRecorder.WaveClosed += OnWaveClosed;
            }
        }

        /// <summary>
        /// Cancels the current capturing operation, this method has no effect if <see cref="Status"/> is not <see cref="AudioCaptureStatus.Capturing"/>.
        /// </summary>
        public override void Cancel() {
            if (Status == AudioCaptureStatus.Capturing) {
                // Set before Stop so that OnWaveClosed, raised by the reset, reports Cancelled
                // instead of Captured.
                _Cancelling = true;
                Stop();
            }
        }

        /// <summary>
        /// Starts the record process .
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
        protected override void Start(Stream value) {
            if (value == null) {
                throw new ArgumentNullException("value");
            }
            WAVEFORMATEX format = WAVEFORMATEX.CreatePCM(GetAudioFormat(this.Quality));
            WaveRecorder.Open(value, ref format);
            WaveRecorder.Start();
            // The single-shot timer limits the recording to Duration by calling Stop when it
            // fires.
            this.MaxRecordDurationTimer.StartSingle(this.Duration);
        }

        private void EnsureMaxRecordDurationTimer() {
            EnsureNotDisposed();
            if (_MaxRecordDurationTimer == null) {
                // An interval of -1 ms disables both the due time and the period, so the timer
                // stays idle until StartSingle arms it.
                _MaxRecordDurationTimer = new SafeTimer(OnMaxRecordDurationTimerAlert, null, TimeSpan.FromMilliseconds(-1), TimeSpan.FromMilliseconds(-1));
            }
        }

        private void OnMaxRecordDurationTimerAlert(Object state) {
            Stop();
        }

        protected override void Stop() {
            if (_WaveRecorder != null) {
                // Does nothing unless capturing, so a late timer alert after a manual stop or
                // cancel has no effect.
                if (Status == AudioCaptureStatus.Capturing) {
                    if (_MaxRecordDurationTimer != null) {
                        _MaxRecordDurationTimer.Stop();
                    }
                    // Resetting the recorder is what ends the capture; the status change comes
                    // later through WaveClosed and is not set here.
                    WaveRecorder.Reset();
                }
            }
        }

        protected override int CompareTo(IAudioCapture other) {
            return HardwareDeviceCompareHelper.DeviceIsFallbackCompareTo<IAudioCapture>(this, other);
        }

        protected override void Dispose(bool disposing) {
            // Handlers are detached before the recorder is disposed, so its closing events no
            // longer reach this object.
            if (this._WaveRecorder != null) {
                _WaveRecorder.WaveOpen -= OnWaveOpen;
                _WaveRecorder.WaveClosed -= OnWaveClosed;
                _WaveRecorder.Dispose();
                _WaveRecorder = null;
            }
            if (this._MaxRecordDurationTimer != null) {
                _MaxRecordDurationTimer.Dispose(); 
                _MaxRecordDurationTimer = null;
            }
        }

        /// <summary>
        /// Called when <see cref="WaveRecorder.WaveClosed"/> gets alerted.
        /// </summary>
        /// <param name="sender" />
        /// <param name="e" />
        private void OnWaveClosed(Object sender, EventArgs e) {
            // Skipped once Dispose has released the recorder, so a close raised during or after
            // disposal does not change Status.
            if (_WaveRecorder != null) {
                // Raises Cancelled or Captured first and then falls back to Initialized, so
                // listeners see the outcome before the device becomes ready for the next capture.
                this.Status = _Cancelling ? AudioCaptureStatus.Cancelled : AudioCaptureStatus.Captured;
                this.Status = AudioCaptureStatus.Initialized;
            }
        }

        /// <summary>
        /// Called when <see cref="WaveRecorder.WaveOpen"/> gets alerted.
        /// </summary>
        /// <param name="sender" />
        /// <param name="e" />
        private void OnWaveOpen(Object sender, EventArgs e) {
            // Clears the flag at the start of every recording, so a cancel from an earlier capture
            // cannot mark the next one as Cancelled.
            this._Cancelling = false;
            this.Status = AudioCaptureStatus.Capturing;
        }

        public override void RefreshDeviceState() {}

    }
}
