/*
 * Implements the managed side of a DirectShow filter: pin bookkeeping, the Stopped/Paused/Running
 * state machine, graph and clock membership, stream persistence and COM registration. Derived
 * classes supply pins through OnInitializePins, which whichever member first needs pins calls once
 * to fill a list created just before. Later state changes walk that list and act only on connected
 * pins. Graph, event sink and clock are kept as raw COM pointers, each AddRef'd when stored and
 * released when replaced. Most state-changing members hold the SyncRoot monitor; Load and Save
 * route persistence through COMStream_ to the overridable ReadFromStream and WriteToStream. The
 * static registration hooks read an AMovieSetup attribute to register the class with the filter
 * mapper.
 */
#region Header
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
#endregion
namespace System.Native.DirectShow
{
    [ComVisible(false), ClassInterface(ClassInterfaceType.None),
    SecurityPermission(SecurityAction.Demand, UnmanagedCode = true),
    SecurityPermission(SecurityAction.InheritanceDemand, UnmanagedCode = true)]
    public abstract class BaseFilter_ : PropPageSupport_, IPersistStream_, IBaseFilter_, IMediaFilter_, IPersist_
    {
        /// <summary>
        /// Name of the subkey under the class's CLSID key that holds per-filter settings; the
        /// registry helpers use it and unregistration deletes it.
        /// </summary>
        private const string REGISTRY_PATH = "Settings";

        /// <summary>
        /// Reference clock set by SetSyncSource; the filter holds one reference on it while it is
        /// non-zero.
        /// </summary>
        private IntPtr _Clock = IntPtr.Zero;
        /// <summary>
        /// Filter graph pointer from JoinFilterGraph, AddRef'd while held; zero means the filter is
        /// not in a graph.
        /// </summary>
        private IntPtr _Graph = IntPtr.Zero;
        private bool _PersistDirty = false;
        private List<BasePin_> _Pins = null;
        /// <summary>
        /// Event sink interface obtained from the graph by QueryInterface; it is released whenever
        /// the graph changes.
        /// </summary>
        private IntPtr _Sink = IntPtr.Zero;
        private FilterState _State = FilterState.Stopped;
        /// <summary>
        /// Start time passed to Run; StreamTime subtracts it from the clock time.
        /// </summary>
        private long _Start = 0;

        public IReferenceClockImpl_ Clock
        {
            get
            {
                // A new wrapper is built on each read, including when no clock is set; StreamTime
                // checks _Clock for zero before using it.
                return new IReferenceClockImpl_(_Clock);
            }
        }
        public IFilterGraph_ FilterGraph
        {
            get
            {
                // Returns null outside a graph; otherwise returns the managed object for the held
                // pointer.
                if (_Graph == IntPtr.Zero)
                {
                    return (null);
                }
                else return ((IFilterGraph_)Marshal.GetObjectForIUnknown(_Graph));
            }
        }
        
        /// <summary>
        /// Called once, right after an empty _Pins list is created, to fill it; a negative HRESULT
        /// aborts whichever member triggered it.
        /// </summary>
        protected abstract int OnInitializePins();
        /// <summary>
        /// Object that every locked member enters; the two-argument constructor accepts a shared
        /// one, so several objects can serialize on the same monitor.
        /// </summary>
        public object SyncRoot { get; private set; }
        public bool IsActive
        {
            get
            {
                // lockTaken records whether Enter succeeded, so the finally block exits the
                // monitor only when this thread actually holds it; the same pattern guards every
                // locked member below.
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(SyncRoot = SyncRoot, ref lockTaken);
                    return (_State == FilterState.Paused || _State == FilterState.Running);
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(SyncRoot);
                }
            }
        }
        /// <summary>
        /// Reads the state without taking the lock, unlike IsActive.
        /// </summary>
        public bool IsStopped { get { return (_State == FilterState.Stopped); } }
        public string Name { get; private set; }
        public List<BasePin_> Pins
        {
            get
            {
                // The list is assigned before OnInitializePins runs, so a call to AddPin or Pins
                // made from inside it finds the list and does not start initialization again. A
                // failed initialization is only asserted here and still leaves the list set, so
                // later calls do not retry it.
                if (_Pins == null)
                {
                    _Pins = new List<BasePin_>();
                    int hr = OnInitializePins();
                    Assert(hr >= 0);
                }
                return (_Pins);
            }
        }
        /// <summary>
        /// NotifyEvent goes through this property; it is null when the filter has no graph.
        /// </summary>
        public IMediaEventSink_ Sink
        {
            get
            {
                if (_Graph == IntPtr.Zero)
                {
                    return (null);
                }
                else return ((IMediaEventSink_)Marshal.GetObjectForIUnknown(_Graph));
            }
        }
        public FilterState State
        {
            get
            {
                return _State;
            }
            protected set
            {
                _State = value;
            }
        }

