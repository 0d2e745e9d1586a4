/*
 * Fetches one page of strongly typed records at a time for a paging view. GetPageAsync turns a
 * page index into an inclusive record range and starts an asynchronous select through a fresh
 * DataAccess, and the completion handler carries that index into OnSelectCompleted. On the first
 * page, the leading record holds the total count; it is stored in TotalCount and stripped, and the
 * rest is cast to T and handed to OnGetPageCompleted. IsBusy mirrors whether the base state is
 * RequestingPage and raises PropertyChanged so bound views can react.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
    using Defines;
    using DataObjects;

    /// <summary>A strongly typed IDatabaseObject based provider that will deliver "pages" of sql query results.
    /// Intended for presentation in a paging interface on devices.</summary>
    public class PagedDataFrameworkProviderAsync<T> : PagedDataProviderAsync<T>, INotifyPropertyChanged
        where T : IDatabaseObject
    {
        /// <summary>
        /// Required for every select; the constructors reject null so GetPageAsync can pass it on
        /// unchecked.
        /// </summary>
        [NotNull]
        private readonly IApplicationCredentials _Credentials;
        private DataAccess _DataAccess;
        private bool _IsBusy;
        public bool IsBusy
        {
            get { return _IsBusy; }
            private set
            {
                // Raising only on a real change avoids redundant notifications when the state
                // moves between two non-requesting states.
                if (_IsBusy != value)
                {
                    _IsBusy = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }
        public virtual IEnumerable<T> SelectTemplates { get; set; }

        public PagedDataFrameworkProviderAsync([NotNull] IApplicationCredentials credentials)
        {
            if (credentials == null) throw new ArgumentNullException("credentials");
            _Credentials = credentials;
        }

        public PagedDataFrameworkProviderAsync(
            [NotNull] IApplicationCredentials credentials,
            IEnumerable<T> selectTemplates,
            int pageSize)
            : this(credentials)
        {
            this.SelectTemplates = selectTemplates;
            this.PageSize = pageSize;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #region Overrides
        protected override void GetPageAsync(int pageIndex)
        {
            _DataAccess = DataAccess.Create();
            _DataAccess.SelectCompleted += (sender, e) => this.OnSelectCompleted(sender, e, pageIndex);
            // The record range is inclusive at both ends: pageIndex 2 with PageSize 10 gives
            // startRecord 20 and endRecord 29.
            var startRecord = (pageIndex*PageSize);
            var endRecord = startRecord + PageSize - 1;
            var range = new RangeBase<int>(startRecord, endRecord);
            _DataAccess.SelectAsync<T>(_Credentials, SelectTemplates, range, new Type[0]);
        }
        #endregion
        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        private void OnSelectCompleted(object sender, SelectCompletedEventArgs e, int pageIndex)
        {
            var exception = e.Error;
            IEnumerable<T> data = null;
            try
            {
                if (exception == null)
                {
                    // Materialized once so the count record can be read and removed by position.
                    var synchronizedResult = e.Result.ToArray();
                    if (pageIndex == 0)
                    {   // The TotalCount field is always the pk of the first record returned in the recordset
                        // With one record or none there is no data row after the count, so
                        // TotalCount is set to 0 and the page is empty.
                        if (synchronizedResult.Length > 1)
                        {
                            int totalCount;
                            // A primary key whose text does not parse as an int gives a TotalCount
                            // of 0 rather than an error.
                            if (!int.TryParse(synchronizedResult[0].PrimaryKeyValue.ToString(), out totalCount))
                            {
                                totalCount = 0;
                            }
                            this.TotalCount = totalCount;
                            synchronizedResult = synchronizedResult.SubArray(1);
                        }
                        else
                        {
                            this.TotalCount = 0;
                            synchronizedResult = new IDatabaseObject[0];
                        }
                    }
                    data = synchronizedResult.Cast<T>();
                }
            }
            catch (Exception x)
            {
                // Failures while reading or casting the result are reported through the same
                // completion path as a select error.
                exception = x;
            }
            finally
            {
                // Runs on every outcome so the base class always learns the request finished; data
                // stays null whenever an error is passed.
                OnGetPageCompleted(pageIndex, data, exception);
            }
        }

        protected override void OnStateChanged(PagedDataProviderAsync.PagedDataProviderState oldValue, PagedDataProviderAsync.PagedDataProviderState newValue)
        {
            this.IsBusy = newValue == PagedDataProviderAsync.PagedDataProviderState.RequestingPage;
        }
    }
}
