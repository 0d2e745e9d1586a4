namespace Vellalor.digiTICKET.Modules.Utils {
    /// <summary>
    /// Starts and stops the scanners from ScannerStore.Default by kind, listening or polling. It
    /// keeps a State of flags telling which kinds exist and which are running, and turns each scan
    /// into decoded objects or an error raised through ScanCompleted.
    /// </summary>
    public class ScannerManager : Vellalor.digiTICKET.Utilities.Disposable, IScannerManager, System.IDisposable {
        /// <summary>
        /// Holds both the running flags (IsListening, IsPolling) and the existence flags
        /// (PollingExists, ListeningExists); its starting value is the existence flags computed
        /// from Scanners, with no running flag set.
        /// </summary>
        private Vellalor.digiTICKET.Utilities.OnDemand<ScannerManagerState> _State;

        /// <summary>
        /// Guards _ActiveScanners during Start, Stop and collection changes; assignments to State
        /// are made outside it.
        /// </summary>
        private readonly object _SyncRoot;

        private Vellalor.digiTICKET.Utilities.OnDemand<System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner>> _Scanners;

        /// <summary>
        /// Scanners this manager has attached OnDataScanned to; Start(scanner) and Stop(scanner)
        /// keep membership and subscription in step and throw when they disagree. Membership uses
        /// the ReferenceEqualsComparer given in the constructor rather than the default comparer.
        /// </summary>
        private System.Collections.Generic.HashSet<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner> _ActiveScanners;

        private System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner> Scanners {
            get {
                return _Scanners.Value;
            }
        }

        public ScannerManager() {
            _SyncRoot = new object();
            _ActiveScanners = new System.Collections.Generic.HashSet<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner>(Vellalor.digiTICKET.Utilities.Comparers.ReferenceEqualsComparer<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner>.Default);
            // GetScanners also subscribes to the store's collection changes, so the first read of
            // Scanners attaches that handler, including the read made when State is first built.
            _Scanners = new Vellalor.digiTICKET.Utilities.OnDemand<System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner>>(new System.Func<System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner>>(GetScanners));
            _State = new Vellalor.digiTICKET.Utilities.OnDemand<ScannerManagerState>(new System.Func<ScannerManagerState>(() => GetExistanceState(Scanners)));
        }

        public event System.EventHandler<Vellalor.digiTICKET.Utilities.Events.ValueChangedFromEventArgs<ScannerManagerState>> StateChanged;

        public ScannerManagerState State {
            get {
                return _State.Value;
            }
            set {
                // Reading _State.Value here builds the starting state if nothing has read it yet;
                // StateChanged fires only when the value differs.
                if (_State.Value != value) {
                    ScannerManagerState oldValue = _State.Value;
                    _State.Value = value;
                    OnStateChanged(oldValue, value);
                }
            }
        }

        public event System.EventHandler<Vellalor.digiTICKET.Utilities.Events.ResultEventArgs<System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Decoding.IDecodedObject>>> ScanCompleted;

        public void Start(ScannerTypes scannerTypes) {
            // Zero asks for nothing and leaves State untouched.
            if (scannerTypes != 0) {
                ScannerManagerState started = 0;
                if ((scannerTypes & ScannerTypes.Listening) != 0) {
                    started |= ScannerManagerState.IsListening;
                }
                if ((scannerTypes & ScannerTypes.Polling) != 0) {
                    started |= ScannerManagerState.IsPolling;
                }
                // The running flags go up before the lock is taken, so OnScannersCollectionChanged
                // may already start newly added listening scanners; the !_ActiveScanners.Contains
                // filter below then skips them instead of starting them twice.
                State |= started;
                lock (_SyncRoot) {
                    // Example: with Listening alone, every scanner whose MustPoll is false and
                    // that is not yet active is started, and polling scanners are left alone.
                    Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner[] scanners = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(Scanners, x => IsMatch(x, scannerTypes) && !_ActiveScanners.Contains(x)));
                    foreach (Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner scanner in scanners) {
                        Start(scanner);
                    }
                }
            }
        }

        public void Stop(ScannerTypes scannerTypes) {
            if (scannerTypes != 0) {
                lock (_SyncRoot) {
                    // Scanners are stopped only when a requested kind is currently flagged as
                    // running; for example Stop(Polling) while only IsListening is set touches no
                    // scanner, though the Polling flag is still cleared below.
                    if ((scannerTypes & ScannerTypes.Polling) != 0 && (State & ScannerManagerState.IsPolling) != 0 || (scannerTypes & ScannerTypes.Listening) != 0 && (State & ScannerManagerState.IsListening) != 0) {
                        // The array copy is required because Stop(scanner) removes from
                        // _ActiveScanners, the set being filtered.
                        Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner[] scanners = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(_ActiveScanners, x => IsMatch(x, scannerTypes)));
                        foreach (Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner scanner in scanners) {
                            Stop(scanner);
                        }
                    }
                }
                ScannerManagerState stopped = 0;
                if ((scannerTypes & ScannerTypes.Listening) != 0) {
                    stopped |= ScannerManagerState.IsListening;
                }
                if ((scannerTypes & ScannerTypes.Polling) != 0) {
                    stopped |= ScannerManagerState.IsPolling;
                }
                // Clears only the requested running flags; existence flags stay as they were.
                State &= ~stopped;
            }
        }

        private System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner> GetScanners() {
            // The store's collection itself is returned, so Scanners reflects later additions and
            // removals; the handler stays attached until Dispose.
            System.Collections.ObjectModel.ReadOnlyObservableCollection<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner> devices = Vellalor.digiTICKET.Controls.Hardware.Scanning.ScannerStore.Default.Devices;
            ((System.Collections.Specialized.INotifyCollectionChanged)devices).CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnScannersCollectionChanged);
            return devices;
        }

        private void OnScannersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            lock (_SyncRoot) {
                // Removed scanners are stopped only if active, since Stop(scanner) throws for an
                // inactive one.
                if (e.OldItems != null) {
                    foreach (Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner scanner in e.OldItems) {
                        if (_ActiveScanners.Contains(scanner)) {
                            Stop(scanner);
                        }
                    }
                }
                if (e.NewItems != null) {
                    foreach (Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner scanner in e.NewItems) {
                        // Only listening scanners are started on arrival, and only while
                        // IsListening is set; a new polling scanner waits for the next Start with
                        // Polling.
                        if (!scanner.MustPoll && (State & ScannerManagerState.IsListening) != 0) {
                            Start(scanner);
                        }
                    }
                }
            }
            // Existence flags are recomputed from the whole collection while the running flags are
            // carried over; the assignment raises StateChanged only if a flag moved, e.g. removing
            // the last polling scanner clears PollingExists.
            ScannerManagerState state = State;
            if (System.Linq.Enumerable.Any(_Scanners.Value, x => x.MustPoll)) {
                state |= ScannerManagerState.PollingExists;
            } else {
                state &= ~ScannerManagerState.PollingExists;
            }
            if (System.Linq.Enumerable.Any(_Scanners.Value, x => !x.MustPoll)) {
                state |= ScannerManagerState.ListeningExists;
            } else {
                state &= ~ScannerManagerState.ListeningExists;
            }
            State = state;
        }

        private void OnStateChanged(ScannerManagerState oldValue, ScannerManagerState newValue) {
            if (StateChanged != null) {
                StateChanged(this, new Vellalor.digiTICKET.Utilities.Events.ValueChangedFromEventArgs<ScannerManagerState>(newValue, oldValue));
            }
        }

        private void Start(Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner scanner) {
            // Subscription and the scanner's Start run on the UI thread; from another thread the
            // call is re-dispatched to this same method through UiThread.Invoke.
            if (Vellalor.digiTICKET.Utilities.Threading.UiThread.InvokeRequired) {
                Vellalor.digiTICKET.Utilities.Threading.UiThread.Invoke<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner>(new System.Action<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner>(Start), scanner);
            } else {
                // A second start is refused so OnDataScanned is never attached twice, which would
                // deliver each scan twice.
                if (_ActiveScanners.Contains(scanner)) {
                    throw new System.InvalidOperationException("Already subscribed to DataScanned");
                }
                scanner.DataScanned += new System.EventHandler<Vellalor.digiTICKET.Controls.Hardware.Scanning.DataScannedEventArgs>(OnDataScanned);
                _ActiveScanners.Add(scanner);
                // A scanner that is already listening is not restarted, but it is still subscribed
                // and tracked.
                if (!scanner.IsListening) {
                    scanner.Start();
                }
            }
        }

        private void Stop(Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner scanner) {
            if (Vellalor.digiTICKET.Utilities.Threading.UiThread.InvokeRequired) {
                Vellalor.digiTICKET.Utilities.Threading.UiThread.Invoke<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner>(new System.Action<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner>(Stop), scanner);
            } else {
                // Remove both checks and untracks; an untracked scanner throws before any handler
                // or device change.
                if (!_ActiveScanners.Remove(scanner)) {
                    throw new System.InvalidOperationException(string.Format("'{0} is not an active scanner", scanner));
                }
                // A new delegate with the same target and method removes the one added in
                // Start(scanner), because delegate equality compares those.
                scanner.DataScanned -= new System.EventHandler<Vellalor.digiTICKET.Controls.Hardware.Scanning.DataScannedEventArgs>(OnDataScanned);
                if (scanner.IsListening) {
                    scanner.Stop();
                }
            }
        }

        private void OnDataScanned(object sender, Vellalor.digiTICKET.Controls.Hardware.Scanning.DataScannedEventArgs e) {
            // Any scan, from either kind of scanner, stops all polling scanners while IsPolling is
            // set, so polling ends at the first read.
            if ((State & ScannerManagerState.IsPolling) != 0) {
                Stop(ScannerTypes.Polling);
            }
            // A read with no error and a null or empty Result is dropped without raising
            // ScanCompleted.
            if (e.Error != null || (e.Result != null && e.Result.Length != 0)) {
                // The busy handler is disposed only after decoding and the ScanCompleted handlers
                // return.
                using (Vellalor.digiTICKET.Controls.BusyManager.CreateHandler("OnScan")) {
                    OnDataScanned(e);
                }
            }
        }

        private void OnDataScanned(Vellalor.digiTICKET.Controls.Hardware.Scanning.DataScannedEventArgs e) {
            System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Decoding.IDecodedObject> decodedObjects = null;
            // The error handed on is set when the scanner reported one, when no decoder matched,
            // or when decoding threw; decoded objects stay null when the scanner reported an
            // error.
            System.Exception error = e.Error;
            if (error == null) {
                try {
                    if (Vellalor.digiTICKET.Decoding.DecoderManager.TryDecode(e.Result, out decodedObjects)) {
                        Vellalor.digiTICKET.Utilities.Log.Add("Data Scanned and decoded.", Vellalor.digiTICKET.Utilities.LogMessageType.Information);
                    } else {
                        // TryDecode returning false becomes a ValidationException, so subscribers
                        // see unrecognised data as an error rather than as an empty result.
                        error = new System.ComponentModel.DataAnnotations.ValidationException("Unknown scan type");
                    }
                } catch (System.Exception ex) {
                    // Decoder exceptions are handed on as the error instead of escaping into the
                    // scanner's DataScanned event.
                    error = ex;
                }
            } else if (error is System.TimeoutException) {
                // A scanner timeout is wrapped in a ValidationException that keeps the timeout as
                // its inner exception; other scanner errors pass through unchanged.
                error = new System.ComponentModel.DataAnnotations.ValidationException("Unable to retrieve data from scanner.", error);
            }
            OnScanCompleted(decodedObjects, error);
        }

        private void OnScanCompleted(System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Decoding.IDecodedObject> decodedObjects, System.Exception error) {
            if (ScanCompleted != null) {
                ScanCompleted(this, new Vellalor.digiTICKET.Utilities.Events.ResultEventArgs<System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Decoding.IDecodedObject>>(decodedObjects, error));
            }
        }

        protected override void Dispose(bool disposing) {
            // The ValueKnown check keeps Dispose from calling GetScanners, which would subscribe
            // only to unsubscribe.
            if (_Scanners.ValueKnown) {
                ((System.Collections.Specialized.INotifyCollectionChanged)_Scanners.Value).CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnScannersCollectionChanged);
            }
            // Stop reads State, and State is unbuilt only if no Start and no collection change
            // ever ran, so no scanner can be active then.
            if (_State.ValueKnown) {
                Stop(ScannerTypes.Polling | ScannerTypes.Listening);
            }
        }

        private static bool IsMatch(Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner scanner, ScannerTypes scannerTypes) {
            // Example: a MustPoll scanner matches Polling or Polling|Listening but not Listening
            // alone.
            return scanner.MustPoll ? (scannerTypes & ScannerTypes.Polling) != 0 : (scannerTypes & ScannerTypes.Listening) != 0;
        }

        /// <summary>
        /// Sets only existence flags: one polling and one listening scanner give
        /// PollingExists|ListeningExists, and an empty collection gives zero.
        /// </summary>
        private static ScannerManagerState GetExistanceState(System.Collections.Generic.IEnumerable<Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner> scanners) {
            ScannerManagerState state = 0;
            if (System.Linq.Enumerable.Any(scanners, x => x.MustPoll)) {
                state |= ScannerManagerState.PollingExists;
            }
            if (System.Linq.Enumerable.Any(scanners, x => !x.MustPoll)) {
                state |= ScannerManagerState.ListeningExists;
            }
            return state;
        }
    }
}
