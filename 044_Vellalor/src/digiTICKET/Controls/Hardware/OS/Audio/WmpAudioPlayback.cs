/*
 * Plays an audio stream through the Windows Media Player COM control by writing the stream to a
 * temporary mp3 file and pointing the player's URL at that file. Start, Pause, Resume and Stop
 * drive the player through its controls. OnPlayStateChange turns the player's play states into the
 * base class's Status. OnStatusChanged then sets or clears the Running device flag, and on
 * completion it stops the player, clears its URL and deletes the temporary file. Volume is cached
 * as a byte from 0 to 255 and converted to and from the player's 0 to 100 percent scale.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Vellalor.digiTICKET.Controls.Hardware.Audio;
using Vellalor.digiTICKET.Utilities;
using WMPLib;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Audio
{
    internal partial class WmpAudioPlayback : AudioPlaybackBase
    {
        internal const string NAME = "WmpAudioPlayback";
        /// <summary>
        /// Play is issued only from Paused, Ready or Stopped. Pause needs Playing and Resume needs
        /// Paused. Outside these sets each command is skipped with a low-importance error.
        /// </summary>
        private static readonly WMPPlayState[] _CanPlayStates = new[] { WMPPlayState.wmppsPaused, WMPPlayState.wmppsReady, WMPPlayState.wmppsStopped };
        private static readonly WMPPlayState[] _IsPausedStates = new[] { WMPPlayState.wmppsPaused };
        private static readonly WMPPlayState[] _IsPlayingStates = new[] { WMPPlayState.wmppsPlaying };
        private TimeSpan _Duration;
        private WindowsMediaPlayer _Player;
        private byte? _Volume;

        protected override Boolean AutoUpdateProgress => true;
        /// <summary>
        /// These checks read _Player directly rather than through Player, so they report false
        /// while no player exists instead of triggering EnsurePlayer.
        /// </summary>
        private Boolean CanPlay => _Player != null && _CanPlayStates.Contains(_Player.playState);
        public override TimeSpan Duration => _Duration;
        private Boolean IsPaused => _Player != null && _IsPausedStates.Contains(_Player.playState);
        private Boolean IsPlaying => _Player != null && _IsPlayingStates.Contains(_Player.playState);
        protected override int MaxAllocationCount => 1;

        // ReSharper disable once HeapView.ObjectAllocation.Possible
        private WindowsMediaPlayer Player { get { EnsurePlayer(); return _Player; } }

        public override Byte Volume
        {
            get
            {
                // On the first read with nothing cached, the volume is fetched from a separate,
                // short-lived player and kept.
                if (null == _Volume)
                {
                    _Volume = GetWindowsMediaPlayerVolume();
                }
                // ReSharper disable once PossibleInvalidOperationException
                return _Volume.Value;
            }
            set
            {
                if (null == _Volume || _Volume.Value != value)
                {
                    if (_Player != null)
                    {
                        // Scales 0-255 to a 0-100 percent and truncates the result: 255 becomes
                        // 100, and 128 becomes 50.19 and then 50. When no player exists, only the
                        // cached value changes.
                        _Player.settings.volume = (int)(value / 255f * 100f);
                    }
                    _Volume = value;
                }
            }
        }

        protected override int CompareTo(IAudioPlayback other)
        {
            return HardwareDeviceCompareHelper.DeviceIsFallbackCompareTo(this, other);
        }

        private void EnsurePlayerNotPlaying()
        {
            // A playing or a paused player is stopped; in any other state the call does nothing.
            if (IsPlaying || IsPaused)
            {
                Player.controls.stop();
            }
        }

        private Boolean IgnorePlayStateChange(WMPPlayState value)
        {
            return false;
        }

        private void OnPlayStateChange(int value)
        {
            var newValue = (WMPPlayState)value;
            DebugX.WriteLine(@"{0}.OnPlayStateChange({1})", typeof(WmpAudioPlayback).Name, newValue);
            if (IgnorePlayStateChange(newValue))
                return;
            switch (newValue)
            {
                case WMPPlayState.wmppsUndefined:
                    break;
                // A stop seen while Status is Ready is not turned into CompletedPlayback; a stop
                // from any other status is.
                case WMPPlayState.wmppsStopped:
                    if (Status != AudioPlaybackStatus.Ready)
                        Status = AudioPlaybackStatus.CompletedPlayback;
                    break;
                case WMPPlayState.wmppsPaused:
                    Status = AudioPlaybackStatus.PausedPlayback;
                    break;
                case WMPPlayState.wmppsPlaying:
                    Status = AudioPlaybackStatus.Playing;
                    break;
                case WMPPlayState.wmppsScanForward:
                    break;
                case WMPPlayState.wmppsScanReverse:
                    break;
                case WMPPlayState.wmppsBuffering:
                    break;
                case WMPPlayState.wmppsWaiting:
                    break;
                // Reaching the end of the media also completes playback; the remaining named
                // states leave Status unchanged.
                case WMPPlayState.wmppsMediaEnded:
                    Status = AudioPlaybackStatus.CompletedPlayback;
                    break;
                case WMPPlayState.wmppsTransitioning:
                    break;
                case WMPPlayState.wmppsReady:
                    break;
                case WMPPlayState.wmppsReconnecting:
                    break;
                case WMPPlayState.wmppsLast:
                    break;
                default:
                    // Only numeric values outside the named play states reach this branch.
                    throw new InvalidOperationException();
            }
        }

        protected override void OnStatusChanged(AudioPlaybackStatus value)
        {
            base.OnStatusChanged(value);
            switch (value)
            {
                case AudioPlaybackStatus.Ready:
                    DeviceState &= ~HardwareStates.Running;
                    break;
                case AudioPlaybackStatus.Playing:
                    DeviceState |= HardwareStates.Running;
                    break;
                case AudioPlaybackStatus.PausedPlayback:
                    break;
                case AudioPlaybackStatus.CompletedPlayback:
                    // The player is stopped first. Clearing URL then detaches the temp file before
                    // it is deleted. A failed delete is handled at low importance and does not
                    // prevent the Running flag from being cleared below.
                    EnsurePlayerNotPlaying();
                    if (_Player != null && !String.IsNullOrEmpty(_Player.URL))
                    {
                        var oldUrl = _Player.URL;
                        _Player.URL = null;
                        DebugX.WriteLine(@"{0}.OnStatusChanged({1}) - Delete temp url", typeof(WmpAudioPlayback).Name, value);
                        try
                        {
                            if (File.Exists(oldUrl))
                            {
                                File.Delete(oldUrl);
                            }
                        }
                        catch (Exception error)
                        {
                            error.Handle(ErrorImportance.Low);
                        }
                    }
                    DeviceState &= ~HardwareStates.Running;
                    break;
                default:
                    // Any status other than the four handled above throws.
                    throw new InvalidOperationException();
            }
        }

        public override void Pause()
        {
            if (IsPlaying)
            {
                Player.controls.pause();
            }
            else
            {
                // The exception is passed to Handle without being thrown, so Pause returns
                // normally.
                new InvalidOperationException(@"Player not ready").Handle(ErrorImportance.Low);
            }
        }

        public override void RefreshDeviceState()
        {
        }

        public override void Resume()
        {
            if (IsPaused)
            {
                Player.controls.play();
            }
            else
            {
                new InvalidOperationException(@"Player not ready").Handle(ErrorImportance.Low);
            }
        }

        protected override void Start(Stream value)
        {
            try
            {
                EnsurePlayerNotPlaying();
                // EnsurePlayerNotPlaying has already stopped any playing clip by this point. A
                // Status other than Ready then aborts the start.
                if (Status != AudioPlaybackStatus.Ready)
                    throw new InvalidOperationException(@"Player is not ready");
                // The duration is estimated from the stream before its contents are written out to
                // the temp file.
                _Duration = GetEstimatedDuration(value);
                var tempFileInfo = new DirectoryInfo(Path.GetTempPath()).GetTempFile(@"mp3");
                tempFileInfo.Write(value);
                Player.URL = tempFileInfo.FullName;
                if (CanPlay)
                {
                    Player.controls.play();
                }
                else
                {
                    new InvalidOperationException(@"Player not ready").Handle(ErrorImportance.Low);
                }
            }
            catch (Exception error)
            {
                // Every failure here, including the not-ready check above, is handled at the
                // default importance instead of reaching the caller.
                error.Handle();
            }
        }

        protected override void Stop()
        {
            if (IsPlaying || IsPaused)
            {
                Player.controls.stop();
            }
        }

        private static byte GetWindowsMediaPlayerVolume()
        {
            // Creates a separate COM instance from the CLSID only to read its volume. The finally
            // block closes it even if the read throws.
            var player = (WindowsMediaPlayer)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(@"6BF52A52-394A-11D3-B153-00C04F79FAA6")));
            try
            {
                var percent = player.settings.volume;
                // Maps the percent back to 0-255 and truncates: 50 gives 127.5 and then 127, and
                // 100 gives 255.
                return (byte)(percent * 1.0 / 100.0 * Byte.MaxValue);
            }
            finally
            {
                player.close();
            }
        }
    }
}
