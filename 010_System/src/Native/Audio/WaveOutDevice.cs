using System.Runtime.InteropServices;

namespace System.Native.Audio
{
    /// <summary>
    /// Represents a device used for playing wave files.
    /// </summary>
    public class WaveOutDevice : WaveDeviceBase
    {
        /// <summary>
        /// This flag, not a default WAVEOUTCAPS value, records whether the capabilities were
        /// fetched, so they are queried at most once per instance.
        /// </summary>
        private bool _GotWaveOutCaps;
        private WAVEOUTCAPS _WaveOutCaps;

        /// <summary>
        /// Gets the number of channels (mono = 1, stereo = 2) that are supported by the
        /// wave output device.
        /// </summary>
        public CHANNELS Channels
        {
            get
            {
                EnsureWaveOutCaps();
                return _WaveOutCaps.Channels;
            }
        }

        /// <summary>
        /// Gets the version number of the device driver for the wave output device.
        /// </summary>
        internal MMVERSION DriverVersion
        {
            get
            {
                EnsureWaveOutCaps();
                return _WaveOutCaps.DriverVersion;
            }
        }

        /// <summary>
        /// Gets the standard formats that are supported by the wave output device.
        /// </summary>
        public AUDIO_FORMAT Formats
        {
            get
            {
                EnsureWaveOutCaps();
                return _WaveOutCaps.Formats;
            }
        }

        /// <summary>
        /// Gets the manufacturer identifier for the wave output device driver.
        /// </summary>
        internal WAVE_MANUFACTURER_ID ManufacturerId
        {
            get
            {
                EnsureWaveOutCaps();
                return _WaveOutCaps.ManufacturerId;
            }
        }

        /// <summary>
        /// Gets the mixer device that the wave output device is wired to.
        /// </summary>
        public MixerDevice Mixer
        {
            get
            {
                // The source of the mixer depends on state: an open device is looked up through
                // its handle, a closed one through its identifier. A closed device built without
                // an identifier goes through Id, which throws.
                return IsOpen
                     ? new MixerDevice( Handle.DangerousGetHandle().ToInt32(), MIXER_OBJECTF.HWAVEOUT )
                     : new MixerDevice( (int)Id, MIXER_OBJECTF.WAVEOUT );
            }
        }

        /// <summary>
        /// Gets or sets the pitch for the wave output device.
        /// </summary>
        public float Pitch
        {
            get
            {
                EnsureOpen();
                // Pitch, playback rate, position and volume need an open handle, so each accessor
                // checks that first and throws InvalidOperationException on a closed device.
                return Win32.WaveOutGetPitch( Handle.DangerousGetHandle() );
            }

            set
            {
                EnsureOpen();
                Win32.WaveOutSetPitch( Handle.DangerousGetHandle(), value );
            }
        }

        /// <summary>
        /// Gets or sets the playback rate for the wave output device.
        /// </summary>
        public float PlaybackRate
        {
            get
            {
                EnsureOpen();
                return Win32.WaveOutGetPlaybackRate( Handle.DangerousGetHandle() );
            }

            set
            {
                EnsureOpen();
                Win32.WaveOutSetPlaybackRate( Handle.DangerousGetHandle(), value );
            }
        }

        /// <summary>
        /// Gets the current time position of the wave output device.
        /// </summary>
        internal MMTIME Position
        {
            get
            {
                EnsureOpen();
                return Win32.WaveOutGetPosition( Handle.DangerousGetHandle() );
            }
        }

        /// <summary>
        /// Gets the product identifier for the wave output device driver
        /// </summary>
        internal WAVE_PRODUCT_ID ProductId
        {
            get
            {
                EnsureWaveOutCaps();
                return _WaveOutCaps.ProductId;
            }
        }

        /// <summary>
        /// Gets the product name of the wave output device driver
        /// </summary>
        public String ProductName
        {
            get
            {
                EnsureWaveOutCaps();
                var name = new String( _WaveOutCaps.ProductName );

                // The product name is read from a fixed-size character buffer, so trailing null
                // characters are trimmed away.
                return name.TrimEnd( new[] { '\0' } );
            }
        }

