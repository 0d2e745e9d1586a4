using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Data.Client.dtdClient.Connections;
using Vellalor.digiTICKET.Data.Client.dtdClient.QueryPredicates;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data
{
    /// <summary>
    /// A collection of self-routing Data Access methods
    /// </summary>
    public static class DataAccessLocal
    {
        #region Constants
        /// <summary>
        /// Default state for notification
        /// </summary>
        private const bool IS_SILENT_DEFAULT = false;

        /// <summary>
        /// The database password
        /// </summary>
        public const string DATABASE_PASSWORD = "<DATABASE_PASSWORD>";

        /// <summary>
        /// The database username
        /// </summary>
        public const string DATABASE_USERNAME = "<DATABASE_USERNAME>";

        /// <summary>
        /// Suffix for Records (file formats)
        /// </summary>
        public static string RecordExtension { get { return ".DTR"; } }
        #endregion

        #region Variables
        /// <summary>
        /// The database name
        /// </summary>
        public static readonly string DatabaseName = string.Format("digiTICKET{0}.dtd", AppConfig.IsEnvironmentLive() ? string.Empty : string.Format("_{0}", AppConfig.Environment));

        /// <summary>
        /// Stores the status handler
        /// </summary>
        private static readonly ActivityStatusMonitor _StatusHandler = new ActivityStatusMonitor(typeof(DataAccessLocal).Name);
        #endregion

        #region Properties
        /// <summary>
        /// Status handler for this class
        /// </summary>
        public static IActivityStatusNotifier StatusNotifier
        {
            // The monitor is exposed only through its notifier interface, so callers can observe
            // activity but not create registrations.
            get { return _StatusHandler; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Utility that creates the data connection
        /// </summary>
        /// <param name="userId">(Optional) The (digiTICKET) user who's calling this method</param>
        /// <returns>The fully initialized data connection</returns>
        private static IdtdConnection CreateConnection(int? userId)
        {
            // Every operation opens its own connection to the environment-specific file under
            // AppConfig.DataPath. No connection is cached or shared between calls, and userId is
            // not used in building it.
            return new dtdConnection(Path.Combine(AppConfig.DataPath, DatabaseName), DATABASE_USERNAME, DATABASE_PASSWORD);
        }

        /// <summary>
        /// Registers a query notificiation, optionaly
        /// </summary>
        /// <param name="process">The process we've used to create the notification</param>
        /// <param name="isSilent">True to supress notification</param>
        /// <returns>The query notification</returns>
        private static IDisposable Register(object process, bool isSilent)
        {
            // A silent call yields null. A using statement over null is legal in C# and skips
            // Dispose, so callers can wrap the result unconditionally.
            return isSilent ? (IDisposable)null : _StatusHandler.CreateRegisteration(process);
        }

        /// <summary>
        /// Utility that returns the name of the primary key for an object
        /// </summary>
        /// <param name="databaseObject">The object to evaluate</param>
        /// <returns>The name of the primary key</returns>
        internal static string GetLocalPrimaryKeyName(this IDatabaseObject databaseObject)
        {
            // This is an extension method, so it can be called on a null reference. It is checked
            // explicitly so the error names the argument.
            if (databaseObject == null) { throw new ArgumentNullException("databaseObject"); }

            // The test is against IAltPrimaryKeyDatabaseObject, but the cast is to
            // IDatabaseAltPrimaryKey. An object that implements the first and not the second
            // throws InvalidCastException here. Otherwise the key name is the type name plus "Id",
            // so a type named "Ticket" gives "TicketId".
            return databaseObject is IAltPrimaryKeyDatabaseObject
                ? ((IDatabaseAltPrimaryKey)databaseObject).AltPrimaryKeyName
                : string.Format("{0}Id", databaseObject.GetTypeName());
        }

        /// <summary>
        /// Utility that returns the value of the primary key for an object
        /// </summary>
        /// <param name="databaseObject">The object to evaluate</param>
        /// <returns>The value of the primary key</returns>
        internal static object GetLocalPrimaryKeyValue(this IDatabaseObject databaseObject)
        {
            if (databaseObject == null) { throw new ArgumentNullException("databaseObject"); }

            // This uses the same test and cast pair as the name lookup, so the name and value
            // always come from the same source for a given object.
            return databaseObject is IAltPrimaryKeyDatabaseObject
                ? ((IDatabaseAltPrimaryKey)databaseObject).AltPrimaryKeyValue
                : databaseObject.PrimaryKeyValue;
        }

        /// <summary>
        /// Utility that returns the primary key for an object
        /// </summary>
        /// <param name="databaseObject">The object to evaluate</param>
        /// <returns>The primary key</returns>
        internal static ColumnPropertyBase GetLocalPrimaryKeyColumn(this IDatabaseObject databaseObject)
        {
            if (databaseObject == null) { throw new ArgumentNullException("databaseObject"); }

            // Every column property known for the runtime type is loaded, not just those of the
            // static type.
            var availableColumnProperties = ColumnPropertyProvider.Default.GetColumnProperties(databaseObject.GetType());
            var altPrimaryKeyDatabaseObject = databaseObject as IAltPrimaryKeyDatabaseObject;
            // Single throws if no column matches, or if more than one does. A type therefore needs
            // exactly one column whose Name equals the alternate key name, or exactly one
            // PrimaryKeyColumnAttribute column when there is no alternate key.
            return altPrimaryKeyDatabaseObject != null
                ? availableColumnProperties.Single(x => x.Name == ((IDatabaseAltPrimaryKey)altPrimaryKeyDatabaseObject).AltPrimaryKeyName)
                : availableColumnProperties.Single(x => x.ColumnAttribute is PrimaryKeyColumnAttribute);
        }

        /// <summary>
        /// Utility that returns the value of the primary key for an object
        /// </summary>
        /// <param name="databaseObject">The object to evaluate</param>
        /// <param name="value">A new value for the primary key</param>
        internal static void SetLocalPrimaryKeyValue(this IDatabaseObject databaseObject, object value)
        {
            if (databaseObject == null) { throw new ArgumentNullException("databaseObject"); }
            // A null key value is refused here, so this can never clear a key.
            if (value == null) { throw new ArgumentNullException("value"); }

            // This picks the same alternate or default key as the getters, so a set followed by a
            // get round-trips on the same member.
            var altPrimaryKeyDatabaseObject = databaseObject as IAltPrimaryKeyDatabaseObject;
            if (altPrimaryKeyDatabaseObject != null)
            {
                ((IDatabaseAltPrimaryKey)altPrimaryKeyDatabaseObject).AltPrimaryKeyValue = value;
            }
            else
            {
                databaseObject.PrimaryKeyValue = value;
            }
        }

        /// <summary>
        /// (DataFramework) Creates a new QueryPredicate
        /// </summary>
        /// <param name="objectType">The object type</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A new QueryPredicate</returns>
        public static QueryPredicate CreateQueryPredicate(Type objectType, params Type[] knownTypes)
        {
            // The predicate is built from the type alone, with no template, so it matches every
            // record of that type.
            return QueryPredicateBuilder.Create(objectType, knownTypes);
        }

        /// <summary>
        /// (DataFramework) Creates a new QueryPredicate
        /// </summary>
        /// <typeparam name="T">The object type</typeparam>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A new QueryPredicate</returns>
        public static QueryPredicate CreateQueryPredicate<T>(params Type[] knownTypes) where T : IDatabaseObject
        {
            return QueryPredicateBuilder.Create(typeof(T), knownTypes);
        }

        /// <summary>
        /// (DataFramework) Creates a new QueryPredicate
        /// </summary>
        /// <param name="item">An object look-a-like</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A new QueryPredicate</returns>
        public static QueryPredicate CreateQueryPredicate(IDatabaseObject item, params Type[] knownTypes)
        {
            // A single template is wrapped in a one-element array, so it is built the same way as
            // a series of templates.
            return QueryPredicateBuilder.Create(new[] { item }, knownTypes);
        }

        /// <summary>
        /// (DataFramework) Creates a new QueryPredicate
        /// </summary>
        /// <typeparam name="T">The object type</typeparam>
        /// <param name="item">An object look-a-like</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A new QueryPredicate</returns>
        public static QueryPredicate CreateQueryPredicate<T>(T item, params Type[] knownTypes) where T : IDatabaseObject
        {
            return QueryPredicateBuilder.Create(new[] { item }, knownTypes);
        }

        /// <summary>
        /// (DataFramework) Creates a new QueryPredicate
        /// </summary>
        /// <param name="items">Objects look-a-likes</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A new QueryPredicate</returns>
        public static QueryPredicate CreateQueryPredicate(IEnumerable<IDatabaseObject> items, params Type[] knownTypes)
        {
            return QueryPredicateBuilder.Create(items, knownTypes);
        }

        /// <summary>
        /// (DataFramework) Creates a new QueryPredicate
        /// </summary>
        /// <typeparam name="T">The object type</typeparam>
        /// <param name="items">Objects look-a-likes</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A new QueryPredicate</returns>
        public static QueryPredicate CreateQueryPredicate<T>(IEnumerable<T> items, params Type[] knownTypes) where T : IDatabaseObject
        {
            return QueryPredicateBuilder.Create(items, knownTypes);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="objectType">(Required) The type of object to delete</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The number of effected records</returns>
        public static int Delete(int? userId, Type objectType, params Type[] knownTypes)
        {
            return Delete(userId, objectType, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="objectType">(Required) The type of object to delete</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The number of effected records</returns>
        public static int Delete(int? userId, Type objectType, bool isSilent, params Type[] knownTypes)
        {
            // objectType is checked here because the predicate builder receives it directly.
            if (objectType == null) { throw new ArgumentNullException("objectType"); }
            var predicate = CreateQueryPredicate(objectType, knownTypes);
            return DeleteInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="template">(Required) A template object to use as predicate</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The number of effected records</returns>
        public static int Delete(int? userId, IDatabaseObject template, params Type[] knownTypes)
        {
            return Delete(userId, template, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="template">(Required) A template object to use as predicate</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The number of effected records</returns>
        public static int Delete(int? userId, IDatabaseObject template, bool isSilent, params Type[] knownTypes)
        {
            if (template == null) { throw new ArgumentNullException("template"); }
            var predicate = CreateQueryPredicate(template, knownTypes);
            return DeleteInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="templates">(Required) A series of templates to use as predicate</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The number of effected records</returns>
        public static int Delete(int? userId, IEnumerable<IDatabaseObject> templates, params Type[] knownTypes)
        {
            return Delete(userId, templates, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="templates">(Required) A series of templates to use as predicate</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The number of effected records</returns>
        public static int Delete(int? userId, IEnumerable<IDatabaseObject> templates, bool isSilent, params Type[] knownTypes)
        {
            if (templates == null) { throw new ArgumentNullException("templates"); }
            // Any() enumerates the sequence once here, and building the predicate enumerates it
            // again. A lazy or one-shot sequence may yield different items, or none, the second
            // time.
            if (!templates.Any()) { throw new ArgumentEmptyException("templates"); }
            var predicate = CreateQueryPredicate(templates, knownTypes);
            return DeleteInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="predicate">(Required) A predicate to use as a filter</param>
        /// <returns>The number of effected records</returns>
        public static int Delete(int? userId, QueryPredicate predicate)
        {
            // The predicate is forwarded for the null check in the silent-aware overload.
            return Delete(userId, predicate, IS_SILENT_DEFAULT);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="predicate">(Required) A predicate to use as a filter</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The number of effected records</returns>
        public static int Delete(int? userId, QueryPredicate predicate, bool isSilent, params Type[] knownTypes)
        {
            // knownTypes is accepted but not used, because the predicate is already built.
            if (predicate == null) { throw new ArgumentNullException("predicate"); }
            return DeleteInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to delete</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The number of effected records</returns>
        public static int Delete<T>(int? userId, params Type[] knownTypes) where T : IDatabaseObject
        {
            return Delete<T>(userId, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to delete</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The number of effected records</returns>
        public static int Delete<T>(int? userId, bool isSilent, params Type[] knownTypes) where T : IDatabaseObject
        {
            // There is no template, so the predicate selects every record of T, and this deletes
            // all of them.
            var predicate = CreateQueryPredicate<T>(knownTypes);
            return DeleteInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to delete</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="template">(Required) A template object to use as predicate</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The number of effected records</returns>
        public static int Delete<T>(int? userId, T template, params Type[] knownTypes) where T : IDatabaseObject
        {
            return Delete<T>(userId, template, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to delete</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="template">(Required) A template object to use as predicate</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The number of effected records</returns>
        public static int Delete<T>(int? userId, T template, bool isSilent, params Type[] knownTypes) where T : IDatabaseObject
        {
            // For value-type T this comparison with null is always false, so only reference-type
            // templates are checked.
            if (template == null) { throw new ArgumentNullException("template"); }
            var predicate = CreateQueryPredicate<T>(template, knownTypes);
            return DeleteInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to delete</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="templates">(Required) A series of templates to use as predicate</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The number of effected records</returns>
        public static int Delete<T>(int? userId, IEnumerable<T> templates, params Type[] knownTypes) where T : IDatabaseObject
        {
            return Delete<T>(userId, templates, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Deletes selected records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to delete</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="templates">(Required) A series of templates to use as predicate</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The number of effected records</returns>
        public static int Delete<T>(int? userId, IEnumerable<T> templates, bool isSilent, params Type[] knownTypes) where T : IDatabaseObject
        {
            if (templates == null) { throw new ArgumentNullException("templates"); }
            if (!templates.Any()) { throw new ArgumentEmptyException("templates"); }
            var predicate = CreateQueryPredicate(templates, knownTypes);
            return DeleteInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// (DataFramework) Deletes selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="predicate">(Required) The QueryPredicate to execute</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <returns>The number of effected records</returns>
        private static int DeleteInternal(int? userId, QueryPredicate predicate, bool isSilent)
        {
            // The registration is created before the connection and disposed after it. Activity is
            // therefore reported for the whole span, including connection open and close.
            using (Register(predicate, isSilent))
            using (var connection = CreateConnection(userId))
            {
                return connection.Delete(predicate);
            }
        }

        /// <summary>
        /// Fetches selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="objectType">(Required) The type of object to fetch</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<IDatabaseObject> Select(int? userId, Type objectType, params Type[] knownTypes)
        {
            return Select(userId, objectType, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Fetches selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="objectType">(Required) The type of object to fetch</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<IDatabaseObject> Select(int? userId, Type objectType, bool isSilent, params Type[] knownTypes)
        {
            if (objectType == null) { throw new ArgumentNullException("objectType"); }
            var predicate = CreateQueryPredicate(objectType, knownTypes);
            return SelectInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Fetches selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="template">(Required) A template object to use as predicate</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<IDatabaseObject> Select(int? userId, IDatabaseObject template, params Type[] knownTypes)
        {
            return Select(userId, template, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Fetches selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="template">(Required) A template object to use as predicate</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<IDatabaseObject> Select(int? userId, IDatabaseObject template, bool isSilent, params Type[] knownTypes)
        {
            if (template == null) { throw new ArgumentNullException("template"); }
            var predicate = CreateQueryPredicate(template, knownTypes);
            return SelectInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Fetches selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="templates">(Required) A series of templates to use as predicate</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<IDatabaseObject> Select(int? userId, IEnumerable<IDatabaseObject> templates, params Type[] knownTypes)
        {
            return Select(userId, templates, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Fetches selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="templates">(Required) A series of templates to use as predicate</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<IDatabaseObject> Select(int? userId, IEnumerable<IDatabaseObject> templates, bool isSilent, params Type[] knownTypes)
        {
            if (templates == null) { throw new ArgumentNullException("templates"); }
            if (!templates.Any()) { throw new ArgumentEmptyException("templates"); }
            var predicate = CreateQueryPredicate(templates, knownTypes);
            return SelectInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// (DataFramework) Fetches selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="predicate">(Required) The QueryPredicate to follow</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<IDatabaseObject> Select(int? userId, QueryPredicate predicate)
        {
            // This overload passes the predicate straight through with no null check, unlike the
            // typed overload, and always notifies.
            return SelectInternal(userId, predicate, false);
        }

        /// <summary>
        /// (DataFramework) Fetches selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="predicate">(Required) The QueryPredicate to follow</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<IDatabaseObject> Select(int? userId, QueryPredicate predicate, bool isSilent)
        {
            // No null check is made on the predicate. Because SelectInternal is an iterator, any
            // failure from a null predicate only appears once enumeration begins.
            return SelectInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Fetches selected records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to fetch</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<T> Select<T>(int? userId, params Type[] knownTypes) where T : IDatabaseObject
        {
            return Select<T>(userId, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Fetches selected records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to fetch</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<T> Select<T>(int? userId, bool isSilent, params Type[] knownTypes) where T : IDatabaseObject
        {
            // There is no template, so this selects every record of T.
            var predicate = CreateQueryPredicate<T>(knownTypes);
            return SelectInternalTyped<T>(userId, predicate, isSilent);
        }

        /// <summary>
        /// Fetches selected records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to fetch</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="template">(Required) A template object to use as predicate</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<T> Select<T>(int? userId, T template, params Type[] knownTypes) where T : IDatabaseObject
        {
            return Select<T>(userId, template, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Fetches selected records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to fetch</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="template">(Required) A template object to use as predicate</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<T> Select<T>(int? userId, T template, bool isSilent, params Type[] knownTypes) where T : IDatabaseObject
        {
            if (template == null) { throw new ArgumentNullException("template"); }
            var predicate = CreateQueryPredicate<T>(template, knownTypes);
            return SelectInternalTyped<T>(userId, predicate, isSilent);
        }

        /// <summary>
        /// Fetches selected records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to fetch</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="templates">(Required) A series of templates to use as predicate</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<T> Select<T>(int? userId, IEnumerable<T> templates, params Type[] knownTypes) where T : IDatabaseObject
        {
            return Select<T>(userId, templates, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Fetches selected records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to fetch</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="templates">(Required) A series of templates to use as predicate</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<T> Select<T>(int? userId, IEnumerable<T> templates, bool isSilent, params Type[] knownTypes) where T : IDatabaseObject
        {
            if (templates == null) { throw new ArgumentNullException("templates"); }
            if (!templates.Any()) { throw new ArgumentEmptyException("templates"); }
            var predicate = CreateQueryPredicate(templates, knownTypes);
            return SelectInternalTyped<T>(userId, predicate, isSilent);
        }

        /// <summary>
        /// (DataFramework) Fetches selected records
        /// </summary>
        /// <typeparam name="T">The type of object to fetch</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="predicate">(Required) The QueryPredicate to follow</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<T> Select<T>(int? userId, QueryPredicate predicate) where T : IDatabaseObject
        {
            // This always notifies, like IS_SILENT_DEFAULT. The literal false is used rather than
            // the constant.
            return Select<T>(userId, predicate, false);
        }

        /// <summary>
        /// (DataFramework) Fetches selected records
        /// </summary>
        /// <typeparam name="T">The type of object to fetch</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="predicate">(Required) The QueryPredicate to follow</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <returns>A collection of fetched objects</returns>
        public static IEnumerable<T> Select<T>(int? userId, QueryPredicate predicate, bool isSilent) where T : IDatabaseObject
        {
            if (predicate == null) { throw new ArgumentNullException("predicate"); }
            return SelectInternalTyped<T>(userId, predicate, isSilent);
        }

        /// <summary>
        /// (Utility) Fetches selected records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="predicate">(Required) The QueryPredicate to follow</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <returns>A collection of fetched objects</returns>
        private static IEnumerable<IDatabaseObject> SelectInternal(int? userId, QueryPredicate predicate, bool isSilent)
        {
            // The body is an iterator, so nothing runs until the caller starts enumerating. The
            // notification is registered and the connection opened on the first MoveNext, and both
            // stay open until enumeration ends or the enumerator is disposed. A caller that stops
            // part way without disposing, for example by abandoning a manual enumerator, keeps the
            // connection open. A caller that enumerates twice opens two connections and registers
            // twice.
            using (Register(predicate, isSilent))
            using (var connection = CreateConnection(userId))
            {
                // Items are yielded one at a time while the connection is still open, so the
                // connection must remain usable for as long as the caller is consuming results.
                foreach (var item in connection.Select(predicate))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// (Utility) Fetches selected records
        /// </summary>
        /// <typeparam name="T">The return type of enumerations</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="predicate">(Required) The QueryPredicate to follow</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <returns>A collection of fetched objects</returns>
        private static IEnumerable<T> SelectInternalTyped<T>(int? userId, QueryPredicate predicate, bool isSilent)
        {
            // Cast is lazy and throws InvalidCastException at the first fetched item that is not a
            // T. This happens during enumeration, not when the method returns. With the untyped
            // predicate overloads, the predicate's own type decides what comes back, so it must
            // produce T items.
            return SelectInternal(userId, predicate, isSilent).Cast<T>();
        }

        /// <summary>
        /// Saves records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="item">(Required) A object to save</param>
        public static void Save(int? userId, IDatabaseObject item)
        {
            Save(userId, item, IS_SILENT_DEFAULT);
        }

        /// <summary>
        /// Saves records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="item">(Required) A object to save</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        public static void Save(int? userId, IDatabaseObject item, bool isSilent)
        {
            if (item == null) { throw new ArgumentNullException("item"); }
            SaveInternal(userId, new[] { item }, isSilent);
        }

        /// <summary>
        /// Saves records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="list">(Required) A list of objects to save</param>
        public static void Save(int? userId, IEnumerable<IDatabaseObject> list)
        {
            Save(userId, list, IS_SILENT_DEFAULT);
        }

        /// <summary>
        /// Saves records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="list">(Required) A list of objects to save</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        public static void Save(int? userId, IEnumerable<IDatabaseObject> list, bool isSilent)
        {
            if (list == null) { throw new ArgumentNullException("list"); }
            // The list is enumerated here, and again during the upsert. Through SaveInternalTyped
            // the Cast wrapper is also lazy, so a sequence with side effects runs more than once.
            if (!list.Any()) { throw new ArgumentEmptyException("list"); }
            SaveInternal(userId, list, isSilent);
        }

        /// <summary>
        /// Saves records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to save</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="item">(Required) A object to save</param>
        public static void Save<T>(int? userId, T item)
            where T : IDatabaseObject
        {
            Save(userId, item, IS_SILENT_DEFAULT);
        }

        /// <summary>
        /// Saves records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to save</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="item">(Required) A object to save</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        public static void Save<T>(int? userId, T item, bool isSilent) 
            where T : IDatabaseObject
        {
            // For value-type T this null check never fires.
            if (item == null) { throw new ArgumentNullException("item"); }
            SaveInternalTyped<T>(userId, new[] { item }, isSilent);
        }

        /// <summary>
        /// Saves records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to save</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="list">(Required) A list of objects to save</param>
        public static void Save<T>(int? userId, IEnumerable<T> list) 
            where T : IDatabaseObject
        {
            Save(userId, list, IS_SILENT_DEFAULT);
        }

        /// <summary>
        /// Saves records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to save</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="list">(Required) A list of objects to save</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        public static void Save<T>(int? userId, IEnumerable<T> list, bool isSilent) 
            where T : IDatabaseObject
        {
            if (list == null) { throw new ArgumentNullException("list"); }
            if (!list.Any()) { throw new ArgumentEmptyException("list"); }
            SaveInternalTyped<T>(userId, list, isSilent);
        }

        /// <summary>
        /// Saves records
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="list">(Required) A list of objects to save</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        private static void SaveInternal(int? userId, IEnumerable<IDatabaseObject> list, bool isSilent)
        {
            // The list itself is passed as the process object for the notification, not a
            // predicate.
            using (Register(list, isSilent))
            using (var connection = CreateConnection(userId))
            {
                connection.Upsert(list);
            }
        }

        /// <summary>
        /// Saves records
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to save</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="list">(Required) A list of objects to save</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        private static void SaveInternalTyped<T>(int? userId, IEnumerable<T> list, bool isSilent)
        {
            // Cast is lazy, so a T that is not an IDatabaseObject only fails once the upsert
            // enumerates the list. The generic Save overloads constrain T, but this private method
            // does not.
            SaveInternal(userId, list.Cast<IDatabaseObject>(), isSilent);
        }

        /// <summary>
        /// Returns the date and time of last change
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="template">(Required) A template object to use as predicate</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The dte and time of the last modification</returns>
        public static DateTime? GetLastModified(int? userId, IDatabaseObject template, params Type[] knownTypes)
        {
            // This passes a literal false rather than IS_SILENT_DEFAULT, so changing the constant
            // would not affect this overload.
            return GetLastModified(userId, template, false, knownTypes);
        }

        /// <summary>
        /// Returns the date and time of last change
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="template">(Required) A template object to use as predicate</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The dte and time of the last modification</returns>
        public static DateTime? GetLastModified(int? userId, IDatabaseObject template, bool isSilent, params Type[] knownTypes)
        {
            if (template == null) { throw new ArgumentNullException("template"); }
            var predicate = CreateQueryPredicate(template, knownTypes);
            return GetLastModifiedInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Returns the date and time of last change
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="templates">(Required) A series of templates to use as predicate</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The dte and time of the last modification</returns>
        public static DateTime? GetLastModified(int? userId, IEnumerable<IDatabaseObject> templates, params Type[] knownTypes)
        {
            return GetLastModified(userId, templates, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Returns the date and time of last change
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="templates">(Required) A series of templates to use as predicate</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The dte and time of the last modification</returns>
        public static DateTime? GetLastModified(int? userId, IEnumerable<IDatabaseObject> templates, bool isSilent, params Type[] knownTypes)
        {
            if (templates == null) { throw new ArgumentNullException("templates"); }
            if (!templates.Any()) { throw new ArgumentEmptyException("templates"); }
            var predicate = CreateQueryPredicate(templates, knownTypes);
            return GetLastModifiedInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Returns the date and time of last change
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="predicate">(Required) A predicate to use as a filter</param>
        /// <returns>The dte and time of the last modification</returns>
        public static DateTime? GetLastModified(int? userId, QueryPredicate predicate)
        {
            return GetLastModified(userId, predicate, IS_SILENT_DEFAULT);
        }

        /// <summary>
        /// Returns the date and time of last change
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="predicate">(Required) A predicate to use as a filter</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <returns>The dte and time of the last modification</returns>
        public static DateTime? GetLastModified(int? userId, QueryPredicate predicate, bool isSilent)
        {
            if (predicate == null) { throw new ArgumentNullException("predicate"); }
            return GetLastModifiedInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Returns the date and time of last change
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to fetch</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="template">(Required) A template object to use as predicate</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The dte and time of the last modification</returns>
        public static DateTime? GetLastModified<T>(int? userId, T template, params Type[] knownTypes) where T : IDatabaseObject
        {
            return GetLastModified<T>(userId, template, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Returns the date and time of last change
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to fetch</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="template">(Required) A template object to use as predicate</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The dte and time of the last modification</returns>
        public static DateTime? GetLastModified<T>(int? userId, T template, bool isSilent, params Type[] knownTypes) where T : IDatabaseObject
        {
            if (template == null) { throw new ArgumentNullException("template"); }
            var predicate = CreateQueryPredicate<T>(template, knownTypes);
            return GetLastModifiedInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Returns the date and time of last change
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to fetch</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="templates">(Required) A series of templates to use as predicate</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The dte and time of the last modification</returns>
        public static DateTime? GetLastModified<T>(int? userId, IEnumerable<T> templates, params Type[] knownTypes) where T : IDatabaseObject
        {
            return GetLastModified<T>(userId, templates, IS_SILENT_DEFAULT, knownTypes);
        }

        /// <summary>
        /// Returns the date and time of last change
        /// </summary>
        /// <typeparam name="T">(Required) The type of object to fetch</typeparam>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="templates">(Required) A series of templates to use as predicate</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <param name="knownTypes">(Optional, Params) Types for Xml serialization</param>
        /// <returns>The dte and time of the last modification</returns>
        public static DateTime? GetLastModified<T>(int? userId, IEnumerable<T> templates, bool isSilent, params Type[] knownTypes) where T : IDatabaseObject
        {
            if (templates == null) { throw new ArgumentNullException("templates"); }
            if (!templates.Any()) { throw new ArgumentEmptyException("templates"); }
            // Unlike the untyped templates overload, this builds the predicate through the generic
            // CreateQueryPredicate. Overload resolution picks the IEnumerable of T form.
            var predicate = CreateQueryPredicate<T>(templates, knownTypes);
            return GetLastModifiedInternal(userId, predicate, isSilent);
        }

        /// <summary>
        /// Returns the date and time of last change
        /// </summary>
        /// <param name="userId">(Required) The (digiTICKET) user who's calling this method</param>
        /// <param name="predicate">(Required) The QueryPredicate to execute</param>
        /// <param name="isSilent">(Optional) Suppresses the notification of activity</param>
        /// <returns>The dte and time of the last modification</returns>
        public static DateTime? GetLastModifiedInternal(int? userId, QueryPredicate predicate, bool isSilent)
        {
            // This is public despite its name, and it performs no null check on the predicate.
            // Callers going directly here skip the validation the overloads do.
            using (Register(predicate, isSilent))
            using (var connection = CreateConnection(userId))
            {
                return connection.GetLastModified(predicate);
            }
        }
        #endregion
    }
}
