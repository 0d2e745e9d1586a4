/*
 * Reloads lookup data for a list of types. Each type's cache is cleared first; then the types are
 * fetched one at a time, and each type one page at a time, through asynchronous selects. Each
 * completion starts either the next page or the next type. Progress is tracked by a remaining
 * range: its start counts the items received, and its end comes from the first item of the first
 * page. A failing type is recorded and skipped, and once the queue empties the completion event
 * carries only the first recorded error.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Collections;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities;
using System.Linq;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
    class LookupsLoaderPaged
    {
        #region Events

        public event EventHandler<AsyncCompletedEventArgs> LoadLookupsCompleted;

        #endregion

        #region Fields

        private readonly int _PageSize;

        #endregion

        #region Fields

        private int? _UserId;
        private Queue<Type> _LoadTypeQueue;
        private List<Exception> _LoadErrors;

        private IDataFramework _CurrentTemplate;

        /// <summary>
        /// Start counts the items received so far for the current type and End holds the total
        /// taken from the first page; the type is finished when the two are equal.
        /// </summary>
        private RangeBase<int> _RemainingRange;

        #endregion
        
        #region Constructors

        public LookupsLoaderPaged(int pageSize)
        {
            _PageSize = pageSize;

            _LoadErrors = new List<Exception>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// loadList is enumerated twice, once to clear the caches and once to fill the queue.
        /// </summary>
        public void LoadLookupObjectsAsync(int? userId, IEnumerable<Type> loadList)
        {
            foreach (Type type in loadList)
                DataFrameworkCacheHelper.GetCache(type).Clear();

            _UserId = userId;
            _LoadTypeQueue = new Queue<Type>(loadList);

            LoadNextLookupObject();
        }

        private void LoadNextLookupObject()
        {
            if (_LoadTypeQueue.Count == 0)
            {
                // Load Complete
                OnLoadLookupsCompleted();
            }
            else
            {
                SetCurrentTemplate(_LoadTypeQueue.Dequeue());
                
                LoadLookupObjectPaged();
            }
        }

        private void SetCurrentTemplate(Type objectType)
        {
            _CurrentTemplate = DataFrameworkObject.CreateLookupObjectTemplate(objectType);
            _CurrentTemplate.Active = false; // Don't load the whole collection if active filter isn't enabled
            _CurrentTemplate.Active = null; // Remove filter

            // An end of int.MaxValue marks that the first page for this type has not arrived yet.
            _RemainingRange = new RangeBase<int>(0, int.MaxValue);
        }
        private IEnumerable<KeyValuePair<string, object>> GetNextPageDefinition()
        {
            // Pages are requested from Start + 1, so after 500 items have been received the next
            // page begins at 501.
            return PagedDataFrameworkProvider.GetSelectPageOptions(_RemainingRange.Start + 1, _PageSize);
        }

        private void LoadLookupObjectPaged()
        {
            // A new provider is created for each page, and this handler is attached to it.
            var provider = new DataAccess();

            provider.SelectCompleted += OnLoadLookupObjectPagedCompleted;

            provider.SelectAsync<IDataFramework>(_UserId, _CurrentTemplate, GetNextPageDefinition());
        }

        private void OnLoadLookupObjectPagedCompleted(object sender, SelectCompletedEventArgs e)
        {
            Exception error = e.Error;

            if (error == null)
            {
                try
                {
                    IEnumerable<IDatabaseObject> items = e.Result;

                    if (!items.Any())
                    {
                        // An empty page sets start and end to the same value, which ends this
                        // type.
                        _RemainingRange = new RangeBase<int>(0, 0);
                    }
                    else
                    {
                        // On the first page the leading item is not counted as data: its primary
                        // key becomes the range end and the item is dropped. For example, a
                        // leading key of 1200 followed by 500 items gives a range of 500 to 1200.
                        if (_RemainingRange.End == int.MaxValue)
                        {
                            IDatabaseObject maxItem = items.First();

                            // The cast throws if the key is not an int, and the catch below turns
                            // that into an error for this type.
                            _RemainingRange = new RangeBase<int>(0, (int)maxItem.PrimaryKeyValue);

                            items = items.Skip(1);
                        }

                        _RemainingRange = new RangeBase<int>(
                            _RemainingRange.Start + items.Count(),
                            _RemainingRange.End);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.Handle(ex);

                    error = ex;
                }
            }

            // Handle error
            if (error != null)
            {
                // Errors are collected across all types, and a failing type is abandoned rather
                // than retried.
                _LoadErrors.Add(error);

                // Load the next lookup
                LoadNextLookupObject();
            }
            else
            {
                if (_RemainingRange.Start == _RemainingRange.End)
                {
                    // Load the next lookup
                    LoadNextLookupObject();
                }
                else
                {
                    // Load the next page
                    LoadLookupObjectPaged();
                }
            }
        }

        private void OnLoadLookupsCompleted()
        {
            if (LoadLookupsCompleted != null)
            {
                // Report the first error
                Exception firstError = _LoadErrors.FirstOrDefault();

                // The event is raised with a null sender and a cancelled flag of false; with no
                // subscriber, the finished load goes unreported.
                LoadLookupsCompleted(null, new AsyncCompletedEventArgs(firstError, false, null));
            }
        }

        #endregion
    }
}