        /// <summary>
        /// Gets the optional functionality supported by the wave output device.
        /// </summary>
        internal WAVECAPS Support
        {
            get
            {
                EnsureWaveOutCaps();
                return _WaveOutCaps.Support;
            }
        }

        /// <summary>
        /// Gets or sets the volume for the left channel of the stereo wave output device.
        /// </summary>
        public ushort VolumeLeft
        {
            get
            {
                EnsureOpen();
                // The packed volume value keeps the left channel in the low word and the right
                // channel in the high word.
                return Win32.LOWORD( ( Win32.WaveOutGetVolume( Handle.DangerousGetHandle() ) ) );
            }

            set
            {
                EnsureOpen();
                // Setting one channel reads the current value first so the other channel stays as
                // it is. The read and the write are separate calls, so a change to the other
                // channel in between is overwritten.
                var right = Win32.HIWORD( ( Win32.WaveOutGetVolume( Handle.DangerousGetHandle() ) ) );
                Win32.WaveOutSetVolume( Handle.DangerousGetHandle(), ( Win32.MAKEDWORD( value, right ) ) );
            }
        }

        /// <summary>
        /// Gets or sets the volume for the right channel of the stereo wave output device.
        /// </summary>
        public ushort VolumeRight
        {
            get
            {
                EnsureOpen();
                return Win32.HIWORD( ( Win32.WaveOutGetVolume( Handle.DangerousGetHandle() ) ) );
            }

            set
            {
                EnsureOpen();
                // The same read-then-write as in VolumeLeft, with the channels' roles swapped.
                var left = Win32.LOWORD( ( Win32.WaveOutGetVolume( Handle.DangerousGetHandle() ) ) );
                Win32.WaveOutSetVolume( Handle.DangerousGetHandle(), ( Win32.MAKEDWORD( left, value ) ) );
            }
        }

        /// <summary>
        /// Declares an instance of the WaveOutDevice class.
        /// </summary>
        public WaveOutDevice()
        { }

        internal WaveOutDevice(PRODUCT_ID id) : base(id)
        { }

        /// <summary>
        /// Sends a break loop message to a wave output device.
        /// </summary>
        public void BreakLoop()
        {
            EnsureOpen();
            Win32.WaveOutBreakLoop( Handle.DangerousGetHandle() );
        }
        
        /// <summary>
        /// Gets the capabilities of the wave output device.
        /// </summary>
        private void EnsureWaveOutCaps()
        {
            // The first access caches the capabilities. For a device without an identifier that
            // first access must happen while it is open; after that the cached values are returned
            // even once the device is closed.
            if (!_GotWaveOutCaps)
            {
                // When an identifier is stored, capabilities are queried by identifier and do not
                // need an open handle.
                _WaveOutCaps = IdBase.HasValue ? Win32.WaveOutGetDevCaps((PRODUCT_ID)IdBase) : GetDevCapsFromHandle();
                _GotWaveOutCaps = true;
            }
        }

        private WAVEOUTCAPS GetDevCapsFromHandle()
        {
            EnsureOpen();
            return Win32.WaveOutGetDevCaps(Handle.DangerousGetHandle());
        }

        /// <summary>
        /// Retrieves the product identifier from the opened wave input/output device.
        /// </summary>
        internal override PRODUCT_ID GetId(SafeHandle handle)
        {
            return Win32.WaveOutGetID( handle.DangerousGetHandle() );
        }

