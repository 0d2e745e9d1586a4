/*
 * Grants access to one shared value under a monitor lock. Acquiring enters the lock and hands out
 * a handle with a fresh Guid, and releasing the handle, directly or by disposing it, removes that
 * Guid and exits the lock. Because monitors are reentrant, the holding thread can acquire several
 * handles. Each must be released on that same thread before another thread can enter.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Threading {

	public class SharedResourceHandler<T> {

		private readonly object _SyncRoot = new Object();

		private T _Value;

		private readonly HashSet<Guid> _Holders = new HashSet<Guid>();

		protected virtual T Value {
			get {
				return _Value;
			}
		}

		/// <summary>
		/// Leaves the stored value at its default, for subclasses that supply Value by overriding
		/// it.
		/// </summary>
		protected SharedResourceHandler() {
			// Empty
		}

		public SharedResourceHandler(T value) {
			_Value = value;
		}

		public ISharedResource<T> Acquire() {
			Monitor.Enter(_SyncRoot);
			return OnAcquire();
		}

		public bool TryAcquire(out ISharedResource<T> result) {
			result = null;
			// TryEnter does not wait, so this returns false at once when another thread holds the
			// lock.
			if (Monitor.TryEnter(_SyncRoot)) result = OnAcquire();
			return (result != null);
		}

		protected virtual ISharedResource<T> OnAcquire() {
			var r = new SharedResource(this);
			try {
				// Every outstanding holder's id is kept, so each handle's release exits the
				// monitor once.
				_Holders.Add(r.Id);
			} catch {
				r.Dispose();
				throw;
			}
			return r;
		}

		public void Release(ISharedResource<T> resource) {
			if (resource == null) throw new ArgumentNullException("resource");
			OnRelease(resource);
		}

		protected virtual void OnRelease(ISharedResource<T> resource) {
			if (resource == null) throw new ArgumentNullException("resource");
			// A held handle is dropped from the holders; one that is not currently held throws here.
			if (!_Holders.Remove(resource.Id)) throw new ArgumentException("Resource is not valid", "resource");
			Monitor.Exit(_SyncRoot);
		}

		internal class SharedResource : Disposable, ISharedResource<T> {

			private readonly Guid _Id = Guid.NewGuid();

			private readonly SharedResourceHandler<T> _Handler;

			public SharedResource(SharedResourceHandler<T> handler) {
				_Handler = handler;
			}

			public T Value {
				get {
					EnsureNotDisposed();
					return _Handler.Value;
				}
			}

			public Guid Id {
				get {
					return _Id;
				}
			}

			protected override void Dispose(Boolean disposing) {
				_Handler.Release(this);
			}

		}

	}

}
