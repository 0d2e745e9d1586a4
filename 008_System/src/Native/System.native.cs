/*
 * Provides a list of text decorations, a wrapper over a wave-out audio device, a synchronization
 * context that marshals callbacks onto a forms thread, and event data for unobserved task
 * exceptions. TextDecorationCollection wraps a List, rejects null items, and increments Version on
 * each mutating call; its non-generic IList members route through the typed members so they share
 * those checks. WaveOutDevice fetches device capabilities once and caches them, and forwards every
 * other operation to a Win32 wave-out call on its open handle. WindowsFormsSynchronizationContext
 * queues Send and Post work and drains it through one BeginInvoke on a marshaling control, using a
 * shared counter to decide when a new drain must be scheduled.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Native;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.Windows {
  public sealed class TextDecorationCollection : IList, ICollection, IList<TextDecoration>, ICollection<TextDecoration>, IEnumerable<TextDecoration>, IEnumerable {
    /// <summary>
    /// Collection is the backing list. Version is incremented by Clear, RemoveAt, Add, Insert, a
    /// successful Remove and the indexer setter, so a holder of an earlier value can tell the
    /// contents changed.
    /// </summary>
    internal List<TextDecoration> Collection;
    internal uint Version;
    /// <summary>
    /// Backing field for Empty, created on first access to that property.
    /// </summary>
    private static TextDecorationCollection _Empty;
    public TextDecorationCollection() {
      this.Collection = (List<TextDecoration>)new List<TextDecoration>();
    }
    public TextDecorationCollection(int capacity) {
      this.Collection = (List<TextDecoration>)new List<TextDecoration>(capacity);
    }
    /// <summary>
    /// Every item is checked for null before any copying, so a null anywhere throws
    /// ArgumentException and leaves Collection unset. The sequence is enumerated twice: once for
    /// the check and once by the List constructor.
    /// </summary>
    public TextDecorationCollection(IEnumerable<TextDecoration> collection) {
      if (collection != null) {
        // The enumerator is walked by hand and disposed in finally, which is the same work a
        // foreach loop does.
        IEnumerator<TextDecoration> enumerator = collection.GetEnumerator();
        try {
          TextDecoration textDecoration;
          while (((IEnumerator) enumerator).MoveNext()) {
            textDecoration = enumerator.Current;
            if (textDecoration == null)
              throw new ArgumentException("item is null");
          }
        }
        finally {
          if (enumerator != null)
            ((IDisposable) enumerator).Dispose();
        }
        this.Collection = (List<TextDecoration>)new List<TextDecoration>(collection);
      }
      else
        throw new ArgumentNullException("collection");
    }
    public void Clear() {
      this.Collection.Clear();
      ++this.Version;
    }
    public void RemoveAt(int index) {
      this.Collection.RemoveAt(index);
      ++this.Version;
    }
    public int Count {
      get {
        return ((ICollection<TextDecoration>)this.Collection).Count;
      }
    }
    bool IList.IsReadOnly {
      get {
        return ((IList)this.Collection).IsReadOnly;
      }
    }
    bool IList.IsFixedSize {
      get {
        return ((IList)this.Collection).IsFixedSize;
      }
    }
    /// <summary>
    /// Both accessors go through the typed indexer, so its bounds check, null rejection and Version
    /// increment also apply here. Convert throws InvalidCastException when the value is not a
    /// TextDecoration.
    /// </summary>
    object IList.this[int index] {
      get {
        return (object)((IList<TextDecoration>)this)[index];
      }
      set {
        ((IList<TextDecoration>)this)[index] = TextDecorationCollection.Convert(value);
      }
    }
    /// <summary>
    /// The typed Add always appends, so the new item's index is Count - 1. For example, with two
    /// items already stored, the new item is at index 2.
    /// </summary>
    int IList.Add(object value) {
      ((ICollection<TextDecoration>)this).Add(TextDecorationCollection.Convert(value));
      return ((ICollection<TextDecoration>)this).Count - 1;
    }
    /// <summary>
    /// For a value of another type, the "as" cast gives null. No null is ever stored, so the result
    /// is false instead of an exception.
    /// </summary>
    bool IList.Contains(object value) {
      return ((ICollection<TextDecoration>)this).Contains(value as TextDecoration);
    }
    /// <summary>
    /// A value of another type becomes null and is not found, so the result is -1.
    /// </summary>
    int IList.IndexOf(object value) {
      return ((IList<TextDecoration>)this).IndexOf(value as TextDecoration);
    }
    void IList.Insert(int index, object value) {
      ((IList<TextDecoration>)this).Insert(index, TextDecorationCollection.Convert(value));
    }
    /// <summary>
    /// A value of another type becomes null, is not found, and leaves the list and Version
    /// unchanged.
    /// </summary>
    void IList.Remove(object value) {
      ((ICollection<TextDecoration>)this).Remove(value as TextDecoration);
    }
    /// <summary>
    /// The range check runs before the rank check. For example, with Count 3, an array of length 4
    /// and arrayIndex 2, 2 + 3 &gt; 4 throws ArgumentOutOfRangeException.
    /// </summary>
    void ICollection.CopyTo(Array array, int arrayIndex) {
      if (array == null)
        throw new ArgumentNullException("array");
      if (arrayIndex < 0 || arrayIndex + ((ICollection<TextDecoration>)this.Collection).Count > array.Length)
        throw new ArgumentOutOfRangeException("arrayIndex");
      if (array.Rank != 1)
        throw new ArgumentException("Bad Rank");
      // Elements are copied one at a time with SetValue, so an array whose element type cannot
      // hold a TextDecoration raises InvalidCastException, which is rethrown as ArgumentException.
      int count = ((ICollection<TextDecoration>)this.Collection).Count;
      try {
        for (int index = 0; index < count; ++index)
          array.SetValue((object)((IList<TextDecoration>)this.Collection)[index], arrayIndex + index);
      }
      catch (InvalidCastException ex) {
        throw new ArgumentException("Bad Dest Array", (Exception) ex);
      }
    }
    bool ICollection.IsSynchronized {
      get {
        return ((ICollection)this.Collection).IsSynchronized;
      }
    }
    /// <summary>
    /// The lock object is this wrapper, not the inner list.
    /// </summary>
    object ICollection.SyncRoot {
      get {
        return (object) this;
      }
    }
    IEnumerator IEnumerable.GetEnumerator() {
      return (IEnumerator) this.GetEnumerator();
    }
    public IEnumerator<TextDecoration> GetEnumerator() {
      return (IEnumerator<TextDecoration>) this.Collection.GetEnumerator();
    }
    public void Add(TextDecoration item) {
      if (item == null)
        throw new ArgumentNullException("item");
      ((ICollection<TextDecoration>)this.Collection).Add(item);
      ++this.Version;
    }
    public bool Contains(TextDecoration item) {
      return ((ICollection<TextDecoration>)this.Collection).Contains(item);
    }
    public int IndexOf(TextDecoration item) {
      return ((IList<TextDecoration>)this.Collection).IndexOf(item);
    }
    public void Insert(int index, TextDecoration item) {
      if (item == null)
        throw new ArgumentNullException("item");
      ((IList<TextDecoration>)this.Collection).Insert(index, item);
      ++this.Version;
    }
    public bool Remove(TextDecoration item) {
      // The lookup and removal are done as two steps, so Version changes only when the item was
      // found.
      int index = ((IList<TextDecoration>)this).IndexOf(item);
      if (index >= 0) {
        this.Collection.RemoveAt(index);
        ++this.Version;
        return true;
      }
else
        return false;
    }
    public TextDecoration this[int index] {
      get {
        return ((IList<TextDecoration>)this.Collection)[index];
      }
      // Null is rejected here even though only Add and Insert name their parameter in the
      // exception.
      set {
        if (value == null)
          throw new ArgumentException("Value is null");
        // The slot is written only when the reference differs, but Version is incremented in both
        // cases, even when the same object is assigned again.
        if (!object.ReferenceEquals((object)((IList<TextDecoration>)this.Collection)[index], (object)value))
          ((IList<TextDecoration>)this.Collection)[index] = value;
        ++this.Version;
      }
    }
    /// <summary>
    /// The same bounds check as the non-generic CopyTo runs before delegating to the list. For
    /// example, arrayIndex 1 with Count 2 needs an array length of at least 3.
    /// </summary>
    public void CopyTo(TextDecoration[] array, int arrayIndex) {
      if (array == null)
        throw new ArgumentNullException("array");
      if (arrayIndex < 0 || arrayIndex + ((ICollection<TextDecoration>)this.Collection).Count > array.Length)
        throw new ArgumentOutOfRangeException("arrayIndex");
      ((ICollection<TextDecoration>)this.Collection).CopyTo(array, arrayIndex);
    }
    bool ICollection<TextDecoration>.IsReadOnly {
      get {
        return ((ICollection<TextDecoration>)this.Collection).IsReadOnly;
      }
    }
    /// <summary>
    /// Each element is cloned and the results are materialized into an array. That array goes
    /// through the validating constructor, so the copy shares no items with this list and starts
    /// with Version 0.
    /// </summary>
    public TextDecorationCollection Clone() {
      return new TextDecorationCollection((IEnumerable<TextDecoration>)((IEnumerable<TextDecoration>)this.Collection).Select<TextDecoration, TextDecoration>((Func<TextDecoration, TextDecoration>)(x => x.Clone())).ToArray<TextDecoration>());
    }
    /// <summary>
    /// Created on first access and returned on every later access, so all callers share one
    /// instance.
    /// </summary>
    internal static TextDecorationCollection Empty {
      get {
        if (TextDecorationCollection._Empty == null) {
          TextDecorationCollection decorationCollection = new TextDecorationCollection();
          TextDecorationCollection._Empty = decorationCollection;
        }
        return TextDecorationCollection._Empty;
      }
    }
    /// <summary>
    /// A plain cast: null passes through and is then rejected by the typed member, and any other
    /// non-TextDecoration type throws InvalidCastException.
    /// </summary>
    private static TextDecoration Convert(object value) {
      return (TextDecoration) value;
    }
  }
  public sealed class TextDecoration {
    /// <summary>
    /// The class has no fields, so a fresh instance is a complete copy.
    /// </summary>
    public TextDecoration Clone() {
      return new TextDecoration();
    }
  }
  public static class TextDecorations {
    public static TextDecorationCollection Underline {
      get {
        return TextDecorations._Underline;
      }
    }
    /// <summary>
    /// Built once with a single decoration. The getter returns this same collection every time, so
    /// a change made through one caller is seen by all callers.
    /// </summary>
    private static TextDecorationCollection _Underline = new TextDecorationCollection((IEnumerable<TextDecoration>) new TextDecoration[1]{ new TextDecoration() });
  }
}
namespace System.Native.Audio {
  public class WaveOutDevice : WaveDeviceBase {
    /// <summary>
    /// Set after the first successful fetch of _WaveOutCaps. From then on, every capability
    /// property reads the cache without calling Win32 again.
    /// </summary>
    private bool _GotWaveOutCaps;
    private WAVEOUTCAPS _WaveOutCaps;
    public CHANNELS Channels {
      get {
        this.EnsureWaveOutCaps();
        return this._WaveOutCaps.Channels;
      }
    }
    internal MMVERSION DriverVersion {
      get {
        this.EnsureWaveOutCaps();
        return this._WaveOutCaps.DriverVersion;
      }
    }
    public AUDIO_FORMAT Formats {
      get {
        this.EnsureWaveOutCaps();
        return this._WaveOutCaps.Formats;
      }
    }
    internal WAVE_MANUFACTURER_ID ManufacturerId {
      get {
        this.EnsureWaveOutCaps();
        return this._WaveOutCaps.ManufacturerId;
      }
    }
    /// <summary>
    /// An open device is addressed by its handle value with the HWAVEOUT flag. A closed device is
    /// addressed by its device id with the WAVEOUT flag. A new MixerDevice is built on each read.
    /// </summary>
    public MixerDevice Mixer {
      get {
        if (this.IsOpen)
          return new MixerDevice(this.Handle.DangerousGetHandle().ToInt32(), MIXER_OBJECTF.HWAVEOUT);
        return new MixerDevice((int) this.Id, MIXER_OBJECTF.WAVEOUT);
      }
    }
    /// <summary>
    /// Pitch and PlaybackRate work only on an open handle. EnsureOpen guards every such call in
    /// this class.
    /// </summary>
    public float Pitch {
      get {
        this.EnsureOpen();
        return Win32.WaveOutGetPitch(this.Handle.DangerousGetHandle());
      }
      set {
        this.EnsureOpen();
        Win32.WaveOutSetPitch(this.Handle.DangerousGetHandle(), value);
      }
    }
    public float PlaybackRate {
      get {
        this.EnsureOpen();
        return Win32.WaveOutGetPlaybackRate(this.Handle.DangerousGetHandle());
      }
      set {
        this.EnsureOpen();
        Win32.WaveOutSetPlaybackRate(this.Handle.DangerousGetHandle(), value);
      }
    }
    internal MMTIME Position {
      get {
        this.EnsureOpen();
        return Win32.WaveOutGetPosition(this.Handle.DangerousGetHandle());
      }
    }
    internal WAVE_PRODUCT_ID ProductId {
      get {
        this.EnsureWaveOutCaps();
        return this._WaveOutCaps.ProductId;
      }
    }
    public string ProductName {
      get {
        this.EnsureWaveOutCaps();
        return new string(this._WaveOutCaps.ProductName).TrimEnd('\0');
      }
    }
    internal WAVECAPS Support {
      get {
        this.EnsureWaveOutCaps();
        return this._WaveOutCaps.Support;
      }
    }
    /// <summary>
    /// The device volume is one DWORD with left in the low word and right in the high word. Each
    /// setter reads the current value and replaces only its own half. For example, with a current
    /// value of 0x8000FFFF, setting left to 0x1234 writes MAKEDWORD(0x1234, 0x8000).
    /// </summary>
    public ushort VolumeLeft {
      get {
        this.EnsureOpen();
        return Win32.LOWORD(Win32.WaveOutGetVolume(this.Handle.DangerousGetHandle()));
      }
      set {
        this.EnsureOpen();
        ushort high = Win32.HIWORD(Win32.WaveOutGetVolume(this.Handle.DangerousGetHandle()));
        Win32.WaveOutSetVolume(this.Handle.DangerousGetHandle(), Win32.MAKEDWORD(value, high));
      }
    }
    public ushort VolumeRight {
      get {
        this.EnsureOpen();
        return Win32.HIWORD(Win32.WaveOutGetVolume(this.Handle.DangerousGetHandle()));
      }
      set {
        this.EnsureOpen();
        ushort low = Win32.LOWORD(Win32.WaveOutGetVolume(this.Handle.DangerousGetHandle()));
        Win32.WaveOutSetVolume(this.Handle.DangerousGetHandle(), Win32.MAKEDWORD(low, value));
      }
    }
    public WaveOutDevice() {
    }
    internal WaveOutDevice(PRODUCT_ID id)
      : base(id) {
    }
    public void BreakLoop() {
      this.EnsureOpen();
      Win32.WaveOutBreakLoop(this.Handle.DangerousGetHandle());
    }
    /// <summary>
    /// With a known device id the capabilities are queried by id, which works while closed. Without
    /// one they are read through the handle, which requires the device to be open. If the query
    /// throws, the flag stays false and the next access retries.
    /// </summary>
    private void EnsureWaveOutCaps() {
      if (this._GotWaveOutCaps)
        return;
      this._WaveOutCaps = this.IdBase.HasValue ? Win32.WaveOutGetDevCaps(this.IdBase.Value) : this.GetDevCapsFromHandle();
      this._GotWaveOutCaps = true;
    }
    private WAVEOUTCAPS GetDevCapsFromHandle() {
      this.EnsureOpen();
      return Win32.WaveOutGetDevCaps(this.Handle.DangerousGetHandle());
    }
    internal override PRODUCT_ID GetId(SafeHandle handle) {
      return Win32.WaveOutGetID(handle.DangerousGetHandle());
    }
    /// <summary>
    /// EnsureNotOpen runs first so an existing handle is never replaced. When IdBase is null, the
    /// default value of PRODUCT_ID is passed. Device notifications go to WaveMessageHandler.Handle
    /// with its OpenFlags.
    /// </summary>
    internal void Open(ref WAVEFORMATEX format) {
      this.EnsureNotOpen();
      try {
        this.Handle = Win32.WaveOutOpen(this.IdBase.GetValueOrDefault(), ref format, WaveMessageHandler.Handle, IntPtr.Zero, WaveMessageHandler.OpenFlags);
      }
      catch {
        // On failure, any handle already set is disposed and cleared before rethrowing, so the
        // device is left closed.
        if (this.Handle != null) {
          this.Handle.Dispose();
          this.Handle = (SafeHandle) null;
        }
        throw;
      }
    }
    public void Pause() {
      this.EnsureOpen();
      Win32.WaveOutPause(this.Handle.DangerousGetHandle());
    }
    /// <summary>
    /// A header must be prepared before Write passes it to the device, and unprepared once the
    /// device has finished with it.
    /// </summary>
    public override void PrepareHeader(IntPtr waveHeader) {
      this.EnsureOpen();
      Win32.WaveOutPrepareHeader(this.Handle.DangerousGetHandle(), waveHeader);
    }
    public override void Reset() {
      this.EnsureOpen();
      Win32.WaveOutReset(this.Handle.DangerousGetHandle());
    }
    public void Restart() {
      this.EnsureOpen();
      Win32.WaveOutRestart(this.Handle.DangerousGetHandle());
    }
    public override uint SendMessage(uint msg, IntPtr param1, IntPtr param2) {
      this.EnsureOpen();
      return Win32.WaveOutMessage(this.Handle.DangerousGetHandle(), msg, param1, param2);
    }
    public override void UnprepareHeader(IntPtr waveHeader) {
      this.EnsureOpen();
      Win32.WaveOutUnprepareHeader(this.Handle.DangerousGetHandle(), waveHeader);
    }
    internal void Write(ref WAVEHDR waveHeader) {
      this.EnsureOpen();
      Win32.WaveOutWrite(this.Handle.DangerousGetHandle(), ref waveHeader);
    }
    /// <summary>
    /// Static query that needs no open device.
    /// </summary>
    public static int DeviceCount {
      get {
        return Win32.WaveOutGetNumDevs();
      }
    }
    internal static WAVEOUTCAPS GetCapabilities(PRODUCT_ID deviceId) {
      return Win32.WaveOutGetDevCaps(deviceId);
    }
  }
}
namespace System.Windows.Forms {
  public sealed class WindowsFormsSynchronizationContext : SynchronizationContext, IDisposable {
    /// <summary>
    /// The queue is guarded by a lock on itself. _Count holds the number of queued tasks not yet
    /// claimed by a drain, and its change from 0 to 1 is the only point where a new InvokeAll is
    /// scheduled.
    /// </summary>
    private Queue<WindowsFormsSynchronizationContext.Task> _PendingTasks = new Queue<WindowsFormsSynchronizationContext.Task>();
    private Control _ControlToSendTo;
    /// <summary>
    /// A weak reference, so this context does not keep the destination thread alive. Send, Post and
    /// CreateCopy throw once the thread is no longer alive.
    /// </summary>
    private WeakReference _DestinationThreadRef;
    private int _Count;
    /// <summary>
    /// Throws ObjectDisposedException after Dispose has cleared the control.
    /// </summary>
    private Control ControlToSendTo {
      get {
        if (this._ControlToSendTo == null)
          throw new ObjectDisposedException(this.GetType().Name);
        return this._ControlToSendTo;
      }
    }
    public WindowsFormsSynchronizationContext()
      : this(ApplicationCF.ThreadContext.FromCurrent().MarshalingControl, Thread.CurrentThread) {
    }
    private WindowsFormsSynchronizationContext(Control marshalingControl, Thread destinationThread) {
      this._ControlToSendTo = marshalingControl;
      this._DestinationThreadRef = new WeakReference((object) destinationThread);
    }
    public void Dispose() {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }
    /// <summary>
    /// The finalizer path does nothing. CreateCopy shares the same control, so disposing any copy
    /// disposes the control for all copies.
    /// </summary>
    private void Dispose(bool disposing) {
      if (!disposing || this._ControlToSendTo == null)
        return;
      if (!this._ControlToSendTo.IsDisposed)
        this._ControlToSendTo.Dispose();
      this._ControlToSendTo = (Control) null;
    }
    ~WindowsFormsSynchronizationContext() {
      this.Dispose(false);
    }
    /// <summary>
    /// From another thread, the task is queued and the caller blocks until the control's thread has
    /// run it. On the control's own thread, the callback runs inline. The using block disposes the
    /// task only after Wait returns.
    /// </summary>
    public override void Send(SendOrPostCallback d, object state) {
      if (!this._DestinationThreadRef.IsAlive)
        throw new InvalidAsynchronousStateException("ThreadNoLongerValid");
      using (WindowsFormsSynchronizationContext.Task task = new WindowsFormsSynchronizationContext.Task(d, state, true, this.ControlToSendTo.InvokeRequired)) {
        if (this.ControlToSendTo.InvokeRequired) {
          lock (this._PendingTasks)
            this._PendingTasks.Enqueue(task);
          // The count is raised after the enqueue, so a drain that claims this count will find the
          // task already in the queue. For example, a second task queued while a drain is pending
          // raises the count to 2 and schedules nothing new.
          if (Interlocked.Increment(ref this._Count) == 1)
            this.ControlToSendTo.BeginInvoke(new Action(this.InvokeAll));
          task.Wait();
          Debug.Assert(task.Invoked);
        }
        else
          task.Invoke();
      }
    }
    /// <summary>
    /// Each pass claims one count and then dequeues one task, so a drain runs exactly as many tasks
    /// as were counted. For example, with three queued tasks the count goes 2, 1, 0 and the pass
    /// that reaches 0 is the last. A task queued after that raises the count from 0 to 1 and
    /// schedules a fresh drain.
    /// </summary>
    private void InvokeAll() {
      bool isLast;
      do {
        isLast = Interlocked.Decrement(ref this._Count) == 0;
        WindowsFormsSynchronizationContext.Task task;
        lock (this._PendingTasks)
          task = this._PendingTasks.Dequeue();
        try {
          task.Invoke();
        }
        catch {
          // Items still counted belong to this drain, so another drain is scheduled for them.
          if (!isLast)
            this.ControlToSendTo.BeginInvoke(new Action(this.InvokeAll));
          throw;
        }
        // Synchronous tasks are left for Send to dispose, because the sender still waits on their
        // handle.
        if (!task.Synchronous)
          task.Dispose();
      }
      while (!isLast);
      // Pumps pending messages once the batch is done.
      Application.DoEvents();
    }
    public override void Post(SendOrPostCallback d, object state) {
      if (!this._DestinationThreadRef.IsAlive)
        throw new InvalidAsynchronousStateException("ThreadNoLongerValid");
      // Posted tasks are not synchronous, so they get no wait handle and are disposed by the drain
      // after running.
      WindowsFormsSynchronizationContext.Task posted = new WindowsFormsSynchronizationContext.Task(d, state, false, this.ControlToSendTo.InvokeRequired);
      lock (this._PendingTasks)
        this._PendingTasks.Enqueue(posted);
      if (Interlocked.Increment(ref this._Count) != 1)
        return;
      this.ControlToSendTo.BeginInvoke(new Action(this.InvokeAll));
    }
    /// <summary>
    /// The copy shares this context's control and destination thread.
    /// </summary>
    public override SynchronizationContext CreateCopy() {
      if (!this._DestinationThreadRef.IsAlive)
        throw new InvalidAsynchronousStateException("ThreadNoLongerValid");
      return (SynchronizationContext) new WindowsFormsSynchronizationContext(this.ControlToSendTo, (Thread) this._DestinationThreadRef.Target);
    }
    /// <summary>
    /// Holds one queued callback with its state. Synchronous tasks own a ManualResetEvent that Send
    /// waits on.
    /// </summary>
    private class Task : Disposable {
      private SendOrPostCallback _Callback;
      private object _State;
      private readonly bool _InvokeRequired;
      private ManualResetEvent _WaitHandle;
      public bool Invoked { get; private set; }
      public bool Synchronous { get; private set; }
      public Task(SendOrPostCallback callback, object state, bool synchronous, bool invokeRequired) {
        this._Callback = callback;
        this._State = state;
        this._InvokeRequired = invokeRequired;
        this.Synchronous = synchronous;
        if (!synchronous)
          return;
        this._WaitHandle = new ManualResetEvent(false);
      }
      /// <summary>
      /// Invoked is set and the handle signalled in finally, so a blocked Send wakes even when the
      /// callback throws. The exception still propagates to InvokeAll.
      /// </summary>
      public void Invoke() {
        try {
          this._Callback(this._State);
        }
        finally {
          this.Invoked = true;
          if (this.Synchronous)
            ((EventWaitHandle) this._WaitHandle).Set();
        }
      }
      /// <summary>
      /// Waits in 100 ms slices. A task created off the control's thread sleeps 10 ms between
      /// slices; otherwise it pumps messages so the queued work can run.
      /// </summary>
      public void Wait() {
        if (!this.Synchronous)
          return;
        while (!((WaitHandle) this._WaitHandle).WaitOne(100))
        {
          if (this._InvokeRequired)
            Thread.Sleep(10);
          else
            Application.DoEvents();
        }
      }
      /// <summary>
      /// Releases the wait handle and drops the callback and state references.
      /// </summary>
      protected override void Dispose(bool disposing) {
        if (this._WaitHandle != null) {
          this._WaitHandle.Dispose();
          this._WaitHandle = (ManualResetEvent) null;
        }
        this._Callback = (SendOrPostCallback) null;
        this._State = (object) null;
      }
    }
  }
}
namespace System.Threading.Tasks {
  /// <summary>
  /// Carries the exception. SetObserved switches Observed to true, and nothing in this class sets
  /// it back to false.
  /// </summary>
  public class UnobservedTaskExceptionEventArgs : EventArgs {
    public AggregateException Exception { get; private set; }
    public bool Observed { get; private set; }
    public UnobservedTaskExceptionEventArgs(AggregateException exception) {
      this.Exception = exception;
    }
    public void SetObserved() {
      this.Observed = true;
    }
  }
}
