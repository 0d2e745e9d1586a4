/*
 * Reloads lookup caches one type at a time. Each requested type's cache is cleared first; the
 * types are then queued and fetched in turn through DataAccess.SelectAsync. Each completion
 * handler loads the results into the cache for _CurrentType, records any error, then starts the
 * next type. When the queue is empty, LoadLookupsCompleted reports the first recorded error. Types
 * whose cache counts as on-demand are skipped. LoadLookupObjectsSync wraps this in a blocking
 * call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using System.Threading;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
    public class LookupsLoader
    {
        #region Events

        public event EventHandler<AsyncCompletedEventArgs> LoadLookupsCompleted;

        #endregion

        #region Data

        private int? _UserId;

        private Queue<Type> _LoadTypeQueue;
        /// <summary>
        /// Holds one error per failed type; only the first one reaches the completion event.
        /// </summary>
        private List<Exception> _LoadErrors;

        /// <summary>
        /// Tells the completion handler which cache receives the results, so only one select may be
        /// in progress at a time.
        /// </summary>
        private Type _CurrentType;

        #endregion


        #region Constructors
        
        public LookupsLoader()
        {
            _LoadErrors = new List<Exception>();
        }

        #endregion

        #region Methods

        public void LoadLookupObjectsAsync(int? userId)
        {
            LoadLookupObjectsAsync(userId, false);
        }

        public void LoadLookupObjectsAsync(int? userId, bool isSilent)
        {
            LoadLookupObjectsAsync(userId, DataFrameworkObject.LookupTypes, isSilent);
        }
        
        public void LoadLookupObjectsAsync(int? userId, Type objectType)
        {
            LoadLookupObjectsAsync(userId, objectType, false);
        }

        public void LoadLookupObjectsAsync(int? userId, Type objectType, bool isSilent)
        {
            LoadLookupObjectsAsync(userId, new Type[] { objectType }, isSilent);
        }
        
        public void LoadLookupObjectsExceptAsync(int? userId, IEnumerable<Type> exclusionList)
        {
            LoadLookupObjectsExceptAsync(userId, exclusionList, false);
        }

        public void LoadLookupObjectsExceptAsync(int? userId, IEnumerable<Type> exclusionList, bool isSilent)
        {
            // The Except result is enumerated lazily, once by the clearing loop and once by the
            // queue constructor.
            LoadLookupObjectsAsync(userId, DataFrameworkObject.LookupTypes.Except(exclusionList), isSilent);
        }

        public void LoadLookupObjectsAsync(int? userId, IEnumerable<Type> loadList)
        {
            LoadLookupObjectsAsync(userId, loadList, false);
        }

        public void LoadLookupObjectsAsync(int? userId, IEnumerable<Type> loadList, bool isSilent)
        {
            foreach (Type type in loadList)
            {
                // Every listed cache is cleared, including on-demand ones that
                // LoadNextLookupObject later skips, so those stay empty after the call.
                DataFrameworkCacheHelper.GetCache(type).Clear();
            }

            _UserId = userId;
            _LoadTypeQueue = new Queue<Type>(loadList);
            // With an empty list, LoadLookupsCompleted is raised at once, before this method
            // returns.
            LoadNextLookupObject(isSilent);
        }

        internal static void LoadLookupObjectsSync(int? userId, IEnumerable<Type> loadList)
        {
            Exception error = null;
            EventHandler<AsyncCompletedEventArgs> loadCompletedHandler = null;

            using (ManualResetEvent wait = new ManualResetEvent(false))
            {

                LookupsLoader loader = new LookupsLoader();
                loader.LoadLookupsCompleted += loadCompletedHandler = delegate(object s, AsyncCompletedEventArgs e)
                                    {
                                        error = e.Error;
                                        wait.Set();
                                    };

                loader.LoadLookupObjectsAsync(userId, loadList);

                // A ManualResetEvent stays signaled, so if the load finishes on this thread before
                // this point, WaitOne returns at once instead of blocking.
                wait.WaitOne();
            }

            if(error != null)
            {
                // Raised after the event is disposed, so the caller sees the first load error as
                // an exception.
                throw error;
            }
        }

        #endregion
    
        #region Helper Methods

        private void LoadNextLookupObject(bool isSilent)
        {
            if (_LoadTypeQueue.Count > 0)
            {
                _CurrentType = _LoadTypeQueue.Dequeue();

                if (IsOnDemand(_CurrentType))
                {
                    // Skipping recurses, so each on-demand type in a row adds a stack frame before
                    // the next real load.
                    LoadNextLookupObject(isSilent);
                }
                else
                {
                    LoadLookupObject(_CurrentType, isSilent);
                }
            }
            else
            {
                OnLoadLookupsCompleted();
            }
        }

        private void LoadLookupObject(Type type, bool isSilent)
        {
            // A new DataAccess for each type means one SelectCompleted handler per request; the
            // chosen handler passes isSilent on to the next type.
            DataAccess dataAcess = new DataAccess();
            
            if(isSilent)
            {
                dataAcess.SelectCompleted += OnLoadLookupObjectPagedSilentCompleted;
            }
            else
            {
                dataAcess.SelectCompleted += OnLoadLookupObjectPagedNonSilentCompleted;
            }

            dataAcess.SelectAsync(_UserId, CreateTemplate(type), isSilent);
        }

        private static bool IsOnDemand(Type type)
        {
            // On-demand is decided only by whether the cache class name begins with "Trans".
            return DataFrameworkCacheHelper.GetCache(type).GetType().Name.StartsWith("Trans");
        }

        private void OnLoadLookupObjectPagedNonSilentCompleted(object sender, SelectCompletedEventArgs e)
        {
            OnLoadLookupObjectPagedCompleted(sender, e);
            LoadNextLookupObject(false);
        }

        private void OnLoadLookupObjectPagedSilentCompleted(object sender, SelectCompletedEventArgs e)
        {
            OnLoadLookupObjectPagedCompleted(sender, e);
            LoadNextLookupObject(true);
        }

        private void OnLoadLookupObjectPagedCompleted(object sender, SelectCompletedEventArgs e)
        {
            Exception error = e.Error;

            if (error == null)
            {
                try
                {
                    IEnumerable<IDatabaseObject> results = e.Result;

                    // Null or empty results leave the cache in the cleared state set before
                    // loading.
                    if (results != null && results.Any())
                    {
                        DataFrameworkCacheHelper.GetCache(_CurrentType).Load(results);
                    }
                }
                catch (Exception ex)
                {
                    // A failing cache Load is passed to ExceptionHandler and recorded, but loading
                    // moves on to the next type.
                    ExceptionHandler.Handle(ex);
                    error = ex;
                }
            }

            if (error != null)
            {
                _LoadErrors.Add(error);
            }
        }

        private void OnLoadLookupsCompleted()
        {
            if (LoadLookupsCompleted != null)
            {
                // The sender is null and Cancelled is always false; later errors in _LoadErrors
                // are not reported.
                LoadLookupsCompleted(null, new AsyncCompletedEventArgs(_LoadErrors.FirstOrDefault(), false, null));
            }
        }

        internal static IDataFramework CreateTemplate(Type objectType)
        {
            return DataFrameworkObject.CreateLookupObjectTemplate(objectType);
        }

        #endregion

    }
}
