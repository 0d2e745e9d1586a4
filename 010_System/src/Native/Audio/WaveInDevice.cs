/*
 * Wraps one wave input (recording) device through the Win32 waveIn functions, using the handle and
 * id that WaveDeviceBase manages. Device capabilities and the volume control are looked up on
 * first use and cached, with a flag field recording that the lookup has run. Nearly every
 * operation calls EnsureOpen, so Open must come first; buffers then follow the waveIn order of
 * PrepareHeader, AddBuffer, Start, then Stop or Reset, then UnprepareHeader. IsRecording tracks
 * only this object's own Start, Stop and Reset calls, and Dispose uses it to reset a device that
 * is still recording.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace System.Native.Audio
{
    public class WaveInDevice : WaveDeviceBase
    {
        /// <summary>
        /// Defaults to 5 seconds; the setter rejects changes once the device is open.
        /// </summary>
        private TimeSpan _BufferLength = TimeSpan.FromSeconds(5);
        /// <summary>
        /// The two flags tell "not looked up yet" apart from a lookup that returned null or a
        /// default value, so neither lookup repeats.
        /// </summary>
        private bool _GotVolumeControl;
        private bool _GotWaveInCaps;
        private UnsignedMixerControl _VolumeControl;
        private WAVEINCAPS _WaveInCaps;

        private bool _IsRecording;

        public WaveInDevice()
        {
        }

        internal WaveInDevice(PRODUCT_ID id)
            : base(id)
        {
        }

        public TimeSpan BufferLength
        {
            get { return _BufferLength; }
            set
            {
                EnsureNotOpen();
                _BufferLength = value;
            }
        }

        public CHANNELS Channels
        {
            get
            {
                // The first read of any capability property fixes the cached WAVEINCAPS for the
                // life of the object.
                EnsureWaveInCaps();
                return _WaveInCaps.Channels;
            }
        }

        internal MMVERSION DriverVersion
        {
            get
            {
                EnsureWaveInCaps();
                return _WaveInCaps.DriverVersion;
            }
        }

        public AUDIO_FORMAT Formats
        {
            get
            {
                EnsureWaveInCaps();
                return _WaveInCaps.Formats;
            }
        }

        protected bool IsRecording
        {
            get { return _IsRecording; }
            private set { _IsRecording = value; }
        }

        internal WAVE_MANUFACTURER_ID ManufacturerId
        {
            get
            {
                EnsureWaveInCaps();
                return _WaveInCaps.ManufacturerId;
            }
        }

        public MixerDevice Mixer
        {
            get
            {
                // An open device is identified to the mixer by its waveIn handle (HWAVEIN); a
                // closed one by its numeric id (WAVEIN), where a missing id becomes device 0.
                return IsOpen ?
                    new MixerDevice(Handle.DangerousGetHandle().ToInt32(), MIXER_OBJECTF.HWAVEIN) :
                    new MixerDevice((int)(uint)IdBase.GetValueOrDefault(), MIXER_OBJECTF.WAVEIN);
            }
        }

        internal WAVE_PRODUCT_ID ProductId
        {
            get
            {
                EnsureWaveInCaps();
                return _WaveInCaps.ProductId;
            }
        }

        public string ProductName
        {
            get
            {
                EnsureWaveInCaps();
                // The fixed-size name buffer is padded with NUL characters, which are trimmed from
                // the end.
                return new string(_WaveInCaps.ProductName).TrimEnd('\0');
            }
        }

        public ushort Volume
        {
            get
            {
                // Maps Percent onto 0..65535, e.g. 0.5 gives 32767 after truncation. With no
                // volume control it reports 65535 / 2 = 32767, and the setter below silently does
                // nothing.
                return VolumeControl != null ? (ushort)(VolumeControl.Percent * ushort.MaxValue) : (ushort)(ushort.MaxValue / 2);
            }
            set
            {
                if (VolumeControl != null)
                {
                    VolumeControl.Percent = value / (double)ushort.MaxValue;
                }
            }
        }

        private UnsignedMixerControl VolumeControl
        {
            get
            {
                EnsureVolumeControl();
                return _VolumeControl;
            }
        }

        public static int DeviceCount
        {
            // Counts every waveIn device on the system; it does not depend on any instance.
            get { return Win32.WaveInGetNumDevs(); }
        }

        public void AddBuffer(IntPtr waveHeader)
        {
            EnsureOpen();
            // The header must already have been prepared with PrepareHeader, as the waveIn API
            // requires.
            Win32.WaveInAddBuffer(Handle.DangerousGetHandle(), waveHeader);
        }

        private void EnsureVolumeControl()
        {
            if (!_GotVolumeControl)
            {
                // Looks first for a volume control among this device's own mixer destinations.
                MixerControl control = Mixer.Destinations
                    .SelectMany(x => x.Controls)
                    .FirstOrDefault(x => x.ControlType == MIXERCONTROL_CONTROLTYPE.VOLUME);
                if (control == null)
                {
                    // The fallback takes the first microphone volume control under a wave-in
                    // destination across all mixers, which may belong to another device.
                    control = MixerDevice.Mixers
                        .SelectMany(x => x.Destinations)
                        .Where(x => x.ComponentType == MIXERLINE_COMPONENTTYPE.DST_WAVEIN)
                        .SelectMany(x => x.Sources)
                        .Where(x => x.ComponentType == MIXERLINE_COMPONENTTYPE.SRC_MICROPHONE)
                        .SelectMany(x => x.Controls)
                        .FirstOrDefault(x => x.ControlType == MIXERCONTROL_CONTROLTYPE.VOLUME);
                }
                // A null control passes the cast; a control of any type other than
                // UnsignedMixerControl throws InvalidCastException.
                _VolumeControl = (UnsignedMixerControl)control;
                // Set even when nothing was found, so a missing control is not searched for again.
                _GotVolumeControl = true;
            }
        }

        private void EnsureWaveInCaps()
        {
            if (!_GotWaveInCaps)
            {
                // With a known id the caps come straight from the id; without one they are read
                // through the handle, which requires an open device.
                _WaveInCaps = IdBase.HasValue ? Win32.WaveInGetDevCaps(IdBase.Value) : GetDevCapsFromHandle();
                _GotWaveInCaps = true;
            }
        }

        private WAVEINCAPS GetDevCapsFromHandle()
        {
            EnsureOpen();
            return Win32.WaveInGetDevCaps(Handle);
        }

        public virtual void Stop()
        {
            EnsureOpen();
            // WaveInStop is called only while recording, and the finally clears the flag even if
            // that call throws.
            if (IsRecording)
            {
                try
                {
                    Win32.WaveInStop(Handle);
                }
                finally
                {
                    IsRecording = false;
                }
            }
        }

        public void Start()
        {
            EnsureOpen();
            Win32.WaveInStart(Handle);
            // Set only after WaveInStart returns, so a failed start leaves IsRecording false.
            IsRecording = true;
        }

        internal override PRODUCT_ID GetId(SafeHandle handle)
        {
            return Win32.WaveInGetID(handle.DangerousGetHandle());
        }

        internal MixerDevice GetMixerFrom(WaveInDevice device)
        {
            return IsOpen ?
                new MixerDevice(Handle.DangerousGetHandle().ToInt32(), MIXER_OBJECTF.HWAVEIN) :
                new MixerDevice((int)(uint)Id, MIXER_OBJECTF.WAVEIN);
        }

        internal static WAVEINCAPS GetCapabilities(PRODUCT_ID deviceId)
        {
            return Win32.WaveInGetDevCaps(deviceId);
        }

        internal static uint SendMessage(PRODUCT_ID deviceId, uint msg, IntPtr param1, IntPtr param2)
        {
            return Win32.WaveInMessage(deviceId, msg, param1, param2);
        }

        internal static void ValidateFormat(ref WAVEFORMATEX format)
        {
            // Queries the wave mapper, whose id is uint.MaxValue, with WAVE_FORMAT_QUERY, which
            // asks whether the format is supported without opening a device.
            Win32.WaveInOpen(unchecked((PRODUCT_ID)uint.MaxValue), ref format, IntPtr.Zero, IntPtr.Zero, WAVE_OPEN_FLAGS.WAVE_FORMAT_QUERY);
        }

        internal void Open(ref WAVEFORMATEX format)
        {
            EnsureNotOpen();
            ValidateFormat(ref format);
            try
            {
                // Device messages go to WaveMessageHandler's handle with its open flags; a missing
                // id opens device 0.
                Handle = Win32.WaveInOpen(IdBase.GetValueOrDefault(), ref format, WaveMessageHandler.Handle, IntPtr.Zero, WaveMessageHandler.OpenFlags);
            }
            catch
            {
                // Disposes and clears any handle left set before rethrowing, so the object stays
                // closed after a failed open.
                if (Handle != null)
                {
                    Handle.Dispose();
                    Handle = null;
                }
                throw;
            }
        }

        public override void PrepareHeader(IntPtr waveHeader)
        {
            EnsureOpen();
            Win32.WaveInPrepareHeader(Handle.DangerousGetHandle(), waveHeader);
        }

        /// <summary>
        /// Stops recording - Messages will still need to be processed before any buffer messages will be sent.
        /// </summary>
        public override void Reset()
        {
            EnsureOpen();
            // As in Stop, the reset runs only while recording and the flag is cleared in the
            // finally.
            if (IsRecording)
            {
                try
                {
                    Win32.WaveInReset(Handle);
                }
                finally
                {
                    IsRecording = false;
                }
            }
        }

        public override uint SendMessage(uint msg, IntPtr param1, IntPtr param2)
        {
            EnsureOpen();
            // Addresses the device by Id rather than by handle, but still requires the device to
            // be open.
            return Win32.WaveInMessage(Id, msg, param1, param2);
        }

        public override void UnprepareHeader(IntPtr waveHeader)
        {
            EnsureOpen();
            Win32.WaveInUnprepareHeader(Handle.DangerousGetHandle(), waveHeader);
        }

        protected override void Dispose(bool disposing)
        {
            // Resets before the base class disposes of the handle, because Reset needs the device
            // to be open.
            if (IsRecording)
            {
                Reset();
            }

            base.Dispose(disposing);
        }
    }
}
