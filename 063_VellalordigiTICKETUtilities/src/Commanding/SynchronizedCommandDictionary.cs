/*
 * Keeps commands in a read-only dictionary keyed by TKey and links them through one shared
 * synchronization monitor. Every command added is wrapped if needed and registered with that
 * monitor. When run, it tries to enter each monitor it belongs to and runs its base command only
 * if every entry succeeds. Removing or clearing entries detaches the monitor. A command left with
 * no monitors unhooks from its base command and drops it, and the lazy variant builds its base
 * command only on first use.
 */
using System;
using System.Windows.Input;
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Utilities.Commanding
{
    public class SynchronizedCommandDictionary<TKey> : IReadOnlyDictionary<TKey, ISynchronizedCommand>
    {
        public bool IsReadOnly { get { return _InternalDictionary.IsReadOnly; } }

        /// <summary>
        /// One monitor shared by every command in this dictionary; registering it with each command
        /// is what links their executions.
        /// </summary>
        private ISynchronizationMonitor _Monitor = new SynchronizationMonitor();
        private IDictionary<TKey, ISynchronizedCommand> _InternalDictionary;

        public SynchronizedCommandDictionary()
        {
            _InternalDictionary = new Dictionary<TKey, ISynchronizedCommand>();
        }
        public SynchronizedCommandDictionary(IEqualityComparer<TKey> comparer)
        {
            _InternalDictionary = new Dictionary<TKey, ISynchronizedCommand>(comparer);
        }
        /// <summary>
        /// Each entry goes through Add so it is registered with the monitor; a null items argument
        /// yields an empty dictionary.
        /// </summary>
        public SynchronizedCommandDictionary(IDictionary<TKey, ISynchronizedCommand> items) : this() // Ensure the _InternalDictionary is created by the default constructor
        {
            if (items != null)
            {
                foreach (KeyValuePair<TKey, ISynchronizedCommand> entry in items)
                    Add(entry.Key, entry.Value);
            }
        }
        /// <summary>
        /// The source keys are unique under its own comparer, but two of them may be equal under
        /// this comparer, in which case Add throws ArgumentException part way through.
        /// </summary>
        public SynchronizedCommandDictionary(IDictionary<TKey, ISynchronizedCommand> items, IEqualityComparer<TKey> comparer) : this(comparer) // Ensure the _InternalDictionary is created by the IEqualityComparer<TKey> constructor
        {
            if (items != null)
            {
                foreach (KeyValuePair<TKey, ISynchronizedCommand> entry in items)
                    Add(entry.Key, entry.Value);
            }
        }
        public SynchronizedCommandDictionary(int capacity)
        {
            _InternalDictionary = new Dictionary<TKey, ISynchronizedCommand>(capacity);
        }
        public SynchronizedCommandDictionary(int capacity, IEqualityComparer<TKey> comparer)
        {
            _InternalDictionary = new Dictionary<TKey, ISynchronizedCommand>(capacity, comparer);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public IEnumerator<KeyValuePair<TKey, ISynchronizedCommand>> GetEnumerator()
        {
            return _InternalDictionary.GetEnumerator();
        }
        public int Count { get { return _InternalDictionary.Count; } }
        public IEnumerable<TKey> Keys { get { return _InternalDictionary.Keys; } }
        public IEnumerable<ISynchronizedCommand> Values { get { return _InternalDictionary.Values; } }
        public ISynchronizedCommand this[TKey key] { get { return _InternalDictionary[key]; } }
        public bool ContainsKey(TKey key)
        {
            return _InternalDictionary.ContainsKey(key);
        }
        public bool TryGetValue(TKey key, out ISynchronizedCommand value)
        {
            return _InternalDictionary.TryGetValue(key, out value);
        }

        /// <summary>
        /// The factory is stored, not called; the command is created the first time BaseCommand is
        /// read, through CanExecute, Execute or a CanExecuteChanged subscription.
        /// </summary>
        public void Add<T>(TKey key, Func<T> createCommandDelegate) where T : ICommand
        {
            Add(key, new LazySynchronizedCommand<T>(createCommandDelegate));
        }
        /// <summary>
        /// A null command throws ArgumentNullException from the wrapper constructor before anything
        /// is stored.
        /// </summary>
        public void Add(TKey key, ICommand value)
        {
            Add(key, new SynchronizedCommand(value));
        }
        /// <summary>
        /// The dictionary insert comes first, so a duplicate or null key throws before the command
        /// is registered with the monitor.
        /// </summary>
        public void Add(TKey key, ISynchronizedCommand value)
        {
            _InternalDictionary.Add(key, value);
            value.Add(_Monitor);
        }
        public void Clear()
        {
            if (_InternalDictionary.Count > 0)
            {
                // Each command is detached before the entries are dropped; for the wrappers here,
                // losing their only monitor unhooks and releases their base command.
                _InternalDictionary.Values.ForEach(x => x.Remove(_Monitor));
                _InternalDictionary.Clear();
            }
        }
        public void CopyTo(KeyValuePair<TKey, ISynchronizedCommand>[] array, int arrayIndex)
        {
            // Entries are copied one by one, so an array too short for Count fills partly and then
            // throws IndexOutOfRangeException.
            foreach (KeyValuePair<TKey, ISynchronizedCommand> entry in _InternalDictionary)
                array[arrayIndex++] = new KeyValuePair<TKey, ISynchronizedCommand>(entry.Key, entry.Value);
        }
        public T GetActual<T>(TKey key) where T : ICommand
        {
            // A missing key throws KeyNotFoundException and a command not of type T throws
            // InvalidCastException; for a lazy entry this call creates the command.
            return (T)(this[key].BaseCommand);
        }
        /// <summary>
        /// The entry is removed before the monitor is detached, so the command is already out of
        /// the dictionary when it may release its base command.
        /// </summary>
        public bool Remove(TKey key)
        {
            bool result = false;

            ISynchronizedCommand value;
            if (_InternalDictionary.TryGetValue(key, out value))
            {
                _InternalDictionary.Remove(key);
                value.Remove(_Monitor);
                result = true;
            }

            return result;
        }
        /// <summary>
        /// Unlike GetActual, a missing key returns false with default(T), but a stored command of
        /// another type still throws InvalidCastException.
        /// </summary>
        public bool TryGetActualValue<T>(TKey key, out T value) where T : ICommand
        {
            bool result;

            ISynchronizedCommand syncCommand;
            if (_InternalDictionary.TryGetValue(key, out syncCommand))
            {
                value = (T)(syncCommand.BaseCommand);
                result = true;
            }
            else
            {
                value = default(T);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Runs its base command only while it holds every monitor in its own list, and also serves
        /// as the collection of those monitors.
        /// </summary>
        private class SynchronizedCommand : ISynchronizedCommand
        {
            #region BaseCommand

            ICommand _BaseCommand;
            public virtual ICommand BaseCommand { get { return _BaseCommand; } }

            #endregion //BaseCommand

            #region CanExecuteChanged

            private event EventHandler _CanExecuteChanged;
            /// <summary>
            /// Records whether the relay is attached to the base command, so at most one base
            /// subscription exists however many local handlers there are.
            /// </summary>
            bool _IsListeningToCanExecuteChanged;

            public event EventHandler CanExecuteChanged
            {
                add
                {
                    _CanExecuteChanged += value;
                    // Only the first real subscriber hooks the base command; adding null leaves
                    // the delegate null and hooks nothing.
                    if (!_IsListeningToCanExecuteChanged && _CanExecuteChanged != null)
                    {
                        BaseCommand.CanExecuteChanged += OnBaseCommandCanExecuteChanged;
                        _IsListeningToCanExecuteChanged = true;
                    }
                }
                remove
                {
                    _CanExecuteChanged -= value;
                    // The base subscription is dropped only when the last local handler is gone.
                    if (_IsListeningToCanExecuteChanged && _CanExecuteChanged == null)
                    {
                        _IsListeningToCanExecuteChanged = false;
                        BaseCommand.CanExecuteChanged -= OnBaseCommandCanExecuteChanged;
                    }
                }
            }
            private void OnBaseCommandCanExecuteChanged(object sender, EventArgs e)
            {
                // Raised again with this wrapper as sender, so listeners see the synchronized
                // command rather than its base.
                EventHandler handler = _CanExecuteChanged;
                if (handler != null)
                    handler(this, e);
            }

            #endregion //CanExecuteChanged

            public SynchronizedCommand([NotNull]ICommand baseCommand) : this()
            {
                if (baseCommand == null)
                    throw new ArgumentNullException("baseCommand");

                _BaseCommand = baseCommand;
            }
            /// <summary>
            /// Leaves _BaseCommand null; the lazy subclass uses this and supplies BaseCommand
            /// through its override.
            /// </summary>
            protected SynchronizedCommand()
            {
                _Monitors = new List<ISynchronizationMonitor>();
            }

            public bool CanExecute(object parameter)
            {
                return BaseCommand.CanExecute(parameter);
            }
            /// <summary>
            /// Monitors are entered in list order, stopping at the first refusal, and the base
            /// command runs only if all were entered. The finally block exits only those entered.
            /// Example: with monitors A and B, A entered and B refusing, the command does not run
            /// and only A is exited. With no monitors the command runs unguarded.
            /// </summary>
            public void Execute(object parameter)
            {
                List<ISynchronizationMonitor> entered = new List<ISynchronizationMonitor>();

                bool lockGained = true;
                ISynchronizationMonitor monitor;
                foreach (ISynchronizationMonitor x in _Monitors)
                {
                    monitor = x;
                    if (!monitor.TryEnter(this))
                    {
                        lockGained = false;
                        break;
                    }
                    entered.Add(monitor);
                }

                try
                {
                    if (lockGained)
                    {
                        BaseCommand.Execute(parameter);
                    }
                }
                finally
                {
                    foreach (ISynchronizationMonitor x in entered)
                    {
                        monitor = x;
                        monitor.Exit(this);
                    }
                }
            }

            /// <summary>
            /// After this, the base class's BaseCommand returns null, so the wrapper is meant for
            /// use only while it belongs to at least one monitor.
            /// </summary>
            protected virtual void OnLastMonitorRemoved()
            {
                if (_IsListeningToCanExecuteChanged)
                {
                    // Only reached when listening, which means BaseCommand was read at
                    // subscription time, so in the lazy subclass this does not create a new
                    // command.
                    BaseCommand.CanExecuteChanged -= OnBaseCommandCanExecuteChanged;
                    _IsListeningToCanExecuteChanged = false;
                }

                _BaseCommand = null;
            }

            IList<ISynchronizationMonitor> _Monitors;
            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
            public IEnumerator<ISynchronizationMonitor> GetEnumerator()
            {
                return _Monitors.GetEnumerator();
            }
            public int Count
            { 
                get { return _Monitors.Count; }
            }
            public bool IsReadOnly
            { 
                get { return _Monitors.IsReadOnly; }
            }

            public void Add(ISynchronizationMonitor item)
            {
                _Monitors.Add(item);
            }
            /// <summary>
            /// Releases the base command unconditionally, even when the list was already empty.
            /// </summary>
            public void Clear()
            {
                _Monitors.Clear();
                OnLastMonitorRemoved();
            }
            public bool Contains(ISynchronizationMonitor item)
            {
                return _Monitors.Contains(item);
            }
            public void CopyTo(ISynchronizationMonitor[] array, int arrayIndex)
            {
                _Monitors.CopyTo(array, arrayIndex);
            }
            public bool Remove(ISynchronizationMonitor item)
            {
                bool result = false;

                // Removing an absent monitor changes nothing; only a removal that empties the list
                // releases the base command.
                if (_Monitors.Remove(item))
                {
                    result = true;
                    if (_Monitors.Count == 0)
                    {
                        OnLastMonitorRemoved();
                    }
                }

                return result;
            }
        }
        /// <summary>
        /// Builds its base command on first access to BaseCommand, using the factory given at
        /// construction.
        /// </summary>
        private class LazySynchronizedCommand<T> : SynchronizedCommand where T : ICommand
        {
            public override ICommand BaseCommand 
            {
                get
                {
                    EnsureUnderlyingCommand();
                    return _UnderlyingCommand;
                }
            }

            /// <summary>
            /// Cleared once the command is built, so the factory and anything it captured are no
            /// longer referenced.
            /// </summary>
            Func<T> _CreateCommandDelegate;
            T _UnderlyingCommand;
            object _SyncRoot = new object();

            public LazySynchronizedCommand(Func<T> createCommandDelegate)
            {
                _CreateCommandDelegate = createCommandDelegate;
            }

            private void EnsureUnderlyingCommand()
            {
                // Always check with a simple test for null
                if (_UnderlyingCommand == null)
                {
                    // In case the goal is achieved without needing lock, always attempt trivially first before acquiring monitor.
                    lock (_SyncRoot)
                    {
                        // Always check again after lock has been acquired since prior to obtaining
                        // the lock another thread may have already updated the backing _UnderlyingCommand field.
                        if (_UnderlyingCommand == null)
                        {
                            // Creation happens under the lock, so concurrent first readers run the
                            // factory once.
                            _UnderlyingCommand = _CreateCommandDelegate();
                            _CreateCommandDelegate = null;
                        }
                    }
                }
            }
            protected override void OnLastMonitorRemoved()
            {
                // The base call must run first because it unhooks through BaseCommand, which still
                // needs _UnderlyingCommand; clearing the fields first would make BaseCommand call
                // the cleared factory.
                base.OnLastMonitorRemoved();
                _CreateCommandDelegate = null;
                _UnderlyingCommand = default(T); // Only erase our reference to the underlying command, do not dispose it explicitly since we have no direct means to know if it was ever created, we cannot use CreateCommandDelegate since that would unnecessarily instantiate it
            }
        }
    }

    /// <summary>
    /// String-keyed form whose constructors each pass their arguments to the matching generic
    /// constructor; without a comparer, keys match by the default ordinal, case-sensitive string
    /// equality.
    /// </summary>
    public class SynchronizedCommandDictionary : SynchronizedCommandDictionary<string>
    {
        public SynchronizedCommandDictionary()
        { }
        public SynchronizedCommandDictionary(IEqualityComparer<string> comparer) : base(comparer)
        { }
        public SynchronizedCommandDictionary(IDictionary<string, ISynchronizedCommand> items) : base(items)
        { }
        public SynchronizedCommandDictionary(IDictionary<string, ISynchronizedCommand> items, IEqualityComparer<string> comparer) : base(items, comparer)
        { }
        public SynchronizedCommandDictionary(int capacity) : base(capacity)
        { }
        public SynchronizedCommandDictionary(int capacity, IEqualityComparer<string> comparer) : base(capacity, comparer)
        { }
    }
}//SynchronizedCommandDictionary.cs
