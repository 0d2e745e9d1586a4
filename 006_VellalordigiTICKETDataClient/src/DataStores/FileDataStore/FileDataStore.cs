using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.Client.DataStores.FileDataStore
{
    /// <summary>
    /// Creates an instance of FileDataStore.
    /// The data store is designed to store only those collections which are of data objects
    /// (objects which implement the <see cref="IRecord"/> interface).
    /// It is NOT THREAD SAFE!
    /// </summary>
    ///
    /// <example>
    /// <code>
    /// using System;
    ///
    /// using (var dataStore = new FileDataStore()) {
    /// 	// Perform operations here
    /// }
    /// </code>
    /// </example>
    internal class FileDataStore: Disposable, IDataStore
    {
        #region Public Properties
        /// <summary>
        /// Specifies the local drive or network share path in which the datastore will operate,
        /// or <c>null</c> if a path has not been configured.
        /// </summary>
        /// <value>
        /// The local drive or network share path in which the datastore will operate,
        /// or <c>null</c> if a path has not been configured.
        /// </value>
        [CanBeNull]
        String IDataStore.ConnectionString {
            get { return _ConnectionString; }
            [DebuggerStepThrough]
            set {
                // Assigning the same value again is a no-op, so the root directory is neither
                // replaced nor checked again.
                if (_ConnectionString != value) {
                    _ConnectionString = value;

                    // Empty connection strings are valid where values 
                    // are not required, and must be treated accordingly
                    
                    if (!String.IsNullOrEmpty(value)) {
                        // A null or empty value skips this, leaving DataStoreRoot as it was, which
                        // may still point at a previous path.
                        // Tables cached under a previous root are released, so they are reopened
                        // under the new one.
                        lock (_SyncRoot) {
                            foreach (var disposable in this._Tables.Values.OfType<IDisposable>()) {
                                disposable.Dispose();
                            }
                            this._Tables.Clear();
                        }
                        this.DataStoreRoot = new DirectoryInfo(value);
                        // Creates the folder when missing, so tables can write into it on first
                        // use.
                        this.DataStoreRoot.EnsureExists();
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the root directory in which the datastore will operate,
        /// or <c>null</c> if configuration has not completed.
        /// </summary>
        /// <value>
        /// The root directory in which the datastore will operate,
        /// or <c>null</c> if configuration has not completed.
        /// </value>
        internal DirectoryInfo DataStoreRoot { get; [DebuggerStepThrough]private set; }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Gets an instance of <see cref="ITable"/> type which represents the set of records of
        /// the type specified by <paramref name="objectType"/>.
        /// </summary>
        /// <param name="objectType">The type of data object represented by the tabular data structure.
        /// Only types which implement the <see cref="IRecord"/> interface are supported.
        /// </param>
        /// <param name="knownTypes">The optional list of known types.</param>
        /// <returns>
        /// An instance of <see cref="ITable"/> which represents the set of records of the type specified by <paramref name="objectType"/>.
        /// </returns>
        ITable IDataStore.GetTable(Type objectType, params Type[] knownTypes)
        {
            // Explicit interface member forwarding to the private method, so each record type maps
            // to one shared table.
            return this.GetTable(objectType, knownTypes);
        }
        #endregion Public Methods

        #region Private Fields
        private            String                          _ConnectionString;
        /// <summary>
        /// Guards table creation and the release of tables when the root changes; lookups outside
        /// the lock are safe on the concurrent dictionary.
        /// </summary>
        private object _SyncRoot = new object();
        /// <summary>
        /// One table per record type; set to null on dispose, after which GetTable would fail on a
        /// null dictionary.
        /// </summary>
        private IDictionary<Type,ITable> _Tables;
        #endregion Private Fields

        #region Constructors
        /// <summary>
        /// Creates an instance of FileDataStore.
        /// The data store is designed to store only those collections which are of data objects
        /// (objects which implement the <see cref="IRecord"/> interface).
        /// It is NOT THREAD SAFE!
        /// </summary>
        ///
        /// <example>
        /// <code>
        /// using System;
        ///
        /// using (var dataStore = new FileDataStore()) {
        /// 	// Perform operations here
        /// }
        /// </code>
        /// </example>
        ///
        public FileDataStore(

            )
        {
            this._Tables = new ConcurrentDictionary<Type,ITable>();
        }
        #endregion Constructors

        #region Private Methods
        private ITable GetTable(Type objectType, params Type[] knownTypes) {
        
           ITable table;
           // First check without the lock; a hit returns the existing table with no locking cost.
           if (!this._Tables.TryGetValue(objectType, out table)) {
                lock (_SyncRoot) {
                    // Checked again under the lock so two callers racing on a miss cannot create
                    // two tables for the same type.
                    if (!this._Tables.TryGetValue(objectType, out table)) {

                        // knownTypes from the first request for a type are kept; later requests
                        // for that type get the existing table and their knownTypes are ignored.
                        table =  new Table(this, objectType, knownTypes);
                        this._Tables[objectType] = table;
                        }
                }
            }
            return table;
        }
        #endregion Private Methods

        #region Protected Methods
        /// <summary>
        /// Releases unmanaged and, optionally, managed resources.
        /// </summary>
        /// <param name="disposing">indicates whether the method call comes from a Dispose method (its value is <c>true</c>)
        /// or from a finalizer (its value is <c>false</c>).
        /// </param>
        protected override void Dispose(Boolean disposing)
        {
            if (this._Tables != null) {
                // Only tables that implement IDisposable are released; other tables are simply
                // dropped with the dictionary.
                foreach (var disposable in this._Tables.Values.OfType<IDisposable>()) {
                    disposable.Dispose();
                }

                // Clearing the dictionary makes a repeated Dispose skip the release loop, so no
                // table is disposed twice.
                this._Tables = null;
            }

            base.Dispose(disposing);
        }
        #endregion Protected Methods
    }
}
