/*
 * Base class for asynchronous data access. The public Save, Select, Utility and Sync entry points
 * validate their arguments, record the user id, silence flag and utility option in instance
 * fields, and then hand off to abstract On*Async hooks that subclasses implement. Subclasses
 * report results through the protected On*Completed methods, which wrap a reader or an error in
 * event args and raise the matching event. An exception thrown synchronously by a hook goes down
 * the same completion path, so subscribers see the failure as an event. Before SaveCompleted is
 * raised for a successful save, lookup tables related to the saved type are reloaded when
 * CanSaveLookups is true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data
{
    public abstract class DataAccessBase
    {
        /// <summary>
        /// Type names of every lookup type, built once and materialised with ToArray so later
        /// Contains checks do not re-run the projection.
        /// </summary>
        private static readonly IEnumerable<string> _LookupObjectNames = DataFrameworkObject.LookupTypes.Select(x => x.GetTypeName()).ToArray();
        /// <summary>
        /// Flattens the dependant-type lists from every entry of LookupDependantTypes into one
        /// array of type names.
        /// </summary>
        private static readonly IEnumerable<string> _LookupDependantObjectNames = DataFrameworkObject.LookupDependantTypes.SelectMany(x => x.Value).Select(x => x.GetTypeName()).ToArray();

        /// <summary>
        /// Private backing delegates for the four events. They can only be raised through the
        /// protected On*Completed methods, and SyncCompleted reuses the save event-args type.
        /// </summary>
        private EventHandler<SaveCompletedEventArgs> OnSaveCompletedEventHandler;
        private EventHandler<SelectCompletedEventArgs> OnSelectCompletedEventHandler;
        private EventHandler<SaveCompletedEventArgs> OnSyncCompletedEventHandler;
        private EventHandler<UtilityCompletedEventArgs> OnUtilityCompletedEventHandler;

        /// <summary>
        /// These values are set again on each public call and read back at completion time. They
        /// are per-instance, not per-call, so overlapping calls on one instance see the values of
        /// the most recent call.
        /// </summary>
        private int? _CurrentUserId;
        private bool _IsSilent;
        private UtilityOption _CurrentUtilityOption;

        /// <summary>
        /// When true, a successful save reloads the related lookup types before SaveCompleted is
        /// raised.
        /// </summary>
        protected abstract bool CanSaveLookups { get; }

        /// <summary>
        /// Each hook starts its operation. Subscribers only learn of the result when the subclass
        /// calls the matching protected On*Completed method.
        /// </summary>
        protected abstract void OnSaveAsync<T>(int? userId, IEnumerable<T> collection, bool isSilent) where T : IDatabaseObject;
        protected abstract void OnSelectAsync<T>(int? userId, IEnumerable<T> templates, IEnumerable<KeyValuePair<string, object>> options, bool isSilent) where T : IDatabaseObject;
        protected abstract void OnUtilityAsync(int? userId, UtilityOption utilityOption, IEnumerable<KeyValuePair<string, object>> options, bool isSilent);
        protected abstract void OnSyncAsync<T>(int? userId, IEnumerable<T> collection, bool isSilent) where T : IDatabaseObject;

        public event EventHandler<SaveCompletedEventArgs> SaveCompleted
        {
            add
            {
                // Subscribing is lock-free. Read the current delegate, build a new combined one,
                // and publish it only if the field still holds the value that was read.
                EventHandler<SaveCompletedEventArgs> current = OnSaveCompletedEventHandler;
                EventHandler<SaveCompletedEventArgs> assumed;

                do
                {
                    assumed = current;
                    EventHandler<SaveCompletedEventArgs> updated = (EventHandler<SaveCompletedEventArgs>)Delegate.Combine(assumed, value);
                    // If another thread changed the field in the meantime, CompareExchange returns
                    // that newer value, and the loop retries by combining onto it.
                    current = System.Threading.Interlocked.CompareExchange(ref OnSaveCompletedEventHandler, updated, assumed);
                } while(current != assumed);
            }

            remove
            {
                EventHandler<SaveCompletedEventArgs> current = OnSaveCompletedEventHandler;
                EventHandler<SaveCompletedEventArgs> assumed;

                do
                {
                    assumed = current;
                    // Delegate.Remove returns the list unchanged when value was never subscribed,
                    // so a stray remove only costs one compare-exchange.
                    EventHandler<SaveCompletedEventArgs> updated = (EventHandler<SaveCompletedEventArgs>)Delegate.Remove(assumed, value);
                    current = System.Threading.Interlocked.CompareExchange(ref OnSaveCompletedEventHandler, updated, assumed);
                } while(current != assumed);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap subscription pattern as SaveCompleted.
        /// </summary>
        public event EventHandler<SelectCompletedEventArgs> SelectCompleted
        {
            add
            {
                EventHandler<SelectCompletedEventArgs> current = OnSelectCompletedEventHandler;
                EventHandler<SelectCompletedEventArgs> assumed;

                do
                {
                    assumed = current;
                    EventHandler<SelectCompletedEventArgs> updated = (EventHandler<SelectCompletedEventArgs>)Delegate.Combine(assumed, value);
                    current = System.Threading.Interlocked.CompareExchange(ref OnSelectCompletedEventHandler, updated, assumed);
                } while(current != assumed);
            }

            remove
            {
                EventHandler<SelectCompletedEventArgs> current = OnSelectCompletedEventHandler;
                EventHandler<SelectCompletedEventArgs> assumed;

                do
                {
                    assumed = current;
                    EventHandler<SelectCompletedEventArgs> updated = (EventHandler<SelectCompletedEventArgs>)Delegate.Remove(assumed, value);
                    current = System.Threading.Interlocked.CompareExchange(ref OnSelectCompletedEventHandler, updated, assumed);
                } while(current != assumed);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap pattern. The event is raised from the sync completion
        /// methods with SaveCompletedEventArgs.
        /// </summary>
        public event EventHandler<SaveCompletedEventArgs> SyncCompleted
        {
            add
            {
                EventHandler<SaveCompletedEventArgs> current = OnSyncCompletedEventHandler;
                EventHandler<SaveCompletedEventArgs> assumed;

                do
                {
                    assumed = current;
                    EventHandler<SaveCompletedEventArgs> updated = (EventHandler<SaveCompletedEventArgs>)Delegate.Combine(assumed, value);
                    current = System.Threading.Interlocked.CompareExchange(ref OnSyncCompletedEventHandler, updated, assumed);
                } while(current != assumed);
            }

            remove
            {
                EventHandler<SaveCompletedEventArgs> current = OnSyncCompletedEventHandler;
                EventHandler<SaveCompletedEventArgs> assumed;

                do
                {
                    assumed = current;
                    EventHandler<SaveCompletedEventArgs> updated = (EventHandler<SaveCompletedEventArgs>)Delegate.Remove(assumed, value);
                    current = System.Threading.Interlocked.CompareExchange(ref OnSyncCompletedEventHandler, updated, assumed);
                } while(current != assumed);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap pattern for utility results.
        /// </summary>
        public event EventHandler<UtilityCompletedEventArgs> UtilityCompleted
        {
            add
            {
                EventHandler<UtilityCompletedEventArgs> current = OnUtilityCompletedEventHandler;
                EventHandler<UtilityCompletedEventArgs> assumed;

                do
                {
                    assumed = current;
                    EventHandler<UtilityCompletedEventArgs> updated = (EventHandler<UtilityCompletedEventArgs>)Delegate.Combine(assumed, value);
                    current = System.Threading.Interlocked.CompareExchange(ref OnUtilityCompletedEventHandler, updated, assumed);
                } while(current != assumed);
            }

            remove
            {
                EventHandler<UtilityCompletedEventArgs> current = OnUtilityCompletedEventHandler;
                EventHandler<UtilityCompletedEventArgs> assumed;

                do
                {
                    assumed = current;
                    EventHandler<UtilityCompletedEventArgs> updated = (EventHandler<UtilityCompletedEventArgs>)Delegate.Remove(assumed, value);
                    current = System.Threading.Interlocked.CompareExchange(ref OnUtilityCompletedEventHandler, updated, assumed);
                } while(current != assumed);
            }
        }

        /// <summary>
        /// The setters are private, so only the public entry points of this class change these
        /// values. Subclasses can only read them.
        /// </summary>
        protected int? CurrentUserId { get => _CurrentUserId; private set => _CurrentUserId = value; }
        protected bool IsSilent { get => _IsSilent; private set => _IsSilent = value; }
        protected UtilityOption CurrentUtilityOption { get => _CurrentUtilityOption; private set => _CurrentUtilityOption = value; }

        /// <summary>
        /// Asynchronously insert or update the passed value.
        /// </summary>
        public void SaveAsync<T>(int? userId, T value) where T : IDatabaseObject { SaveAsync(userId, new[] { value }, false); }

        /// <summary>
        /// Asynchronously insert or update the passed value.
        /// </summary>
        public void SaveAsync<T>(int? userId, T value, bool isSilent) where T : IDatabaseObject { SaveAsync(userId, new[] { value }, isSilent); }

        /// <summary>
        /// Asynchronously insert or update the passed values.
        /// </summary>
        public void SaveAsync<T>(int? userId, IEnumerable<T> collection) where T : IDatabaseObject { SaveAsync(userId, collection, false); }

        /// <summary>
        /// Asynchronously insert or update the passed values.
        /// </summary>
        public void SaveAsync<T>(int? userId, IEnumerable<T> collection, bool isSilent) where T : IDatabaseObject
        {
            // A null or empty collection throws straight to the caller without raising
            // SaveCompleted. Any() enumerates the sequence once for this check.
            if(collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            else if(collection.Any() == false)
            {
                throw new ArgumentEmptyException("collection");
            }

            try
            {
                // The state is stored before the hook runs, because the completion path reads
                // CurrentUserId when it reloads lookups.
                CurrentUserId = userId;
                IsSilent = isSilent;
                OnSaveAsync(userId, collection, isSilent);
            }
            catch(Exception ex)
            {
                // The cast picks the reader overload, since a bare null would be ambiguous with
                // the transactions overload. Because the error is non-null, lookup verification is
                // skipped and the event fires directly.
                OnSaveCompleted<T>((TextReader)null, ex);
            }
        }

        protected void OnSaveCompleted<T>(IEnumerable<Transaction> transactions, Exception error) where T : IDatabaseObject
        {
            // An explicit error takes precedence. Otherwise an error extracted from the
            // transactions is used, or null if none is found. The transactions are serialised for
            // the event in either case.
            Exception ex = error ?? (transactions.TryGetTransactionError(out ex) != false ? ex : null);
            OnSaveCompleted<T>(SerializeTransactions(transactions), ex);
        }

        protected void OnSaveCompleted<T>(object sender, ResultEventArgs<TextReader> e) where T : IDatabaseObject
        {
            ResultEventArgs<TextReader> args = e;
            // Verification needs non-null args, no error and lookup saving enabled. With a null e,
            // the event is raised without reloading lookups.
            bool verify = args != null && args.Error == null && CanSaveLookups;

            if(verify != false)
            {
                // The callback ignores the reader it is given and raises the event with the
                // captured args. Because the reload is synchronous, the event fires only after the
                // lookups are loaded.
                VerifyLookupChange(CurrentUserId, typeof(T), args.Result, x => OnSaveCompletedInternal<T>(args));
            }
            else
            {
                OnSaveCompletedInternal<T>(args);
            }
        }

        protected void OnSaveCompleted<T>(TextReader reader, Exception error) where T : IDatabaseObject
        {
            // Same decision as the args overload: only an error-free save, with lookup saving
            // enabled, triggers a lookup reload first.
            bool verify = error == null && CanSaveLookups;

            if(verify != false)
            {
                VerifyLookupChange(CurrentUserId, typeof(T), reader, x => OnSaveCompletedInternal<T>(reader, error));
            }
            else
            {
                OnSaveCompletedInternal<T>(reader, error);
            }
        }

        private void OnSaveCompletedInternal<T>(ResultEventArgs<TextReader> e) where T : IDatabaseObject
        {
            // With no subscribers, no event args are built.
            if(OnSaveCompletedEventHandler != null)
            {
                OnSaveCompletedEventHandler(this, new SaveCompletedEventArgs<T>(e));
            }
        }

        private void OnSaveCompletedInternal<T>(TextReader reader, Exception error) where T : IDatabaseObject
        {
            if(OnSaveCompletedEventHandler != null)
            {
                OnSaveCompletedEventHandler(this, new SaveCompletedEventArgs<T>(reader, error));
            }
        }

        /// <summary>
        /// Retrieve from the database according to the passed template's values.
        /// </summary>
        public void SelectAsync<T>(int? userId, T value) where T : IDatabaseObject
        {
            // Equals with null rejects a null reference. For a value-type T it is always false, so
            // such values pass.
            if(Equals(value, null))
            {
                throw new ArgumentNullException("value");
            }

            // The single-value overloads pass null options, leaving the hook without extra select
            // options.
            SelectAsync(userId, new[] { value }, null, false);
        }

        /// <summary>
        /// Retrieve from the database according to the passed template's values.
        /// </summary>
        public void SelectAsync<T>(int? userId, T value, bool isSilent) where T : IDatabaseObject
        {
            if(Equals(value, null))
            {
                throw new ArgumentNullException("value");
            }

            SelectAsync(userId, new[] { value }, null, isSilent);
        }

        /// <summary>
        /// Retrieve from the database according to the passed template's values.
        /// </summary>
        public void SelectAsync<T>(int? userId, IEnumerable<T> collection) where T : IDatabaseObject { SelectAsync(userId, collection, null, false); }

        /// <summary>
        /// Retrieve from the database according to the passed template's values.
        /// </summary>
        public void SelectAsync<T>(int? userId, IEnumerable<T> collection, bool isSilent) where T : IDatabaseObject { SelectAsync(userId, collection, null, isSilent); }

        /// <summary>
        /// Retrieve from the database according to the passed template's values.
        /// </summary>
        public void SelectAsync<T>(int? userId, T template, IEnumerable<KeyValuePair<string, object>> options) where T : IDatabaseObject
        {
            if(Equals(template, null))
            {
                throw new ArgumentNullException("template");
            }

            SelectAsync(userId, new[] { template }, options, false);
        }

        /// <summary>
        /// Retrieve from the database according to the passed template's values.
        /// </summary>
        public void SelectAsync<T>(int? userId, T template, IEnumerable<KeyValuePair<string, object>> options, bool isSilent) where T : IDatabaseObject
        {
            if(Equals(template, null))
            {
                throw new ArgumentNullException("template");
            }

            SelectAsync(userId, new[] { template }, options, isSilent);
        }

        /// <summary>
        /// Retrieve from the database according to the passed template's values.
        /// </summary>
        public void SelectAsync<T>(int? userId, IEnumerable<T> collection, IEnumerable<KeyValuePair<string, object>> options) where T : IDatabaseObject { SelectAsync(userId, collection, options, false); }

        /// <summary>
        /// Retrieve from the database according to the passed template's values.
        /// </summary>
        public void SelectAsync<T>(int? userId, IEnumerable<T> collection, IEnumerable<KeyValuePair<string, object>> options, bool isSilent) where T : IDatabaseObject
        {
            // Validation runs before any state is stored, so a bad collection leaves the previous
            // CurrentUserId and IsSilent untouched.
            if(collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            else if(collection.Any() == false)
            {
                throw new ArgumentEmptyException("collection");
            }

            CurrentUserId = userId;
            IsSilent = isSilent;

            try
            {
                OnSelectAsync(userId, collection, options, isSilent);
            }
            catch(Exception ex)
            {
                // A synchronous hook failure becomes a SelectCompleted event with a null reader.
                // Selects do no lookup verification.
                OnSelectCompleted<T>((TextReader)null, ex);
            }
        }

        protected void OnSelectCompleted<T>(object sender, ResultEventArgs<TextReader> e) where T : IDatabaseObject
        {
            if(OnSelectCompletedEventHandler != null)
            {
                // Unlike saves, select results are passed to subscribers immediately without any
                // lookup reload.
                OnSelectCompletedEventHandler(this, new SelectCompletedEventArgs<T>(e));
            }
        }

        protected void OnSelectCompleted<T>(TextReader reader, Exception error) where T : IDatabaseObject
        {
            if(OnSelectCompletedEventHandler != null)
            {
                OnSelectCompletedEventHandler(this, new SelectCompletedEventArgs<T>(reader, error));
            }
        }

        /// <summary>
        /// Asynchronously invoke a utility method.
        /// </summary>
        public void UtilityAsync(int? userId, UtilityOption utilityOption) { UtilityAsync(userId, utilityOption, false); }

        /// <summary>
        /// Asynchronously invoke a utility method.
        /// </summary>
        public void UtilityAsync(int? userId, UtilityOption utilityOption, bool isSilent) { UtilityAsync(userId, utilityOption, userId.HasValue ? (new Dictionary<string, object> { { "UserId", userId.Value } }) : null, isSilent); }

        /// <summary>
        /// Asynchronously invoke a utility method.
        /// </summary>
        public void UtilityAsync(int? userId, UtilityOption utilityOption, IEnumerable<KeyValuePair<string, object>> options) { UtilityAsync(userId, utilityOption, options, false); }

        /// <summary>
        /// Asynchronously invoke a utility method.
        /// </summary>
        public void UtilityAsync(int? userId, UtilityOption utilityOption, IEnumerable<KeyValuePair<string, object>> options, bool isSilent)
        {
            // The option is stored before the hook runs, because UtilityCompletedEventArgs takes
            // the option from this field rather than from the completion call. For example, the
            // isSilent overload with userId 7 passes options {UserId: 7}, and with no user id it
            // passes null options.
            CurrentUserId = userId;
            CurrentUtilityOption = utilityOption;
            IsSilent = isSilent;

            try
            {
                OnUtilityAsync(userId, utilityOption, options, isSilent);
            }
            catch(Exception ex)
            {
                // The exception is wrapped in ResultEventArgs with a null result and raised as
                // UtilityCompleted.
                OnUtilityCompleted(ex);
            }
        }

        /// <summary>
        /// Raises the UtilityCompleted event.
        /// </summary>
        protected void OnUtilityCompleted(Exception error) { OnUtilityCompleted(null, new ResultEventArgs<TextReader>(null, error)); }

        /// <summary>
        /// Raises the UtilityCompleted event.
        /// </summary>
        protected void OnUtilityCompleted(TextReader reader, Exception error) { OnUtilityCompleted(null, new ResultEventArgs<TextReader>(reader, error)); }

        /// <summary>
        /// Raises the UtilityCompleted event.
        /// </summary>
        protected void OnUtilityCompleted(object sender, ResultEventArgs<TextReader> e)
        {
            // e is dereferenced when the event is raised, so callers must pass non-null args. The
            // utility option reported is whichever was stored last.
            if(OnUtilityCompletedEventHandler != null)
            {
                OnUtilityCompletedEventHandler(this, new UtilityCompletedEventArgs(CurrentUtilityOption, e.Result, e.Error));
            }
        }

        /// <summary>
        /// Wraps the single value in a one-element array and defaults isSilent to false.
        /// </summary>
        public void SyncAsync<T>(int? userId, T value, string deviceName) where T : IDatabaseObject { SyncAsync(userId, new[] { value }, deviceName, false); }

        public void SyncAsync<T>(int? userId, T value, string deviceName, bool isSilent) where T : IDatabaseObject { SyncAsync(userId, new[] { value }, deviceName, isSilent); }

        public void SyncAsync<T>(int? userId, IEnumerable<T> collection, string deviceName) where T : IDatabaseObject { SyncAsync(userId, collection, deviceName, false); }

        public void SyncAsync<T>(int? userId, IEnumerable<T> collection, string deviceName, bool isSilent) where T : IDatabaseObject
        {
            // Null and empty collections throw to the caller before any state is changed, as in
            // SaveAsync.
            if(collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            else if(collection.Any() == false)
            {
                throw new ArgumentEmptyException("collection");
            }

            CurrentUserId = userId;
            IsSilent = isSilent;

            try
            {
                // Sync results go to SyncCompleted without the lookup reload that saves get.
                OnSyncAsync(userId, collection, isSilent);
            }
            catch(Exception ex)
            {
                OnSyncCompleted<T>((TextReader)null, ex);
            }
        }

        protected void OnSyncCompleted<T>(IEnumerable<Transaction> transactions, Exception error) where T : IDatabaseObject
        {
            // Uses the same error precedence as saves: an explicit error first, then any error
            // found in the transactions.
            Exception ex = error ?? (transactions.TryGetTransactionError(out ex) != false ? ex : null);
            OnSyncCompleted<T>(SerializeTransactions(transactions), ex);
        }

        protected void OnSyncCompleted<T>(object sender, ResultEventArgs<TextReader> e) where T : IDatabaseObject
        {
            if(OnSyncCompletedEventHandler != null)
            {
                // SyncCompleted carries the same SaveCompletedEventArgs<T> type that save results
                // use.
                OnSyncCompletedEventHandler(this, new SaveCompletedEventArgs<T>(e));
            }
        }

        protected void OnSyncCompleted<T>(TextReader reader, Exception error) where T : IDatabaseObject
        {
            if(OnSyncCompletedEventHandler != null)
            {
                OnSyncCompletedEventHandler(this, new SaveCompletedEventArgs<T>(reader, error));
            }
        }

        /// <summary>
        /// The whole transaction list is serialised into memory, and a reader over that text is
        /// returned for the completion events.
        /// </summary>
        protected static TextReader SerializeTransactions(IEnumerable<Transaction> transactions)
        {
            StringBuilder rawData = new StringBuilder();
            transactions.SerializeEnumerableItems(rawData);
            return rawData.AsTextReader();
        }

        /// <summary>
        /// Builds select options for one page. Index must be at least 0 and count at least 1. For
        /// example, index 20 with count 10 gives StartIndex 20 and EndIndex 30.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, object>> CreateSelectPagedOptions(int index, int count)
        {
            if(index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if(count < 1)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            return new Dictionary<string, object>
                   {
                       { "StartIndex", index },
                       { "EndIndex", index + count } 
                   };
        }

        protected static void VerifyLookupChange(int? userId, Type type, TextReader reader, Action<TextReader> callback)
        {
            List<Type> loadTypes;

            // A lookup type reloads only itself. A type that lookups depend on reloads its listed
            // lookup types. Any other type reloads nothing.
            if(DataFrameworkObject.LookupTypes.Contains(type))
            {
                loadTypes = new List<Type> { type };
            }
            else if(DataFrameworkObject.LookupDependantTypes.TryGetValue(type, out loadTypes) == false)
            {
                // TryGetValue already leaves loadTypes null on a miss. The assignment makes the
                // no-reload case explicit.
                loadTypes = null;
            }

            // With no related lookups, the callback runs immediately on the calling thread.
            if(loadTypes != null)
            {
                LoadLookupsThen(userId, loadTypes, () =>
                                                   {
                                                       if(callback != null)
                                                       {
                                                           callback(reader);
                                                       }
                                                   });
            }
            else if(callback != null)
            {
                callback(reader);
            }
        }

        /// <summary>
        /// The load is synchronous despite the callback shape, so the callback runs on the same
        /// thread after loading.
        /// </summary>
        private static void LoadLookupsThen(int? userId, IEnumerable<Type> loadTypes, Action callback)
        {
            if(loadTypes == null)
            {
                throw new ArgumentNullException("loadTypes");
            }
            else if(callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            try
            {
                LookupsLoader.LoadLookupObjectsSync(userId, loadTypes);
            }
            catch(Exception ex)
            {
                // A failed lookup load is passed to Handle and not rethrown, so the completion
                // callback, and with it the save event, still runs.
                ex.Handle();
            }

            callback();
        }

        /// <summary>
        /// Resolves a type only for names in the lookup list. The result is true only when GetType
        /// returned a type.
        /// </summary>
        private static bool TryGetLookupType(string objectName, out Type result)
        {
            result = null;

            if(_LookupObjectNames.Contains(objectName))
            {
                result = objectName.GetType<IDataFramework>(new Type[0]);
            }

            return result != null;
        }

        /// <summary>
        /// Same as TryGetLookupType, but checked against the flattened dependant-type names.
        /// </summary>
        private static bool TryGetLookupDependantType(string objectName, out Type result)
        {
            result = null;

            if(_LookupDependantObjectNames.Contains(objectName))
            {
                result = objectName.GetType<IDataFramework>(new Type[0]);
            }

            return result != null;
        }

        /// <summary>
        /// Returns the simple type name without its namespace.
        /// </summary>
        private static string GetSavedObjectName(Type type) { return type.Name; }
    }
}
