using System;

namespace System.Native.DirectShow
{
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

    /// <summary>Serves as the base type for the DirectShow object.</summary>
    [SecurityPermission(SecurityAction.InheritanceDemand, UnmanagedCode=true)]
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    [ComVisible(false)]
    public class DsObject<T> : IDisposable
        where T : class
    {
        /// <summary>Determines whether this instance should release its interface during finalization.</summary>
        protected Boolean MBReleaseOnDestroy;
        /// <summary>Stores the COM object.</summary>
        protected T MPUnknown;

        /// <summary>
        /// Same test as IsReleased, internal for wrappers that need to check presence.
        /// </summary>
        internal Boolean HasValue
        { get { return this.MPUnknown != null; } }
        /// <summary>Gets the GUID associated with the interface.</summary>
        public Guid Guid
        { get { return typeof(T).GUID; } }
        /// <summary>Gets a value indicating whether the interface has been released.</summary>
        public Boolean IsReleased
        { get { return MPUnknown == null; } }
        /// <summary>Gets a value indicating whether the interface has not been released.</summary>
        public Boolean IsValid
        { get { return !IsReleased; } }
        /// <summary>Gets or sets a value indicating whether the interface should be released during finalization.</summary>
        public Boolean ReleaseOnDestroy
        { get { return this.MBReleaseOnDestroy; } set { this.MBReleaseOnDestroy = value; } }
        /// <summary>Gets the COM object referenced by the interface.</summary>
        public T Value
        { get { return MPUnknown; } }
        /// <summary>Gets access to the COM object referenced by the interface.</summary>
        public Object this[Type type]
        { get { return QueryInterface(type); } }

        /// <summary>Initializes an instance of the interface.</summary>
        /// <remarks>Uses the GUID of this type to instantiate the backing COM object.</remarks>
        public DsObject()
        {
            // The CLSID comes from the GUID attribute of the concrete runtime type. An empty GUID
            // creates nothing and leaves the wrapper released.
            Guid guid = this.GetType().GUID;
            this.MPUnknown = CreateObjectFromGuid(guid);
            // The wrapper releases only objects it created itself.
            this.MBReleaseOnDestroy = this.MPUnknown != null;
        }
        /// <summary>Initializes an instance of the interface with the specified GUID.</summary>
        /// <remarks>Uses the specified GUID to instantiate the backing COM object.</remarks>
        public DsObject(Guid guid)
            : this(CreateObjectFromGuid(guid)) { }
        /// <summary>Initializes an instance of the interface with the specified IUnknown.</summary>
        protected DsObject(IntPtr ptr)
            : this(CreateObjectFromPtr(ptr)) { }
        /// <summary>Initializes an instance of the interface with the specified COM object.</summary>
        protected DsObject(T unknown)
            : this(unknown, unknown != null) { }
        /// <summary>Initializes an instance of the interface with the specified COM object and with the specified bReleaseOnDestroy.</summary>
        protected DsObject(T unknown, Boolean releaseOnDestroy)
        {
            this.MPUnknown = unknown;
            this.MBReleaseOnDestroy = releaseOnDestroy;
        }

        /// <summary>Releases the interface if ReleaseOnDestroy is set to true.</summary>
        public virtual void Dispose()
        {
            // Safe to call repeatedly: nulling the field makes a second call, including the one
            // from the finalizer, do nothing.
            if (this.MBReleaseOnDestroy && this.MPUnknown != null)
            {
                // Managed objects that are not COM wrappers are dropped without a release call.
                if (Marshal.IsComObject(this.MPUnknown))
                    Marshal.ReleaseComObject(this.MPUnknown);
                this.MPUnknown = null;
            }
        }
        /// <summary>Obtains a boolean value indicating whether the object supports the references interface.</summary>
        /// <param name="guid">The interface to be checked.</param>
        public Boolean IsSupported(Guid guid)
        {
            if (this.MPUnknown != null)
            {
                // GetIUnknownForObject adds a reference, which the finally block balances together
                // with the one QueryInterface returns.
                IntPtr unknown = Marshal.GetIUnknownForObject(this.MPUnknown);
                IntPtr ptrComObject = IntPtr.Zero;
                try
                { return Marshal.QueryInterface(unknown, ref guid, out ptrComObject) >= 0; }
                finally
                {
                    Marshal.Release(unknown);
                    if (ptrComObject != IntPtr.Zero)
                        Marshal.Release(ptrComObject);
                }
            }
            return false;
        }
        /// <summary>Obtains a boolean value indicating whether the object supports the references interface.</summary>
        /// <param name="type">The interface type to be checked.</param>
        public Boolean IsSupported(Type type)
        {
            Guid guid = type.GUID;
            // Types without a GUID report false without querying the object.
            return guid != Guid.Empty && IsSupported(guid);
        }
        /// <summary>Gets the COM instance supported by this one.</summary>
        public Object QueryInterface(Guid guid)
        {
            Object result = null;
            if (this.MPUnknown != null)
            {
                IntPtr unknown = Marshal.GetIUnknownForObject(this.MPUnknown);
                IntPtr ptrComObject = IntPtr.Zero;
                try
                {
                    if (Marshal.QueryInterface(unknown, ref guid, out ptrComObject) >= 0 && ptrComObject != IntPtr.Zero)
                    {
                        // The runtime wrapper keeps its own reference, so releasing the raw
                        // pointer in finally does not free the returned object.
                        result = Marshal.GetObjectForIUnknown(ptrComObject);
                    }
                }
                finally 
                {
                    Marshal.Release(unknown);
                    if (ptrComObject != IntPtr.Zero)
                        Marshal.Release(ptrComObject);
                }
            }
            return result;
        }
        /// <summary>Gets the COM instance supported by this one.</summary>
        public Object QueryInterface(Type type)
        {
            return QueryInterface(type.GUID);
        }


        /// <summary>Releases all resourcess used by DsObject. This invokes the virtual <see cref="Dispose"/>.<remarks>This handles releasing the interface if ReleaseOnDestroy is true.</remarks>.</summary>
        ~DsObject()
        {
            // Finalization runs Dispose on the finalizer thread, so an object still owned when
            // collected is released there, and only if ReleaseOnDestroy is set.
            Dispose();
        }

        protected static void Assert(Object obj)
        {
            // BOOL and HRESULT are tested first by conversion. A plain Boolean is asserted as a
            // value; any other object is asserted only to be non-null.
            BOOL _bool = obj as BOOL;
            if (_bool != (BOOL)null)
                Debug.Assert((Boolean)_bool);
            HRESULT hr = obj as HRESULT;
            if (hr != (HRESULT)null)
                Debug.Assert(hr.Succeeded);
            else if (obj is Boolean)
                Debug.Assert((Boolean)obj);
            else
                Debug.Assert(obj != null);
        }
        private static T CreateObjectFromGuid(Guid guid)
        {
            T unknown = null;
            if (guid != Guid.Empty)
            {
                IntPtr ptrComObject;
                // Only in-process servers are requested, and the requested interface is the GUID
                // of T.
                HRESULT hr = (HRESULT)Win32.CoCreateInstance(guid, IntPtr.Zero, CLSCTX.INPROC_SERVER, typeof(T).GUID, out ptrComObject);
                if (hr.Succeeded)
                {
                    // A failed creation returns null rather than throwing, so callers must check
                    // for null.
                    try
                    { unknown = (T)Marshal.GetObjectForIUnknown(ptrComObject); }
                    finally
                    { Marshal.Release(ptrComObject); }
                }
            }
            return unknown;
        }
        private static T CreateObjectFromPtr(IntPtr ptr)
        {
            T unknown = null;
            if (ptr != IntPtr.Zero)
            {
                unknown = (T)Marshal.GetObjectForIUnknown(ptr);
            }
            return unknown;
        }
    }
}
