using System;

namespace Vellalor.Activity.Utils
{
	/// <summary>
	/// Simple base class that provides disposable pattern correctly
	/// </summary>
	/// <seealso cref="System.IDisposable" />
	public abstract class Disposable : IDisposable
	{
		/// <summary>
		/// Indicates if the Suppress finalize has been called on the class
		/// </summary>
		private Boolean _SuppressFinalize;

		/// <summary>
		/// Gets a value indicating whether this instance is disposed.
		/// </summary>
		/// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
		protected Boolean IsDisposed
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is disposing.
		/// </summary>
		/// <value><c>true</c> if this instance is disposing; otherwise, <c>false</c>.</value>
		protected Boolean IsDisposing
		{
			get;
			private set;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Disposable" /> class.
		/// </summary>
		protected Disposable()
		{
		}

		/// <summary>
		/// Publicly-callable dispose method.  Suppresses finalization etc.
		/// </summary>
		public void Dispose()
		{
			if (IsDisposed || IsDisposing)
			{
				return;
			}

			// IsDisposing stays true during DisposeImpl, so EnsureNotDisposed throws
			// InvalidOperationException from code reached during teardown.
			IsDisposing = true;
			try
			{
				DisposeImpl(true);
				// Reached only if DisposeImpl does not throw; on an exception the finalizer stays
				// registered, yet IsDisposed is still set in the finally block.
				GC.SuppressFinalize(this);
			}
			finally
			{
				IsDisposing = false;
				// Set even when disposal throws, so the object is never treated as usable again.
				IsDisposed = true;
			}
		}

		/// <summary>
		/// Dispose implementation
		/// </summary>
		/// <param name="disposing">if set to <c>true</c> [disposing].</param>
		private void DisposeImpl(Boolean disposing)
		{
			OnDisposeBegin(disposing);
			try
			{
				Dispose(disposing);
			}
			finally
			{
				// In a finally block so the end hook runs even when Dispose(bool) throws.
				OnDisposeEnd(disposing);
			}
		}

		/// <summary>
		/// The ensure not disposed
		/// </summary>
		protected void EnsureNotDisposed()
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}

			if (IsDisposing)
			{
				throw new InvalidOperationException("Object '" + GetType().Name + "' is in the process of being disposed");
			}
		}

		/// <summary>
		/// Called when [dispose begin].
		/// </summary>
		/// <param name="disposing">if set to <c>true</c> [disposing].</param>
		protected virtual void OnDisposeBegin(Boolean disposing)
		{
		}

		/// <summary>
		/// Called when [dispose end].
		/// </summary>
		/// <param name="disposing">if set to <c>true</c> [disposing].</param>
		protected virtual void OnDisposeEnd(Boolean disposing)
		{
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="Disposable" /> class.
		/// </summary>
		~Disposable()
		{
			IsDisposing = true;
			try
			{
				// Passes false, so overrides must touch only unmanaged state here; managed objects
				// may already be finalized.
				DisposeImpl(false);
			}
			finally
			{
				IsDisposing = false;
				IsDisposed = true;
			}
		}

		/// <summary>
		/// Disposable components are handled in Dispose method.
		/// </summary>
		/// <param name="disposing">if set to <c>true</c> [disposing].</param>
		protected virtual void Dispose(Boolean disposing)
		{ }

		/// <summary>
		/// Tries to dispose the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public static Boolean TryDispose(Object value)
		{
			var disposable = value as IDisposable;
			if (disposable != null)
			{
				// Calls Dispose on every call; repeated calls depend on the target tolerating
				// them.
				disposable.Dispose();
			}

			// do not wrap this one or caller will not be aware that value is not disposable !

			return disposable != null;
		}
	}
}
