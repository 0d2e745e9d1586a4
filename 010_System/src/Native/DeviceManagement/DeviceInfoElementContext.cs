/*
 * Gives one element of a device info set access to its properties, registry values and registry
 * key through the static DeviceInfoSet helpers. Each call passes DeviceInfoData by reference
 * together with a set handle fetched at that moment. The handle comes from GetDeviceInfoSetHandle,
 * which under a lock reuses the weakly held wrapper, or builds a new set from Filter if the
 * wrapper was collected or its handle is invalid. The wrapper's finalizer disposes its handle, so
 * a handle lives only while some wrapper stays reachable.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement
{
    /// <summary>
    /// Per-element view of a device info set that holds the set's handle only weakly until it is
    /// first handed out, and can recreate it from Filter once the handle has been collected or
    /// invalidated. The handle last handed out is held, so it stays open while a caller uses it.
    /// </summary>
    internal class DeviceInfoElementContext
    {
        /// <summary>
        /// Guards the weak reference and _DeviceInfoSet, so two concurrent callers cannot both
        /// create a set.
        /// </summary>
        private object _SyncRoot = new object();
        private WeakReference _WeakDeviceInfoSet;
        private DisposingWrapper<SafeHandle> _DeviceInfoSet;

        /// <summary>
        /// A public field rather than a property, so it can be passed by ref to the DeviceInfoSet
        /// calls.
        /// </summary>
        public SP_DEVINFO_DATA DeviceInfoData;

        public DeviceInfoElementContext(IDeviceInfoSet deviceInfoSet)
        {
            if (deviceInfoSet == null)
                throw new ArgumentNullException("deviceInfoSet");

            this.Filter = deviceInfoSet.Filter;
            this.ElementProvider = deviceInfoSet.ElementProvider;

            // The handle is cast through object to SafeDeviceInfoSetHandle, and AddRef is called
            // on it before it is wrapped. Until the first handle request the wrapper is referenced
            // only weakly, so it may be finalized before then and later rebuilt from Filter.
            var handle = (SafeDeviceInfoSetHandle)(object)deviceInfoSet.Handle;
            handle.AddRef();

            var disposingHandle = new DisposingWrapper<SafeHandle>(handle);
            this._WeakDeviceInfoSet = new WeakReference(disposingHandle);
        }

        protected SafeHandle DeviceInfoSetHandle
        {
            get
            {
                return this.GetDeviceInfoSetHandle();
            }
        }

        public uint ElementIndex
        {
            get;
            set;
        }

        public IDeviceInfoElementProvider ElementProvider
        {
            get;
            private set;
        }

        public DeviceInfoSetFilter Filter
        {
            get;
            private set;
        }

        public IReadOnlyList<PKEY> GetDevicePropertyKeys()
        {
            IReadOnlyList<PKEY> retval;
            // A failed lookup yields an empty list instead of an exception.
            if (!DeviceInfoSet.TryGetDevicePropertyKeys(this.DeviceInfoSetHandle, ref this.DeviceInfoData, out retval))
                retval = new PKEY[0].AsReadOnlyList();

            return retval;
        }

        public object GetDeviceProperty(PKEY key)
        {
            object retval;
            DEVPROP_TYPE valueType;
            // Unlike TryGetDeviceProperty, a failure here throws InvalidOperationException.
            if (!DeviceInfoSet.TryGetDeviceProperty(this.DeviceInfoSetHandle, ref this.DeviceInfoData, key, out valueType, out retval))
                throw new InvalidOperationException();

            return retval;
        }

        private SafeHandle GetDeviceInfoSetHandle()
        {
            DisposingWrapper<SafeHandle> retval;
            lock (this._SyncRoot)
            {
                // Target is read once so a collection cannot clear it between a check and the read.
                retval = (DisposingWrapper<SafeHandle>)this._WeakDeviceInfoSet.Target;
                if (retval == null)
                {
                    // Recreation throws InvalidOperationException when DeviceInfoSet.TryCreate
                    // fails. The new wrapper becomes the weak target, so later calls on this
                    // context reuse it.
                    retval = CreateDeviceInfoSetHandleWrapper(this.Filter);
                    this._WeakDeviceInfoSet.Target = retval;
                }
                else
                {
                    // A wrapper that is still reachable but holds an invalid handle is replaced
                    // the same way.
                    if (retval.Value.IsInvalid)
                    {
                        retval = CreateDeviceInfoSetHandleWrapper(this.Filter);
                        this._WeakDeviceInfoSet.Target = retval;
                    }
                }
                this._DeviceInfoSet = retval;
            }

            return retval.Value;
        }

        public bool TryGetDeviceProperty(PKEY key, out object result)
        {
            DEVPROP_TYPE valueType;
            return DeviceInfoSet.TryGetDeviceProperty(this.DeviceInfoSetHandle, ref this.DeviceInfoData, key, out valueType, out result);
        }

        public bool TryGetDeviceRegistryProperty(
            DRP property,
            out RegistryValueKind valueType,
            out object result
            )
        {
            return DeviceInfoSet.TryGetDeviceRegistryProperty(this.DeviceInfoSetHandle, ref this.DeviceInfoData, property, out valueType, out result);
        }

        public bool TryOpenDeviceRegistryKey(out RegistryKey result)
        {
            return DeviceInfoSet.TryOpenDeviceRegistryKey(this.DeviceInfoSetHandle, ref this.DeviceInfoData, out result);
        }

        public bool TryOpenDeviceRegistryKey(DICS_FLAG scope, DIREG_DEV keyType, REGSAM security, out RegistryKey result)
        {
            return DeviceInfoSet.TryOpenDeviceRegistryKey(this.DeviceInfoSetHandle, ref this.DeviceInfoData, scope, keyType, security, out result);
        }

        private static DisposingWrapper<SafeHandle> CreateDeviceInfoSetHandleWrapper(DeviceInfoSetFilter filter)
        {
            SafeHandle handle;
            if (!DeviceInfoSet.TryCreate(filter, out handle))
                throw new InvalidOperationException();

            return new DisposingWrapper<SafeHandle>(handle);
        }

        /// <summary>
        /// Holds a disposable object and disposes it from the finalizer, which ties the object's
        /// lifetime to the wrapper's reachability. The wrapper has no Dispose method of its own.
        /// </summary>
        private class DisposingWrapper<T>
            where T : class, IDisposable
        {
            public T Value
            {
                get;
                private set;
            }

            public DisposingWrapper(T value)
            {
                this.Value = value;
            }

            ~DisposingWrapper()
            {
                // Value is cleared after disposal, so this wrapper disposes the object at most
                // once.
                if (this.Value != null)
                {
                    this.Value.Dispose();
                    this.Value = null;
                }
            }
        }
    }
}
