namespace Vellalor.digiTICKET.Transformers
{
	using System;
	using System.Threading;
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Events;
	using Vellalor.digiTICKET.Utilities.Providers;
	using Vellalor.digiTICKET.Utilities.Threading;
	
	using SystemWaitHandle = System.Threading.WaitHandle;


	/// <summary>
	/// Provides a base class for flexible transformers.
	/// </summary>
	/// <typeparam name="TIn1">The type of the input value.</typeparam>
	/// <typeparam name="TOut">The type of the output value.</typeparam>
	public abstract class FlexibleTransformerBase<TIn1, TOut> : IFlexibleTransformer<TIn1, TOut>, ITransformer<TIn1, TOut>, IAsyncTransformer<TIn1, TOut>
	{
		#region Public Events

		/// <summary>
		/// Occurs when a transformation is completed.
		/// </summary>
		event EventHandler<ResultEventArgs<TOut>> IAsyncTransformer<TIn1, TOut>.TransformCompleted
		{
			add
			{
				// The interface event forwards to the private event, so OnTransformCompleted
				// raises it for interface subscribers.
				this.TransformCompleted += value;
			}

			remove
			{
				this.TransformCompleted -= value;
			}
		}

		#endregion

		#region Private Events

		/// <summary>
		/// Occurs when a transformation is completed.
		/// </summary>
		private event EventHandler<ResultEventArgs<TOut>> TransformCompleted;

		#endregion

		#region Abstract Methods

		/// <summary>
		/// Begins to transform the specified input value to output value.
		/// </summary>
		/// <param name="value1">The input value.</param>
		/// <param name="onSuccess">When the function returns successfully, the caller should invoke the specified action to convey the result.</param>
		/// <param name="onFailure">When the function raises an exception, the caller should invoke the specified action to convey the exception.</param>
		/// <remarks><<NOTE>> Please do not call this method directly.</remarks>
		protected abstract void TransformThen(TIn1 value1, Action<TOut> onSuccess, Action<Exception> onFailure);

		#endregion

		#region Explicit Implementation

		/// <summary>
		/// Begins to transform the specified input value to output value with asynchronous operation.
		/// </summary>
		/// <param name="value1">The input value.</param>
		void IAsyncTransformer<TIn1, TOut>.TransformAsync(TIn1 value1)
		{
			// A null handle skips synchronization; success and failure both raise
			// TransformCompleted, a failure carrying default(TOut) as the result.
			this.TransformThen(
				value1,
				(SystemWaitHandle)null,
				(result) => this.OnTransformCompleted(new ResultEventArgs<TOut>(result, null)),
				(error) => this.OnTransformCompleted(new ResultEventArgs<TOut>(default(TOut), error))
			);
		}

		/// <summary>
		/// Begins to transform the specified input value to output value.
		/// </summary>
		/// <param name="value1">The input value.</param>
		/// <param name="waitHandle">The wait handle, or <c>null</c> to disregard synchronization control.</param>
		/// <param name="onSuccess">When the function returns successfully, the caller should invoke the specified action to convey the result.</param>
		/// <param name="onFailure">When the function raises an exception, the caller should invoke the specified action to convey the exception.</param>
		/// <remarks><<NOTE>> Please do not call this method directly.</remarks>
		public void TransformThen(TIn1 value1, SystemWaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure)
		{
			// Both callbacks are required, because the wrapping and the abstract overload invoke
			// them without further checks.
			if(onSuccess == null)
				throw new ArgumentNullException("onSuccess");
			if(onFailure == null)
				throw new ArgumentNullException("onFailure");

			Action<TOut> actionSuccess;
			Action<Exception> actionFailure;
			if(waitHandle != null)
			{
				// The caller's callback runs before Set, so a waiter resumes only after the result
				// or error has been stored; if the callback throws, the handle is never set.
				actionSuccess = x => {onSuccess(x); waitHandle.Set();};
				actionFailure = x => {onFailure(x); waitHandle.Set();};
			}
			else
			{
				actionSuccess = onSuccess;
				actionFailure = onFailure;
			}

			TransformThen(value1, actionSuccess, actionFailure);
		}

		/// <summary>
		/// Begins to transform the specified input value to output value with synchronous operation.
		/// </summary>
		/// <param name="value">The input value.</param>
		/// <returns>The result of data transformation.</returns>
		TOut ITransformer<TIn1, TOut>.Transform(TIn1 value)
		{
			// Captured by the callbacks; read only after the wait, so the write from any thread is
			// visible here.
			TOut retVal = default(TOut);
			Exception error = null;
			using(var waitHandle = new EventWaitHandleProvider().GetItem("TransformThen", EventResetMode.ManualReset, false))
			{
				this.TransformThen(
					value,
					waitHandle,
					result => retVal = result,
					err => error = err
				);
				// Blocks until one of the callbacks has run and set the handle; the implementation
				// may complete on another thread or before this call returns, since the handle is
				// created unsignaled in manual-reset mode.
				waitHandle.WaitOne();
			}

			// The failure is rethrown on the calling thread, which replaces the exception's
			// original stack trace.
			if(error != null)
				throw error;

			return retVal;
		}

		#endregion

		#region Event Invokers

		/// <summary>
		/// Called when a transformation is completed.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnTransformCompleted(ResultEventArgs<TOut> e)
		{
			// Copying to a local keeps a concurrent unsubscribe from nulling the delegate between
			// the check and the call.
			var eventData = this.TransformCompleted;
			if(eventData != null)
			{
				eventData(this, e);
			}
		}

		#endregion
	}
}
