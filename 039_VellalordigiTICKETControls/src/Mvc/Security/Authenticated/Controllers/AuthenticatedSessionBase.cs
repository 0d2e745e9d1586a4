/*
 * Holds a user session as a controller: it stores optional device credentials and the current
 * user, and reports authentication by whether a user is set. Close runs once: it asks the first
 * ICloseApprover among its descendants to close, clears the user and raises Closed. Ensure and
 * TryUpdate are left to subclasses and are also exposed as Begin/End asynchronous pairs built on
 * AsyncResult.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.Security.Authenticated.Controllers
{
	using System;
	using System.Linq;
	using System.Threading;
	using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
	using Vellalor.digiTICKET.Controls.Mvc.Controllers;
	using Vellalor.digiTICKET.Data;
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Annotations;
	using Vellalor.digiTICKET.Utilities.Threading;

	/// <summary>
	/// Represents an authenticated user session.
	/// </summary>
	public abstract class AuthenticatedSessionBase<TUser> : SelectableController, IAuthenticatedSession<TUser> where TUser : class
	{
		private TUser _CurrentUser;
		/// <summary>
		/// Close guard: it is 0 until the first Close call atomically flips it to 1, and it is
		/// never reset.
		/// </summary>
		private Int32 _IsClosing;
		private EventHandler _Closed;
		private IApplicationUserDeviceCredentials _Credentials;

		/// <summary>
		/// Gets the credentials.
		/// </summary>
		/// <value>
		/// The credentials.
		/// </value>
		protected IApplicationUserDeviceCredentials Credentials
		{
			get { return _Credentials; }
			private set { _Credentials = value; }
		}

		protected Boolean IsClosing
		{
			get { return _IsClosing == 1; }
		}

		protected AuthenticatedSessionBase()
		{
		}

		protected AuthenticatedSessionBase(IApp application, [CanBeNull] IApplicationUserDeviceCredentials credentials)
			: base(application)
		{
			this.Credentials = credentials;
		}

		protected AuthenticatedSessionBase(IApp application, IApplicationUserDeviceCredentials credentials, TUser user)
			: this(application, credentials)
		{
			_CurrentUser = user;
		}

		public IApp Application
		{
			get
			{
				return (IApp)this.Owner;
			}
		}

		Object IAuthenticatedSession.CurrentUser
		{
			get { return this.CurrentUser; }
		}

		public Boolean IsAuthenticated
		{
			// Reads the field directly, so unlike CurrentUser it does not throw when no user is
			// set or the session is disposed.
			get { return _CurrentUser != null; }
		}

		public TUser CurrentUser
		{
			get
			{
				// Throws when the session is disposed or disposing, or when no user is set, for
				// example after Close has unauthenticated.
				this.EnsureCurrentUser();
				return _CurrentUser;
			}
		}

		/// <summary>
		/// Occurs when this instance is closed.
		/// </summary>
		public event EventHandler Closed
		{
			add
			{
				EventHandler oldValue;
				EventHandler _value;
				// Lock-free add: it retries until the delegate read is still the stored one at the
				// moment the combined delegate is swapped in, so concurrent adds and removes are
				// not lost.
				do
				{
					oldValue = _Closed;
					_value   = (EventHandler)Delegate.Combine(oldValue, value);
				}
				while (oldValue != Interlocked.CompareExchange(ref _Closed, _value, oldValue));
			}
			remove
			{
				EventHandler oldValue;
				EventHandler _value;
				do
				{
					oldValue = _Closed;
					// Uses the same compare-exchange retry as add; removing a handler that was
					// never added leaves the delegate unchanged.
					_value   = (EventHandler)Delegate.Remove(oldValue, value);
				}
				while (oldValue != Interlocked.CompareExchange(ref _Closed, _value, oldValue));
			}
		}

		public virtual Boolean CanClose
		{
			get
			{
				ICloseApprover closeApprover;
				// With no approver among the descendants the session can close; otherwise only the
				// first approver found decides.
				return !this.GetDescendants().OfType<ICloseApprover>().TryGetFirst(out closeApprover) || closeApprover.CanClose;
			}
		}

		public virtual void Close()
		{
			// Only the first caller gets 0 back and runs the close; later or concurrent calls
			// return without doing anything.
			if (Interlocked.CompareExchange(ref _IsClosing, 1, 0) == 0)
			{
				ICloseApprover closeApprover;
				if (this.GetDescendants().OfType<ICloseApprover>().TryGetFirst(out closeApprover))
				{
					closeApprover.Close();
				}

				// The user is cleared before Closed is raised, so handlers already see
				// IsAuthenticated as false.
				this.Unauthenticate();
				this.OnClosed();
			}
		}

		public virtual IAsyncResult BeginEnsure(IApplicationCredentials credentials, AsyncCallback callback, Object state)
		{
			if (credentials == null)
			{
				throw new ArgumentNullException("credentials");
			}

			DebugX.WriteLine("{0}.BeginEnsureComponent()", this.GetType().Name);
			// Ensure runs through AsyncResult.Begin; EndEnsure reports any failure through its
			// error output.
			return AsyncResult.Begin(callback, state, (Action<IApplicationCredentials>)this.Ensure, credentials);
		}

		public virtual void EndEnsure(IAsyncResult ar, out Exception error)
		{
			DebugX.WriteLine("{0}.EndEnsureComponent()", this.GetType().Name);
			AsyncResult.End(ar, out error);
		}

		protected abstract void Ensure(IApplicationCredentials credentials);

		public virtual IAsyncResult BeginTryUpdate(IApplicationCredentials credentials, AsyncCallback callback, Object state)
		{
			if (credentials == null)
			{
				throw new ArgumentNullException("credentials");
			}

			DebugX.WriteLine("{0}.BeginTryUpdate()", this.GetType().Name);
			return AsyncResult.Begin(callback, state, (Func<IApplicationCredentials, Boolean>)this.TryUpdate, credentials);
		}

		public virtual Boolean EndTryUpdate(IAsyncResult ar, out Exception error)
		{
			DebugX.WriteLine("{0}.EndTryUpdate()", this.GetType().Name);
			return AsyncResult.End(ar, false, out error);
		}

		protected abstract Boolean TryUpdate(IApplicationCredentials credentials);

		public Boolean IsAuthorizedToUpdate(IApplicationCredentials credentials)
		{
			if (credentials == null)
			{
				throw new ArgumentNullException("credentials");
			}

			// Any non-null credentials are accepted.
			return true;
		}

		private void EnsureCurrentUser()
		{
			this.EnsureNotDisposed();
			this.EnsureNotDisposing();

			if (_CurrentUser == null)
			{
				throw new InvalidOperationException("Current user not set");
			}
		}

		protected virtual void OnClosed()
		{
			// The handler is copied to a local so that a concurrent remove between the null check
			// and the call cannot leave it null.
			var _closed = _Closed;
			if (_closed != null)
			{
				_closed(this, EventArgs.Empty);
			}
		}

		protected virtual void Unauthenticate()
		{
			this.UpdateCurrentUser(null);
		}

		protected virtual void UpdateCurrentUser(TUser user)
		{
			_CurrentUser = user;
		}

		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				// The user reference is dropped only on explicit disposal; the finalizer path
				// leaves fields alone.
				_CurrentUser = null;
			}

			base.Dispose(disposing);
		}
	}
}
