/*
 * Abstract base for audio playback devices that ties status changes to a progress timer and turns
 * Completed back into Idle. When AutoUpdateProgress is on, each status change first starts, stops
 * or resets the timer. The base handler runs next, and after that a Completed status is replaced
 * by Idle. Subclasses supply Pause, Resume and ordering, and MP3 duration estimates are passed to
 * Mp3Helper.
 */
using System;
using System.IO;
using System.Native.Audio;




namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
    public abstract class AudioPlaybackBase : AudioDeviceBase<AudioPlaybackStatus>, IAudioPlayback
    {
        public abstract void Resume();
        public abstract void Pause();

        #region Protected Properties

        protected override AudioPlaybackStatus IdleStatus
        { get { return AudioPlaybackStatus.Idle; } }

        #endregion

        #region Public Methods

        int IComparable<IAudioPlayback>.CompareTo(IAudioPlayback other)
        { return CompareTo(other); }

        #endregion

        #region Protected Methods

        protected override void OnStatusChanged(AudioPlaybackStatus value)
        {
            if (AutoUpdateProgress)
            {
                switch (value)
                {
                    case AudioPlaybackStatus.Idle:
                        ResetProgressTimer();
                        break;

                    case AudioPlaybackStatus.Playing:
                        StartProgressTimer();
                        break;

                    case AudioPlaybackStatus.Paused:
                        StopProgressTimer();
                        break;

                    case AudioPlaybackStatus.Completed:
                        StopProgressTimer();
                        // Once the timer is stopped, progress is pinned to the full duration, so a
                        // finished track reads, for example, 3:20 of 3:20.
                        Progress = Duration;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("value");
                }
            }

            // This runs after the timer handling and before the switch to Idle, so the base class
            // sees Completed before the status moves on.
            base.OnStatusChanged(value);

            switch (value)
            {
                case AudioPlaybackStatus.Idle:
                case AudioPlaybackStatus.Playing:
                case AudioPlaybackStatus.Paused:
                    break;

                case AudioPlaybackStatus.Completed:
                    // Completed is not kept as a resting status: playback is put back to Idle
                    // straight away.
                    Status = AudioPlaybackStatus.Idle;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        protected abstract int CompareTo(IAudioPlayback other);

        protected static TimeSpan GetEstimatedDuration(Stream mp3Stream)
        { return Mp3Helper.GetEstimatedDuration(mp3Stream); }

        #endregion
    }
}
