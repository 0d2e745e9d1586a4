/*
 * Keeps one shared, in-memory set of ordinances and answers lookups and text searches over it,
 * returning each result sorted through GetOrdered with the cache's Comparer. The base cache is
 * given each ordinance's Name as key selector, with case-insensitive ordinal comparers. As an
 * IChangeSetResolver it runs the base TryResolveChangeSet asynchronously against an Ordinance
 * template filtered to active dates around today, while loading uses a LookupGroup named after the
 * Ordinance type. Lookups check their arguments first and throw for property names they do not
 * handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Parsing;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Data.DataFramework
{
    public class OrdinanceCache : DatabaseObjectCacheBase<String, String, IOrdinance>, IChangeSetResolver
    {
        #region Private Fields

        private const Int32 ORDINANCE_FILTER_BUFFER = 14;
        /// <summary>
        /// Width of the active-date window on each side of today: 14 days back and 14 days forward,
        /// 28 days overall.
        /// </summary>
        private readonly static TimeSpan _DateRangeBuffer = TimeSpan.FromDays(ORDINANCE_FILTER_BUFFER);

        #endregion

        #region Default Instance

        /// <summary>
        /// Created once when the type initialises; the constructor is private, so Default is the
        /// only instance.
        /// </summary>
        private static OrdinanceCache _Default = new OrdinanceCache();
        public static OrdinanceCache Default
        {
            get { return _Default; }
        }

        #endregion

        #region IChangeSetResolver Members

        private IDatabaseObject ServerTemplate
        {
            get
            {
                // Built afresh on each read, so the window follows the current date: from today
                // minus 14 days to today plus 14 days.
                var ordinance = new Ordinance(DataFrameworkObject.AllAvailableTemplateParts);

                ordinance.SetActiveDateRangeFilter(DateTime.Today.Subtract(_DateRangeBuffer), DateTime.Today.Add(_DateRangeBuffer));

                return ordinance;
            }
        }

        DateTime? IChangeSetResolver.LastCheckDate
        {
            get { return LastCheckDate; }
        }

        Type IChangeSetResolver.ObjectType
        {
            get { return ObjectType; }
        }

        IAsyncResult IChangeSetResolver.BeginTryResolveChangeSet(IApplicationCredentials credentials, IChangeSet changeSet, AsyncCallback callback, Object state)
        {
            // Credentials are checked before any work starts; ServerTemplate is evaluated in this
            // call, so the date window is fixed when the operation begins, not when it runs.
            if (credentials == null) { throw new ArgumentNullException("credentials"); }

            DebugX.WriteLine("{0}.BeginTryResolveChangeSet()", GetType().Name);

            // Perform the operation asynchronously.
            return AsyncResult.Begin(callback, state, new Func<IApplicationCredentials, IChangeSet, IDatabaseObject, bool>(TryResolveChangeSet), credentials, changeSet, ServerTemplate);
        }
        /// <summary>
        /// Delegates to the base cache's BeginGetExists; pair each call with EndGetTargetExists.
        /// </summary>
        public IAsyncResult BeginGetTargetExists(IApplicationCredentials credentials, AsyncCallback callback, Object state)
        {
            return BeginGetExists(credentials, callback, state);
        }

        bool IChangeSetResolver.EndTryResolveChangeSet(IAsyncResult ar, out Exception error)
        {
            DebugX.WriteLine("{0}.EndTryResolveChangeSet()", GetType().Name);

            // Return the value that was returned from the operation.
            return AsyncResult.End(ar, false, out error);
        }
        public bool EndGetTargetExists(IAsyncResult ar, out Exception error)
        {
            return EndGetExists(ar, out error);
        }

        #endregion

        #region Private Methods

        protected override IDatabaseObject LoadTemplate
        {
            // Loading goes through a LookupGroup whose name is "Ordinance", unlike the
            // date-filtered Ordinance template used for change sets.
            get { return new LookupGroup() { Name = ObjectType.Name }; }
        }

        public override Type ObjectType
        {
            get { return typeof(Ordinance); }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Passes ordinance Name as key selector and case-insensitive ordinal comparers for both
        /// string type parameters of the base cache.
        /// </summary>
        private OrdinanceCache() : base(null, StringComparer.OrdinalIgnoreCase, x => x.Name, StringComparer.OrdinalIgnoreCase) { }

        #endregion

        #region Lookup Methods

        public IOrdinance Lookup(String ordinanceId)
        {
            // Null or empty ids return null without touching the indexer.
            return !String.IsNullOrEmpty(ordinanceId) ? this[ordinanceId] : null;
        }

        public IReadOnlyList<IOrdinance> Lookup(PropertyInfo propertyInfo, String value)
        {
            if (propertyInfo == null) { throw new ArgumentNullException("propertyInfo"); }
            if (value == null) { throw new ArgumentNullException("value"); }
            if (value == String.Empty) { throw new ArgumentEmptyException("value"); }

            // Matches the exact, case-sensitive name of the PropertyInfo; any other property falls
            // through to the InvalidOperationException below.
            switch (propertyInfo.Name)
            {
                case "OrdinanceId":

                    // The single indexer result is turned into a sequence so it goes through the
                    // same ordering as the other cases.
                    return GetOrdered(this[value].AsEnumerable(), Comparer);

                case "Name":

                    return AltGetValue(value);

                case "CommonListValue":
                    {
                        int commonListValue;

                        // The text must parse as an int: "12" matches ordinances whose
                        // CommonListValue is 12, while "abc" throws ArgumentException.
                        if (!Parse.TryParse(value, out commonListValue))
                        {
                            throw new ArgumentException(String.Format("CommonListValue: {0} cannot be cast to INT", value));
                        }

                        return GetOrdered(this.Where(x => x.CommonListValue == commonListValue), Comparer);
                    }
            }

            throw new InvalidOperationException(String.Format("Ordinance lookup by {0} property not supported", propertyInfo.Name));
        }
        public IReadOnlyList<IOrdinance> Lookup(String property, Object key)
        {
            if (property == null) { throw new ArgumentNullException("property"); }
            if (property == String.Empty) { throw new ArgumentEmptyException("property"); }
            if (key == null) { throw new ArgumentNullException("key"); }

            // Upper-casing with the invariant culture makes the property name case-insensitive, so
            // "name", "Name" and "NAME" all select the first branch.
            switch (property.ToUpperInvariant())
            {
                case "NAME":

                    // String.Equals(Object) is ordinal and case-sensitive here, and yields false
                    // when key is not a string.
                    return GetOrdered(this.Where(x => x.Name.Equals(key)), Comparer);

                case "ORDINANCEID":

                    return GetOrdered(this.Where(x => x.OrdinanceId.Equals(key)), Comparer);

                case "COMMONLISTVALUE":

                    // Requires a boxed int exactly: a long 5 or the string "5" is rejected here.
                    if (!(key is int))
                    {
                        throw new ArgumentException(String.Format("CommonListValue: {0} cannot be cast to INT", key.ToString()));
                    }

                    return GetOrdered(this.Where(x => x.CommonListValue == (Int32)key), Comparer);
            }

            throw new InvalidOperationException(String.Format("Ordinance lookup by {0} property not supported", property));
        }
        public IReadOnlyList<IOrdinance> LookupByCourtType(IParameter courtType)
        {
            if (courtType == null) { throw new ArgumentNullException("courtType"); }

            // The id is read once and captured, rather than read from the parameter for every
            // ordinance.
            var parameterId = courtType.ParameterId;

            return GetOrdered(this.Where(x => x.CourtTypeParameterId == parameterId), Comparer);
        }
        public IReadOnlyList<IOrdinance> LookupByCourtType(String courtTypeKey)
        {
            if (courtTypeKey == null) { throw new ArgumentNullException("courtTypeKey"); }
            if (courtTypeKey == String.Empty) { throw new ArgumentEmptyException("courtTypeKey"); }

            // Resolves the key within the CourtTypes category; a null result from ParameterCache
            // surfaces as the ArgumentNullException of the IParameter overload.
            var courtType = ParameterCache.Default.Lookup("CourtTypes", courtTypeKey);

            return LookupByCourtType(courtType);
        }
        public IReadOnlyList<IOrdinance> LookupByDescription(String description)
        {
            if (description == null) { throw new ArgumentNullException("description"); }
            if (description == String.Empty) { throw new ArgumentEmptyException("description"); }

            // Equals is called on the argument, so ordinances with a null Description simply do
            // not match, and case is ignored.
            return GetOrdered(this.Where(x => description.Equals(x.Description, StringComparison.OrdinalIgnoreCase)), Comparer);
        }

        #endregion

        #region Search Methods

        public IReadOnlyList<IOrdinance> Search(String ordinancePart)
        {
            if (ordinancePart == null) { throw new ArgumentNullException("ordinancePart"); }
            if (ordinancePart == String.Empty) { throw new ArgumentEmptyException("ordinancePart"); }

            // Defaults to searching descriptions only.
            return Search(ordinancePart, OrdinanceSearchType.OrdinanceDescription);
        }
        public IReadOnlyList<IOrdinance> Search(String ordinancePart, OrdinanceSearchType searchType)
        {
            if (ordinancePart == null) { throw new ArgumentNullException("ordinancePart"); }
            if (ordinancePart == String.Empty) { throw new ArgumentEmptyException("ordinancePart"); }

            // String.Contains is ordinal and case-sensitive, so searching "park" does not find
            // "Park".
            switch (searchType)
            {
                case OrdinanceSearchType.OrdinanceName:

                    return GetOrdered(this.Where(x => x.Name.Contains(ordinancePart)),
                        Comparer);

                case OrdinanceSearchType.OrdinanceDescription:

                    return GetOrdered(this.Where(x => x.Description != null && x.Description.Contains(ordinancePart)),
                        Comparer);

                case OrdinanceSearchType.Both:

                    return GetOrdered(this.Where(x => x.Name.Contains(ordinancePart) || (x.Description != null && x.Description.Contains(ordinancePart))),
                        Comparer);

                // Reached only for values outside the three named search types, such as an integer
                // cast to the enum.
                default: throw new NotSupportedException("Ordinance Search Type not recognized.");
            }
        }

        #endregion
    }
}
