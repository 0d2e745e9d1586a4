/*
 * Controls the lifetime of one visual part through a small atomic state machine. The part moves
 * from ready to creating to created to destroying, then back to ready or to a final destroyed
 * state. Creation and destruction run through caller-supplied delegates and are marshalled to the
 * UI thread when called elsewhere. A caller that arrives during creation is parked on a
 * thread-pool retry by WaitState. SetPart installs an externally built part and raises
 * PartChanged, followed by Changed. Dispose destroys the current part and then rejects further
 * public calls.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls.Mvc {
	public class SynchronizedVisualPart<TPart> : IDisposable where TPart : class {
		#region Events

		public event EventHandler<ValueChangedEventArgs> Changed;

		public event EventHandler<ValueChangedEventArgs<TPart>> PartChanged;

		#endregion

		#region Nested Types

		/// <summary>
		/// One-shot helper that runs a retry on a pool thread while the caller blocks on an event.
		/// Results and errors are copied back and the error is rethrown on the caller's thread.
		/// _MethodCalled makes a second call on the same instance throw.
		/// </summary>
		private class WaitState {
			#region Fields

			Int32 _MethodCalled;
			Exception _TryError;
			ViewContext _TryGetValueContext;
			TPart _TryGetValueResult;
			SynchronizedVisualPart<TPart> _TryOwner;

			Boolean _TryReturn;

			#endregion

			#region Methods

			public Boolean TryDestroy ([NotNull] SynchronizedVisualPart<TPart> owner) {
				if (owner == null) {
					throw new ArgumentNullException("owner");
				}

				if (Interlocked.CompareExchange(ref _MethodCalled, value: 1, comparand: 0) != 0) {
					throw new InvalidOperationException("Method already called");
				}

				using (var handle = new ManualResetEvent(initialState: false)) {
					_TryOwner = owner;

					// The owner must be stored before queuing, because the pool thread reads it.
					ThreadPool.QueueUserWorkItem(TryDestroyThread, handle);

					handle.WaitOne();
				}

				_TryOwner = null;

				var error = Interlocked.Exchange(ref _TryError, value: null);

				if (error != null) {
					throw error;
				}

				return _TryReturn;
			}

			#endregion

			#region Overridables

			void TryDestroyThread (Object state) {
				var stateHandle = (WaitHandle)state;

				try {
					try {
						// The short sleep lets a concurrent create or destroy progress before
						// retrying.
						Thread.Sleep(millisecondsTimeout: 10);

						_TryReturn = _TryOwner.TryDestroyVisualPart();
					} catch (Exception error) {
						_TryError = error;
					}
				} finally {
					// Set runs in a finally block, so the waiting caller is released even when the
					// retry throws.
					stateHandle.Set();
				}
			}

			#endregion

			#region Methods

			public Boolean TryGetValue ([NotNull] SynchronizedVisualPart<TPart> owner, ViewContext context, out TPart result) {
				if (owner == null) {
					throw new ArgumentNullException("owner");
				}

				if (Interlocked.CompareExchange(ref _MethodCalled, value: 1, comparand: 0) != 0) {
					throw new InvalidOperationException("Method already called");
				}

				using (var handle = new ManualResetEvent(initialState: false)) {
					_TryOwner         = owner;
					_TryGetValueContext = context;

					ThreadPool.QueueUserWorkItem(TryGetValueThread, handle);

					handle.WaitOne();
				}

				_TryOwner           = null;
				_TryGetValueContext = null;

				// The result is taken before the error check, so an out value is assigned even
				// when an exception is rethrown.
				result = Interlocked.Exchange(ref _TryGetValueResult, value: null);

				var error = Interlocked.Exchange(ref _TryError, value: null);

				if (error != null) {
					throw error;
				}

				return _TryReturn;
			}

			#endregion

			#region Overridables

			void TryGetValueThread (Object state) {
				var stateHandle = (WaitHandle)state;

				try {
					try {
						Thread.Sleep(millisecondsTimeout: 10);

						// If the state is still creating, this re-entry creates a fresh WaitState
						// and waits again. Calls keep chaining until creation finishes.
						_TryReturn = _TryOwner.TryGetOrCreateVisualPart(_TryGetValueContext, out _TryGetValueResult);
					} catch (Exception error) {
						_TryError = error;
					}
				} finally {
					stateHandle.Set();
				}
			}

			#endregion
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The three delegates supply the controller-state check used before creating, the part
		/// factory, and the part disposal.
		/// </summary>
		public SynchronizedVisualPart ([NotNull] Func<ControllerStates, Boolean>     isControllerStateMethod,
		                               [NotNull] TryGetValueDelegate<ViewContext, TPart> tryCreatePartMethod,
		                               [NotNull] Action<TPart>          destroyPartMethod)
		{
			if (isControllerStateMethod == null) {
				throw new ArgumentNullException("isControllerStateMethod");
			}

			if (tryCreatePartMethod == null) {
				throw new ArgumentNullException("tryCreatePartMethod");
			}

			if (destroyPartMethod == null) {
				throw new ArgumentNullException("destroyPartMethod");
			}

			_IsControllerStateMethod = isControllerStateMethod;
			_TryCreatePartMethod       = tryCreatePartMethod;
			_DestroyPartMethod         = destroyPartMethod;
		}

		#endregion

		#region IDisposable Implementation

		public void Dispose () {
			OnDispose();

			// There is no finalizer in this class; suppressing finalization only affects derived
			// types that add one.
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Methods

		void DestroyVisualPart (TPart value) {
			Debug.WriteLine("{0}.DestroyVisualPart {1}", GetHashCode(), value.GetType().Name);

			_DestroyPartMethod(value);
		}

		Boolean IsControllerState (ControllerStates value) {
			return _IsControllerStateMethod(value);
		}

		protected virtual void OnChanged (ValueChangedEventArgs e) {
			var handler = Changed;

			if (handler != null) {
				handler(this, e);
			}
		}

		protected virtual void OnPartChanged (ValueChangedEventArgs<TPart> e) {
			var handler = PartChanged;

			if (handler != null) {
				handler(this, e);
			}

			OnChanged(e);
		}

		/// <summary>
		/// The old part is destroyed first, which returns the state to ready unless the part is
		/// single-use or disposal is under way. The new part is then accepted only from ready.
		/// Example: with IsSingleUse set, replacing an existing part leaves the state as destroyed
		/// and the call throws InvalidOperationException.
		/// </summary>
		protected virtual void OnVisualPartChanged (TPart oldValue, TPart newValue) {
			if (oldValue != null) {
				TryDestroyVisualPart(oldValue);
			}

			if (newValue != null) {
				if (Interlocked.CompareExchange(ref _State, value: STATE_CREATE_END, comparand: STATE_READY) !=
				    STATE_READY)
				{
					throw new InvalidOperationException("Invalid state");
				}

				_VisualPart = newValue;
			}

			// The event is raised even when newValue is null, which signals that the part was
			// cleared.
			OnPartChanged(new ValueChangedEventArgs<TPart>(newValue));
		}

		public void SetPart (TPart value) {
			EnsureNotDisposed();

			// TPart is constrained to class, so == compares references here.
			if (_VisualPart == value) {
				return;
			}

			var oldValue = _VisualPart;

			OnVisualPartChanged(oldValue, value);
		}

		Boolean TryCreateVisualPart (ViewContext context, out TPart result) {
			var returnValue = UiThread.InvokeRequired
			                  ? UiThread.Invoke<ViewContext, TPart, Boolean>(TryCreateVisualPart, context, out result)
			                  : _TryCreatePartMethod(context, out result);

			if (returnValue) {
				Debug.WriteLine("{0}.CreateVisualPart {1}", GetHashCode(), result.GetType().Name);
			}

			return returnValue;
		}

		public Boolean TryDestroyVisualPart () {
			EnsureNotDisposed();

			return (_VisualPart != null) && TryDestroyVisualPart(_VisualPart);
		}

		Boolean TryDestroyVisualPart ([NotNull] TPart part) {
			if (part == null) {
				throw new ArgumentNullException("part");
			}

			Boolean returnValue;

			if (UiThread.InvokeRequired) {
				returnValue = UiThread.Invoke<TPart, Boolean>(TryDestroyVisualPart, part);
			} else {
				// Only a created part can move to destroying. Every other state returns false or
				// throws without calling the destroy delegate.
				switch (Interlocked.CompareExchange(ref _State, value: STATE_DESTROY_BEGIN, comparand: STATE_CREATE_END)) {
					case STATE_READY: {
						returnValue = false;
						break;
					}

					case STATE_CREATE_BEGIN: {
						// Creation is still running and needs this thread to finish, so blocking
						// here cannot succeed; nothing is destroyed now.
						returnValue = false;

						break;
					}

					case STATE_CREATE_END: {
						try {
							DestroyVisualPart(part);

							returnValue = true;
						} catch (Exception error) {
							returnValue = false;

							ExceptionHandler.Handle(error);
						} finally {
							// The state is reset even when the delegate throws. Single-use parts
							// and disposal end in the final state, and all other cases return to
							// ready so the part can be recreated.
							Interlocked.Exchange(ref _State,
							                     (IsSingleUse || _IsDisposing)
								                     ? STATE_DESTROY_END
								                     : STATE_READY);

							// The field is cleared only when the destroyed part is the current
							// one.
							if (ReferenceEquals(part, _VisualPart)) {
								_VisualPart = default(TPart);
							}
						}

						break;
					}

					case STATE_DESTROY_BEGIN:
					case STATE_DESTROY_END: {
						returnValue = false;
						break;
					}

					default: {
						throw new InvalidOperationException("Invalid state");
					}
				}
			}

			return returnValue;
		}

		public Boolean TryGetExistingVisualPart (out TPart result) {
			EnsureNotDisposed();

			// A part still being created, or already being destroyed, is reported as absent.
			result = IsCreated
			         ? _VisualPart
			         : default(TPart);

			return result != null;
		}

		public Boolean TryGetOrCreateVisualPart (ViewContext context,
		                                         out TPart    result) {
			EnsureNotDisposed();

			Boolean returnValue;

			// A null context, or a controller that reports its dispose as finished, returns false
			// without touching the state.
			if (context != null && !IsControllerState(ControllerStates.ControllerDisposeEnd)) {
				switch (Interlocked.CompareExchange(ref _State, value: STATE_CREATE_BEGIN, comparand: STATE_READY)) {
					case STATE_READY: {
						try {
							TPart part;

							if (TryCreateVisualPart(context, out part)) {
								result = _VisualPart = part;

								Interlocked.Exchange(ref _State, STATE_CREATE_END);

								returnValue = true;
							} else {
								// A declined creation returns to ready so a later call can try
								// again. The exception path below does the same after handing the
								// error to ExceptionHandler.
								result = _VisualPart = default(TPart);

								Interlocked.Exchange(ref _State, STATE_READY);

								returnValue = false;
							}
						} catch (Exception error) {
							result = _VisualPart = default(TPart);

							Interlocked.Exchange(ref _State, STATE_READY);

							returnValue = false;

							ExceptionHandler.Handle(error);
						}

						break;
					}

					case STATE_CREATE_BEGIN: {
						returnValue = new WaitState().TryGetValue(this, context, out result);

						break;
					}

					case STATE_CREATE_END:
					// During destruction the existing part is still returned as a success.
					case STATE_DESTROY_BEGIN: {
						result      = _VisualPart;
						returnValue = true;

						break;
					}

					case STATE_DESTROY_END: {
						result      = default(TPart);
						returnValue = false;

						break;
					}

					default: {
						throw new InvalidOperationException("Invalid state");
					}
				}
			} else {
				result      = default(TPart);
				returnValue = false;
			}

			return returnValue;
		}

		void EnsureNotDisposed () {
			if (_IsDisposed) {
				throw new ObjectDisposedException(GetType().Name);
			}
		}

		void OnDispose () {
			// _IsDisposing makes the destroy step end in the final state rather than ready.
			// Because _IsDisposed is not set yet, the public destroy call still passes
			// EnsureNotDisposed.
			_IsDisposing = true;

			TryDestroyVisualPart();

			_IsControllerStateMethod = null;
			_TryCreatePartMethod       = null;
			_IsDisposed                = true;
			_IsDisposing               = false;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Transitions between these values go through Interlocked on _State. The Is* properties
		/// read it without synchronization.
		/// </summary>
		const Int32 STATE_CREATE_BEGIN  = 1;
		const Int32 STATE_CREATE_END    = 2;
		const Int32 STATE_DESTROY_BEGIN = 3;
		const Int32 STATE_DESTROY_END   = 4;
		const Int32 STATE_READY         = 0;

		Int32 _State;

		Action<TPart>                                 _DestroyPartMethod;
		Func<ControllerStates, Boolean>                       _IsControllerStateMethod;
		TryGetValueDelegate<ViewContext, TPart> _TryCreatePartMethod;
		Boolean                                       _IsDisposed;
		Boolean                                       _IsDisposing;
		TPart                                         _VisualPart;
		Boolean                                       _IsSingleUse;
		#endregion

		#region Properties

		public Boolean IsCreated {
			get {
				return _State == STATE_CREATE_END;
			}
		}

		public Boolean IsCreating {
			get {
				return _State == STATE_CREATE_BEGIN;
			}
		}

		public Boolean IsDestroyed {
			get {
				return _State == STATE_DESTROY_END;
			}
		}

		public Boolean IsDestroying {
			get {
				return _State == STATE_DESTROY_BEGIN;
			}
		}

		public Boolean IsPending {
			get {
				return _State == STATE_READY;
			}
		}

		/// <summary>
		/// When true, the first successful destroy is final, and later create calls return false.
		/// </summary>
		public Boolean IsSingleUse {
			get => _IsSingleUse;
			set => _IsSingleUse = value;
		}

		#endregion
	}
}
