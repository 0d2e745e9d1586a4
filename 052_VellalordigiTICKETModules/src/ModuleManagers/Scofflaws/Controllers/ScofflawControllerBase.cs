namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using Vellalor.digiTICKET.Data.Client;
    using Vellalor.digiTICKET.Data.DataObjects;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;

    /// <summary>
    ///     A <see langword="abstract" /> base implementation for a <see cref="IScofflawController{TScofflaw}" /> and
    ///     non-generic <see cref="IScofflawController" />.
    /// </summary>
    public abstract class ScofflawControllerBase<TScofflaw> : ScofflawControllerBase,
                                                              IScofflawController<TScofflaw>
        where TScofflaw : Scofflaw
    {
        /// <summary>
        /// Caches reflected properties by data element name so that each column's property is
        /// looked up on TScofflaw only once per controller instance, not once per row.
        /// </summary>
        private IDictionary<String, PropertyInfo> _CachedDataElementProperties =
            new Dictionary<String, PropertyInfo>();

        /// <summary>
        ///     When overridden in a derived class, gets the collection of columns to display.
        /// </summary>
        /// <param name="value">
        ///     The collection of matches.
        /// </param>
        protected abstract IEnumerable<ScofflawGridColumn> GetColumns(
            [NotNull] IEnumerable<IScofflawResult<TScofflaw>> value);

        /// <summary>
        ///     When overridden in a derived class, attempts to retrieve any matches to <paramref name="value" />.
        /// </summary>
        /// <param name="value">
        ///     The object used to search.
        /// </param>
        /// <param name="additionalData">
        ///     A collection of additional data (if any).
        /// </param>
        /// <param name="result">
        ///     Any matches, otherwise; <see langword="null" />.
        /// </param>
        /// <returns>
        ///     <see langword="true" /> if a match(s) was found; otherwise <see langword="false" />.
        /// </returns>
        protected abstract Boolean TryGetMatches(Object value,
                                                 IDictionary<String, Object> additionalData,
                                                 out IEnumerable<IScofflawResult<TScofflaw>> result);

        /// <summary>
        ///     Displays the user interface with matches to the search criteria.
        /// </summary>
        /// <param name="value">
        ///     The <see cref="IEnumerable{T}" /> of <see cref="IScofflawResult{TScofflaw}" /> items.
        /// </param>
        /// <param name="additionalData">
        ///     The additional data (if any).
        /// </param>
        public void DisplayMatches([NotNull] IEnumerable<IScofflawResult<TScofflaw>> value,
                                   IDictionary<String, Object> additionalData)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            ScofflawGrid scofflawGrid = this.CreateGrid(value);
            Exception errorMessage;

            // A failed display that reports no exception is ignored silently; only a reported
            // exception is passed to the handler.
            if (!this.TryDisplayGrid(scofflawGrid, out errorMessage) && errorMessage != null)
            {
                ExceptionHandler.Handle(errorMessage);
            }
        }

        /// <summary>
        ///     When overridden in a derived class, attempts to retrieve any matches to <paramref name="value" />.
        /// </summary>
        /// <param name="value">
        ///     The object used to search.
        /// </param>
        /// <param name="additionalData">
        ///     A collection of additional data (if any).
        /// </param>
        /// <param name="result">
        ///     Any matches, otherwise; <see langword="null" />.
        /// </param>
        /// <returns>
        ///     <see langword="true" /> if a match(s) was found; otherwise <see langword="false" />.
        /// </returns>
        Boolean IScofflawController<TScofflaw>.TryGetMatches(
            Object value,
            IDictionary<String, Object> additionalData,
            out IEnumerable<IScofflawResult<TScofflaw>> result)
        {
            return this.TryGetMatches(value, additionalData, out result);
        }

        /// <summary>
        ///     Adds any matches to the specified <paramref name="scofflawGrid" />.
        /// </summary>
        /// <param name="scofflawGrid">
        ///     The <see cref="ScofflawGrid" /> to add to.
        /// </param>
        /// <param name="value">
        ///     The <see cref="IScofflawResult{TScofflaw}" /> to get <see cref="IScofflawResult{TScofflaw}.Value" />s from.
        /// </param>
        protected virtual void AddRows([NotNull] ScofflawGrid scofflawGrid, [NotNull] IScofflawResult<TScofflaw> value)
        {
            ScofflawGridRow scofflawGridRow = scofflawGrid.AddRow(value);

            foreach (ScofflawGridColumn scofflawGridColumn in scofflawGrid.Columns)
            {
                // Checked for every row, so a grid with columns but no matches never reaches this
                // check.
                if (String.IsNullOrEmpty(scofflawGridColumn.DataElement))
                {
                    throw new InvalidOperationException(
                        String.Format("Data element not set for column '{0}'", scofflawGridColumn.Text));
                }

                PropertyInfo dataElement;

                // A missing data element is reported as an error rather than shown as an empty
                // cell, so every column name must match a public property of TScofflaw exactly,
                // including case.
                if (!this._CachedDataElementProperties.TryGetValue(scofflawGridColumn.DataElement, out dataElement))
                {
                    dataElement = typeof(TScofflaw).GetProperty(scofflawGridColumn.DataElement);

                    if (dataElement == null)
                    {
                        throw
                            new InvalidOperationException(
                                String.Format(
                                    "Unable to locate property '{0}' in type '{1}'",
                                    scofflawGridColumn.DataElement,
                                    typeof(TScofflaw).Name));
                    }

                    this._CachedDataElementProperties[scofflawGridColumn.DataElement] = dataElement;
                }

                // The property is read from the scofflaw record inside the result, not from the
                // result wrapper itself.
                scofflawGridRow[scofflawGridColumn].Value = dataElement.GetValue(value.Value, null);
            }
        }

        private ScofflawGrid CreateGrid(IEnumerable<IScofflawResult<TScofflaw>> value)
        {
            // The matches are materialised once so that both GetColumns and the row loop enumerate
            // the same items without re-running a deferred query.
            IScofflawResult<TScofflaw>[] safeValues =
                (value ?? Enumerable.Empty<IScofflawResult<TScofflaw>>()).ToArray();
            IEnumerable<ScofflawGridColumn> scofflawGridColumns = this.GetColumns(safeValues);
            ScofflawGrid result = new ScofflawGrid(scofflawGridColumns.AsReadOnlyList());

            foreach (IScofflawResult<TScofflaw> safeValue in safeValues)
            {
                this.AddRows(result, safeValue);
            }

            return result;
        }

        /// <summary>
        ///     Displays the user interface with matches to the search criteria.
        /// </summary>
        /// <param name="value">
        ///     The <see cref="IEnumerable{T}" /> of <see cref="IScofflawResult" /> items.
        /// </param>
        /// <param name="additionalData">
        ///     The additional data (if any).
        /// </param>
        protected sealed override void DisplayMatches(
            IEnumerable<IScofflawResult> value,
            IDictionary<String, Object> additionalData)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Cast throws an InvalidCastException during enumeration if any result is not for
            // TScofflaw.
            this.DisplayMatches(value.Cast<IScofflawResult<TScofflaw>>(), additionalData);
        }

        /// <summary>
        ///     When overridden in a derived class, attempts to retrieve any matches to <paramref name="value" />.
        /// </summary>
        /// <param name="value">
        ///     The object used to search.
        /// </param>
        /// <param name="additionalData">
        ///     A collection of additional data (if any).
        /// </param>
        /// <param name="result">
        ///     Any matches, otherwise; <see langword="null" />.
        /// </param>
        /// <returns>
        ///     <see langword="true" /> if a match(s) was found; otherwise <see langword="false" />.
        /// </returns>
        protected sealed override Boolean TryGetMatches(
            Object value,
            IDictionary<String, Object> additionalData,
            out IEnumerable<IScofflawResult> result)
        {
            IEnumerable<IScofflawResult<TScofflaw>> matches;
            // A true return with null matches is still reported as false because success is judged
            // by the result not being null.
            result = this.TryGetMatches(value, additionalData, out matches) ? matches : null;
            return result != null;
        }
    }

    /// <summary>
    ///     A <see langword="abstract" /> base implementation for a <see cref="IScofflawController{TIn, TScofflaw}" />.
    /// </summary>
    /// <typeparam name="TIn">
    ///     The type of <see cref="Object" /> passed to the controller.
    /// </typeparam>
    /// <typeparam name="TScofflaw">
    ///     The type of <see cref="Scofflaw" /> to retrieve.
    /// </typeparam>
    public abstract class ScofflawControllerBase<TIn, TScofflaw> : ScofflawControllerBase<TScofflaw>,
                                                                   IScofflawController<TIn, TScofflaw>
        where TIn : class
        where TScofflaw : Scofflaw, new()
    {
        /// <summary>
        ///     Gets the <see cref="IEqualityComparer{T}" /> used to condense exact duplicates from the result set.
        /// </summary>
        protected abstract IEqualityComparer<TScofflaw> CondenseComparer { get; }

        /// <summary>
        ///     Gets a value indicating whether at least 1 <typeparamref name="TScofflaw" /> record exists.
        /// </summary>
        protected Boolean RecordsExist
        {
            get
            {
                return LocalDataAccess.Exists<TScofflaw>();
            }
        }

        /// <summary>
        ///     When overridden in a derived class, returns a value indicating whether <paramref name="value" /> can be
        ///     used against the external system to perform its check.
        /// </summary>
        /// <param name="value">
        ///     The value to test.
        /// </param>
        /// <returns>
        ///     <see langword="true" /> if <paramref name="value" /> is valid; otherwise, <see langword="false" />.
        /// </returns>
        public abstract Boolean CanSearch(TIn value);

        /// <summary>
        ///     When overridden in a derived class, determines how closely <paramref name="scofflaw" /> matches
        ///     <paramref name="value" />.
        /// </summary>
        /// <param name="value">
        ///     The value searched with.
        /// </param>
        /// <param name="scofflaw">
        ///     The record to compare.
        /// </param>
        /// <param name="additionalData">
        ///     The optional additional data.
        /// </param>
        /// <returns>
        ///     The <see cref="MatchType" /> of the record.
        /// </returns>
        protected abstract MatchType GetMatchType(TIn value,
                                                  TScofflaw scofflaw,
                                                  IDictionary<String, Object> additionalData);

        /// <summary>
        ///     When overridden in a derived class, attempts to create the template used to select matching records.
        /// </summary>
        /// <param name="value">
        ///     The value to search with.
        /// </param>
        /// <param name="additionalData">
        ///     The optional additional data.
        /// </param>
        /// <param name="result">
        ///     The select template, if created.
        /// </param>
        /// <returns>
        ///     <see langword="true" /> if a template was created; otherwise, <see langword="false" />.
        /// </returns>
        protected abstract Boolean TryGetMatchSelectTemplate(TIn value,
                                                             IDictionary<String, Object> additionalData,
                                                             out TScofflaw result);

        /// <summary>
        ///     Displays the matches to the user-interface (if any).
        /// </summary>
        /// <param name="value">
        ///     The value to search with.
        /// </param>
        /// <param name="additionalData">
        ///     The optional additional data.
        /// </param>
        /// <returns>
        ///     <see langword="true" /> if the results were displayed successfully; otherwise, <see langword="false" />.
        /// </returns>
        public Boolean TryDisplayMatches(TIn value, IDictionary<String, Object> additionalData)
        {
            Boolean found = false;
            IEnumerable<IScofflawResult<TScofflaw>> matches;

            if (this.TryGetMatches(value, additionalData, out matches))
            {
                this.DisplayMatches(matches, additionalData);
                found = true;
            }

            return found;
        }

        /// <summary>
        ///     When overridden in a derived class, attempts to retrieve any matches to <paramref name="value" />.
        /// </summary>
        /// <param name="value">
        ///     The object used to search.
        /// </param>
        /// <param name="additionalData">
        ///     A collection of additional data (if any).
        /// </param>
        /// <param name="result">
        ///     Any matches, otherwise; <see langword="null" />.
        /// </param>
        /// <returns>
        ///     <see langword="true" /> if a match(s) was found; otherwise <see langword="false" />.
        /// </returns>
        public Boolean TryGetMatches(
            [CanBeNull] TIn value,
            IDictionary<String, Object> additionalData,
            out IEnumerable<IScofflawResult<TScofflaw>> result)
        {
            result = null;

            // A null value, including one that failed the as-cast from Object, gives false with a
            // null result rather than an exception.
            var success = value != null;

            if (success)
            {
                TScofflaw selectTemplate;
                success = this.TryGetMatchSelectTemplate(value, additionalData, out selectTemplate);

                if (success)
                {
                    IEnumerable<TScofflaw> selectResults = null;

                    success = LocalDataAccess.TrySelect(
                        selectTemplate.AsEnumerable(),
                        out selectResults);

                    // When TrySelect fails (no offender stored) there is nothing to read.
                    var scofflaws = selectResults as TScofflaw[] ?? selectResults?.ToArray();
                    if (success && scofflaws.Any())
                    {
                        // The steps run in order: condense duplicates, then filter and rank, then
                        // decorate, and any step yielding nothing stops the pipeline with a false
                        // return.
                        success = this.CondenseMatches(scofflaws, additionalData).TryGetAny(out result);

                        if (success)
                        {
                            success = this.FilterMatches(value, result, additionalData).TryGetAny(out result);

                            if (success)
                            {
                                // The extra Any check guards against a decorator that returns an
                                // empty sequence which TryGetAny still accepts.
                                success =
                                    this.DecorateMatches(value, result, additionalData).TryGetAny(out result)
                                    && result.Any();
                            }
                        }
                    }
                }
            }

            return success;
        }

        /// <summary>
        ///     Attempts to perform an automatic lookup based on the value of the currently selected column/row.
        /// </summary>
        /// <param name="value">
        ///     The current cell's value.
        /// </param>
        /// <returns>
        ///     <see langword="true" /> indicating the lookup was successful; otherwise, <see langword="false" />.
        /// </returns>
        protected override Boolean CanLookup(Object value)
        {
            // The direct cast throws an InvalidCastException when the value is not a TIn, unlike
            // the as-casts used elsewhere, which yield null.
            return this.CanSearch((TIn)value);
        }

        /// <summary>
        ///     The method determines the best fit(s) for the passed value and returns the result set.
        /// </summary>
        /// <param name="value">
        ///     The collection to get the comparer from.
        /// </param>
        /// <param name="additionalData">
        ///     The optional additional data.
        /// </param>
        /// <returns>
        ///     A collection of scofflaws.
        /// </returns>
        protected virtual IEnumerable<IScofflawResult<TScofflaw>> CondenseMatches(
            [NotNull] IEnumerable<TScofflaw> value,
            IDictionary<String, Object> additionalData)
        {
            // Records that the condense comparer considers equal are grouped, and each group
            // becomes one result, so exact duplicates are shown once.
            return value.GroupBy(x => x, y => y.ToScofflawResult(), this.CondenseComparer).ToScofflawResult();
        }

        /// <summary>
        ///     The method takes the passed value and returns a filtered result set.
        /// </summary>
        /// <param name="value">
        ///     The value to search with.
        /// </param>
        /// <param name="items">
        ///     The collection to filter.
        /// </param>
        /// <param name="additionalData">
        ///     The optional additional data.
        /// </param>
        /// <returns>
        ///     A collection of scofflaws.
        /// </returns>
        protected virtual IEnumerable<IScofflawResult<TScofflaw>> FilterMatches(
            [NotNull] TIn value,
            IEnumerable<IScofflawResult<TScofflaw>> items,
            IDictionary<String, Object> additionalData)
        {
            List<IScofflawResult<TScofflaw>> results = new List<IScofflawResult<TScofflaw>>();

            foreach (IScofflawResult<TScofflaw> scofflawResult in items)
            {
                // The match type is written onto the result itself, so the same result object
                // carries its ranking into later steps and the grid.
                scofflawResult.Type = this.GetMatchType(value, scofflawResult.Value, additionalData);

                switch (scofflawResult.Type)
                {
                    case MatchType.None:
                        break;
                    case MatchType.Close:
                    case MatchType.Probable:
                    case MatchType.Match:
                    case MatchType.Exact:
                        results.Add(scofflawResult);
                        break;
                    default:
                        // Any other MatchType value (Possible) aborts the whole search, so a new
                        // enum member must be handled here.
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Sorted by descending enum value, so the ranking depends on the numeric order of the
            // MatchType members; the sort is stable, so equal types keep their condensed order.
            return results.OrderByDescending(x => x.Type);
        }

        /// <summary>
        ///     The method returns decorated results.
        /// </summary>
        /// <param name="value">
        ///     The value to search with.
        /// </param>
        /// <param name="items">
        ///     The collection to decorate.
        /// </param>
        /// <param name="additionalData">
        ///     The optional additional data.
        /// </param>
        /// <returns>
        ///     A collection of scofflaws.
        /// </returns>
        protected virtual IEnumerable<IScofflawResult<TScofflaw>> DecorateMatches(
            [NotNull] TIn value,
            IEnumerable<IScofflawResult<TScofflaw>> items,
            IDictionary<String, Object> additionalData)
        {
            // Returns the items unchanged; derived classes override this to add to the results
            // after filtering.
            return items;
        }

        /// <summary>
        ///     Attempts to display the user interface with the user-selected <see cref="Scofflaw" /> record.
        /// </summary>
        /// <param name="value">
        ///     The <see cref="Scofflaw" /> record to pass to the converter.
        /// </param>
        /// <returns>
        ///     <see langword="true" /> if the record was transformed and displayed; otherwise, <see langword="false" />.
        /// </returns>
        protected override Boolean TryDisplayMatches(Object value)
        {
            // A value that is not a TIn becomes null and the call returns false without searching.
            return this.TryDisplayMatches(value as TIn, null);
        }

        /// <summary>
        ///     When overridden in a derived class, attempts to retrieve any matches to <paramref name="value" />.
        /// </summary>
        /// <param name="value">
        ///     The object used to search.
        /// </param>
        /// <param name="additionalData">
        ///     A collection of additional data (if any).
        /// </param>
        /// <param name="result">
        ///     Any matches, otherwise; <see langword="null" />.
        /// </param>
        /// <returns>
        ///     <see langword="true" /> if a match(s) was found; otherwise <see langword="false" />.
        /// </returns>
        protected override Boolean TryGetMatches(
            Object value,
            IDictionary<String, Object> additionalData,
            out IEnumerable<IScofflawResult<TScofflaw>> result)
        {
            return this.TryGetMatches(value as TIn, additionalData, out result);
        }
    }
}
