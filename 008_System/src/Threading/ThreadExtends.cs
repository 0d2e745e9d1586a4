/*
 * Attaches managed per-thread state (a culture, an ExecutionContext and a scope flag) to any
 * Thread through extension methods. It also supplies the slot-based thread data store that
 * ThreadLocal<T> builds on. The state lives in one AttachedThreadData per thread, held by a static
 * ThreadLocal<AttachedThreadData> whose indexer in turn calls GetThreadData and SetThreadData
 * here. Those methods reach the runtime's private Thread fields by reflection through the
 * LocalDataStoreHolder and LocalDataStore wrappers. A thread's store is created only on the first
 * SetThreadData for it, so reads before that return null.
 */
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;

namespace System.Threading
{
    internal static class ThreadExtends
    {
        /// <summary>
        /// Represents what's in a thread as it is known at the managed level.
        /// </summary>
        private class AttachedThreadData
        {

            /// <summary>
            /// Holds CultureInfo.CurrentCulture here.  When null, will retrieve from CultureInfo.CurrentCulture.
            /// </summary>
            private CultureInfo _CurrentCulture;

            /// <summary>
            /// Holds CultureInfo.CurrentCulture here.  When null, will retrieve from CultureInfo.CurrentCulture.
            /// </summary>
            public CultureInfo CurrentCulture
            {
                get
                {
                    // CultureInfo.CurrentCulture is the executing thread's culture, so when this
                    // is reached through GetCurrentCulture on another thread, the caller's culture
                    // is captured and kept from then on.
                    if (_CurrentCulture == null)
                    {
                        // Initialize to be the current culture at this point in time.
                        _CurrentCulture = CultureInfo.CurrentCulture;
                    }
                    return _CurrentCulture;
                }
                set
                {
                    // Assigning null clears the cache, so the next read captures the current
                    // culture again.
                    _CurrentCulture = value;
                }
            }

            /// <summary>
            /// Holds ExecutionContext here.  When null, will retrieve from defaults.
            /// </summary>
            private ExecutionContext _ExecutionContext;

            /// <summary>
            /// Holds ExecutionContext here.  When null, will retrieve from defaults.
            /// </summary>
            public ExecutionContext ExecutionContext
            {
                get
                {
                    // Assigning null through SetExecutionContext makes the next read build a fresh
                    // default context.
                    if (_ExecutionContext == null)
                    {
                        _ExecutionContext = GetExecutionContext();
                    }
                    return _ExecutionContext;
                }
                set
                {
                    _ExecutionContext = value;
                }
            }

            /// <summary>
            /// _DefaultSet is static and shared by all threads, so only the first default context
            /// built in the process gets a WindowsFormsSynchronizationContext. Every later default,
            /// on any thread, is an empty ExecutionContext.
            /// </summary>
            private static ExecutionContext GetExecutionContext()
            {
                ExecutionContext executionContext;

                // ThreadLocal<AttachedThreadData>.get_Value will only call the value-factory once, this is not
                // recursive then because this only ever gets called once per thread after the first time is ran.
                if (!_DefaultSet)
                {
                    _DefaultSet = true;
                    // Only the first execution context created receives a synchronization context.
                    executionContext = new ExecutionContext { SynchronizationContext = new WindowsFormsSynchronizationContext() };
                }
                else
                {
                    executionContext = new ExecutionContext();
                }
                return executionContext;
            }

            /// <summary>
            /// Starts true for each thread's data; only SetExecutionContextBelongsToCurrentScope
            /// changes it.
            /// </summary>
            internal bool _ExecutionContextBelongsToCurrentScope = true;
        }

        /// <summary>
        /// Process-wide; read and set only by GetExecutionContext, and once true it is never reset.
        /// </summary>
        private static bool _DefaultSet;

        /// <summary>
        /// The factory runs once per thread, the first time that thread's entry is read through the
        /// ThreadLocal indexer. The entry is kept in that thread's data store under this
        /// ThreadLocal's slot.
        /// </summary>
        private static ThreadLocal<AttachedThreadData> _AttachedThreadData =
          new ThreadLocal<AttachedThreadData>(() => { return new AttachedThreadData(); });

