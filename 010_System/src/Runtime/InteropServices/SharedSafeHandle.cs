using System;

namespace System.Runtime.InteropServices
{
	/// <summary>
	/// Borrows the handle of another SafeHandle. It holds a reference on it so the handle stays
	/// open while this wrapper lives, but it never owns or closes it.
	/// </summary>
	public class SharedSafeHandle : SafeHandle
	{
		private readonly SafeHandle _SafeHandle;
		private readonly object _SyncRoot = new object();
		private bool _HasRef;

		/// <summary>
		/// Gets a value that indicates whether the handle is invalid.
		/// </summary>
		public override bool IsInvalid
		{
			get { return (!_HasRef) || _SafeHandle.IsInvalid; }
		}

		/// <summary>
		/// Throws if the source is null or already closed. An invalid source is accepted but takes
		/// no reference, so this wrapper then reports itself invalid.
		/// </summary>
		public SharedSafeHandle(SafeHandle safeHandle)
			: base(_InvalidValue, false)
		{
			if (safeHandle == null) { throw new ArgumentNullException("safeHandle"); }
			_SafeHandle = safeHandle;
			if (_SafeHandle.IsClosed) { throw new InvalidOperationException("SafeHandle is closed"); }
			if (!_SafeHandle.IsInvalid)
			{
				_SafeHandle.DangerousAddRef(ref _HasRef);
				if (!_HasRef) { throw new InvalidOperationException("Unable to add reference"); }
				// The raw value is copied only once the reference is held, so the source cannot
				// close it in between.
				base.SetHandle(_SafeHandle.DangerousGetHandle());
			}
		}

		/// <summary>
		/// Marks a handle for releasing and freeing system resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> if the handle is explicitly being disposed;<c>false</c> if the garbage collector is doing it.</param>
		protected override void Dispose(bool disposing)
		{
			// The lock and the cleared flag mean the reference is released at most once, even with
			// repeated or concurrent Dispose calls.
			lock (_SyncRoot)
			{
				if (_HasRef)
				{
					_SafeHandle.DangerousRelease();
					_HasRef = false;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// When overridden in a derived class, executes the code required to free the handle.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the handle is released successfully; otherwise, in the
		/// event of a catastrophic failure, <c>false</c>. In this case, it
		/// generates a releaseHandleFailed MDA Managed Debugging Assistant.
		/// </returns>
		protected override bool ReleaseHandle()
		{
			// The base is built with ownsHandle false, so the runtime does not call this; the
			// borrowed handle is freed by its own owner.
			throw new NotSupportedException();
		}

		// Keep it as a readonly field to help the JIT compiler to optimise code that checks for invalid handle values.
		private static readonly IntPtr _InvalidValue = new IntPtr(-1);
	}
}
