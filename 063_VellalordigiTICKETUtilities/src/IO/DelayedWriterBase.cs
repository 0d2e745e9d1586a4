/*
 * Coalesces writes. Write stores the newest value under SyncRoot, marks the writer dirty and
 * restarts a one-shot timer. When the timer fires, Flush is called or the writer is disposed,
 * OnDelayedWrite gets only the last value. ApplicationClosing from AppConfig disposes the writer,
 * which flushes anything pending.
 */
namespace Vellalor.digiTICKET.Utilities.IO
{
    using Threading;

    using System;

	public abstract class DelayedWriterBase : Disposable
	{
		private static readonly TimeSpan _DefaultDuration = TimeSpan.FromSeconds(5d);
		private bool _IsDirty;
		private SafeTimer _WriteTimer;

		public bool IsDirty
		{
			get { return _IsDirty; }
			protected set
			{
				EnsureNotDisposed();
				if (_IsDirty != value)
				{
					_IsDirty = value;
					OnIsDirtyChanged(value);
				}
			}
		}

		public object SyncRoot { get; private set; }

		public object Value { get; private set; }

		public TimeSpan WriteDelay { get; set; }

		protected DelayedWriterBase(TimeSpan writeDelay, object syncRoot)
		{
			WriteDelay = writeDelay;
			// A lock object can be passed in to share one lock; otherwise each writer gets its
			// own.
			SyncRoot = syncRoot ?? new object();
			_WriteTimer = new SafeTimer(OnTimerAlert, null);
			AppConfig.ApplicationClosing += OnApplicationClosing;
		}

		protected DelayedWriterBase(TimeSpan writeDelay)
			: this(writeDelay, null)
		{
		}

		protected DelayedWriterBase()
			: this(_DefaultDuration, null)
		{
		}

		public void Flush()
		{
			lock (SyncRoot)
			{
				if (_IsDirty)
				{
					OnDelayedWrite(Value);
					// Dispose clears the timer before it flushes, so clearing the flag here would
					// reach Stop on a null timer.
					if (!IsDisposing)
					{
						IsDirty = false;
					}
				}
			}
		}

		protected abstract void OnDelayedWrite(object value);

		private void OnApplicationClosing(object sender, EventArgs e)
		{
			Dispose();
		}

		private void OnIsDirtyChanged(bool value)
		{
			if (value)
			{
				// A zero or negative delay writes at once, still inside the lock held by Write.
				if (WriteDelay > TimeSpan.Zero)
				{
					_WriteTimer.StartSingle(WriteDelay);
				}
				else
				{
					Flush();
				}
			}
			else
			{
				_WriteTimer.Stop();
			}
		}

		private void OnTimerAlert(object state)
		{
			if (!IsDisposed)
			{
				Flush();
			}
		}

		private void ResetWriteDelay()
		{
			if (WriteDelay > TimeSpan.Zero)
			{
				_WriteTimer.StartSingle(WriteDelay);
			}
		}

		public virtual void Write(object value)
		{
			EnsureNotDisposed();
			lock (SyncRoot)
			{
				Value = value;
				// Restarting here matters when the writer is already dirty, because the setter
				// then does nothing. With a 5 s delay, writes at 0 s and 3 s flush once, at 8 s.
				ResetWriteDelay();
				IsDirty = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			AppConfig.ApplicationClosing -= OnApplicationClosing;
			if (_WriteTimer != null)
			{
				_WriteTimer.Dispose();
				_WriteTimer = null;
			}
			if (_IsDirty)
			{
				Flush();
			}
			base.Dispose(disposing);
		}
	}
}
