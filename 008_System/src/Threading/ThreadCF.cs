/*
 * Wraps a System.Threading.Thread behind a Thread-like API. Most instance and static members
 * forward to the wrapped thread or to Thread, priority changes go through System.Native.Win32, and
 * several members are obsolete as errors. Private Thread fields are read by reflection to tell
 * whether the thread has started and to get the value used as its native handle. A parameterized
 * start delegate is wrapped in a closure that reads _ParameterizedValue when the thread runs, so
 * Start(object) must store the value before starting the thread. Implicit conversions turn a
 * ThreadCF into its Thread and any Thread into a new ThreadCF.
 */
namespace System.Threading
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Globalization;
	using System.Reflection;
	using System.Windows.Forms;
	using System.Native;

	public sealed partial class ThreadCF
	{
		/// <summary>
		/// Initialize sets this to Unstarted. Start() and the private constructor set it to
		/// Running, and the private constructor adds Background when the wrapped thread is a
		/// background thread.
		/// </summary>
		private ThreadState _State;
		private Thread _Thread;
		/// <summary>
		/// Argument for a ParameterizedThreadStart. Start(object) writes it, and the closure from
		/// UnParameterize reads it on the new thread; it stays null if Start() is used instead.
		/// </summary>
		private object _ParameterizedValue;

		#region Static Methods
		public static ThreadCF CurrentThread
		{
			// The cast runs the implicit conversion defined below, so each read builds a new
			// wrapper marked Running instead of returning a shared instance.
			get { return (ThreadCF)Thread.CurrentThread; }
		}

		public static LocalDataStoreSlot AllocateDataSlot()
		{
			return Thread.AllocateDataSlot();
		}

		public static LocalDataStoreSlot AllocateNamedDataSlot(string name)
		{
			return Thread.AllocateNamedDataSlot(name);
		}

		public static void FreeNamedDataSlot(string name)
		{
			Thread.FreeNamedDataSlot(name);
		}

		public static object GetData(LocalDataStoreSlot slot)
		{
			return Thread.GetData(slot);
		}

		public static LocalDataStoreSlot GetNamedDataSlot(string name)
		{
			return Thread.GetNamedDataSlot(name);
		}

		public static AppDomain GetDomain()
		{
			return Thread.GetDomain(); 
		}

		public static int GetDomainID()
		{
			return ((AppDomainCF)Thread.GetDomain()).Id;
		}

		/// <summary>
		/// Reflection handles for private Thread fields, looked up once during type initialization.
		/// If the runtime's Thread has no such field, GetField yields null and any getter that uses
		/// it throws.
		/// </summary>
		static readonly FieldInfo _StartedField = typeof(Thread).GetField("m_fStarted", BindingFlags.NonPublic | BindingFlags.Instance);
		static int GetStarted(Thread thread)
		{
			// Unboxes to int, so the stored field value must be exactly an int. IsAlive treats any
			// nonzero value as started.
			return (int)_StartedField.GetValue(thread);
		}

		static readonly FieldInfo _ThreadStateField = typeof(Thread).GetField("m_pThreadState", BindingFlags.NonPublic | BindingFlags.Instance);

		static readonly FieldInfo _ThreadIdField = typeof(Thread).GetField("m_ThreadId", BindingFlags.NonPublic | BindingFlags.Instance);
		static IntPtr GetThreadId(Thread thread)
		{
			// This value is what Handle returns and what the Priority accessors pass to Win32.
			return (IntPtr)_ThreadIdField.GetValue(thread);
		}

		/// <summary>
		/// Obsolete with error set to true, so any call written against these members fails to
		/// compile; the bodies run only when reached another way, such as through reflection.
		/// </summary>
		[Obsolete("Not supported", true)]
		public static void BeginCriticalRegion()
		{
			throw new NotSupportedException();
		}

		[Obsolete("Not supported", true)]
		public static void BeginThreadAffinity()
		{
			throw new NotSupportedException();
		}

		[Obsolete("Not supported", true)]
		public static void EndCriticalRegion()
		{
			throw new NotSupportedException();
		}

		[Obsolete("Not supported", true)]
		public static void EndThreadAffinity()
		{
			throw new NotSupportedException();
		}

		public static void MemoryBarrier()
		{
			Thread.MemoryBarrier();
		}

		[Obsolete("Not supported", true)]
		public static void ResetAbort()
		{
		}

		public static void SetData(LocalDataStoreSlot slot, object data)
		{
			Thread.SetData(slot, data); 
		}

		public static void Sleep(int millisecondsTimeout)
		{
			Thread.Sleep(millisecondsTimeout);
		}

		public static void Sleep(TimeSpan timeout)
		{
			// The cast truncates toward zero, so a TimeSpan of 2.9 ms sleeps 2 ms and anything
			// under 1 ms becomes Sleep(0).
			Sleep((int)timeout.TotalMilliseconds);
		}

		public static void SpinWait(int iterations)
		{
			// Busy loop with no sleep or yield. An argument of 3 runs the body three times, and
			// zero or a negative count returns at once.
			int i = 0;
			while (i < iterations)
			{
				i++;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Read()", true)]
		public static byte VolatileRead(ref byte address)
		{
			// Read first, then the barrier, so that later memory accesses cannot move ahead of
			// this read. Every VolatileRead overload repeats this order.
			byte tmp = address;
			MemoryBarrier();
			return tmp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Read()", true)]
		public static double VolatileRead(ref double address)
		{
			double tmp = address;
			MemoryBarrier();
			return tmp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Read()", true)]
		public static short VolatileRead(ref short address)
		{
			short tmp = address;
			MemoryBarrier();
			return tmp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Read()", true)]
		public static int VolatileRead(ref int address)
		{
			int tmp = address;
			MemoryBarrier();
			return tmp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Read()", true)]
		public static long VolatileRead(ref long address)
		{
			long tmp = address;
			MemoryBarrier();
			return tmp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Read()", true)]
		public static IntPtr VolatileRead(ref IntPtr address)
		{
			IntPtr tmp = address;
			MemoryBarrier();
			return tmp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Read()", true)]
		public static object VolatileRead(ref object address)
		{
			object tmp = address;
			MemoryBarrier();
			return tmp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Read()", true)]
		public static sbyte VolatileRead(ref sbyte address)
		{
			sbyte tmp = address;
			MemoryBarrier();
			return tmp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Read()", true)]
		public static float VolatileRead(ref float address)
		{
			float tmp = address;
			MemoryBarrier();
			return tmp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Read()", true)]
		public static ushort VolatileRead(ref ushort address)
		{
			ushort tmp = address;
			MemoryBarrier();
			return tmp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Read()", true)]
		public static uint VolatileRead(ref uint address)
		{
			uint tmp = address;
			MemoryBarrier();
			return tmp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Read()", true)]
		public static ulong VolatileRead(ref ulong address)
		{
			ulong tmp = address;
			MemoryBarrier();
			return tmp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Read()", true)]
		public static UIntPtr VolatileRead(ref UIntPtr address)
		{
			UIntPtr tmp = address;
			MemoryBarrier();
			return tmp;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Write()", true)]
		public static void VolatileWrite(ref byte address, byte value)
		{
			// Barrier first, then the store, so that earlier memory accesses cannot move after
			// this write. Every VolatileWrite overload follows the same order.
			MemoryBarrier();
			address = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Write()", true)]
		public static void VolatileWrite(ref double address, double value)
		{
			MemoryBarrier();
			address = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Write()", true)]
		public static void VolatileWrite(ref short address, short value)
		{
			MemoryBarrier();
			address = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Write()", true)]
		public static void VolatileWrite(ref int address, int value)
		{
			MemoryBarrier();
			address = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Write()", true)]
		public static void VolatileWrite(ref long address, long value)
		{
			MemoryBarrier();
			address = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Write()", true)]
		public static void VolatileWrite(ref IntPtr address, IntPtr value)
		{
			MemoryBarrier();
			address = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Write()", true)]
		public static void VolatileWrite(ref object address, object value)
		{
			MemoryBarrier();
			address = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Write()", true)]
		public static void VolatileWrite(ref sbyte address, sbyte value)
		{
			MemoryBarrier();
			address = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Write()", true)]
		public static void VolatileWrite(ref float address, float value)
		{
			MemoryBarrier();
			address = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Write()", true)]
		public static void VolatileWrite(ref ushort address, ushort value)
		{
			MemoryBarrier();
			address = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Write()", true)]
		public static void VolatileWrite(ref uint address, uint value)
		{
			MemoryBarrier();
			address = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Write()", true)]
		public static void VolatileWrite(ref ulong address, ulong value)
		{
			MemoryBarrier();
			address = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		[Obsolete("Use Volatile.Write()", true)]
		public static void VolatileWrite(ref UIntPtr address, UIntPtr value)
		{
			MemoryBarrier();
			address = value;
		}

		/// <summary>
		/// Gives up the rest of the time slice through Sleep(0), and always reports false.
		/// </summary>
		public static bool Yield()
		{
			Thread.Sleep(0);
			return false;
		}
		#endregion End Static Methods

		public bool IsBackground
		{
			get { return _Thread.IsBackground; }
			set { _Thread.IsBackground = value; }
		}

		public int ManagedThreadId
		{
			get { return _Thread.ManagedThreadId; }
		}

		public string Name
		{
			get { return _Thread.Name; }
			set { _Thread.Name = value; }
		}

		public ThreadPriority Priority
		{
			// Handle is the reflected thread id value. The getter casts the native integer
			// priority straight to the enum, and the setter passes the enum's integer value back.
			get { return (ThreadPriority)System.Native.Win32.GetThreadPriority(Handle); }
			set { System.Native.Win32.SetThreadPriority(Handle, (int)value); }
		}

		CultureInfo _CurrentCulture;
		public CultureInfo CurrentCulture
		{
			// Holds the culture that was current on the thread that ran Initialize. The setter
			// changes only this field.
			get { return _CurrentCulture; }
			set { _CurrentCulture = value; }
		}
		
		CultureInfo _CurrentUICulture;
		public CultureInfo CurrentUICulture
		{
			get { return _CurrentUICulture; }
			set { _CurrentUICulture = value; }
		}
	   
		public ExecutionContext ExecutionContext
		{
			get { return ThreadExtends.GetExecutionContext(Thread.CurrentThread); }
		}

		/// <summary>
		/// True once started and until the thread ends.
		/// </summary>
		public bool IsAlive
		{
			// A nonzero m_fStarted means Start has run. Join(0) returns at once and is true only
			// after the thread has ended, so a thread that has started and then finished reads
			// false.
			get { return GetStarted(_Thread) != 0 && !_Thread.Join(0); }
		}

		[Obsolete("Not supported", true)]
		public bool IsThreadPoolThread
		{
			get { return GetIsThreadPoolThread(_Thread); }
		}

		[Obsolete("Not supported", true)]
		public ThreadState ThreadState
		{
			get { return GetThreadState(_Thread); }
		}

		[Obsolete("Not supported", true)]
		public ApartmentState ApartmentState
		{
			get { return GetApartmentState(); }
			set { SetApartmentState(value); }
		}

		internal IntPtr Handle
		{
			get { return GetThreadId(_Thread); }
		}

		private ThreadCF(Thread thread)
		{
			// Initialize sets Unstarted, so Running must be assigned after it. A null thread
			// throws NullReferenceException at the IsBackground check.
			Initialize(thread);
			_State = ThreadState.Running;
			if (thread.IsBackground)
			{
				_State |= ThreadState.Background;
			}
		}

		public ThreadCF(ThreadStart start)
		{
			Initialize(new Thread(start));
		}

		public ThreadCF(ThreadStart start, int maxStackSize)
		{
			Initialize(new Thread(start, maxStackSize));
		}

		public ThreadCF(ParameterizedThreadStart start)
		{
			// The Thread receives a plain ThreadStart closure over this instance, so start gets
			// whatever _ParameterizedValue holds when the thread begins running.
			Initialize(new Thread(UnParameterize(start)));
		}

		public ThreadCF(ParameterizedThreadStart start, int maxStackSize)
		{
			Initialize(new Thread(UnParameterize(start), maxStackSize));
		}

		public void Abort()
		{
			_Thread.Abort();
		}

		public void Abort(Object stateInfo)
		{
			_Thread.Abort(stateInfo);
		}

		[Obsolete("Not supported", true)]
		public void DisableComObjectEagerCleanup()
		{
			throw new NotSupportedException();
		}

		[Obsolete("Not supported", true)]
		public ApartmentState GetApartmentState()
		{
			throw new NotSupportedException();
		}

		public override int GetHashCode()
		{
			// Hashes like the wrapped thread, so every wrapper built around one Thread, such as
			// those from repeated CurrentThread reads, returns the same hash code.
			return _Thread.GetHashCode();
		}

		public void Join()
		{
			_Thread.Join();
		}

		public bool Join(int millisecondsTimeout)
		{
			return _Thread.Join(millisecondsTimeout);
		}

		public bool Join(TimeSpan timeout)
		{
			// Uses the same truncation as Sleep(TimeSpan): a timeout of 1500.7 ms waits 1500 ms.
			return Join((int)timeout.TotalMilliseconds);
		}

		public void Resume()
		{
			System.Native.Win32.ResumeThread(_Thread);
		}

		[Obsolete("Not supported", true)]
		public void SetApartmentState(ApartmentState state)
		{
			throw new NotSupportedException();
		}

		[Obsolete("Not supported", true)]
		public void SetProcessorAffinity(params int[] cpus)
		{
			throw new NotSupportedException();
		}

		public void Start()
		{
			_Thread.Start();
			// Running is assigned only after _Thread.Start returns, so an exception from Start
			// leaves the state unchanged.
			_State = ThreadState.Running;
		}

		public void Start(Object value)
		{
			// This must come before _Thread.Start, because the closure built by UnParameterize
			// reads the field once the new thread runs.
			_ParameterizedValue = value;
			_Thread.Start();
		}

		public void Suspend()
		{
			Win32.SuspendThread(_Thread);
		}

		[Obsolete("Not supported", true)]
		public bool TrySetApartmentState(ApartmentState state)
		{
			throw new NotSupportedException();
		}

		public static implicit operator Thread(ThreadCF value)
		{
			// A null ThreadCF throws NullReferenceException here.
			return value._Thread;
		}

		public static implicit operator ThreadCF(Thread value)
		{
			// Builds a new wrapper through the private constructor on every conversion.
			return new ThreadCF(value);
		}

		~ThreadCF()
		{
			_Thread = null;
		}

		private void Initialize(Thread thread)
		{
			_State = ThreadState.Unstarted;
			_Thread = thread;
			// Takes the cultures of the calling thread, which for the public constructors is the
			// creating thread, not the new one.
			_CurrentCulture = CultureInfo.CurrentCulture;
			_CurrentUICulture = CultureInfo.CurrentUICulture;
		}

		private ThreadStart UnParameterize(ParameterizedThreadStart value)
		{
			// The closure captures this rather than the current value, so _ParameterizedValue is
			// read when the thread executes.
			return delegate { value(_ParameterizedValue); };
		}
	}
}
