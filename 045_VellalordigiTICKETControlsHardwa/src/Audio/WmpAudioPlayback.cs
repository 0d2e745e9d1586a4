using Vellalor.digiTICKET.Controls.Hardware.Audio;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Threading;
using System;
using System.Collections.Generic;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Exceptions;
using WMPLib;
using System.Native;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Audio {
    /// <summary>
    /// Represents an implementation of the object <see cref="IAudioPlayback"/> using the Windows Media Player framework.
    /// </summary>
    /// <example>
    /// <para>The following example demonstrates how to play an audio stream using <see cref="WmpAudioPlayback"/> .</para>
    /// <code>
    /// IAudioPlayback playback;
    /// if(new WmpAudioPlaybackProvider().TryGetItem(out playback)) {
    ///     AutoResetEvent syncro = new AutoResetEvent(false);
    ///     SafeTimer timer = new SafeTimer(delegate (Object state) {
    ///         Console.WriteLine("Progress {0}%", playback.Progress);
    ///         if (playback.Progress >= 100) {
    ///             syncro.Set();
    ///         }
    ///     }, null, TimeSpan.Zero, TimeSpan.FromMilliseconds(250));
    ///     playback.Start(new FileStream(@"c:\windows\media\Ding.wav", FileMode.Open));
    ///     syncro.WaitOne();
    ///     playback.Stop();
    ///     timer.Dispose();
    /// }
    /// </code>
    /// </example>
    /// <seealso cref="IAudioPlayback"/>
    /// <seealso cref="IAudioPlaybackProvider"/>
    /// <seealso cref="AudioPlaybackBase"/>
    /// <seealso cref="WavToMp3Converter"/>
    /// <seealso cref="WmpAudioPlaybackProvider"/>
    /// <seealso href="http://en.wikipedia.org/wiki/Windows_Media_Player">Windows Media Player on Wikipedia, the free encyclopedia</seealso>
    internal partial class WmpAudioPlayback : AudioPlaybackBase {
        internal const String NAME = "WmpAudioPlayback";

        private TimeSpan _Duration;
        private OnDisposeCollection _OnDispose;
        private WindowsMediaPlayer _Player;
        private Byte? _Volume;
        /// <summary>
        /// Paused, Ready and Stopped are the states from which play() is issued.
        /// </summary>
        private static readonly WMPPlayState[] _CanPlayStates = new WMPPlayState[] { WMPPlayState.wmppsPaused, WMPPlayState.wmppsReady, WMPPlayState.wmppsStopped };
        private static readonly WMPPlayState[] _IsPausedStates = new WMPPlayState[] { WMPPlayState.wmppsPaused };
        private static readonly WMPPlayState[] _IsPlayingStates = new WMPPlayState[] { WMPPlayState.wmppsPlaying };

        /// <summary>
        /// Gets whether the object updates on its own the value of <see cref="HardwareDeviceBase.Progress"/> based on the time remainig for the operation to complete.
        /// </summary>
        protected override Boolean AutoUpdateProgress {
            get { return true; }
        }

        /// <summary>
        /// Gets whether the player is in a state indicating the player can play a track.
        /// </summary>
        private Boolean CanPlay {
            get { return _Player != null && _CanPlayStates.Contains(_Player.playState); }
        }

        /// <summary>
        /// Gets the length of the current track in seconds.
        /// </summary>
        /// <seealso cref="IWMPMedia.duration"/>
        /// <seealso cref="IAudioPlayback.Duration"/>
        public override TimeSpan Duration {
            get { return _Duration; }
        }

        /// <summary>
        /// Gets whether the player is in a state indicating the player is paused. 
        /// </summary>
        private Boolean IsPaused {
            get { return _Player != null && _IsPausedStates.Contains(_Player.playState); }
        }

        /// <summary>
        /// Gets whether the player is playing a track.
        /// </summary>
        private Boolean IsPlaying {
            get { return _Player != null && _IsPlayingStates.Contains(_Player.playState); }
        }

        protected override Int32 MaxAllocationCount {
            get { return 1; }
        }

        protected OnDisposeCollection OnDispose {
            get {
                EnsureOnDispose();
                return _OnDispose;
            }
        }

        /// <summary>
        /// Gets the instance of <see cref="IWMPPlayer4"/>.
        /// </summary>
        private WindowsMediaPlayer Player {
            get {
                EnsurePlayer();
                return _Player;
            }
        }

        /// <summary>
        /// Gets or sets the media player volume level.
        /// </summary>
        public override Byte Volume {
            get {
                if (_Volume == null) {
                    // Reads the system player volume once through a short-lived player and caches
                    // it for later reads.
                    _Volume = GetWindowsMediaPlayerVolume();
                }
                return _Volume.GetValueOrDefault();
            } set {
                if (_Volume == null || this._Volume.Value != value) {
                    if (_Player != null) {
                        // Maps 0..255 onto the player's 0..100 scale with truncation, so 128
                        // becomes 50 and 255 becomes 100. Until a player exists, the value is only
                        // cached.
                        _Player.settings.volume = (Int32)(value / 255f * 100);
                    }
                    this._Volume = value;
                }
            } 
        }

        protected override Int32 CompareTo(IAudioPlayback other) {
            return HardwareDeviceCompareHelper.DeviceIsFallbackCompareTo<IAudioPlayback>(this, other);
        }

        /// <summary>
        /// Stops the player if it is playing or paused.
        /// </summary>
        private void EnsurePlayerNotPlaying() {
            if (IsPlaying || IsPaused) {
                Player.controls.stop();
            }
        }

        private Boolean IgnorePlayStateChange(WMPPlayState value) {
            switch (value) {
                case WMPPlayState.wmppsStopped:
                case WMPPlayState.wmppsPaused:
                    // Stopped or Paused reported while the player status text is "Ready" is
                    // ignored, which means these events do not end or pause playback.
                    return this._Player.status == "Ready";
                case WMPPlayState.wmppsUndefined:
                case WMPPlayState.wmppsPlaying:
                case WMPPlayState.wmppsScanForward:
                case WMPPlayState.wmppsScanReverse:
                case WMPPlayState.wmppsBuffering:
                case WMPPlayState.wmppsWaiting:
                case WMPPlayState.wmppsMediaEnded:
                case WMPPlayState.wmppsTransitioning:
                case WMPPlayState.wmppsReady:
                case WMPPlayState.wmppsReconnecting:
                case WMPPlayState.wmppsLast:
                    return false;
                default:
                    // Only reached for a value outside the known enumeration, such as an
                    // unexpected integer from the player event.
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Called when the ValueOrDefault of <see cref="IWMPPlayer4.playState"/> changes.
        /// </summary>
        /// <param name="value">The new <see cref="WMPPlayState"/>.</param>
        /// <seealso cref="WMPPlayState"/>
        private void OnPlayStateChange(Int32 value) {
            WMPPlayState iValue = (WMPPlayState)value;
            DebugX.WriteLine("{0}.OnPlayStateChange({1})", typeof(WmpAudioPlayback).Name, iValue);

            if (IgnorePlayStateChange(iValue)) {
                return;
            }

            switch(iValue) {
                case WMPPlayState.wmppsUndefined:
                    return;
                case WMPPlayState.wmppsStopped:
                    // A stop seen before any playback has begun leaves Status at Instatiated, so
                    // Ended is only raised after a start.
                    if (Status!= AudioPlaybackStatus.Instatiated) {
                        Status = AudioPlaybackStatus.Ended;
                    }
                    break;
                case WMPPlayState.wmppsPaused:
                    Status = AudioPlaybackStatus.Paused;
                    break;
                case WMPPlayState.wmppsPlaying:
                    Status = AudioPlaybackStatus.Playing;
                    break;
                case WMPPlayState.wmppsScanForward:
                    return;
                case WMPPlayState.wmppsScanReverse:
                    return;
                case WMPPlayState.wmppsBuffering:
                    return;
                case WMPPlayState.wmppsWaiting:
                    return;
                case WMPPlayState.wmppsMediaEnded:
                    Status = AudioPlaybackStatus.Ended;
                    break;
                case WMPPlayState.wmppsTransitioning:
                    return;
                case WMPPlayState.wmppsReady:
                    return;
                case WMPPlayState.wmppsReconnecting:
                    return;
                case WMPPlayState.wmppsLast:
                    return;
                default:    
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Called when the Status property changes.
        /// </summary>
        /// <param name="value">The new Status.</param>
        protected override void OnStatusChanged(AudioPlaybackStatus value) {
            base.OnStatusChanged(value);
            switch(value) {
                case AudioPlaybackStatus.Instatiated:
                    DeviceState &= ~HardwareStates.InUse;
                    break;
                case AudioPlaybackStatus.Playing:
                    DeviceState |= HardwareStates.InUse;
                    break;
                case AudioPlaybackStatus.Ended:
                    this.EnsurePlayerNotPlaying();
                    // When playback ends, the player's URL is the temp file written by Start. The
                    // playlist is cleared first so the player no longer references the file before
                    // it is deleted.
                    if (_Player != null && !String.IsNullOrEmpty(_Player.URL)) {
                        String tempFileUrl = _Player.URL;
                        _Player.currentPlaylist.clear();
                        DebugX.WriteLine("{0}.OnStatusChanged({1}) - Delete temp url", typeof(WmpAudioPlayback).Name, value);
                        try {
                            if (File.Exists(tempFileUrl)) {
                                File.Delete(tempFileUrl);
                            }
                        } catch (Exception ex) {
                            // A failed delete is only logged, so ending playback still clears the
                            // InUse flag below.
                            ExceptionHandler.Handle(ex, ErrorImportance.Fallible);
                        }
                    }
                    DeviceState &= ~HardwareStates.InUse;
                    break;
                case AudioPlaybackStatus.Paused:
                    break;
                default:
                    // Any status not listed here, including one added later to the enumeration,
                    // throws.
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Resumes the current track, After calling this metho the value of <see cref="IWMPControls.currentPosition"/> remains.
        /// </summary>
        /// <remarks>
        /// <note>If the player is not in a state indicating the player is not capable of resuming, this method has no effect.</note>
        /// </remarks>
        /// <seealso cref="Pause"/>
        public override void Resume() {
            if (IsPaused) {
                Player.controls.play();
            } else {
                ExceptionHandler.Handle(new InvalidOperationException("Player not ready"), ErrorImportance.Fallible);
            }
        }

        /// <summary>
        /// Pauses the current track, After calling this method the value of <see cref="IWMPControls.currentPosition"/> remains.
        /// </summary>
        /// <remarks>
        /// <note>If the player is not in a state indicating the player is not capable of playing, this method has no effect.</note>
        /// </remarks>
        /// <seealso cref="Resume"/>
        public override void Pause() {
            if (IsPlaying) {
                Player.controls.pause();
            } else {
                ExceptionHandler.Handle(new InvalidOperationException("Player not ready"), ErrorImportance.Fallible);
            }
        }

        protected override void Start(Stream value) {
            try {
                EnsurePlayerNotPlaying();
                // Playback can only start from Instatiated; this throw is caught below and passed
                // to the exception handler, not to the caller.
                if (Status!= AudioPlaybackStatus.Instatiated) {throw new InvalidOperationException("Player is not ready");}
                // The duration is estimated before the stream is written out, so Duration and
                // progress reflect this track.
                this._Duration = GetEstimatedDuration(value);
                // Every start writes a new temp file; it is only removed when the status reaches
                // Ended.
                FileInfo tmp = new DirectoryInfo(Path.GetTempPath()).GetTempFile("mp3");
                tmp.Write(value);
                Player.URL = tmp.FullName;
                // If the player is not in a playable state after loading the URL, the failure is
                // only logged and Status is left unchanged.
                if(CanPlay) {
                    Player.controls.play();
                } else {
                    ExceptionHandler.Handle(new InvalidOperationException("Player not ready"), ErrorImportance.Fallible);
                }
            } catch (Exception ex) {
                ExceptionHandler.Handle(ex);
            }
        }

        public override void RefreshDeviceState() {}

        protected override void Stop() {
            if (IsPlaying || IsPaused) {
                Player.controls.stop();
            }
        }
         
        
        private void EnsureOnDispose() {
            EnsureNotDisposed();
            if (_OnDispose == null) {
                _OnDispose = new OnDisposeCollection();
            }
        }
               
        protected override void Dispose(Boolean disposing) {
            // Stops any track before the dispose list is released.
            this.EnsurePlayerNotPlaying();
            if (_OnDispose != null) {
                this._OnDispose.Dispose();
                this._OnDispose = null;
            }
        }

        private static Byte GetWindowsMediaPlayerVolume() {
            WindowsMediaPlayer p = new WindowsMediaPlayerClass();
            // Converts 0..100 to 0..255, so 50 becomes 127. The temporary player is always closed,
            // even if reading fails.
            try {return (Byte)(p.settings.volume / 100d * 255d);
            } finally {p.close();}
        }
    }
}
