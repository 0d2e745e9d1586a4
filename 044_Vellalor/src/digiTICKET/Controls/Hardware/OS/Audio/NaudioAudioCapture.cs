/*
 * Records audio from a wave-in input into a caller-supplied stream as WAV data, using NAudio.
 * Start builds the WaveIn recorder on demand, wraps the stream in a WaveFileWriter and subscribes
 * to the recorder's events. OnDataAvailable appends each buffer and calls Stop once the written
 * length reaches Duration. Stop and Cancel only ask the recorder to stop; teardown happens later
 * in OnRecordingStopped, which closes the writer, sets Complete or Canceling and calls
 * DestroyRecorder, so the recorder, writer and cached volume control are created and released
 * together.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.OS.Audio
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Native.Audio;
    using NAudio.Mixer;
    using NAudio.Wave;
    using Vellalor.digiTICKET.Controls.Hardware.Audio;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Attributes;
    using Vellalor.digiTICKET.Utilities.IO;

    /// <summary>
    /// Provides the ability to record wave sound to file.
    /// </summary>
    /// <remarks>
    /// SEE: https://naudio.codeplex.com/wikipage?title=recording
    /// </remarks>
    internal class NaudioAudioCapture : AudioCaptureBase
    {
        internal const string DEVICE_NAME = "NaudioAudioCapture";

        /// <summary>
        /// Set by Cancel before Stop so that OnRecordingStopped reports Canceling instead of
        /// Complete; it is cleared there.
        /// </summary>
        private bool _Canceling;
        private WaveIn _Recorder;
        private UnsignedMixerControl _VolumeControl;
        private WaveFileWriter _Writer;

        protected override bool AutoUpdateProgress { get { return true; } }

        /// <summary>
        /// RefreshDeviceState reports Available only while AllocationCount is below this value of
        /// one.
        /// </summary>
        protected override int MaxAllocationCount { get { return 1; } }

        /// <summary>
        /// Built on first access from the Quality at that moment; after DestroyRecorder clears it,
        /// the next access builds a new one.
        /// </summary>
        private WaveIn Recorder
        {
            get
            {
                this.EnsureRecorder();
                return _Recorder;
            }
        }

        /// <summary>
        /// Maps the mixer's 0–100 Percent onto 0–255: Percent 50 reads as 0.5 × 255 = 127.5,
        /// truncated to 127, and setting 128 gives 128 / 255 × 100 ≈ 50.2 percent. With no volume
        /// control the getter yields 0 and the setter does nothing.
        /// </summary>
        public override byte Volume
        {
            get 
            {
                var volumeControl = this.VolumeControl;
                return (byte)(volumeControl == null
                    ? 0
                    : (volumeControl.Percent / 100) * Byte.MaxValue);
            }
            set 
            {
                var volumeControl = this.VolumeControl;
                if (volumeControl != null)
                {
                    volumeControl.Percent = value / (double)Byte.MaxValue * 100;
                }
            }
        }

        private UnsignedMixerControl VolumeControl
        {
            get
            {
                this.EnsureVolumeControl();
                return _VolumeControl;
            }
        }

        /// <summary>
        /// Outside Capturing nothing happens, so the flag is never left set without a stop in
        /// progress.
        /// </summary>
        public override void Cancel()
        {
            if (this.Status == AudioCaptureStatus.Capturing)
            {
                _Canceling = true;
                this.Stop();
            }
        }

        protected override int CompareTo(IAudioCapture other)
        {
            return HardwareDeviceCompareHelper.DeviceIsFallbackCompareTo(this, other);
        }

        /// <summary>
        /// Each part is released only if present, so repeated calls are harmless. Unsubscribing
        /// keeps a disposed recorder's events from reaching this instance, and the volume control
        /// is dropped together with the recorder it came from.
        /// </summary>
        private void DestroyRecorder()
        {
            if (_Writer != null)
            {
                _Writer.Close();
                _Writer.Dispose();
                _Writer = null;
            }
            if (_Recorder != null)
            {
                _Recorder.DataAvailable -= this.OnDataAvailable;
                _Recorder.RecordingStopped -= this.OnRecordingStopped;

                _Recorder.Dispose();
                _Recorder = null;
                _VolumeControl = null;
            }
        }

        private void EnsureRecorder()
        {
            if (_Recorder == null)
            {
                _Recorder = new WaveIn() { WaveFormat = GetNAudioWaveFormat(this.Quality) };
            }
        }

        private void EnsureVolumeControl()
        {
            if (_VolumeControl == null)
            {
                _VolumeControl = GetVolumeControl(this.Recorder);
            }
        }

        private void OnDataAvailable(object sender, WaveInEventArgs e)
        {
            _Writer.Write(e.Buffer, 0, e.BytesRecorded);

            // Elapsed time is truncated to whole seconds. At 22050 Hz mono 16-bit,
            // AverageBytesPerSecond is 44100, so 88199 bytes counts as 1 second and 88200 as 2;
            // with a Duration of 2 seconds, the second length triggers Stop.
            var totalSeconds = (Int32)(_Writer.Length / _Writer.WaveFormat.AverageBytesPerSecond);
            if (TimeSpan.FromSeconds(totalSeconds) >= this.Duration)
            {
                this.Stop();
            }
        }

        private void OnRecordingStopped(object sender, EventArgs e)
        {
            if (_Recorder != null)
            {
                // The writer is closed before the status changes, so anyone reacting to Complete
                // or Canceling sees a finished stream.
                _Writer.Close();
                if (_Canceling)
                {
                    this.Status = AudioCaptureStatus.Canceling;
                    _Canceling = false;
                }
                else
                {
                    this.Status = AudioCaptureStatus.Complete;
                }
                this.DestroyRecorder();
            }
        }

        public override void RefreshDeviceState()
        {
            var deviceState = this.DeviceState;
            // Starts from the current flags. With a device present it adds Exists, and adds
            // Available while fewer than MaxAllocationCount allocations exist; with no device it
            // clears Exists, Available and InUse.
            if (DeviceExists)
            {
                deviceState |= HardwareStates.Exists;
                if (this.AllocationCount < MaxAllocationCount)
                {
                    deviceState |= HardwareStates.Available;
                }
            }
            else
            {
                deviceState &= ~(HardwareStates.Available | HardwareStates.Exists | HardwareStates.InUse);
            }
            this.DeviceState = deviceState;
        }

        protected override void Start(Stream value)
        {
            if (_Writer != null) // This should be null in either Initializing or Completed
            {
                throw new InvalidOperationException("Already recording");
            }

            // A failure is logged at low importance rather than thrown, and everything built so
            // far is released, leaving _Writer null so a later Start can try again.
            try
            {
                _Writer = new WaveFileWriter(new ProtectedStream(value), this.Recorder.WaveFormat);
                this.Recorder.DataAvailable += this.OnDataAvailable;
                this.Recorder.RecordingStopped += this.OnRecordingStopped;
                this.Recorder.StartRecording();
                this.Status = AudioCaptureStatus.Capturing;
                this.DeviceState |= HardwareStates.InUse;
           }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex, ErrorImportance.Low);
                this.DeviceState &= ~HardwareStates.InUse;
                this.DestroyRecorder();
            }
        }

        protected override void Stop()
        {
            if (this.Status == AudioCaptureStatus.Capturing)
            {
                // Status stays Capturing until OnRecordingStopped sets Complete or Canceling.
                this.Recorder.StopRecording();
                // InUse is cleared at once, but the writer is only closed later in
                // OnRecordingStopped.
                this.DeviceState &= ~HardwareStates.InUse;
            }
        }

        protected override void Dispose(bool disposing)
        {
            this.DestroyRecorder();
            base.Dispose(disposing);
        }

        private static bool DeviceExists
        {
            get { return WaveInDevice.DeviceCount > 0; }
        }

        /// <summary>
        /// Each defined quality maps to 22050 Hz mono, which NAudio's two-argument constructor
        /// makes 16-bit PCM; any other value throws ArgumentOutOfRangeException.
        /// </summary>
        private static WaveFormat GetNAudioWaveFormat(AudioCaptureQuality quality)
        {
            switch (quality)
            {
                case AudioCaptureQuality.High:
                    return new WaveFormat(22050,1);
                case AudioCaptureQuality.Medium:
                    return new WaveFormat(22050,1);
                case AudioCaptureQuality.Low:
                    return new WaveFormat(22050,1);
                default:
                    throw new ArgumentOutOfRangeException("quality");
            }
        }

        private static UnsignedMixerControl GetVolumeControl(WaveIn recorder)
        {
            UnsignedMixerControl result = null;

            // Major version 6 and later read the control from the recorder's own mixer line. Older
            // versions search the device mixer for a microphone source under a wave-in
            // destination. A null result means no volume control was found.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                result = (UnsignedMixerControl)recorder.GetMixerLine().Controls.FirstOrDefault(x => x.ControlType == MixerControlType.Volume);
            }
            else
            {
                var mixer = new Mixer(recorder.DeviceNumber);
                foreach (var destination in mixer.Destinations.Where(x => x.ComponentType == MixerLineComponentType.DestinationWaveIn))
	            {
                    foreach (var source in destination.Sources.Where(x => x.ComponentType == MixerLineComponentType.SourceMicrophone))
	                {
                        result = (UnsignedMixerControl)source.Controls.FirstOrDefault(x => x.ControlType == MixerControlType.Volume);
                        if (result != null)
                        {
                            break;
                        }
	                }
	            }
            }

            return result;
        }
    }
}
