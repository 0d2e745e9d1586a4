/*
 * Wraps an existing SafeHandle so its native handle can be used through a second SafeHandle,
 * holding one added reference on the wrapped handle until this one is disposed.
 */
using System;
using System.Threading;

namespace System.Runtime.InteropServices
{
	public class SharedSafeHandle : SafeHandle
	{
		private static readonly IntPtr _InvalidValue = new IntPtr(-1);

		private readonly SafeHandle _SafeHandle;

		public override bool IsInvalid { get { return !_HasRef || _SafeHandle.IsInvalid; } }

		private bool _HasRef;
		private object _SyncRoot = new object();

		/// <summary>
		/// Passing false for ownership means the base never calls ReleaseHandle; an invalid wrapped
		/// handle gets no reference and leaves this handle at -1.
		/// </summary>
		public SharedSafeHandle(SafeHandle safeHandle) : base(_InvalidValue, false)
		{
			if (safeHandle == null)
			{
				throw new ArgumentNullException("safeHandle");
			}

			this._SafeHandle = safeHandle;
			if (_SafeHandle.IsClosed)
			{
				throw new InvalidOperationException("SafeHandle is closed");
			}
			if (!_SafeHandle.IsInvalid)
			{
				_SafeHandle.DangerousAddRef(ref this._HasRef);
				if (!_HasRef)
				{
					throw new InvalidOperationException("Unable to add reference");
				}
				SetHandle(_SafeHandle.DangerousGetHandle());
			}
		}

		protected override void Dispose(bool disposing)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(_SyncRoot, ref lockTaken);
				// The lock and flag release the reference once, even if Dispose runs more than
				// once.
				if (_HasRef)
				{
					_SafeHandle.DangerousRelease();
					_HasRef = false;
				}
			}
			finally
			{
				if (lockTaken) Monitor.Exit(_SyncRoot);
			}
			base.Dispose(disposing);
		}

		protected override bool ReleaseHandle()
		{
			throw new NotSupportedException();
		}
	}
}
