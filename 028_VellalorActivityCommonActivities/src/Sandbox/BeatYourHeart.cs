/*
 * Simulates a heartbeat. The first invocation starts a recurring timer, and each tick counts a
 * beat into the "Vitals" target until a random limit is passed. Once the limit is passed, the beat
 * logs an error, clears the sequence's KeepAlive flag and disposes the activity. The sequence must
 * run with KeepAlive set.
 */
using System;
using System.Threading;
using System.Timers;

using Vellalor.Activity.Instantiables;

using Timer = System.Timers.Timer;

namespace Vellalor.Activity.Common.Activities.Sandbox
{
    public class BeatYourHeart : Instantiables.Activity
    {
        private Int32 _HeartBeatCount;
        private Int32 _HeartWillExplodeAfterXBeats;
        private Boolean _IsDisposed;
        private Int32 _ThreadSafeIsFlatLined;

        private ElapsedEventHandler? _TimerEvent;
        /// <summary>
        /// Static, so one timer is shared by every instance; once any instance has created it,
        /// OnInvoke does nothing for the others until Dispose sets it back to null.
        /// </summary>
        private static Timer? _HeartBeat;

        public Int32 MaxBeats { get; set; }
        public Int32 MillisecondsBetweenBeats { get; set; }
        public Int32 MinBeats { get; set; }

        public Boolean ThreadSafeIsFlatlined
        {
            // Comparing with 1 and writing 1 changes nothing, so this is an atomic read that
            // returns whether the value is 1.
            get => Interlocked.CompareExchange(ref _ThreadSafeIsFlatLined, 1, 1) == 1;

            set
            {
                if (value)
                {
                    Interlocked.CompareExchange(ref _ThreadSafeIsFlatLined, 1, 0);
                }
                else
                {
                    Interlocked.CompareExchange(ref _ThreadSafeIsFlatLined, 0, 1);
                }
            }
        }

        private void BeatTheHeart()
        {
            // Runs on a thread-pool thread for each tick; System.Timers.Timer swallows exceptions
            // thrown from Elapsed handlers, so failures must be handled here.
            try
            {
                if (!ThreadSafeIsFlatlined)
                {
                    Interlocked.Increment(ref _HeartBeatCount);
                    this.SetTargetValue("Vitals", _HeartBeatCount);

                    // The count must exceed the limit, so with a limit of 7 the 8th beat explodes.
                    if (_HeartBeatCount > _HeartWillExplodeAfterXBeats)
                    {
                        ThreadSafeIsFlatlined = true;
                        throw new Exception("Your Heart EXPLODED");
                    }
                }
            }
            catch (Exception e)
            {
                ParentSequence.LogError(e);
                ParentSequence.KeepAlive = false;
                Dispose(disposing: true);
            }
        }

        private void EnsureDefinition()
        {
            if (!ParentSequence.KeepAlive)
            {
                throw new InvalidOperationException("BeatYourHeart should be defined with KeepAlive=1");
            }
        }

        protected override void OnInvoke()
        {
            if (_HeartBeat is null)
            {
                EnsureDefinition();
                Random random = new Random();
                // Random.Next excludes the upper bound, so MinBeats 5 and MaxBeats 10 give a limit
                // from 5 to 9, and MaxBeats below MinBeats throws.
                _HeartWillExplodeAfterXBeats = random.Next(MinBeats, MaxBeats);
                EnsureDefinition();

                _HeartBeat = new Timer
                {
                    AutoReset = true,
                    Interval = MillisecondsBetweenBeats
                };

                _TimerEvent = (sender, e) => { BeatTheHeart(); };
                _HeartBeat.Elapsed += _TimerEvent;
                _HeartBeat.Start();
            }
        }

        protected override void Dispose(Boolean disposing)
        {
            if (_IsDisposed)
            {
                return;
            }

            if (_HeartBeat is not null)
            {
                _HeartBeat.Elapsed -= _TimerEvent;
                _HeartBeat = null;
            }

            _IsDisposed = true;

            base.Dispose(disposing);
        }
    }
}