        /// <summary>
        /// Opens a wave output device for playing a waveform audio.
        /// </summary>
        /// <param name="format">The <see cref="WAVEFORMATEX"/> structure that identifies the format of the waveform-audio data to be sent by this device.</param>
        internal void Open( ref WAVEFORMATEX format )
        {
            EnsureNotOpen();

            try
            {
                // Reading WaveMessageHandler here creates the callback window before the open
                // call, so the handle passed in is always valid. With no stored identifier, device
                // 0 is used.
                Handle = Win32.WaveOutOpen(
                    IdBase ?? 0,
                    ref format,
                    WaveMessageHandler.Handle,
                    IntPtr.Zero,
                    WaveMessageHandler.OpenFlags );
            }
            catch
            {
                // Any exception from opening releases the handle and is then rethrown to the
                // caller, leaving the device closed.
                if ( Handle != null )
                {
                    Handle.Dispose();
                    Handle = null;
                }

                throw;
            }
        }

        /// <summary>
        /// Pauses playback.
        /// </summary>
        public void Pause()
        {
            EnsureOpen();
            Win32.WaveOutPause( Handle.DangerousGetHandle() );
        }

        /// <summary>
        /// Prepares a wave header for playing.
        /// </summary>
        /// <param name="waveHeader">The <see cref="WAVEHDR"/> structure that identifies the wave header to prepare.</param>
        public override void PrepareHeader(IntPtr waveHeader)
        {
            EnsureOpen();
            Win32.WaveOutPrepareHeader( Handle.DangerousGetHandle(), waveHeader );
        }

        /// <summary>
        /// Stops playback and resets the current position to 0. 
        /// All pending playback buffers are returned to the application 
        /// with the WHDR_DONE flag set for each wave header.
        /// </summary>
        public override void Reset()
        {
            EnsureOpen();
            Win32.WaveOutReset( Handle.DangerousGetHandle() );
        }

        /// <summary>
        /// Restarts playback.
        /// </summary>
        public void Restart()
        {
            EnsureOpen();
            Win32.WaveOutRestart( Handle.DangerousGetHandle() );
        }

        /// <summary>
        /// Sends a message to a wave output device.
        /// </summary>
        /// <param name="msg">The message identifier.</param>
        /// <param name="param1">The first message parameter.</param>
        /// <param name="param2">The second message parameter.</param>
        /// <returns>Return the value specified by driver</returns>
        public override uint SendMessage( uint msg, IntPtr param1, IntPtr param2 )
        {
            EnsureOpen();
            return Win32.WaveOutMessage( Handle.DangerousGetHandle(), msg, param1, param2 );
        }

        /// <summary>
        /// Unprepares a wave header previously prepared by the <see cref="PrepareHeader"/> method.
        /// </summary>
        /// <param name="waveHeader">The <see cref="WAVEHDR"/> structure that identifies the wave header to unprepare.</param>
        public override void UnprepareHeader(IntPtr waveHeader)
        {
            EnsureOpen();
            Win32.WaveOutUnprepareHeader( Handle.DangerousGetHandle(), waveHeader );
        }
        
        /// <summary>
        /// Sends data, for playing, to a wave output device.
        /// </summary>
        /// <param name="waveHeader">The <see cref="WAVEHDR"/> structure that identifies the prepared wave header from where to play.</param>
        internal void Write( ref WAVEHDR waveHeader )
        {
            EnsureOpen();
            // The header is passed by reference and must already be prepared with PrepareHeader,
            // or the native call is given an unprepared header.
            Win32.WaveOutWrite( Handle.DangerousGetHandle(), ref waveHeader );
        }

        /// <summary>
        /// Gets the number of wave output devices present in the system.
        /// </summary>
        public static int DeviceCount
        {
            // Static: counts the output devices on the system and needs no instance or open
            // handle.
            get { return Win32.WaveOutGetNumDevs(); }
        }

        /// <summary>
        /// Queries a wave output device to determine its capabilities.
        /// </summary>
        /// <param name="deviceId">Identifier of the wave output device.</param>
        /// <returns>The capabilities of the wave output device.</returns>
        internal static WAVEOUTCAPS GetCapabilities( PRODUCT_ID deviceId )
        {
            return Win32.WaveOutGetDevCaps( deviceId );
        }
    }
}
