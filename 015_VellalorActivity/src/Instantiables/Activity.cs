using System;
using System.Threading.Tasks;

namespace Vellalor.Activity.Instantiables
{
	public abstract class Activity : IActivity
	{
		private bool _IsDisposed;

		public ISequence ParentSequence { get; private set; }

		public virtual async Task<InvocationResult> InvokeAsync(ISequence parentInstance)
		{
			// Set before the work starts so OnInvoke can read the parent.
			ParentSequence = parentInstance;

			// A throwing OnInvoke becomes a failed result carrying the exception instead of
			// propagating to the caller.
			try
			{
				await Task.Run(new Action(OnInvoke));
				return new InvocationResult(true, null);
			}
			catch (Exception ex)
			{
				return new InvocationResult(false, ex);
			}
		}

		public void Dispose()
		{
			if (!_IsDisposed)
			{
				//Do not change this code to a dispose pattern.
				//We do need it to be controlled and not as a dispose pattern that can be changed.
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		~Activity()
		{
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (_IsDisposed)
			{ return; }

			if (disposing)
			{
			}
			_IsDisposed = true;
		}

		protected abstract void OnInvoke();
	}
}
