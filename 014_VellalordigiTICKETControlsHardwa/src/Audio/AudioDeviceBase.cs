/*
 * Gives audio devices a status that raises StatusChanged only on a real change, and a progress
 * value fed by a stopwatch and a recurring timer. Subclasses call ResetProgressTimer,
 * StartProgressTimer and StopProgressTimer around an operation. Each timer tick copies the elapsed
 * time into Progress, and stopping copies the final elapsed time. The interface Start and Stop
 * forward to protected abstract methods, so only the device itself implements them.
 */
using System;
using System.Diagnostics;
using System.IO;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
	/// <summary>
	/// Status and progress of an audio device. Where AutoUpdateProgress is set, the subclass starts
	/// and stops the progress timer on status changes, and Progress then counts the running time,
	/// announced every ProgressInterval.
	/// </summary>
	public abstract class AudioDeviceBase<TStatus> : HardwareDeviceBase, IAudioDevice<TStatus>
	{
		private static readonly TimeSpan ProgressInterval = TimeSpan.FromMilliseconds(250);

		private readonly Stopwatch _ProgressWatch = new Stopwatch();
		private SafeTimer _ProgressTimer;
		private TimeSpan _Progress;
		private TStatus _Status;

		public event EventHandler<ValueChangedEventArgs<TStatus>> StatusChanged;

		public event EventHandler ProgressChanged;

		protected AudioDeviceBase()
			: base(HardwareStates.ReadyToUse)
		{
			// IdleStatus is abstract, so the subclass override runs here before the subclass
			// constructor body, and it must not rely on that subclass's fields.
			_Status = IdleStatus;
		}

		protected virtual bool AutoUpdateProgress
		{
			get { return false; }
		}

		protected abstract TStatus IdleStatus { get; }

		public abstract TimeSpan Duration { get; }

		public abstract byte Volume { get; set; }

		public TimeSpan Progress
		{
			get { return _Progress; }
			protected set
			{
				if (_Progress != value)
				{
					_Progress = value;
					var handler = ProgressChanged;
					if (handler != null)
					{
						handler(this, EventArgs.Empty);
					}
				}
			}
		}

		public TStatus Status
		{
			get { return _Status; }
			protected set
			{
				// The static object.Equals handles null and boxed values; assigning the current
				// status again raises nothing.
				if (!Equals(_Status, value))
				{
					_Status = value;
					OnStatusChanged(value);
				}
			}
		}

		void IAudioDevice<TStatus>.Start(Stream value)
		{
			Start(value);
		}

		void IAudioDevice<TStatus>.Stop()
		{
			Stop();
		}

		protected abstract void Start(Stream value);

		protected abstract void Stop();

		protected virtual void OnStatusChanged(TStatus value)
		{
			var handler = StatusChanged;
			if (handler != null)
			{
				handler(this, new ValueChangedEventArgs<TStatus>(value));
			}
		}

		protected void StartProgressTimer()
		{
			if (_ProgressTimer == null)
			{
				// The timer is created once and then reused by every later start, until Dispose.
				_ProgressTimer = new SafeTimer(OnProgressTimer);
			}
			// Stopwatch.Start resumes without zeroing, so a stop followed by a start keeps
			// counting; only ResetProgressTimer clears it.
			_ProgressWatch.Start();
			_ProgressTimer.StartRecurring(ProgressInterval);
		}

		protected void StopProgressTimer()
		{
			_ProgressWatch.Stop();
			if (_ProgressTimer != null)
			{
				_ProgressTimer.Stop();
			}
			Progress = _ProgressWatch.Elapsed;
		}

		protected void ResetProgressTimer()
		{
			// The watch and timer are stopped before the reset, so a pending tick cannot write an
			// old elapsed time after Progress becomes zero.
			StopProgressTimer();
			_ProgressWatch.Reset();
			Progress = TimeSpan.Zero;
		}

		private void OnProgressTimer(object state)
		{
			Progress = _ProgressWatch.Elapsed;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _ProgressTimer != null)
			{
				_ProgressTimer.Dispose();
				_ProgressTimer = null;
			}
			base.Dispose(disposing);
		}
	}
}
