namespace Vellalor.digiTICKET.Utilities.Collections
{
	using System;
	using System.Threading;

	/// <summary>
	/// Implements a SimpleMonitor class.
	/// Use with using() { } constructs.
	/// </summary>
	public class SimpleMonitor : IDisposable
	{

		/// <summary>
		/// Stores the current count.
		/// </summary>
		private int _Count;

		/// <summary>
		/// Stores the decrementing one delegate.
		/// </summary>
		private readonly Action _DecrementingOneDelegate;

		/// <summary>
		/// Stores the incrementing zero delegate.
		/// </summary>
		private readonly Action _IncrementingZeroDelegate;

		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>The count.</value>
		public int Count
		{
			get { return _Count; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SimpleMonitor"/> class.
		/// </summary>
		public SimpleMonitor() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="SimpleMonitor"/> class.
		/// </summary>
		/// <param name="incrementingZeroDelegate">The incrementing zero delegate.</param>
		/// <param name="decrementingOneDelegate">The decrementing one delegate.</param>
		public SimpleMonitor(Action incrementingZeroDelegate, Action decrementingOneDelegate)
		{
			_IncrementingZeroDelegate = incrementingZeroDelegate;
			_DecrementingOneDelegate = decrementingOneDelegate;
		}

		#region Members_IDisposable
		/// <summary>
		/// Exits the monitor.
		/// </summary>
		public void Dispose()
		{
			Exit();
		}
		#endregion

		/// <summary>
		/// Enters the monitor.
		/// </summary>
		/// <returns></returns>
		public IDisposable Enter()
		{
			// Only the 0-to-1 transition runs the entering delegate. Nested Enter calls just raise
			// the count. Interlocked keeps the count correct across threads.
			if (Interlocked.Increment(ref _Count) == 1 && _IncrementingZeroDelegate != null)
			{
				_IncrementingZeroDelegate();
			}
			// Returning this lets using (monitor.Enter()) call Exit through Dispose. Every Enter
			// needs exactly one Exit or Dispose, or the count never returns to zero.
			return this;
		}

		/// <summary>
		/// Exits the monitor.
		/// </summary>
		public void Exit()
		{
			// Only the drop back to 0 runs the exiting delegate, so it fires once per outermost
			// Enter/Exit pair.
			if (Interlocked.Decrement(ref _Count) == 0 && _DecrementingOneDelegate != null)
			{
				_DecrementingOneDelegate();
			}
		}
	}
}
