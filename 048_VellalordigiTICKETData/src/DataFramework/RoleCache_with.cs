#region Using Clauses

using System;

using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Threading;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	partial class RoleCache : IChangeSetResolver
	{
		private IDatabaseObject ServerTemplate
		{
			get
			{
				// A new template on every read, so each resolve gets its own unshared object.
				return new Role(DataFrameworkObject.AllAvailableTemplateParts)
				       	{Active = true};
			}
		}

		#region Public Methods

		/// <summary>
		/// Begins the GetExists method. 
		/// </summary>
		/// <param name="credentials">IApplicationCredentials object.</param>
		/// <param name="callback">An AsyncCallback to be fired once async processing is complete.</param>
		/// <param name="state">Optional State object.</param>
		/// <returns>An IAsyncResult object.</returns>
		public IAsyncResult BeginGetTargetExists(
			IApplicationCredentials credentials, AsyncCallback callback, object state)
		{
			return BeginGetExists(credentials, callback, state);
		}

		IAsyncResult IChangeSetResolver.BeginTryResolveChangeSet(
			IApplicationCredentials credentials, IChangeSet changeSet, AsyncCallback callback, object state)
		{
			// Checked here so a null fails on the caller's thread instead of inside the async
			// work.
			if (credentials == null)
			{
				throw new ArgumentNullException("credentials");
			}
			DebugX.WriteLine("{0}.BeginTryResolveChangeSet()", GetType().Name);

			// The template is built now, on the calling thread, and passed to TryResolveChangeSet
			// with the credentials and change set.
			return AsyncResult.Begin(callback, state, (Func<IApplicationCredentials, IChangeSet, IDatabaseObject, bool>)TryResolveChangeSet, credentials, changeSet, ServerTemplate);
		}

		/// <summary>
		/// Ends the GetExists method.
		/// </summary>
		/// <param name="ar">IAsyncResult object.</param>
		/// <param name="error">Exception object. Only set if exception is encountered.</param>
		/// <returns>True if the target exists, False otherwise.</returns>
		public bool EndGetTargetExists(IAsyncResult ar, out Exception error)
		{
			return EndGetExists(ar, out error);
		}

		bool IChangeSetResolver.EndTryResolveChangeSet(IAsyncResult ar, out Exception error)
		{
			DebugX.WriteLine("{0}.EndTryResolveChangeSet()", GetType().Name);
			return AsyncResult.End(ar, false, out error);
		}

		DateTime? IChangeSetResolver.LastCheckDate
		{
			get
			{ return LastCheckDate;}
		}

		Type IChangeSetResolver.ObjectType
		{
			get
			{return ObjectType;}
		}
		#endregion
	}
}
