/*
 * Offers static, thread-aware access to a local record store, plus an IDataAccess implementation
 * that layers asynchronous and event-based calls on the same static methods. Every data operation
 * asks the ConnectionManager property for the current thread's connection manager, opens one
 * connection, hands the call to it and disposes it when the call or enumeration ends. A per-thread
 * dictionary lets code in the same assembly swap in another manager for one thread, and the
 * default manager serves every other thread. Begin/End pairs wrap the static methods through
 * AsyncResult. The *Async methods instead run the work at once, catch any exception and report it
 * through a completion event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.Threading;
using Vellalor.digiTICKET.Data.Client.DataStores;
using Vellalor.digiTICKET.Data.Client.DataStores.RecordPredicates;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Data.Client {
    /// <summary>
    /// Static members hold the data logic and the instance members satisfy IDataAccess by
    /// forwarding to them. Because of this, any instance behaves the same, and the only
    /// per-instance state is the set of completion event handlers.
    /// </summary>
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling" )]
    [SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity" )]
    public class LocalDataAccess : IDataAccess
    {
        #region " Data & Shared "
        /// <summary>
        /// Live environments use "digiTICKET.dtd", and other environments add an underscore and the
        /// environment name before the extension. For example, an environment named "Test" gives
        /// "digiTICKET_Test.dtd". The value is computed once, when the type is first initialised.
        /// </summary>
        public static readonly string DatabaseName = string.Format( CultureInfo.InvariantCulture, "digiTICKET{0}.dtd", AppConfig.IsEnvironmentLive() ? string.Empty : string.Format( CultureInfo.InvariantCulture, "_{0}", AppConfig.Environment ) );
        /// <summary>
        /// Fallback manager for any thread that has no entry in ConnectionManagerSelector.
        /// </summary>
        private static IConnectionManager _DefaultConnectionManager = new ConnectionManager();

        /// <summary>
        /// Keyed by managed thread id, so an entry redirects data access only for the thread whose
        /// id it holds. The dictionary is a plain Dictionary, and entries are added and removed by
        /// code elsewhere in the assembly.
        /// </summary>
        internal static IDictionary<int, IConnectionManager> ConnectionManagerSelector = new Dictionary<int, IConnectionManager>();

        /// <summary>
        /// Resolves the manager for the calling thread on each access, so two consecutive calls on
        /// different threads may use different managers.
        /// </summary>
        private static IConnectionManager ConnectionManager
        {
            get
            {
                int threadId = Thread.CurrentThread.ManagedThreadId;
                IConnectionManager s;
                // If the current thread id has no entry, the shared default manager is returned,
                // and the out value from the failed lookup is ignored.
                return !ConnectionManagerSelector.TryGetValue( threadId, out s ) ? _DefaultConnectionManager : s;
            }
        }

        /// <summary>
        /// True when the current thread's manager is not a ConnectionManager instance, which means
        /// a per-thread override of some other IConnectionManager type is in effect. A subclass of
        /// ConnectionManager still counts as not external.
        /// </summary>
        public static bool IsExternal
        {
            get
            {
                return !( ConnectionManager is ConnectionManager );
            }
        }

        /// <summary>
        /// Extension appended to the local key by GetRecordName, so both must change together if
        /// the record file naming changes.
        /// </summary>
        public static string RecordExtension
        {
            get
            {
                return ".DTR";
            }
        }
        #endregion

        #region " Async methods "
        /// <summary>
        /// Validates only items before scheduling the work, and knownTypes may be null. The
        /// delegate cast picks the Delete&lt;T&gt;(templates, knownTypes) overload out of the
        /// method group.
        /// </summary>
        public static IAsyncResult BeginDelete<T>( IEnumerable<T> items, AsyncCallback callback, object state, params Type[] knownTypes ) where T : IDatabaseObject
        {
            if ( items == null )
            {
                throw new ArgumentNullException( "items" );
            }

            // The args array is passed positionally, so its order must match the delegate's
            // parameters (items first, then knownTypes).
            return AsyncResult.Begin( callback, state, ( Func<IEnumerable<T>, Type[], int> )Delete<T>, new object[] { items, knownTypes } );
        }

        public static IAsyncResult BeginSave<T>( IEnumerable<T> items, AsyncCallback callback, object state ) where T : IDatabaseObject
        {
            if ( items == null )
            {
                throw new ArgumentNullException( "items" );
            }

            // Casting to Func<IEnumerable<T>, int> binds the generic Save<T>. The integer it
            // returns becomes the result that EndSave reads.
            return AsyncResult.Begin( callback, state, ( Func<IEnumerable<T>, int> )Save<T>, new object[] { items } );
        }

        public static IAsyncResult BeginSelect<T>( IEnumerable<T> items, AsyncCallback callback, object state, params Type[] knownTypes ) where T : IDatabaseObject
        {
            if ( items == null )
            {
                throw new ArgumentNullException( "items" );
            }

            // The delegate returns the lazy iterator from Select<T>, so the store is only opened
            // when the caller of EndSelect enumerates the result, not on the background call.
            return AsyncResult.Begin( callback, state, ( Func<IEnumerable<T>, Type[], IEnumerable<T>> )Select<T>, new object[] { items, knownTypes } );
        }

        /// <summary>
        /// Deletes items
        /// </summary>
        public static int Delete( [NotNull] Type objectType, [CanBeNull] params Type[] knownTypes )
        {
            // Removes every stored record of objectType. The type's compatibility with
            // IDatabaseObject is left to the store.
            if ( objectType == null )
            {
                throw new ArgumentNullException( "objectType" );
            }

            // Open the underlying data store
            using ( var dataStoreConnection = ConnectionManager.CreateConnection() )
            {
                // The connection is disposed when the using block exits, including when Delete
                // throws.
                return dataStoreConnection.Delete( objectType, knownTypes );
            }
        }

        /// <summary>
        /// Deletes objects of type T
        /// </summary>
        public static int Delete<T>( [CanBeNull] params Type[] knownTypes )  where T : IDatabaseObject
        {
            // Open the underlying data store
            using ( var dataStoreConnection = ConnectionManager.CreateConnection() )
            {
                // Same as Delete(Type), with the type taken from the generic argument, so no null
                // check is needed.
                return dataStoreConnection.Delete( typeof( T ), knownTypes );
            }
        }

        /// <summary>
        /// Deletes records
        /// </summary>
        public static int Delete<T>( [NotNull] IEnumerable<T> templates, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject
        {
            if ( templates == null )
            {
                throw new ArgumentNullException( "templates" );
            }

            // Open the underlying data store
            using ( var dataStoreConnection = ConnectionManager.CreateConnection() )
            {
                // Cast is lazy, so the templates are enumerated inside the store call while the
                // connection is still open. A template that is not an IDatabaseObject cannot occur
                // because of the T constraint.
                return dataStoreConnection.Delete( templates.Cast<IDatabaseObject>(), knownTypes );
            }
        }

        /// <summary>
        /// Deletes records
        /// </summary>
        public static int Delete( [NotNull] IEnumerable<IDatabaseObject> templates, [CanBeNull] params Type[] knownTypes )
        {
            if ( templates == null )
            {
                throw new ArgumentNullException( "templates" );
            }

            // Open the underlying data store
            using ( var dataStoreConnection = ConnectionManager.CreateConnection() )
            {
                // Non-generic overload for callers that already hold IDatabaseObject templates,
                // which are passed through unchanged.
                return dataStoreConnection.Delete( templates, knownTypes );
            }
        }

        /// <summary>
        /// Encrypts a stream
        /// </summary>
        public static void Encrypt( [NotNull] Stream stream, [NotNull] Stream encryptedStream )
        {
            // The connection is opened only to obtain an encryptor. No records are read or
            // written, and neither stream is closed here.
            if ( stream == null )
            {
                throw new ArgumentNullException( "stream" );
            }

            if ( encryptedStream == null )
            {
                throw new ArgumentNullException( "encryptedStream" );
            }

            // Open the underlying data store
            using ( var dataStoreConnection = ConnectionManager.CreateConnection() )
            {
                // Get an encryptor
                using ( var encryptor = dataStoreConnection.CreateEncryptor() )
                {
                    // The encryptor is disposed before the connection, because the using blocks
                    // unwind inner first.
                    encryptor.Transform( stream, encryptedStream );
                }
            }
        }

        /// <summary>
        /// Ends an asynchronous Delete operation
        /// </summary>
        public static int EndDelete( IAsyncResult ar, out Exception error )
        {
            if ( ar == null )
            {
                throw new ArgumentNullException( "ar" );
            }

            // Blocks or completes according to AsyncResult. A failure inside Delete is handed back
            // through error rather than thrown here.
            return AsyncResult.End<int>( ar, out error );
        }

        /// <summary>
        /// Ends an asynchronous Save operation
        /// </summary>
        public static int EndSave( IAsyncResult ar, out Exception error )
        {
            if ( ar == null )
            {
                throw new ArgumentNullException( "ar" );
            }

            return AsyncResult.End<int>( ar, out error );
        }

        /// <summary>
        /// Ends an asynchronous Select operation
        /// </summary>
        public static IEnumerable<T> EndSelect<T>( IAsyncResult ar, out Exception error )
        {
            if ( ar == null )
            {
                throw new ArgumentNullException( "ar" );
            }

            // T must match the T used in BeginSelect, or the result cannot be read back as
            // IEnumerable<T>.
            return AsyncResult.End<IEnumerable<T>>( ar, out error );
        }

        /// <summary>
        /// Indicates whether items exists
        /// </summary>
        public static bool Exists( [NotNull] Type objectType, [CanBeNull] params Type[] knownTypes )
        {
            // Checks whether any record of objectType is stored, using a single connection that is
            // closed before the result is returned.
            if ( objectType == null )
            {
                throw new ArgumentNullException( "objectType" );
            }

            // Open the underlying data store
            bool result;
            // The result is held in a local so that the connection is disposed before returning.
            // This is equivalent to returning from inside the using block, as the other overloads
            // do.
            using ( var dataStoreConnection = ConnectionManager.CreateConnection() )
            {
                // Perform the select
                result = dataStoreConnection.Exists( objectType, knownTypes );
            }

            return result;
        }

        /// <summary>
        /// Indictaes whether objects of type T exists
        /// </summary>
        public static bool Exists<T>( [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject
        {
            // Open the underlying data store
            using ( var dataStoreConnection = ConnectionManager.CreateConnection() )
            {
                return dataStoreConnection.Exists( typeof( T ), knownTypes );
            }
        }

        /// <summary>
        /// Indictaes whether objects exists based on filters
        /// </summary>
        public static bool Exists<T>( [NotNull] IEnumerable<T> templates, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject
        {
            // Reports whether any stored record matches the given templates. Null known types are
            // passed through to the store.
            if ( templates == null )
            {
                throw new ArgumentNullException( "templates" );
            }

            // Open the underlying data store
            using ( var dataStoreConnection = ConnectionManager.CreateConnection() )
            {
                // Perform the select
                return dataStoreConnection.Exists( templates.Cast<IDatabaseObject>(), knownTypes );
            }
        }

        /// <summary>
        /// Builds a text description of the filter the templates produce, without opening a
        /// connection. Known types are always passed as null here.
        /// </summary>
        public static string GetPredicateDescription( [NotNull] IEnumerable<IDatabaseObject> templates )
        {
            if ( templates == null )
            {
                throw new ArgumentNullException( "templates" );
            }

            // Obtain a predicate
            IRecordPredicateWithDescription predicate;
            // A false return from the provider turns into InvalidOperationException, so callers
            // never see a null predicate.
            if ( !RecordPredicateWithDescriptionProvider.TryCreate( templates, knownTypes: null, result: out predicate ) )
            {
                throw new InvalidOperationException( "Unable to get record context predicate" );
            }

            // Done - pass predicate description
            return predicate.Description;
        }

        /// <summary>
        /// Gets the record name part for the specified database object
        /// </summary>
        public static string GetRecordName( [NotNull] IDatabaseObject databaseObject )
        {
            // Only the object's local primary key decides the record name, so two objects with the
            // same local key map to the same record file.
            if ( databaseObject == null )
            {
                throw new ArgumentNullException( "databaseObject" );
            }

            // The file name is the local primary key value formatted invariantly, followed by ".DTR".
            // For example, key 42 gives "42.DTR".
            return string.Format( CultureInfo.InvariantCulture, "{0}{1}", databaseObject.GetLocalPrimaryKeyValue(), RecordExtension );
        }

        /// <summary>
        /// Invokes the specified method using the appropriate connection context
        /// </summary>
        public static object Invoke( Delegate method, params object[] args )
        {
            // Runs any delegate through the current thread's InvokeContext, with args passed
            // through as a params array. The generic wrappers below add typed parameters and a
            // typed result around this call.
            return InvokeImpl( method, args );
        }

        /// <summary>
        /// Invokes the specified Action using the appropriate connection context
        /// </summary>
        public static void InvokeAction( Action method )
        {
            InvokeImpl( method );
        }

        /// <summary>
        /// Invoke the specified Action&lt;T&gt; using the appropriate connection context
        /// </summary>
        public static void InvokeAction<TIn>( Action<TIn> method, TIn value )
        {
            InvokeImpl( method, value );
        }

        /// <summary>
        /// Invoke the specified Action&lt;T1, T2&gt; using the appropriate connection context
        /// </summary>
        public static void InvokeAction<TIn1, TIn2>( Action<TIn1, TIn2> method, TIn1 value1, TIn2 value2 )
        {
            InvokeImpl( method, value1, value2 );
        }

        /// <summary>
        /// Invokes the specified Func&lt;T1,T2,TResult&gt; using the appropriate connection context
        /// </summary>
        public static TOut InvokeFunc<TIn1, TIn2, TOut>( Func<TIn1, TIn2, TOut> method, TIn1 value1, TIn2 value2 )
        {
            // The untyped result is cast back to TOut. If TOut is a value type and the context
            // returns null, the unboxing cast throws NullReferenceException.
            return ( TOut )InvokeImpl( method, value1, value2 );
        }

        /// <summary>
        /// Invokes the specified Func&lt;T,TResult&gt; using the appropriate connection context
        /// </summary>
        public static TOut InvokeFunc<TIn, TOut>( Func<TIn, TOut> method, TIn value )
        {
            return ( TOut )InvokeImpl( method, value );
        }

        /// <summary>
        /// Invokes the specified Func&lt;TResult&gt; using the appropriate connection context
        /// </summary>
        public static TOut InvokeFunc<TOut>( Func<TOut> method )
        {
            return ( TOut )InvokeImpl( method );
        }

        /// <summary>
        /// The single path every Invoke* call takes, so swapping the thread's manager also changes
        /// the context these delegates run in.
        /// </summary>
        private static object InvokeImpl( Delegate method, params object[] args )
        {
            return ConnectionManager.InvokeContext.Invoke( method, args );
        }

        /// <summary>
        /// Writes items to the data store
        /// </summary>
        public static int Save<T>( [NotNull] IEnumerable<T> items ) where T : IDatabaseObject
        {
            // Writes all items through one connection and returns the integer the store reports
            // for the save.
            if ( items == null )
            {
                throw new ArgumentNullException( "items" );
            }

            // Open the underlying data store
            int result;
            using ( var dataStoreConnection = ConnectionManager.CreateConnection() )
            {
                // Perform the save
                result = dataStoreConnection.Save( items.Cast<IDatabaseObject>() );
            }

            return result;
        }

        #region "Select"
        /// <summary>
        /// Because this method yields, the argument checks, the connection open and the store call
        /// all run on the first MoveNext, not at the call. A null or non-IDatabaseObject type is
        /// reported only when enumeration begins.
        /// </summary>
        public static IEnumerable<IDatabaseObject> Select( [NotNull] Type type, [CanBeNull] params Type[] knownTypes )
        {
            // Guard
            if ( type == null )
            {
                throw new ArgumentNullException( "type" );
            }

            // For example, passing typeof(string) fails here, while any class that implements
            // IDatabaseObject passes.
            if ( !typeof( IDatabaseObject ).IsAssignableFrom( type ) )
            {
                throw new ArgumentException( "Value not assignable to IDatabaseObject", "type" );
            }

            // Open the underlying data store
            using ( var dataStoreConnection = ConnectionManager.CreateConnection() )
            {
                // Perform the select
                foreach ( var item in dataStoreConnection.Select( type, knownTypes ) )
                {
                    // Yield
                    yield return item;
                }
            }
        }

        /// <summary>
        /// The connection stays open for the whole enumeration and closes when the loop ends or the
        /// enumerator is disposed. A caller that abandons a foreach still closes it, because
        /// foreach disposes the enumerator.
        /// </summary>
        public static IEnumerable<T> Select<T>( [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject
        {
            // Open the underlying data store
            using ( var dataStoreConnection = ConnectionManager.CreateConnection() )
            {
                // Perform the select
                foreach ( var item in dataStoreConnection.Select( typeof( T ), knownTypes ).Cast<T>() )
                {
                    // Yield
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Selects items from the data store
        /// </summary>
        public static IEnumerable<T> Select<T>( [NotNull] IEnumerable<T> templates, [NotNull] RangeBase<int> range, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject
        {
            // Guard
            if ( templates == null )
            {
                throw new ArgumentNullException( "templates" );
            }

            if ( range == null )
            {
                throw new ArgumentNullException( "range" );
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Selects items from the data store
        /// </summary>
        public static IEnumerable<T> Select<T>( [NotNull] IEnumerable<T> templates, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject
        {
            // Guard
            if ( templates == null )
            {
                throw new ArgumentNullException( "templates" );
            }

            // Open the underlying data store
            using ( var dataStoreConnection = ConnectionManager.CreateConnection() )
            {
                // Perform the select
                foreach ( var item in dataStoreConnection.Select( templates.Cast<IDatabaseObject>(), knownTypes ).Cast<T>() )
                {
                    // Yield
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Selects the first item
        /// </summary>
        public static bool TrySelect<T>( IEnumerable<T> templates, [CanBeNull] Type[] knownTypes, out IEnumerable<T> result ) where T : IDatabaseObject
        {
            // With null templates, no query runs and the method reports false with a null result.
            if ( templates != null )
            {
                // Attempt to obtain the object
                var selectResult = Select( templates, knownTypes );
                return selectResult.TryGetAny( out result );
            }

            // Nope
            result = null;
            return false;
        }

        /// <summary>
        /// Selects the first item
        /// </summary>
        public static bool TrySelect<T>( IEnumerable<T> templates, out IEnumerable<T> result ) where T : IDatabaseObject
        {
            // The cast gives the null a Type[] type so that it binds as the knownTypes argument.
            return TrySelect( templates, ( Type[] )null, out result );
        }

        /// <summary>
        /// Selects specfied columns from items in the data store
        /// </summary>
        public static IEnumerable<object[]> Select<T>( [NotNull] IEnumerable<T> templates, [NotNull] IEnumerable<QueryColumn> columns, [CanBeNull] params Type[] knownTypes ) where T : IDatabaseObject
        {
            // Guard
            if ( templates == null )
            {
                throw new ArgumentNullException( "templates" );
            }

            if ( columns == null )
            {
                throw new ArgumentNullException( "columns" );
            }

            // Open the underlying data store
            using( var dataStoreConnection = ConnectionManager.CreateConnection() )
            {
                // Perform the select
                foreach ( var item in dataStoreConnection.Select( templates.Cast<IDatabaseObject>(), columns, knownTypes ) )
                {
                    // Yield
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Selects specfied columns from items in the data store
        /// </summary>
        public static IEnumerable<object[]> Select<T>( [NotNull] IEnumerable<T> templates, QueryColumn column, [CanBeNull] params QueryColumn[] columns ) where T : IDatabaseObject
        {
            // Combines the first column with the optional extras into one array, with the first
            // column kept at index 0.
            QueryColumn[] queryColumns;
            // An explicit null for the params array lands here in the else branch. Calling with no
            // extra columns gives an empty array, which takes this branch and produces a
            // one-element result.
            if ( columns != null )
            {
                queryColumns = new QueryColumn[columns.Length + 1];
                queryColumns[0] = column;
                // For example, column A with extras [B, C] gives [A, B, C]: the extras are copied
                // starting at index 1.
                Array.Copy( columns, 0, queryColumns, 1, columns.Length );
            }
            else
            {
                queryColumns = new QueryColumn[1];
                queryColumns[0] = column;
            }

            // The typed null binds the knownTypes overload taking IEnumerable<QueryColumn>, which
            // receives the combined array.
            return Select( templates, queryColumns, ( Type[] )null );
        }
        #endregion

        private static IEnumerable<Transaction> Sync<T>( [NotNull] IEnumerable<T> items ) where T : IDatabaseObject
        {
            // Guard
            if ( items == null )
            {
                throw new ArgumentNullException( "items" );
            }

            throw new NotSupportedException();
        }

        private static TextReader Utility( UtilityOption utilityOption, IEnumerable<KeyValuePair<string, object>> options )
        {
            throw new NotSupportedException();
        }
        #endregion

        #region IDataAccess members
        #region Async members
        /// <summary>
        /// Credentials are not checked or used. The Func&lt;Type[], int&gt; cast selects the
        /// Delete&lt;T&gt; overload that removes every record of T.
        /// </summary>
        IAsyncResult IDataAccess.BeginDelete<T>( IApplicationCredentials credentials, AsyncCallback callback, object state, params Type[] knownTypes )
        {
            return AsyncResult.Begin( callback, state, ( Func<Type[], int> )Delete<T>, new object[] { knownTypes } );
        }

        /// <summary>
        /// This overload is the same as the static BeginDelete without its items null check, so a
        /// null items argument fails only inside the background Delete.
        /// </summary>
        IAsyncResult IDataAccess.BeginDelete<T>( IApplicationCredentials credentials, IEnumerable<T> items, AsyncCallback callback, object state, params Type[] knownTypes )
        {
            return AsyncResult.Begin( callback, state, ( Func<IEnumerable<T>, Type[], int> )Delete<T>, new object[] { items, knownTypes } );
        }

        IAsyncResult IDataAccess.BeginSave<T>( IApplicationCredentials credentials, IEnumerable<T> items, AsyncCallback callback, object state )
        {
            // The lambda wraps Save in an Action, so the integer Save returns is dropped and the
            // async result carries no value from it.
            return AsyncResult.Begin( callback, state, ( Action<IEnumerable<T>> )( x => Save( x ) ), new object[] { items } );
        }

        IAsyncResult IDataAccess.BeginSelect<T>( IApplicationCredentials credentials, IEnumerable<T> items, AsyncCallback callback, object state, params Type[] knownTypes )
        {
            // Unlike the other interface Begin methods, this one requires credentials even though
            // the local store does not use them.
            if ( credentials == null )
            {
                throw new ArgumentNullException( "credentials" );
            }

            if ( items == null )
            {
                throw new ArgumentNullException( "items" );
            }

            // The result is produced the same way as the static BeginSelect, with a lazy sequence
            // that opens the store when enumerated.
            return AsyncResult.Begin( callback, state, ( Func<IEnumerable<T>, Type[], IEnumerable<T>> )Select<T>, new object[] { items, knownTypes } );
        }

        /// <summary>
        /// Selects items from the data store
        /// </summary>
        public IAsyncResult BeginSelect<T>( IApplicationCredentials credentials, IEnumerable<T> items, RangeBase<int> range, AsyncCallback callback, object state, params Type[] knownTypes ) where T : IDatabaseObject
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Begins an asynchronous Sync operation
        /// </summary>
        public IAsyncResult BeginSync<T>( IApplicationUserDeviceCredentials credentials, IEnumerable<T> items, AsyncCallback callback, object state ) where T : IDatabaseObject
        {
            // Both arguments are validated on the caller's thread before any work is scheduled.
            if ( credentials == null )
            {
                throw new ArgumentNullException( "credentials" );
            }

            if ( items == null )
            {
                throw new ArgumentNullException( "items" );
            }

            return AsyncResult.Begin( callback, state, ( Func<IEnumerable<T>, IEnumerable<Transaction>> )Sync<T>, new object[] { items } );
        }

        public IAsyncResult BeginUtility( IApplicationCredentials credentials, UtilityOption utilityOption, IEnumerable<KeyValuePair<string, object>> options, AsyncCallback callback, object state )
        {
            if ( credentials == null )
            {
                throw new ArgumentNullException( "credentials" );
            }

            return AsyncResult.Begin( callback, state, ( Func<UtilityOption, IEnumerable<KeyValuePair<string, object>>, TextReader> )Utility, new object[] { utilityOption, options } );
        }

        /// <summary>
        /// Despite the name, the delete runs synchronously on the calling thread. DeleteCompleted
        /// is raised before this method returns.
        /// </summary>
        void IDataAccess.DeleteAsync<T>( IApplicationCredentials credentials, IEnumerable<T> items, params Type[] knownTypes )
        {
            if ( credentials == null )
            {
                throw new ArgumentNullException( "credentials" );
            }

            if ( items == null )
            {
                throw new ArgumentNullException( "items" );
            }

            // If Delete throws, the exception is kept and id stays 0, so handlers see a zero value
            // together with a non-null Error.
            Exception exception = null;
            int id = 0;
            try
            {
                // This call binds the non-generic Delete(IEnumerable<IDatabaseObject>, Type[])
                // overload, through covariance of IEnumerable over the reference-type items.
                id = Delete( items, knownTypes );
            }
            catch ( Exception e )
            {
                exception = e;
            }

            // The event is raised outside the try block, so an exception thrown by a handler
            // reaches the caller instead of being reported as a delete failure.
            OnDeleteCompleted( new DeleteCompletedEventArgs( id, exception ) );
        }

        /// <summary>
        /// Removes every record of T synchronously and reports the outcome the same way as the
        /// templated overload.
        /// </summary>
        void IDataAccess.DeleteAsync<T>( IApplicationCredentials credentials, params Type[] knownTypes )
        {
            if ( credentials == null )
            {
                throw new ArgumentNullException( "credentials" );
            }

            Exception exception = null;
            int id = 0;
            try
            {
                // The knownTypes parameter is forwarded here, so this delete runs with the known
                // types the caller passed.
                id = Delete<T>( knownTypes );
            }
            catch ( Exception e )
            {
                exception = e;
            }

            OnDeleteCompleted( new DeleteCompletedEventArgs( id, exception ) );
        }

        /// <summary>
        /// Ends an asynchronous BeginDelete operation
        /// </summary>
        int IDataAccess.EndDelete( [NotNull] IAsyncResult ar, out Exception error )
        {
            if ( ar == null )
            {
                throw new ArgumentNullException( "ar" );
            }

            // Unlike the static EndDelete, this passes 0 as an extra value to AsyncResult.End
            // alongside the error output.
            return AsyncResult.End<int>( ar, 0, out error );
        }

        /// <summary>
        /// Ends an asynchronous EndSave operation
        /// </summary>
        IEnumerable<Transaction> IDataAccess.EndSave( IAsyncResult ar, out Exception error )
        {
            if ( ar == null )
            {
                throw new ArgumentNullException( "ar" );
            }

            return AsyncResult.End<IEnumerable<Transaction>>( ar, out error );
        }

        /// <summary>
        /// Ends an asynchronous Select operation
        /// </summary>
        IEnumerable<T> IDataAccess.EndSelect<T>( IAsyncResult ar, out Exception error )
        {
            if ( ar == null )
            {
                throw new ArgumentNullException( "ar" );
            }

            return AsyncResult.End<IEnumerable<T>>( ar, out error );
        }

        /// <summary>
        /// Ends an asynchronous Sync operation
        /// </summary>
        IEnumerable<Transaction> IDataAccess.EndSync( IAsyncResult ar, out Exception error )
        {
            if ( ar == null )
            {
                throw new ArgumentNullException( "ar" );
            }

            return AsyncResult.End<IEnumerable<Transaction>>( ar, out error );
        }

        /// <summary>
        /// Ends an asynchronous Utility operation
        /// </summary>
        TextReader IDataAccess.EndUtility( IAsyncResult ar, out Exception error )
        {
            if ( ar == null )
            {
                throw new ArgumentNullException( "ar" );
            }

            return AsyncResult.End<TextReader>( ar, out error );
        }

        /// <summary>
        /// Runs Save synchronously, and a failure is reported only through the SaveCompleted event
        /// arguments. The saved count is not passed to handlers.
        /// </summary>
        void IDataAccess.SaveAsync<T>( IApplicationCredentials credentials, IEnumerable<T> items )
        {
            if ( credentials == null )
            {
                throw new ArgumentNullException( "credentials" );
            }

            if ( items == null )
            {
                throw new ArgumentNullException( "items" );
            }

            Exception exception = null;
            try
            {
                Save( items );
            }
            catch ( Exception e )
            {
                exception = e;
            }

            // Handlers receive just the exception, which is null on success.
            OnSaveCompleted( new SaveCompletedEventArgs( exception: exception ) );
        }

        /// <summary>
        /// Selects items from the data store
        /// </summary>
        void IDataAccess.SelectAsync<T>( IApplicationCredentials credentials, IEnumerable<T> items, RangeBase<int> range, params Type[] knownTypes )
        {
            if ( credentials == null )
            {
                throw new ArgumentNullException( "credentials" );
            }

            if ( items == null )
            {
                throw new ArgumentNullException( "items" );
            }

            if ( range == null )
            {
                throw new ArgumentNullException( "range" );
            }

            Exception exception = null;
            IEnumerable<T> result = null;
            try
            {
                result = Select( items, range, knownTypes );
            }
            catch ( Exception e )
            {
                exception = e;
            }

            OnSelectCompleted( new SelectCompletedEventArgs<T>( result, exception ) );
        }

        /// <summary>
        /// The try block only catches failures in building the query. Because Select is an
        /// iterator, the connection opens and store errors surface only when a handler enumerates
        /// the result.
        /// </summary>
        void IDataAccess.SelectAsync<T>( IApplicationCredentials credentials, IEnumerable<T> items, params Type[] knownTypes )
        {
            if ( credentials == null )
            {
                throw new ArgumentNullException( "credentials" );
            }

            if ( items == null )
            {
                throw new ArgumentNullException( "items" );
            }

            Exception exception = null;
            IEnumerable<T> result = null;
            try
            {
                result = Select( items, knownTypes );
            }
            catch ( Exception e )
            {
                exception = e;
            }

            // The generic event arguments are raised through OnSelectCompleted, which accepts the
            // non-generic SelectCompletedEventArgs.
            OnSelectCompleted( new SelectCompletedEventArgs<T>( result, exception ) );
        }

        void IDataAccess.SyncAsync<T>( IApplicationUserDeviceCredentials credentials, IEnumerable<T> items )
        {
            if ( credentials == null )
            {
                throw new ArgumentNullException( "credentials" );
            }

            if ( items == null )
            {
                throw new ArgumentNullException( "items" );
            }

            Exception exception = null;
            try
            {
                Sync( items );
            }
            catch ( Exception e )
            {
                exception = e;
            }

            OnSyncCompleted( new SaveCompletedEventArgs( exception: exception ) );
        }

        void IDataAccess.UtilityAsync( IApplicationCredentials credentials, UtilityOption utilityOption, IEnumerable<KeyValuePair<string, object>> options )
        {
            if ( credentials == null )
            {
                throw new ArgumentNullException( "credentials" );
            }

            Exception exception = null;
            TextReader result = null;
            try
            {
                result = Utility( utilityOption, options );
            }
            catch ( Exception e )
            {
                exception = e;
            }

            OnUtilityCompleted( new UtilityCompletedEventArgs( result, exception ) );
        }
        #endregion

        #region Events
        /// <summary>
        /// Backing delegates for the events below. They are changed only through
        /// Interlocked.CompareExchange in the add and remove accessors, and they are read once per
        /// raise.
        /// </summary>
        private EventHandler<DeleteCompletedEventArgs> _DeleteCompleted;
        private EventHandler<SaveCompletedEventArgs> _SaveCompleted;
        private EventHandler<SelectCompletedEventArgs> _SelectCompleted;
        private EventHandler<SaveCompletedEventArgs> _SyncCompleted;
        private EventHandler<UtilityCompletedEventArgs> _UtilityCompleted;

        /// <summary>
        /// The add and remove accessors use a lock-free retry loop. Each pass combines or removes
        /// the handler against the last value seen, and the loop retries until no other thread
        /// changed the field in between.
        /// </summary>
        public event EventHandler<DeleteCompletedEventArgs> DeleteCompleted
        {
            add
            {
                // Snapshot of the current handler list, used as the expected value on the first
                // pass.
                var original = _DeleteCompleted;
                EventHandler<DeleteCompletedEventArgs> assumed;
                do
                {
                    assumed = original;
                    var newValue = ( EventHandler<DeleteCompletedEventArgs> )Delegate.Combine( assumed, value );
                    // CompareExchange stores newValue only if the field still equals assumed, and
                    // it returns what the field actually held. A different return value means
                    // another thread won the race, and the loop retries with that value.
                    original = Interlocked.CompareExchange( ref _DeleteCompleted, newValue, assumed );
                }
                while ( original != assumed );
            }
            // Delegate.Remove returns null once the last handler is removed, which returns the
            // field to its empty state. Removing a handler that was never added leaves the list
            // unchanged.
            remove
            {
                var original = _DeleteCompleted;
                EventHandler<DeleteCompletedEventArgs> assumed;
                do
                {
                    assumed = original;
                    var newValue = ( EventHandler<DeleteCompletedEventArgs> )Delegate.Remove( assumed, value );
                    original = Interlocked.CompareExchange( ref _DeleteCompleted, newValue, assumed );
                }
                while ( original != assumed );
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern as DeleteCompleted, guarding _SaveCompleted.
        /// </summary>
        public event EventHandler<SaveCompletedEventArgs> SaveCompleted
        {
            add
            {
                var original = _SaveCompleted;
                EventHandler<SaveCompletedEventArgs> assumed;
                do
                {
                    assumed = original;
                    var newValue = ( EventHandler<SaveCompletedEventArgs> )Delegate.Combine( assumed, value );
                    original = Interlocked.CompareExchange( ref _SaveCompleted, newValue, assumed );
                }
                while ( original != assumed );
            }
            remove
            {
                var original = _SaveCompleted;
                EventHandler<SaveCompletedEventArgs> assumed;
                do
                {
                    assumed = original;
                    var newValue = ( EventHandler<SaveCompletedEventArgs> )Delegate.Remove( assumed, value );
                    original = Interlocked.CompareExchange( ref _SaveCompleted, newValue, assumed );
                }
                while ( original != assumed );
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern, guarding _SelectCompleted. Handlers receive the
        /// non-generic argument type.
        /// </summary>
        public event EventHandler<SelectCompletedEventArgs> SelectCompleted
        {
            add
            {
                var original = _SelectCompleted;
                EventHandler<SelectCompletedEventArgs> assumed;
                do
                {
                    assumed = original;
                    var newValue = ( EventHandler<SelectCompletedEventArgs> )Delegate.Combine( assumed, value );
                    original = Interlocked.CompareExchange( ref _SelectCompleted, newValue, assumed );
                }
                while ( original != assumed );
            }
            remove
            {
                var original = _SelectCompleted;
                EventHandler<SelectCompletedEventArgs> assumed;
                do
                {
                    assumed = original;
                    var newValue = ( EventHandler<SelectCompletedEventArgs> )Delegate.Remove( assumed, value );
                    original = Interlocked.CompareExchange( ref _SelectCompleted, newValue, assumed );
                }
                while ( original != assumed );
            }
        }

        /// <summary>
        /// Uses SaveCompletedEventArgs, so sync and save completions have the same argument type
        /// but are raised on different events.
        /// </summary>
        public event EventHandler<SaveCompletedEventArgs> SyncCompleted
        {
            add
            {
                var original = _SyncCompleted;
                EventHandler<SaveCompletedEventArgs> assumed;
                do
                {
                    assumed = original;
                    var newValue = ( EventHandler<SaveCompletedEventArgs> )Delegate.Combine( assumed, value );
                    original = Interlocked.CompareExchange( ref _SyncCompleted, newValue, assumed );
                }
                while ( original != assumed );
            }
            remove
            {
                var original = _SyncCompleted;
                EventHandler<SaveCompletedEventArgs> assumed;
                do
                {
                    assumed = original;
                    var newValue = ( EventHandler<SaveCompletedEventArgs> )Delegate.Remove( assumed, value );
                    original = Interlocked.CompareExchange( ref _SyncCompleted, newValue, assumed );
                }
                while ( original != assumed );
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern, guarding _UtilityCompleted.
        /// </summary>
        public event EventHandler<UtilityCompletedEventArgs> UtilityCompleted
        {
            add
            {
                var original = _UtilityCompleted;
                EventHandler<UtilityCompletedEventArgs> assumed;
                do
                {
                    assumed = original;
                    var newValue = ( EventHandler<UtilityCompletedEventArgs> )Delegate.Combine( assumed, value );
                    original = Interlocked.CompareExchange( ref _UtilityCompleted, newValue, assumed );
                }
                while ( original != assumed );
            }
            remove
            {
                var original = _UtilityCompleted;
                EventHandler<UtilityCompletedEventArgs> assumed;
                do
                {
                    assumed = original;
                    var newValue = ( EventHandler<UtilityCompletedEventArgs> )Delegate.Remove( assumed, value );
                    original = Interlocked.CompareExchange( ref _UtilityCompleted, newValue, assumed );
                }
                while ( original != assumed );
            }
        }

        /// <summary>
        /// Public, unlike the other raisers, so outside code can also raise DeleteCompleted on this
        /// instance.
        /// </summary>
        public void OnDeleteCompleted( DeleteCompletedEventArgs e )
        {
            // Copying the field to a local means the null check and the call see the same
            // delegate, even if a handler is removed on another thread in between.
            var eh = _DeleteCompleted;
            if ( eh != null )
            {
                // All handlers run in order on the calling thread. An exception from one handler
                // stops the remaining ones and propagates to the caller.
                eh( this, e );
            }
        }

        /// <summary>
        /// Raises SaveCompleted with the same snapshot-then-invoke pattern as OnDeleteCompleted.
        /// </summary>
        private void OnSaveCompleted( SaveCompletedEventArgs e )
        {
            var eh = _SaveCompleted;
            if ( eh != null )
            {
                eh( this, e );
            }
        }

        /// <summary>
        /// Raises SelectCompleted using a single read of the backing field.
        /// </summary>
        private void OnSelectCompleted( SelectCompletedEventArgs e )
        {
            var eh = _SelectCompleted;
            if ( eh != null )
            {
                eh( this, e );
            }
        }

        /// <summary>
        /// Raises SyncCompleted, which reuses SaveCompletedEventArgs for its payload.
        /// </summary>
        private void OnSyncCompleted( SaveCompletedEventArgs e )
        {
            var eh = _SyncCompleted;
            if ( eh != null )
            {
                eh( this, e );
            }
        }

        /// <summary>
        /// Raises UtilityCompleted, which carries the reader result together with any exception.
        /// </summary>
        private void OnUtilityCompleted( UtilityCompletedEventArgs e )
        {
            var eh = _UtilityCompleted;
            if ( eh != null )
            {
                eh( this, e );
            }
        }
        #endregion
        #endregion
    }
}
