/*
 * Non-generic counterpart that pages IDatabaseObject results. GetPageAsync maps a page index to an
 * inclusive record range and starts an asynchronous select on a fresh DataAccess.
 * OnSelectCompleted reads the total count from the first page's leading record before passing the
 * remaining records to OnGetPageCompleted. The templates actually queried live in
 * _SelectTemplates, filled either by the three-argument constructor or, on the first page request,
 * from the SelectTemplates property.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
    using Defines;
    using DataObjects;

    /// <summary>An sql IDatabaseObject based provider that will deliver "pages" of sql query results. Intended for presentation in a paging interface on devices.</summary>
    public class PagedDataFrameworkProviderAsync : PagedDataProviderAsync<IDatabaseObject>
    {
        private readonly IApplicationCredentials _Credentials;
        private DataAccess _DataAccess;
        /// <summary>
        /// Templates used for every request; once set, later changes to SelectTemplates are not
        /// picked up.
        /// </summary>
        private IEnumerable<IDatabaseObject> _SelectTemplates;
        public virtual IEnumerable<IDatabaseObject> SelectTemplates { get; set; }

        public PagedDataFrameworkProviderAsync([NotNull] IApplicationCredentials credentials)
        {
            if (credentials == null) throw new ArgumentNullException("credentials");
            _Credentials = credentials;
        }

        public PagedDataFrameworkProviderAsync(
            [NotNull] IApplicationCredentials credentials,
            IEnumerable<IDatabaseObject> selectTemplates,
            int pageSize)
            : this(credentials)
        {
            _SelectTemplates = selectTemplates;
            this.PageSize = pageSize;
        }

        #region Overrides
        protected override void GetPageAsync(int pageIndex)
        {
            _DataAccess = DataAccess.Create();
            _DataAccess.SelectCompleted += (sender, e) => this.OnSelectCompleted(sender, e, pageIndex);
            // Copied only when page 0 is requested with nothing captured yet, so all pages of one
            // listing query the same templates.
            if ((pageIndex == 0) && (_SelectTemplates == null))
            {
                _SelectTemplates = SelectTemplates;
            }
            // Example: pageIndex 1 with PageSize 25 selects records 25 through 25+25-1=49
            // inclusive.
            var startRecord = (pageIndex*PageSize);
            var endRecord = startRecord + PageSize - 1;
            var range = new RangeBase<int>(startRecord, endRecord);
            _DataAccess.SelectAsync<IDatabaseObject>(_Credentials, _SelectTemplates, range, new Type[0]);
        }
        #endregion
        private void OnSelectCompleted(object sender, SelectCompletedEventArgs e, int pageIndex)
        {
            // The page index is captured when the request is made, so it belongs to that request.
            var exception = e.Error;
            IEnumerable<IDatabaseObject> data = null;
            try
            {
                if (exception == null)
                {
                    if (pageIndex == 0)
                    {   // The TotalCount field is always the pk of the first record returned in the recordset
                        var firstItem = e.Result.FirstOrDefault();
                        if (firstItem != null)
                        {
                            // Unboxes the key as int; a key boxed as another type throws here and
                            // is reported as the page's error by the catch below.
                            this.TotalCount = (int)(firstItem.PrimaryKeyValue ?? 0);
                            firstItem.TryDispose();
                            // The count record is disposed and skipped so callers see only data
                            // rows; Skip is deferred, so the result is read when data is
                            // enumerated.
                            data = e.Result.Skip(1);
                        }
                        else
                        {
                            // An empty result leaves data null, so page 0 completes with no
                            // records.
                            this.TotalCount = 0;
                        }
                    }
                    else
                    {   // Not all requests return a total count field
                        data = e.Result;
                    }
                }
            }
            catch (Exception ex)
            {
                data = null;
                exception = ex;
            }
            finally
            {
                OnGetPageCompleted(pageIndex, data, exception);
            }
        }
    }
}
