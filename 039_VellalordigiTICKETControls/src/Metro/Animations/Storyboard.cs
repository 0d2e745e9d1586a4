/*
 * Drives a collection of animations from a single shared 100 ms WinForms timer. Begin snapshots
 * each animation into an AnimationInfo and registers the storyboard. On each timer tick every
 * active storyboard recomputes its elapsed milliseconds. Each change in elapsed time turns into a
 * 0 to 1 progress value pushed to each animation, including a direction flip for auto-reverse. A
 * small state machine, changed only through Interlocked.CompareExchange, governs Begin, Pause,
 * Resume and Stop. The static list, timer and reference count are shared by all storyboards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Animations
{
    internal class Storyboard : Timeline, ICollection<IAnimation>
    {
        protected const double MAX_PROGRESS = 1.0;
        protected const double MIN_PROGRESS = 0.0;

        /// <summary>0</summary>
        private const int STATE_NONE = 0;
        /// <summary>5</summary>
        private const int STATE_PAUSED = 5;
        /// <summary>4</summary>
        private const int STATE_RUNNING = 4;
        /// <summary>2</summary>
        private const int STATE_STARTING = 2;
        /// <summary>6</summary>
        private const int STATE_STOPPING = 6;
        /// <summary>1</summary>
        private const int STATE_WAIT_FOR_START = 1;
        /// <summary>
        /// Every storyboard registered by Begin and not yet stopped, including paused ones, which
        /// Refresh then skips.
        /// </summary>
        private static IList<Storyboard> _ActiveStoryboards = new List<Storyboard>();
        /// <summary>
        /// A single WinForms timer serves all storyboards; it raises Tick on the thread that runs
        /// its message loop.
        /// </summary>
        private static System.Windows.Forms.Timer _SharedStoryboardTimer = new System.Windows.Forms.Timer { Interval = 100 };
        private int _Current;
        private IList<IAnimation> _InternalList;
        private IList<AnimationInfo> _RunningAnimations;
        /// <summary>
        /// Millisecond clock value at which elapsed time is zero. Resume shifts it so a pause does
        /// not count as elapsed time.
        /// </summary>
        private int _StartTimeMs;
        private int _State;
        /// <summary>
        /// Number of registered storyboards. The Tick handler is attached when this reaches 1 and
        /// detached when it returns to 0.
        /// </summary>
        private static int _TimerReferenceCount;

        /// <summary>
        /// Writes through this property push progress to the animations only when the elapsed value
        /// actually changes. Writes to the _Current field skip that update.
        /// </summary>
        private int Current
        {
            get { return _Current; }
            set
            {
                if (_Current == value) return;
                _Current = value;
                OnCurrentChanged(value);
            }
        }

        /// <summary>
        /// True in every state except none, so a paused or starting storyboard still counts as
        /// running.
        /// </summary>
        public bool IsRunning { get { return _State != STATE_NONE; } }

        public Storyboard()
        {
            _InternalList = new List<IAnimation>();
        }

        #region ICollection

        public int Count { get { return _InternalList.Count; } }

        public bool IsReadOnly { get { return _InternalList.IsReadOnly; } }

        public void Add(IAnimation item)
        {
            _InternalList.Add(item);
        }

        public void Clear()
        {
            _InternalList.Clear();
        }

        public bool Contains(IAnimation item)
        {
            return _InternalList.Contains(item);
        }

        public void CopyTo(IAnimation[] array, int arrayIndex)
        {
            _InternalList.CopyTo(array, arrayIndex);
        }

        public bool Remove(IAnimation item)
        {
            return _InternalList.Remove(item);
        }

        #endregion
        #region IEnumerable

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public IEnumerator<IAnimation> GetEnumerator()
        {
            return _InternalList.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Moves from none to waiting, then starting, then running. Each step is a compare-exchange
        /// from the expected state, so a second Begin, or a Stop arriving between steps, turns the
        /// remaining steps into no-ops.
        /// </summary>
        public void Begin()
        {
            if (Interlocked.CompareExchange(ref _State, STATE_WAIT_FOR_START, STATE_NONE) != STATE_NONE) return;

            // Setting the field rather than the property resets elapsed time without notifying
            // animations before they are snapshotted.
            _Current = 0;
            _StartTimeMs = (int)(DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond);
            if (Interlocked.CompareExchange(ref _State, STATE_STARTING, STATE_WAIT_FOR_START) != STATE_WAIT_FOR_START) return;

            // Animation settings are captured here, so animations added or changed after Begin
            // have no effect until the next Begin.
            _RunningAnimations = new List<AnimationInfo>();
            foreach (IAnimation animation in this)
                _RunningAnimations.Add(new AnimationInfo(animation));
            AddStoryboard(this);
            Interlocked.CompareExchange(ref _State, STATE_RUNNING, STATE_STARTING);
        }

        /// <summary>
        /// Called with the elapsed milliseconds. Any animation that reaches its total duration
        /// stops the whole storyboard and raises completion.
        /// </summary>
        private void OnCurrentChanged(int value)
        {
            // Exchanging running for running only reads the state atomically; no update happens
            // unless the storyboard is running.
            if (Interlocked.CompareExchange(ref _State, STATE_RUNNING, STATE_RUNNING) != STATE_RUNNING)
                return;

            foreach (AnimationInfo animationInfo in _RunningAnimations)
            {
                int current = Math.Min(value, animationInfo.TotalDurationMs);
                // Elapsed time is folded into one pass by the modulo, and the begin delay is
                // removed and clamped at zero. Example: duration 1000, delay 200, elapsed 600
                // gives (600 - 200) / 800 = 0.5.
                double progress = Math.Max(current % animationInfo.DurationMs - animationInfo.BeginDelayMs, MIN_PROGRESS) / (animationInfo.DurationMs - animationInfo.BeginDelayMs);
                animationInfo.UpdateTarget(progress);

                if (value >= animationInfo.TotalDurationMs)
                {
                    Stop();
                    OnCompleted();
                }
                else if (value >= animationInfo.DurationMs && animationInfo.WorkingStepType == animationInfo.StepType)
                {
                    animationInfo.Reverse();
                }
            }
        }

        public void Pause()
        {
            if (Interlocked.CompareExchange(ref _State, STATE_PAUSED, STATE_RUNNING) != STATE_RUNNING) return;
            // Elapsed time is stored in the field, so pausing sends no update to the animations.
            _Current = (int)(DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond) - _StartTimeMs;
        }

        private void Refresh()
        {
            // A paused or starting storyboard stays registered, but its ticks are ignored here.
            if (Interlocked.CompareExchange(ref _State, STATE_RUNNING, STATE_RUNNING) != STATE_RUNNING) return;
            Current = (int)(DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond) - _StartTimeMs;
        }

        public void Resume()
        {
            if (Interlocked.CompareExchange(ref _State, STATE_RUNNING, STATE_PAUSED) != STATE_PAUSED) return;
            // Backdating the start by the paused elapsed time resumes from the same point.
            // Example: paused at 300 ms and resumed at time T, a tick at T + 100 reads 400.
            _StartTimeMs = (int)(DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond) - _Current;
        }

        public void Seek(TimeSpan offset)
        {

        }

        public void Stop()
        {
            // Stop can be entered from waiting, starting or running. From none, paused or stopping
            // it returns without doing anything.
            if (Interlocked.CompareExchange(ref _State, STATE_STOPPING, STATE_WAIT_FOR_START) != STATE_WAIT_FOR_START &&
                Interlocked.CompareExchange(ref _State, STATE_STOPPING, STATE_STARTING) != STATE_STARTING &&
                Interlocked.CompareExchange(ref _State, STATE_STOPPING, STATE_RUNNING) != STATE_RUNNING) return;

            RemoveStoryboard(this);
            // Throws if another call changed the state while the storyboard was being
            // unregistered.
            if (Interlocked.CompareExchange(ref _State, STATE_NONE, STATE_STOPPING) != STATE_STOPPING) throw new InvalidOperationException();
        }

        /// <summary>
        /// Duplicate registrations are ignored, so the reference count tracks distinct storyboards.
        /// </summary>
        private static void AddStoryboard(Storyboard value)
        {
            if (_ActiveStoryboards.Contains(value))
                return;
            _ActiveStoryboards.Add(value);
            if (Interlocked.Increment(ref _TimerReferenceCount) != 1)
                return;

            _SharedStoryboardTimer.Tick += OnSharedStoryboardTimerTick;
            _SharedStoryboardTimer.Enabled = true;
        }

        private static void OnSharedStoryboardTimerTick(object sender, EventArgs e)
        {
            // Iterates over a snapshot because a Refresh can reach Stop, which removes the
            // storyboard from the list during the loop.
            foreach (Storyboard storyboard in _ActiveStoryboards.ToArray())
                storyboard.Refresh();
        }

        private static void RemoveStoryboard(Storyboard value)
        {
            if (!_ActiveStoryboards.Remove(value))
                return;

            // Only the removal of the last storyboard detaches the handler and disables the timer.
            if (Interlocked.Decrement(ref _TimerReferenceCount) != 0)
                return;
            _SharedStoryboardTimer.Tick -= OnSharedStoryboardTimerTick;
            _SharedStoryboardTimer.Enabled = false;
        }

        /// <summary>
        /// Per-run snapshot of an animation's timing, together with its current playback direction.
        /// </summary>
        private class AnimationInfo
        {
            private IAnimation _Animation;

            public int BeginDelayMs { get; private set; }

            public int DurationMs { get; private set; }

            public ProgressStepType StepType { get; private set; }

            public int TotalDurationMs { get; private set; }

            public ProgressStepType WorkingStepType { get; private set; }

            public AnimationInfo(IAnimation animation)
            {
                _Animation = animation;
                // A missing BeginTime counts as no delay.
                BeginDelayMs = (int)(animation.BeginTime ?? TimeSpan.Zero).TotalMilliseconds;
                DurationMs = (int)animation.Duration.TotalMilliseconds;
                // Auto-reverse doubles the total run. Example: a 1000 ms duration plays for 2000
                // ms.
                TotalDurationMs = (int)(animation.AutoReverse ? animation.Duration.TotalMilliseconds * 2 : animation.Duration.TotalMilliseconds);
                const ProgressStepType type = ProgressStepType.Forward;
                StepType = type;
                WorkingStepType = type;
            }

            public void Reverse()
            {
                WorkingStepType = Reverse(WorkingStepType);
            }

            public void UpdateTarget(double progress)
            {
                // When reversed, progress p is sent as 1 - p, so the second pass plays the first
                // one backwards.
                double value = WorkingStepType == ProgressStepType.Forward ? progress : 1.0 - progress;
                _Animation.UpdateTarget(value);
            }

            private static ProgressStepType Reverse(ProgressStepType value)
            {
                return value == ProgressStepType.Forward ? ProgressStepType.Reverse : ProgressStepType.Forward;
            }
        }
    }
}
