/*
 * Keeps a keyed set of synchronized commands, building the entries itself when given an ICommand
 * or a factory delegate. Every entry added gets the dictionary's single shared monitor, and Remove
 * or Clear take it away again; for the entries built here, losing their last monitor drops the
 * base command, the event hook and the handed-out wrapper. Lookups and enumeration read straight
 * from the internal dictionary, and changes go only through Add, Remove and Clear. An entry runs
 * its base command only when entering its monitors succeeds, and callers reach it through a
 * wrapper ICommand that throws once the entry is torn down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Utilities.Commanding {
    public class SynchronizedCommandibleDictionary<TKey> : IReadOnlyDictionary<TKey, ISynchronizedCommandible> {
        private IDictionary<TKey, ISynchronizedCommandible> _InternalDictionary;
        /// <summary>
        /// The one monitor shared by every entry in this dictionary; each entry lists it among its
        /// monitors while it is stored here.
        /// </summary>
        private ISynchronizationMonitor _Monitor = new SynchronizationMonitor();

        #region Constructors
        public SynchronizedCommandibleDictionary() {
            _InternalDictionary = new Dictionary<TKey, ISynchronizedCommandible>();
        }

        public SynchronizedCommandibleDictionary(IEqualityComparer<TKey> comparer) {
            _InternalDictionary = new Dictionary<TKey, ISynchronizedCommandible>(comparer);
        }

        /// <summary>
        /// Items are added one by one through Add, so each gets the shared monitor, a duplicate key
        /// throws, and a null map gives an empty dictionary.
        /// </summary>
        public SynchronizedCommandibleDictionary(IDictionary<TKey, ISynchronizedCommandible> items) : this() {
            if (items != null) {
                foreach (var kv in items) {
                    Add(kv.Key, kv.Value);
                }
            }
        }

        public SynchronizedCommandibleDictionary(IDictionary<TKey, ISynchronizedCommandible> items, IEqualityComparer<TKey> comparer) : this(comparer) {
            if (items != null) {
                foreach (var kv in items) {
                    Add(kv.Key, kv.Value);
                }
            }
        }


        public SynchronizedCommandibleDictionary(int capacity) {
            _InternalDictionary = new Dictionary<TKey, ISynchronizedCommandible>(capacity);
        }

        public SynchronizedCommandibleDictionary(int capacity, IEqualityComparer<TKey> comparer) {
            _InternalDictionary = new Dictionary<TKey, ISynchronizedCommandible>(capacity, comparer);
        }
        #endregion

        #region IEnumerable[<KeyValuePair<TKey, ISynchronizedCommandible>>]

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public IEnumerator<KeyValuePair<TKey, ISynchronizedCommandible>> GetEnumerator() {
            return _InternalDictionary.GetEnumerator();
        }
        #endregion

        #region IReadOnlyCollection<KeyValuePair<TKey, ISynchronizedCommandible>> Members
        public int Count {
            get { return _InternalDictionary.Count; }
        }
        #endregion

        #region IReadOnlyDictionary<TKey, ISynchronizedCommandible> Members

        public IEnumerable<TKey> Keys {
            get { return _InternalDictionary.Keys; }
        }

        public IEnumerable<ISynchronizedCommandible> Values {
            get { return _InternalDictionary.Values; }
        }

        public ISynchronizedCommandible this[TKey key] {
            get { return _InternalDictionary[key]; }
        }

        public bool ContainsKey(TKey key) {
            return _InternalDictionary.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out ISynchronizedCommandible value) {
            return _InternalDictionary.TryGetValue(key, out value);
        }
        #endregion

        #region Modification Members

        public void Add(TKey key, Func<ICommand> createCommandDelegate) {
            Add(key, createCommandDelegate, null);
        }

        public void Add(TKey key, Func<ICommand> createCommandDelegate, object commandParameter) {
            // The delegate is not called here; the base command is created on the first read of
            // BaseCommand.
            Add(key, (ISynchronizedCommandible)new LazySynchronizedCommand(createCommandDelegate, commandParameter));
        }

        public void Add(TKey key, ICommand value) {
            Add(key, value, null);
        }

        public void Add(TKey key, ICommand value, object commandParameter) {
            Add(key, (ISynchronizedCommandible)new SynchronizedCommandible(value, commandParameter));
        }

        public void Add(TKey key, ISynchronizedCommandible value) {
            // The key is stored first, so a duplicate key throws before the monitor is attached to
            // the value.
            _InternalDictionary.Add(key, value);
            value.Add(_Monitor);
        }

        public void Clear() {
            if (_InternalDictionary.Count > 0) {
                // Detaching the monitor from each value before clearing lets each entry run its
                // teardown when its last monitor goes; the Count check skips this for an empty
                // dictionary.
                _InternalDictionary.Values.ForEach(x => x.Remove(_Monitor));
                _InternalDictionary.Clear();
            }
        }

        public void CopyTo(KeyValuePair<TKey, ISynchronizedCommandible>[] array, int arrayIndex) {
            // Writes from arrayIndex onward in the internal dictionary's order; too small an array
            // throws IndexOutOfRangeException after the pairs that fit have been written.
            foreach (var kv in _InternalDictionary) {
                array[arrayIndex++] = new KeyValuePair<TKey, ISynchronizedCommandible>(kv.Key, kv.Value);
            }
        }

        public bool Remove(TKey key) {
            bool removed = false;
            ISynchronizedCommandible command;
            // Returns false and changes nothing for an absent key; otherwise the entry leaves the
            // map and then loses the shared monitor.
            if (_InternalDictionary.TryGetValue(key, out command)) {
                _InternalDictionary.Remove(key);
                command.Remove(_Monitor);
                removed = true;
            }

            return removed;
        }
        #endregion

        /// <summary>
        /// The ICommand handed out to callers; it forwards to its entry until Clear cuts the link,
        /// after which every member throws ObjectDisposedException.
        /// </summary>
        private class CommandWrapper : ICommand {
            private SynchronizedCommandible _Parent;

            private SynchronizedCommandible Parent {
                get {
                    if (_Parent == null) {
                        throw new ObjectDisposedException(GetType().Name);
                    }
                    else {
                        return _Parent;
                    }
                }
            }

            public CommandWrapper(SynchronizedCommandible parent) {
                _Parent = parent;
            }

            #region ICommand Members

            public event EventHandler CanExecuteChanged {
                // Handlers are attached to the entry, which re-raises base command changes with
                // itself as sender, not this wrapper.
                add { Parent.CanExecuteChanged += value; }
                remove { Parent.CanExecuteChanged -= value; }
            }

            public bool CanExecute(object parameter) {
                return Parent.GetCanExecute(parameter);
            }

            public void Execute(object parameter) {
                Parent.Execute(parameter);
            }

            #endregion

            public void Clear() {
                _Parent = null;
            }
        }

        /// <summary>
        /// One entry: wraps a base command with an optional stored parameter, runs Execute only
        /// when TryEnter on itself succeeds, and re-raises the base command's CanExecuteChanged.
        /// </summary>
        private class SynchronizedCommandible : SynchronizedBase, ISynchronizedCommandible {
            private ICommand _BaseCommand;
            private EventHandler _CanExecuteChanged;
            private CommandWrapper _CommandWrapper;
            private bool _IsListeningToCanExecuteChanged;
            private object _CommandParameter;

            protected SynchronizedCommandible(object commandParameter) {
                CommandParameter = commandParameter;
            }

            public SynchronizedCommandible([NotNull] ICommand baseCommand, object commandParameter) : this(commandParameter) {
                if (baseCommand == null) {
                    throw new ArgumentNullException(nameof(baseCommand));
                }

                _BaseCommand = baseCommand;
            }

            #region ICommand Members

            public event EventHandler CanExecuteChanged {
                add {
                    _CanExecuteChanged += value;

                    // The base command is subscribed once, when the first handler arrives, and
                    // unsubscribed when the last one leaves, so it holds no reference to this
                    // entry while nobody listens.
                    if (_IsListeningToCanExecuteChanged == false && _CanExecuteChanged != null) {
                        BaseCommand.CanExecuteChanged += OnBaseCommandCanExecuteChanged;
                        _IsListeningToCanExecuteChanged = true;
                    }
                }
                remove {
                    _CanExecuteChanged -= value;

                    if (_IsListeningToCanExecuteChanged && _CanExecuteChanged == null) {
                        _IsListeningToCanExecuteChanged = false;
                        BaseCommand.CanExecuteChanged -= OnBaseCommandCanExecuteChanged;
                    }
                }
            }

            /// <summary>
            /// Uses the stored parameter; callers with another parameter use GetCanExecute.
            /// </summary>
            public bool CanExecute => GetCanExecute(CommandParameter);

            #endregion

            #region ICommandible Members

            public ICommand Command {
                get {
                    EnsureCommandWrapper();
                    return _CommandWrapper;
                }
                // The wrapper is created here rather than supplied, so setting it throws
                // NotSupportedException.
                set { throw new NotSupportedException(); }
            }

            public object CommandParameter {
                get { return _CommandParameter; }
                set { _CommandParameter = value; }
            }

            public void Execute() {
                Execute(CommandParameter);
            }
            #endregion

            public virtual ICommand BaseCommand => _BaseCommand;

            private void EnsureCommandWrapper() {
                if (_CommandWrapper == null) {
                    _CommandWrapper = new CommandWrapper(this);
                }
            }

            internal void Execute(object parameter) {
                // If TryEnter fails the call returns without running the base command or reporting
                // it; Exit in finally releases the monitors even when the base command throws.
                if (TryEnter(this) == true) {
                    try {
                        BaseCommand.Execute(parameter);
                    }
                    finally {
                        Exit(this);
                    }
                }
            }

            public bool GetCanExecute(object commandParameter) {
                return BaseCommand.CanExecute(commandParameter);
            }

            private void OnBaseCommandCanExecuteChanged(object sender, EventArgs e) {
                var handler = _CanExecuteChanged;
                if (handler != null) {
                    handler(this, e);
                }
            }

            protected override void OnFirstMonitorAdded() {
                // Do nothing
            }

            /// <summary>
            /// Teardown when the last monitor goes: unhooks the base command's event, cuts the
            /// wrapper loose so outside holders get ObjectDisposedException, and drops the
            /// parameter and base command.
            /// </summary>
            protected override void OnLastMonitorRemoved() {
                if (_IsListeningToCanExecuteChanged) {
                    BaseCommand.CanExecuteChanged -= OnBaseCommandCanExecuteChanged;
                    _IsListeningToCanExecuteChanged = false;
                }

                if (_CommandWrapper != null) {
                    _CommandWrapper.Clear();
                    _CommandWrapper = null;
                }

                CommandParameter = null;
                _BaseCommand = null;
            }
        }

        /// <summary>
        /// An entry whose base command comes from a delegate, called once on first access and then
        /// released.
        /// </summary>
        private class LazySynchronizedCommand : SynchronizedCommandible {
            private ICommand _BaseCommand;
            private object _SyncRoot = new object();
            private Func<ICommand> _CreateCommandDelegate;

            public override ICommand BaseCommand {
                get {
                    EnsureBaseCommand();
                    return _BaseCommand;
                }
            }

            public LazySynchronizedCommand(Func<ICommand> createCommandDelegate, object commandParameter) : base(commandParameter) {
                _CreateCommandDelegate = createCommandDelegate;
            }

            private void EnsureBaseCommand() {
                // Double-checked under _SyncRoot so concurrent first readers call the delegate
                // only once; the delegate is nulled afterwards so nothing it captured stays
                // referenced.
                if (_BaseCommand == null) {
                    lock (_SyncRoot) {
                        if (_BaseCommand == null) {
                            _BaseCommand = _CreateCommandDelegate();
                            _CreateCommandDelegate = null;
                        }
                    }
                }
            }

            protected override void OnLastMonitorRemoved() {
                // Base teardown runs first because its unsubscribe reads BaseCommand; clearing
                // these fields first would send that read back into EnsureBaseCommand.
                base.OnLastMonitorRemoved();

                _CreateCommandDelegate = null;
                _BaseCommand = null;
            }
        }
    }
}