        internal static CultureInfo GetCurrentCulture(this Thread source)
        {
            return GetThreadData(source).CurrentCulture;
        }

        internal static void SetCurrentCulture(this Thread source, CultureInfo value)
        {
            GetThreadData(source).CurrentCulture = value;
        }

        /// <summary>
        /// Same entry as GetThreadData(Thread.CurrentThread), since ThreadLocal.Value indexes by
        /// the current thread.
        /// </summary>
        private static AttachedThreadData ThreadData { get { return _AttachedThreadData.Value; } }

        /// <summary>
        /// Gets the data attached to the specified thread.
        /// </summary>
        /// <param name="thread"></param>
        /// <returns>The data attached to the specified thread.</returns>
        private static AttachedThreadData GetThreadData(Thread thread)
        {
            // The first lookup for a thread creates its AttachedThreadData and stores it via
            // SetThreadData, allocating the thread's data store if it had none. So even a read can
            // change the target thread.
            return _AttachedThreadData[thread];
        }

        /// <summary>
        /// Gets the <see cref="ExecutionContext"/> for the specified thread.
        /// </summary>
        /// <param name="thread"></param>
        /// <returns>An <see cref="ExecutionContext"/> that contains information about 
        /// various contexts of the current thread.</returns>
        public static ExecutionContext GetExecutionContext(this Thread thread)
        {
            // Reading builds the default context for that thread if none is set.
            return GetThreadData(thread).ExecutionContext;
        }

        public static void SetExecutionContext(this Thread thread, ExecutionContext context)
        {
            GetThreadData(thread).ExecutionContext = context;
        }

        /// <summary>
        /// Indicates whether the execution context belongs to the current scope.
        /// </summary>
        internal static bool GetExecutionContextBelongsToCurrentScope(this Thread source)
        {
            return GetThreadData(source)._ExecutionContextBelongsToCurrentScope;
        }

        internal static void SetExecutionContextBelongsToCurrentScope(this Thread source, bool value)
        {
            GetThreadData(source)._ExecutionContextBelongsToCurrentScope = value;
        }

        internal static object GetThreadData(this Thread thread, LocalDataStoreSlot slot)
        {
            // Returns null both when the thread has no data store and when the slot holds nothing;
            // ThreadLocal.GetTlsItem treats either as absent and creates a new item.
            if (thread == null) throw new ArgumentNullException("thread");
            if (slot == null) throw new ArgumentNullException("slot");

            LocalDataStoreHolder holder = LocalDataStoreHolder.GetExisting(thread);
            return holder != null ? holder.LocalDataStore.GetData(slot) : null;
        }

        internal static void SetThreadData(this Thread thread, LocalDataStoreSlot slot, object value)
        {
            if (thread == null) throw new ArgumentNullException("thread");
            if (slot == null) throw new ArgumentNullException("slot");
            // Rejecting null keeps null meaning "no entry" to GetThreadData callers.
            if (value == null) throw new ArgumentNullException("value");

            LocalDataStoreHolder holder = LocalDataStoreHolder.GetExisting(thread);
            // The runtime holder is installed on the thread before the value is written, so later
            // GetExisting calls find it.
            if (holder == null) holder = LocalDataStoreHolder.CreateNew(thread);
            holder.LocalDataStore.SetData(slot, value);
        }

        #region Nested Local Data Store

        internal class LocalDataStoreHolder
        {
            #region Fields (and such)

            /// <summary>
            /// If Thread lacks this field, GetField returns null and reading FieldType fails in the
            /// type initializer, so every later use of this class throws
            /// TypeInitializationException.
            /// </summary>
            internal static readonly FieldInfo LocalDataStoreHolderField =
                typeof(Thread).GetField("m_LocalDataStoreHolder", BindingFlags.Instance | BindingFlags.NonPublic);
            internal static readonly Type LocalDataStoreHolderType = LocalDataStoreHolderField.FieldType;

