/*
 * Lets the court date rule cache act as a change-set resolver through Begin/End asynchronous
 * pairs, where each End call takes the IAsyncResult returned by its matching Begin. The resolve
 * path builds a fresh server query template on every call and passes it, with the credentials and
 * change set, to TryResolveChangeSet through AsyncResult.
 */
namespace Vellalor.digiTICKET.Data.DataFramework
{
    using System;

    using Vellalor.digiTICKET.Data.DataObjects;
    using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Threading;

    public partial class CourtDateRuleCache
    {
        /// <summary>
        /// Selects active rules whose end date is later than midnight at the start of yesterday
        /// (today minus 24 hours).
        /// </summary>
        private IDatabaseObject ServerTemplate
        {
            get
            {
                var result = new CourtDateRule(DataFrameworkObject.AllAvailableTemplateParts) { Active = true };
                result.SelectFilter.Add(CourtDateRule.Where.EndDate.IsGreaterThan(DateTime.Today.Subtract(TimeSpan.FromHours(24))));
                // When a last check date exists, the OR adds rules modified since then, so
                // recently changed rules are included even if their end date has passed.
                if (LastCheckDate.HasValue)
                    result.SelectFilter.Add(CourtDateRule.Where.ModifiedDate.IsGreaterThan(LastCheckDate), LogicalOperator.Or);
                return result;
            }
        }

        DateTime? IChangeSetResolver.LastCheckDate { get { return LastCheckDate; } }
        Type IChangeSetResolver.ObjectType { get { return ObjectType; } }

        public IAsyncResult BeginGetTargetExists(IApplicationCredentials credentials, AsyncCallback callback, object state)
        {
            return BeginGetExists(credentials, callback, state);
        }

        IAsyncResult IChangeSetResolver.BeginTryResolveChangeSet(IApplicationCredentials credentials, IChangeSet changeSet, AsyncCallback callback, object state)
        {
            if (credentials == null) throw new ArgumentNullException("credentials");
            
            DebugX.WriteLine("{0}.BeginTryResolveChangeSet()", GetType().Name);
            // The ServerTemplate getter is evaluated here, so the filter uses LastCheckDate as it
            // stands when the operation starts, not when it runs.
            return AsyncResult.Begin(callback, state, new Func<IApplicationCredentials, IChangeSet, IDatabaseObject, bool>(TryResolveChangeSet), credentials, changeSet, ServerTemplate);
        }
        
        public bool EndGetTargetExists(IAsyncResult ar, out Exception error)
        {
            return EndGetExists(ar, out error);
        }
        
        bool IChangeSetResolver.EndTryResolveChangeSet(IAsyncResult ar, out Exception error)
        {
            DebugX.WriteLine("{0}.EndTryResolveChangeSet()", GetType().Name); 
            return AsyncResult.End<bool>(ar, false, out error);
        }
    }
}
