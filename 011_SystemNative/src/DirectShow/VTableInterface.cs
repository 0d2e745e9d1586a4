/*
 * Wraps a raw COM interface pointer and calls IUnknown's QueryInterface, AddRef and Release by
 * reading function pointers straight from the object's vtable. The constructors settle ownership:
 * in this class only the bAddRef constructor sets MBShouldRelease, so Dispose and the finalizer
 * call Release only when this instance added its own reference. GetInterfaceImpl queries for
 * another interface and puts the new pointer into a fresh subclass instance, while GetObject and
 * TryCast turn the pointer into a managed object.
 */
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace System.Native.DirectShow
{
	[ComVisible(false)]
	[SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
	[SecurityPermission(SecurityAction.InheritanceDemand, UnmanagedCode = true)]
	public class VTableInterface : IDisposable
	{
		private delegate int QueryInterfaceProc(IntPtr pUnk, ref Guid riid, out IntPtr ppvObject);

		private delegate uint AddRefProc(IntPtr pUnk);

		protected bool MBShouldRelease;

		private IntPtr MPUnknown = IntPtr.Zero;

		public bool IsValid
		{
			get
			{
				return this.MPUnknown != IntPtr.Zero;
			}
		}

		public IntPtr UnknownPtr
		{
			get
			{
				return this.MPUnknown;
			}
		}

		protected VTableInterface() : this(IntPtr.Zero, false)
		{
		}

		protected VTableInterface(IntPtr pUnknown, Type type) : this(pUnknown, type.GUID)
		{
		}

		/// <summary>
		/// QueryInterface writes the queried pointer into MPUnknown. On success the incoming
		/// pointer is released, so the caller's reference is exchanged for the queried one. On
		/// failure the caller keeps its reference.
		/// </summary>
		protected VTableInterface(IntPtr pUnknown, Guid guid) : this(IntPtr.Zero, false)
		{
			var hr = (HRESULT)Marshal.QueryInterface(pUnknown, ref guid, out MPUnknown);
			if (hr.Succeeded)
			{
				Marshal.Release(pUnknown);
			}
		}

		protected VTableInterface(IntPtr pUnknown) : this(pUnknown, false)
		{
		}

		protected VTableInterface(IntPtr pUnknown, bool bAddRef)
		{
			if (pUnknown != IntPtr.Zero)
			{
				this.MPUnknown = pUnknown;
				if (bAddRef)
				{
					this.MBShouldRelease = true;
					this.AddRef();
				}
			}
		}

		/// <summary>
		/// GetIUnknownForObject adds a reference to pUnk. After a successful query that reference
		/// is released, leaving only the queried pointer.
		/// </summary>
		protected VTableInterface(object obj, Guid guid) : this(IntPtr.Zero, false)
		{
			if (obj != null)
			{
				var pUnk = Marshal.GetIUnknownForObject(obj);
				var hr = (HRESULT)Marshal.QueryInterface(pUnk, ref guid, out MPUnknown);
				if (hr.Succeeded)
				{
					Marshal.Release(pUnk);
				}
			}
		}

		protected VTableInterface(object obj, Type type) : this(obj, type.GUID)
		{
		}

		/// <summary>
		/// The pointer is cleared even when it is not released, so a second Dispose or the later
		/// finalizer does nothing further.
		/// </summary>
		public void Dispose()
		{
			if (this.MPUnknown != IntPtr.Zero)
			{
				if (this.MBShouldRelease)
				{
					this.Release();
				}
				this.MPUnknown = IntPtr.Zero;
			}
		}

		public uint AddRef()
		{
			if (this.MPUnknown == IntPtr.Zero)
			{
				return 0u;
			}
			// Slot 1 of every IUnknown vtable is AddRef, and its result is the new reference
			// count.
			var proc = GetProcDelegate<AddRefProc>(1);
			if (proc == null)
			{
				return 0u;
			}
			return proc(this.MPUnknown);
		}

		public T GetObject<T>() where T : class
		{
			var iunknownPtr = typeof(T).GUID;
			IntPtr ptr;
			// A non-negative HRESULT means success. The reference that QueryInterface added is
			// dropped through this instance before the runtime wraps ptr.
			if (0 <= (int)this.QueryInterface(ref iunknownPtr, out ptr))
			{
				this.Release();
				return (T)Marshal.GetObjectForIUnknown(ptr);
			}
			return default(T);
		}

		public HRESULT QueryInterface(ref Guid riid, out IntPtr ppvObject)
		{
			ppvObject = IntPtr.Zero;
			if (this.MPUnknown == IntPtr.Zero)
			{
				return HRESULT.E_NOINTERFACE;
			}
			// Slot 0 of the vtable is QueryInterface.
			var proc = GetProcDelegate<QueryInterfaceProc>(0);
			if (proc == null)
			{
				return HRESULT.E_UNEXPECTED;
			}
			return (HRESULT)proc(this.MPUnknown, ref riid, out ppvObject);
		}

		public uint Release()
		{
			if (this.MPUnknown == IntPtr.Zero)
			{
				return 0u;
			}
			// Slot 2 is Release. It has the same signature as AddRef, so the AddRefProc delegate
			// type is reused.
			var proc = GetProcDelegate<AddRefProc>(2);
			return (proc != null) ? proc(this.MPUnknown) : 0u;
		}

		public T GetInterfaceImpl<T>(Guid guid) where T : VTableInterface, new()
		{
			IntPtr ptr;
			// A negative HRESULT means failure, and in that case null is returned.
			if (0 > (int)this.QueryInterface(ref guid, out ptr))
			{
				return default(T);
			}
			var vtable = new T();
			// The pointer is assigned directly because the new() constraint only allows the
			// parameterless constructor.
			vtable.MPUnknown = ptr;
			return vtable;
		}

		public T GetInterfaceImpl<T>(Type type) where T : VTableInterface, new()
		{
			return this.GetInterfaceImpl<T>(type.GUID);
		}

		public T GetInterfaceImpl<T>() where T : VTableInterface, new()
		{
			T result;
			try
			{
				// Any exception, for example from reading typeof(T).GUID, becomes a null result.
				result = this.GetInterfaceImpl<T>(typeof(T));
			}
			catch
			{
				result = default(T);
			}
			return result;
		}

		protected T GetProcDelegate<T>(int nIndex) where T : class
		{
			// The first word of a COM object is its vtable pointer. Entry nIndex sits at nIndex *
			// IntPtr.Size, so on 64-bit, index 2 is read at offset 16. MPUnknown must be nonzero
			// here, and the public callers check this first.
			var nonVTable = Marshal.ReadIntPtr(this.MPUnknown);
			var ptr = Marshal.ReadIntPtr(nonVTable, nIndex * IntPtr.Size);
			return Marshal.GetDelegateForFunctionPointer(ptr, typeof(T)) as T;
		}

		public HRESULT IsInterface(Guid guid)
		{
			IntPtr ptr;
			var @interface = QueryInterface(ref guid, out ptr);
			if (@interface.Succeeded)
			{
				// Undoes the reference added by the probe, so checking for an interface leaves the
				// count unchanged.
				Release();
			}
			return @interface;
		}

		public HRESULT IsInterface(Type type)
		{
			return IsInterface(type.GUID);
		}

		protected T TryCast<T>() where T : class
		{
			T result;
			try
			{
				result = (T)Marshal.GetTypedObjectForIUnknown(this.MPUnknown, typeof(T));
			}
			catch
			{
				result = default(T);
			}
			return result;
		}

		/// <summary>
		/// Runs Dispose, which only releases when MBShouldRelease is set.
		/// </summary>
		~VTableInterface()
		{
			this.Dispose();
		}
	}
}
