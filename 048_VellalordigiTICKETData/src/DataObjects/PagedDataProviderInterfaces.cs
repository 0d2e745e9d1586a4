namespace Vellalor.digiTICKET.Data.DataObjects {
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>Provides access to paged data</summary>
    public interface IPagedDataProvider {
        /// <summary>The size of the pages that <see cref="GetPage(int,out int)"/> returns</summary>
        int PageSize { get; set; }
        /// <summary>Gets a set of data from a paged data set</summary>
        /// <param name="pageIndex">The index within the full data set for the collection of data. The grand total count of all records is the product of PageSize and PageCount</param>
        /// <param name="totalCount">The total number of records within the full data set, regardless of which page is being requested.</param>
        IEnumerable GetPage(int pageIndex, out int totalCount);
    }

    /// <summary>Provides access to paged data</summary>
    /// <typeparam name="T"></typeparam>
    public interface IPagedDataProvider<T> : IPagedDataProvider {
        /// <summary>Gets a set of data from a paged data set</summary>
        /// <param name="pageIndex">The index within the full data set for the collection of data. The grand total count of all records is the product of PageSize and PageCount</param>
        /// <param name="totalCount">The total number of records within the full data set, regardless of which page is being requested.</param>
        new IEnumerable<T> GetPage(int pageIndex, out int totalCount);
    }

    /// <summary>Provides access to paged data</summary>
    public interface IPagedDataProviderAsync {
        /// <summary>Occurs when the page has been requested and downloaded.</summary>
        event EventHandler<GetPageCompletedEventArgs> GetPageCompleted;
        /// <summary>The size of the pages that <see cref="GetPage(int)"/> returns</summary>
        int PageSize { get; set; }
        /// <summary>Asynchronously loads the data for the given page, returning an <see cref="IEnumerable"/>.</summary>
        /// <param name="pageIndex"></param>
        void GetPage(int pageIndex);
    }

    /// <summary>Provides access to paged data</summary>
    /// <typeparam name="T"></typeparam>
    public interface IPagedDataProviderAsync<T> : IPagedDataProviderAsync {
        /// <summary>Occurs when the page has been requested and downloaded.</summary>
        new event EventHandler<GetPageCompletedEventArgs<T>> GetPageCompleted;
    }

}