        /// <summary>
        /// Uses a private lock object when no shared one is supplied.
        /// </summary>
        protected BaseFilter_(string name) : this(name, new object()) { }
        protected BaseFilter_(string name, object syncRoot)
        {
            Assert(syncRoot != null);
            SyncRoot = syncRoot;
            Name = name;
        }

        #region IBaseFilter_ Member

        /// <summary>
        /// Unlike the other pin paths this does not take the lock; if OnInitializePins fails, its
        /// code is returned with no enumerator.
        /// </summary>
        public virtual int EnumPins(out IEnumPins_ ppEnum)
        {
            int hr = (int)HRESULT.NOERROR;
            if (_Pins == null)
            {
                _Pins = new List<BasePin_>();
                hr = OnInitializePins();
                if (hr < 0)
                {
                    ppEnum = null;
                    return (hr);
                }
            }
            ppEnum = new EnumPins_(this);
            return (hr);
        }

        /// <summary>
        /// Matches pins by Name with ordinal string equality. Returns VFW_E_NOT_FOUND and null when
        /// no pin matches, or the initialization error if the pins could not be created.
        /// </summary>
        public virtual int FindPin(string id, out IPin_ ppPin)
        {
            int retval;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(SyncRoot = SyncRoot, ref lockTaken);
                if (_Pins == null)
                {
                    _Pins = new List<BasePin_>();
                    retval = OnInitializePins();
                    if (retval < 0)
                    {
                        ppPin = null;
                        return (retval);
                    }
                }
                Assert(_Pins != null);
                foreach (BasePin_ pin in _Pins)
                {
                    Assert(pin != null);
                    if (pin.Name == id)
                    {
                        ppPin = pin;
                        return ((int)HRESULT.S_OK);
                    }
                }
                retval = (int)HRESULT.VFW_E_NOT_FOUND;
                ppPin = null;
                return (retval);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(SyncRoot);
            }
        }

        /// <summary>
        /// The timeout is ignored: Pause, Run and Stop finish their work before returning, so the
        /// current state is reported at once with NOERROR.
        /// </summary>
        public virtual int GetState(int dwMilliSecsTimeout, out FilterState filtState)
        {
            filtState = _State;
            return ((int)HRESULT.NOERROR);
        }

        public virtual int GetSyncSource(out IntPtr pClock)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(SyncRoot = SyncRoot, ref lockTaken);
                pClock = _Clock;
                // The pointer handed out carries its own reference, which the caller then owns;
                // when no clock is set, zero is returned as is.
                if (_Clock != IntPtr.Zero)
                {
                    // Increment reference count
                    Marshal.AddRef(_Clock);
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(SyncRoot);
            }
            return ((int)HRESULT.NOERROR);
        }

        /// <summary>
        /// Passing IntPtr.Zero leaves the graph: the old sink and graph references are released and
        /// nothing new is held.
        /// </summary>
        public virtual int JoinFilterGraph(IntPtr pGraph, string pName)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(SyncRoot = SyncRoot, ref lockTaken);
                // The sink came from the previous graph's object, so it is dropped whenever the
                // graph changes.
                if (_Sink != IntPtr.Zero)
                {
                    // Release IMediaEventSink interface
                    Marshal.Release(_Sink);
                    _Sink = IntPtr.Zero;
                }
                if (_Graph != IntPtr.Zero)
                {
                    // Release IFilterGraph interface
                    Marshal.Release(_Graph);
                }
                _Graph = pGraph;
                if (_Graph != IntPtr.Zero)
                {
                    // Increment reference count
                    Marshal.AddRef(_Graph);
                    // QueryInterface adds its own reference to the returned sink, which is why
                    // _Sink is released separately from _Graph.
                    Guid iid = typeof(IMediaEventSink_).GUID;
                    Marshal.QueryInterface(_Graph, ref iid, out _Sink);
                }
                // A null name keeps the current Name.
                if (pName != null)
                {
                    Name = pName;
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(SyncRoot);
            }
            return ((int)HRESULT.NOERROR);
        }

        /// <summary>
        /// Pins are activated only when leaving Stopped; going from Running to Paused just changes
        /// the state. If a connected pin fails to activate, its HRESULT is returned and the state
        /// is unchanged, while pins activated before it stay active.
        /// </summary>
        public virtual int Pause()
        {
            int retval;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(SyncRoot = SyncRoot, ref lockTaken);
                if (_State == FilterState.Stopped)
                {
                    if (_Pins == null)
                    {
                        _Pins = new List<BasePin_>();
                        retval = OnInitializePins();
                        if (retval < 0) { return (retval); }
                    }
                    Assert(_Pins != null);
                    foreach (BasePin_ pin in _Pins)
                    {
                        if (pin.IsConnected)
                        {
                            retval = pin.Active();
                            if (retval < 0) { return (retval); }
                        }
                    }
                }
                _State = FilterState.Paused;
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(SyncRoot);
            }
            return ((int)HRESULT.S_OK);
        }

        public virtual int QueryFilterInfo(out FILTER_INFO_ pInfo)
        {
            pInfo = new FILTER_INFO_()
            {
                achName = Name,
                pGraph = FilterGraph
            };
            return ((int)HRESULT.S_OK);
        }

        public virtual int QueryVendorInfo(out String pVendorInfo)
        {
            pVendorInfo = null;
            return ((int)HRESULT.E_NOTIMPL);
        }

        public virtual int Run(long tStart)
        {
            int retval;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(SyncRoot = SyncRoot, ref lockTaken);
                // Records tStart first, so StreamTime measures from it even when the filter was
                // already running.
                _Start = tStart;
                // From Stopped, Pause runs first to activate the pins; the monitor is reentrant,
                // so the nested lock taken on the same thread succeeds.
                if (_State == FilterState.Stopped)
                {
                    retval = Pause();
                    if (retval < 0) { return (retval); }
                }
                // Each connected pin gets the same start time. On the first failure its code is
                // returned and the state stays Paused.
                if (_State != FilterState.Running)
                {
                    if (_Pins == null)
                    {
                        _Pins = new List<BasePin_>();
                        retval = OnInitializePins();
                        if (retval < 0) { return (retval); }
                    }
                    Assert(_Pins != null);
                    foreach (BasePin_ pin in _Pins)
                    {
                        if (pin.IsConnected)
                        {
                            retval = pin.Run(tStart);
                            if (retval < 0) { return (retval); }
                        }
                    }
                }
                _State = FilterState.Running;
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(SyncRoot);
            }
            return ((int)HRESULT.S_OK);
        }

        /// <summary>
        /// Releases the old clock before taking a reference on the new one. Zero clears the clock,
        /// after which StreamTime reports VFW_E_NO_CLOCK.
        /// </summary>
        public virtual int SetSyncSource(IntPtr pClock)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(SyncRoot = SyncRoot, ref lockTaken);
                if (_Clock != IntPtr.Zero)
                {
                    Marshal.Release(_Clock);
                }
                _Clock = pClock;
                if (_Clock != IntPtr.Zero)
                {
                    Marshal.AddRef(_Clock);
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(SyncRoot);
            }
            return ((int)HRESULT.NOERROR);
        }

        /// <summary>
        /// Unlike Pause and Run, Stop keeps going after a pin fails: every connected pin is
        /// deactivated, the state becomes Stopped unless pin initialization fails, and the first
        /// failure is returned. If the second pin and the fourth both return errors, the second's
        /// code is the result.
        /// </summary>
        public virtual int Stop()
        {
            int retval;
            int ret;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(SyncRoot = SyncRoot, ref lockTaken);
                retval = (int)HRESULT.NOERROR;
                if (_State != FilterState.Stopped)
                {
                    if (_Pins == null)
                    {
                        _Pins = new List<BasePin_>();
                        retval = OnInitializePins();
                        if (retval < 0) { return (retval); }
                        // Resets retval after a successful initialization, so a positive success
                        // code from OnInitializePins is not returned as Stop's result.
                        retval = (int)HRESULT.NOERROR;
                    }
                    Assert(_Pins != null);
                    foreach (BasePin_ pin in _Pins)
                    {
                        if (pin.IsConnected)
                        {
                            ret = pin.Inactive();
                            if (ret < 0 && retval >= 0) { retval = ret; }
                        }
                    }
                }
                _State = FilterState.Stopped;
                return (retval);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(SyncRoot);
            }
        }

        #endregion

        #region IPersistStream_ Member

        public virtual int GetClassID(out Guid pClassID)
        {
            // Uses the GUID of the runtime type, so each derived filter reports its own class id,
            // the same one the registration hooks use.
            pClassID = GetType().GUID;
            return ((int)HRESULT.NOERROR);
        }

        public virtual int GetSizeMax(out long pcbSize)
        {
            // SizeMax measures by serializing into memory; a size of 0, which the default
            // WriteToStream produces, is reported as E_NOTIMPL.
            pcbSize = SizeMax();
            return (int)(pcbSize > 0 ? HRESULT.NOERROR : HRESULT.E_NOTIMPL);
        }

        public virtual int IsDirty()
        {
            // S_OK means there are unsaved changes and S_FALSE means clean, as IPersistStream
            // expects.
            return ((int)(_PersistDirty ? HRESULT.S_OK : HRESULT.S_FALSE));
        }

        /// <summary>
        /// Holds an extra reference on the stream for the call and releases it in finally, even if
        /// reading throws. Exceptions are turned into their HRESULT instead of escaping to the COM
        /// caller, and the dirty flag is cleared only after a successful read.
        /// </summary>
        public virtual int Load(IntPtr pStm)
        {
            if (pStm == IntPtr.Zero)
            {
                return ((int)HRESULT.E_POINTER);
            }
            else
            {
                // Increment reference count
                Marshal.AddRef(pStm);
                HRESULT retval;
                try
                {
                    // The wrapper takes its own reference and releases it on disposal, so the
                    // reference counts balance.
                    using (Stream stream = new COMStream_(pStm))
                    {
                        retval = ReadFromStream(stream);
                    }
                    if (retval.Succeeded)
                    {
                        SetDirty(false);
                    }
                }
                catch (Exception ex)
                {
                    retval = (HRESULT)Marshal.GetHRForException(ex);
                }
                finally
                {
                    Marshal.Release(pStm);
                }
                return ((int)retval);
            }
        }

        /// <summary>
        /// Uses the same reference and error handling as Load; the dirty flag is cleared only when
        /// the write succeeds and fClearDirty asks for it.
        /// </summary>
        public virtual int Save(IntPtr pStm, bool fClearDirty)
        {
            if (pStm == IntPtr.Zero)
            {
                return ((int)HRESULT.E_POINTER);
            }
            else
            {
                // Increment reference count
                Marshal.AddRef(pStm);
                HRESULT retval;
                try
                {
                    using (Stream stream = new COMStream_(pStm))
                    {
                        retval = WriteToStream(stream);
                    }
                    if (retval.Succeeded && fClearDirty)
                    {
                        SetDirty(false);
                    }
                }
                catch (Exception ex)
                {
                    retval = (HRESULT)Marshal.GetHRForException(ex);
                }
                finally
                {
                    Marshal.Release(pStm);
                }
                return ((int)retval);
            }
        }

        #endregion

        #region BaseFilter_ Member

        /// <summary>
        /// Going through Pins runs OnInitializePins if the list does not exist yet. Duplicates are
        /// not checked, so adding a pin twice lists it twice.
        /// </summary>
        public int AddPin(BasePin_ pin)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(SyncRoot = SyncRoot, ref lockTaken);
                Pins.Add(pin);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(SyncRoot);
            }
            return (int)(HRESULT.S_OK);
        }

        /// <summary>
        /// Registration hooks, called by RegisterFunction and UnregisterFunction on a fresh
        /// instance; the defaults do nothing and report success. BeforeInstall may change the
        /// registration data or the mapper, and a negative result from it skips registration.
        /// </summary>
        protected virtual int AfterInstall(HRESULT hr, ref RegFilter2 reginfo, ref IFilterMapper2 mapper2)
        {
            return ((int)HRESULT.NOERROR);
        }

        protected virtual int AfterUninstall(HRESULT hr, ref IFilterMapper2 mapper2)
        {
            return ((int)HRESULT.NOERROR);
        }

        protected virtual int BeforeInstall(ref RegFilter2 reginfo, ref IFilterMapper2 mapper2)
        {
            return ((int)HRESULT.NOERROR);
        }

        protected virtual int BeforeUninstall(ref IFilterMapper2 mapper2)
        {
            return ((int)HRESULT.NOERROR);
        }

        /// <summary>
        /// Reads a value from the Settings subkey under HKCR\CLSID\{class guid}; CreateSubKey
        /// creates the key if it is absent. An empty name, or any exception, yields defaultValue.
        /// </summary>
        protected object GetFilterRegistryValue(string name, object defaultValue)
        {
            object retval = defaultValue;
            if (!String.IsNullOrEmpty(name))
            {
                try
                {
                    // The "B" format wraps the GUID in braces, the form used for key names under
                    // CLSID.
                    string path = @"CLSID\" + GetType().GUID.ToString("B") + @"\" + REGISTRY_PATH;
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(path))
                    {
                        if (key == null)
                        {
                            throw (new InvalidOperationException(String.Format("Registry key '{0}' does not exist", path)));
                        }
                        retval = key.GetValue(name, defaultValue);
                    }
                }
                catch (Exception ex)
                {
                    HRESULT retval2 = (HRESULT)Marshal.GetHRForException(ex);
                }
            }
            return (retval);
        }

        /// <summary>
        /// Without a sink the call returns E_NOTIMPL and sends nothing. For COMPLETE the second
        /// parameter is replaced with this filter's IUnknown, as that event expects;
        /// GetIUnknownForObject adds a reference, which finally releases after Notify returns.
        /// </summary>
        public virtual int NotifyEvent(EventCode code, IntPtr param1, IntPtr param2)
        {
            int retval = (int)HRESULT.E_NOTIMPL;
            IMediaEventSink_ sink = Sink;
            if (sink != null)
            {
                IntPtr pUnk = Marshal.GetIUnknownForObject(this);
                try
                {
                    if (code == EventCode.COMPLETE)
                    {
                        param2 = pUnk;
                    }
                    retval = sink.Notify(code, param1, param2);
                }
                finally
                {
                    Marshal.Release(pUnk);
                }
            }
            return (retval);
        }

        protected virtual HRESULT ReadFromStream(Stream stream)
        {
            return (HRESULT.NOERROR);
        }

        public virtual int ReconnectPin(IntPtr pPin, AM_MEDIA_TYPE pmt)
        {
            // Turns the raw pin pointer into its managed object and defers to the typed overload.
            return (ReconnectPin((IPin_)Marshal.GetObjectForIUnknown(pPin), pmt));
        }
        public virtual int ReconnectPin(IPin_ pPin, AM_MEDIA_TYPE pmt)
        {
            // Outside a graph the result is E_NOINTERFACE. Inside one, ReconnectEx passes the
            // media type when the graph supports IFilterGraph2_; otherwise Reconnect is used and
            // pmt is not passed on.
            int retval = (int)HRESULT.E_NOINTERFACE;
            if (_Graph != IntPtr.Zero)
            {
                IFilterGraph2_ graph2 = FilterGraph as IFilterGraph2_;
                retval = (graph2 != null ? graph2.ReconnectEx(pPin, pmt) : FilterGraph.Reconnect(pPin));
            }
            return (retval);
        }

        public int RemovePin(BasePin_ pin)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(SyncRoot = SyncRoot, ref lockTaken);
                // S_FALSE when the pin was not in the list; List.Remove drops only the first
                // occurrence.
                return ((int)(Pins.Remove(pin) ? HRESULT.S_OK : HRESULT.S_FALSE));
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(SyncRoot);
            }
        }

        /// <summary>
        /// Protected so that derived classes can set the flag IsDirty reports; Load and Save clear
        /// it.
        /// </summary>
        protected HRESULT SetDirty(bool bDirty)
        {
            _PersistDirty = bDirty;
            return (HRESULT.NOERROR);
        }

        /// <summary>
        /// Writes to the same Settings key as GetFilterRegistryValue; returns true only when the
        /// value was stored, and false for an empty name or any exception.
        /// </summary>
        protected bool SetFilterRegistryValue(string name, object value)
        {
            bool retval = false;
            if (!String.IsNullOrEmpty(name))
            {
                try
                {
                    string path = @"CLSID\" + GetType().GUID.ToString("B") + @"\" + REGISTRY_PATH;
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(path))
                    {
                        if (key == null)
                        {
                            throw (new InvalidOperationException(String.Format("Registry key '{0}' does not exist", path)));
                        }
                        key.SetValue(name, value);
                        retval = true;
                    }
                }
                catch (Exception ex)
                {
                    HRESULT retval2 = (HRESULT)Marshal.GetHRForException(ex);
                }
            }
            return (retval);
        }

        /// <summary>
        /// Counts the bytes WriteToStream produces only when it returns S_OK; any other result
        /// leaves the size at 0.
        /// </summary>
        protected virtual long SizeMax()
        {
            long pcbSize = 0;
            using (MemoryStream stream = new MemoryStream())
            {
                HRESULT result = WriteToStream(stream);
                if (result == HRESULT.S_OK)
                {
                    pcbSize = stream.Length;
                }
            }
            return (pcbSize);
        }

        /// <summary>
        /// Reports clock time relative to the start passed to Run: a clock reading of 5,000,000
        /// with a start of 2,000,000 gives 3,000,000. Without a clock the result is VFW_E_NO_CLOCK
        /// and rtStream is 0; a clock error is returned as is, with rtStream holding whatever
        /// GetTime wrote.
        /// </summary>
        public virtual int StreamTime(out long rtStream)
        {
            rtStream = 0;
            int retval;
            if (_Clock == IntPtr.Zero)
            {
                retval = (int)(HRESULT.VFW_E_NO_CLOCK);
            }
            else
            {
                int hr = Clock.GetTime(out rtStream);
                if(hr < 0)
                {
                    retval = hr;
                }else
                {
                    rtStream -= _Start;
                    retval = (int)(HRESULT.S_OK);
                }
            }
            return (retval);
        }

        protected virtual HRESULT WriteToStream(Stream stream)
        {
            return (HRESULT.NOERROR);
        }

        #endregion

        /// <summary>
        /// Empties the pin list when the filter is finalized, removing pins one at a time from the
        /// front.
        /// </summary>
        ~BaseFilter_()
        {
            if (_Pins != null)
            {
                while (_Pins.Count > 0)
                {
                    _Pins.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Run by COM registration for the type. Only classes carrying an AMovieSetup attribute
        /// with ShouldRegister set are registered, and an instance is created with the
        /// parameterless constructor to reach its Name and install hooks.
        /// </summary>
        [ComRegisterFunction, RegistryPermission(SecurityAction.Demand, Unrestricted = true)]
        public static new void RegisterFunction(Type type)
        {
            if (type.IsClass)
            {
                AMovieSetup setup = (AMovieSetup)Attribute.GetCustomAttribute(type, typeof(AMovieSetup));
                if ((setup != null) && setup.ShouldRegister)
                {
                    if (type.IsSubclassOf(typeof(BaseFilter_)) || !String.IsNullOrEmpty(setup.Name))
                    {
                        BaseFilter_ filter = (BaseFilter_)Activator.CreateInstance(type);
                        string instance = null;
                        string name = !String.IsNullOrEmpty(setup.Name) ? setup.Name : filter.Name;
                        DsGuid category = null;
                        // An empty or legacy category leaves category null, and null is what the
                        // mapper calls receive.
                        if (setup.Category != Guid.Empty && setup.Category != FilterCategory.LegacyAmFilterCategory)
                        {
                            category = new DsGuid(setup.Category);
                        }
                        IFilterMapper2 map2 = (IFilterMapper2)(new FilterMapper2());
                        Assert(map2 != null);
                        // Removes any earlier registration of this class first, so a repeated
                        // registration starts from a clean entry.
                        map2.UnregisterFilter(category, instance, type.GUID);
                        // Registered without pin data: no pin array and a count of 0.
                        RegFilter2 info2 = new RegFilter2()
                        {
                            dwVersion = setup.Version,
                            dwMerit = setup.FilterMerit,
                            rgPins = IntPtr.Zero,
                            cPins = 0
                        };
                        int hr = filter.BeforeInstall(ref info2, ref map2);
                        if(hr >= 0)
                        {
                            // RegisterFilter takes the structure by pointer, so it is copied to
                            // COM task memory and freed after the call.
                            IntPtr pInfo2 = Marshal.AllocCoTaskMem(Marshal.SizeOf(info2));
                            Marshal.StructureToPtr(info2, pInfo2, true);
                            hr = map2.RegisterFilter(type.GUID, name, IntPtr.Zero, category, instance, pInfo2);
                            // E_FILE_NOT_FOUND from the mapper is treated as success.
                            if ((int)HRESULT.E_FILE_NOT_FOUND == hr)
                            {
                                hr = (int)HRESULT.NOERROR;
                            }
                            Marshal.FreeCoTaskMem(pInfo2);
                            // AfterInstall sees the final result, but its own return value is not
                            // checked.
                            filter.AfterInstall((HRESULT)hr, ref info2, ref map2);
                        }
                        Assert(hr >= 0);
                    }
                }
            }
        }

        /// <summary>
        /// Reverse of RegisterFunction, with the same attribute checks. After the mapper entry is
        /// removed, the filter's Settings subkey and everything below it are deleted; a missing
        /// subkey is not an error.
        /// </summary>
        [ComUnregisterFunction, RegistryPermission(SecurityAction.Demand, Unrestricted = true)]
        public static new void UnregisterFunction(Type type)
        {
            if (type.IsClass)
            {
                AMovieSetup setup = (AMovieSetup)Attribute.GetCustomAttribute(type, typeof(AMovieSetup));
                if ((setup != null) && setup.ShouldRegister)
                {
                    if (type.IsSubclassOf(typeof(BaseFilter_)) || !String.IsNullOrEmpty(setup.Name))
                    {
                        BaseFilter_ filter = (BaseFilter_)Activator.CreateInstance(type);
                        string instance = null;
                        string name = !String.IsNullOrEmpty(setup.Name) ? setup.Name : filter.Name;
                        DsGuid category = null;
                        if (setup.Category != Guid.Empty && setup.Category != FilterCategory.LegacyAmFilterCategory)
                        {
                            category = new DsGuid(setup.Category);
                        }
                        IFilterMapper2 map2 = (IFilterMapper2)(new FilterMapper2());
                        Assert(map2 != null);
                        // The result of BeforeUninstall is not used; unregistration proceeds
                        // regardless.
                        filter.BeforeUninstall(ref map2);
                        int hr = map2.UnregisterFilter(category, instance, type.GUID);
                        hr = filter.AfterUninstall((HRESULT)hr, ref map2);
                        Assert(hr >= 0);
                        string path = String.Format("CLSID\\{0:B}", type.GUID);
                        using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(path))
                        {
                            if (key != null)
                            {
                                key.DeleteSubKeyTree(REGISTRY_PATH, false);
                            }
                        }
                    }
                }
            }
        }
    }
}