            private static readonly FieldInfo _LocalDataStoreMgrField =
                typeof(Thread).GetField("m_LocalDataStoreMgr", BindingFlags.Static | BindingFlags.NonPublic);
            private static readonly MethodInfo _CreateLocalDataStoreMethod =
                _LocalDataStoreMgrField.FieldType.GetMethod("CreateLocalDataStore");

            /// <summary>
            /// The runtime's own holder object. GetExisting builds a new wrapper on each call, so
            /// wrappers for one thread are distinct objects over the same holder.
            /// </summary>
            internal object LocalDataStoreHolderObj { get; private set; }

            public LocalDataStore LocalDataStore
            {
                get
                {
                    // Re-reads the holder's store field on each access instead of caching it.
                    return LocalDataStore.GetExisting(this);
                }
            }

            #endregion

            #region Static and constructors

            private LocalDataStoreHolder(object localDataStoreHolder)
            {
                LocalDataStoreHolderObj = localDataStoreHolder;
            }

            internal static LocalDataStoreHolder GetExisting(Thread thread)
            {
                object holder = LocalDataStoreHolderField.GetValue(thread);
                // Null when no data store has ever been created for the thread.
                return holder != null ? new LocalDataStoreHolder(holder) : null;
            }

            internal static LocalDataStoreHolder CreateNew(Thread thread)
            {
                object mgrObj = _LocalDataStoreMgrField.GetValue(null);
                object localDataStoreObj = _CreateLocalDataStoreMethod.Invoke(mgrObj, new object[0]);

                Type type = LocalDataStoreHolderType;
                // Selects the holder constructor whose single parameter is the runtime store type,
                // taken from LocalDataStore.LocalDataStoreType.
                Type[] paramTypes = new[] { LocalDataStore.LocalDataStoreType };
                object holder = ActivatorCF.CreateInstance(type,
                    paramTypes, new[] { localDataStoreObj }, true);

                LocalDataStoreHolderField.SetValue(thread, holder);
                return new LocalDataStoreHolder(holder);
            }

            #endregion
        }

        internal class LocalDataStore
        {
            #region Fields (and such)

            /// <summary>
            /// Depends on LocalDataStoreHolderType, so initializing this class first runs
            /// LocalDataStoreHolder's static initializers.
            /// </summary>
            private static readonly FieldInfo _LocalDataStoreField =
                LocalDataStoreHolder.LocalDataStoreHolderType.GetField("m_LocalDataStore");
            private static readonly MethodInfo _GetDataMethod = _LocalDataStoreField.FieldType.GetMethod("GetData");
            private static readonly MethodInfo _SetDataMethod = _LocalDataStoreField.FieldType.GetMethod("SetData");

            /// <summary>
            /// CreateNew needs this type to pick the holder constructor.
            /// </summary>
            internal static readonly Type LocalDataStoreType = _GetDataMethod.DeclaringType;

            private readonly object _LocalDataStore;

            #endregion

            #region Constructors and such

            private LocalDataStore(object localDataStore)
            {
                _LocalDataStore = localDataStore;
            }

            public object GetData(LocalDataStoreSlot slot)
            {
                if (slot == null) throw new ArgumentNullException("slot");

                // Called through reflection, so an exception thrown by the runtime method arrives
                // wrapped in TargetInvocationException.
                return _GetDataMethod.Invoke(_LocalDataStore, new object[] { slot });
            }

            public void SetData(LocalDataStoreSlot slot, object value)
            {
                if (slot == null) throw new ArgumentNullException("slot");
                if (value == null) throw new ArgumentNullException("value");

                _SetDataMethod.Invoke(_LocalDataStore, new[] { slot, value });
            }

            #endregion

            #region Internal static

            internal static LocalDataStore GetExisting(LocalDataStoreHolder localDataStoreHolder)
            {
                if (localDataStoreHolder == null) throw new ArgumentNullException("localDataStoreHolder");

                object localDataStore = _LocalDataStoreField.GetValue(localDataStoreHolder.LocalDataStoreHolderObj);
                // Null when the holder's store field is empty.
                return localDataStore != null ? new LocalDataStore(localDataStore) : null;
            }

            #endregion
        }

        #endregion
    }
}
