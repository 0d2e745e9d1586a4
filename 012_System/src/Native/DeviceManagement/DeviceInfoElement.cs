/*
 * Wraps one element of a SetupAPI device information set, keeping the set handle, the element's
 * SP_DEVINFO_DATA and its index within the set. DeviceNode's property lookups go to DeviceManager
 * calls made against the set and element, instead of the base class's DevInst-only calls, and the
 * setup class GUID comes straight from the stored data. The class name and custom registry values
 * are fetched lazily on first use, through OnDemand and lazy dictionary wrappers created in the
 * constructor. Disposing the element, explicitly or through the finalizer, disposes the set
 * handle, and most public getters throw ObjectDisposedException afterwards.
 */
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using Microsoft.Win32;
using System.Native.DeviceManagement;
using System.Collections.Generic;
namespace System.Native.DeviceManagement
{
    using DevInst = UInt32;
    using HResult = Int32;

    public class DeviceInfoElement : DeviceNode, IDisposable
    {
        #region public override Guid SetupClassGuid { get; }
        /// <summary>
        /// This is a field rather than a property so that it can be passed by ref to the
        /// DeviceManager calls below.
        /// </summary>
        internal SP_DEVINFO_DATA DeviceInfoData;
        public override Guid SetupClassGuid { get { EnsureNotDisposed(); return DeviceInfoData.ClassGuid; } }
        #endregion
        #region public override string SetupClassName { get; }
        /// <summary>
        /// Resolved once from the class GUID by GetSetupClassName; if the lookup fails, null is
        /// cached.
        /// </summary>
        private OnDemand<string> _SetupClassName;
        public override string SetupClassName { get { EnsureNotDisposed(); return _SetupClassName.Value; } }
        #endregion
        #region internal DeviceInfoElement(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, uint elementIndex)
        internal uint ElementIndex { get; private set; }
        public override DevInst DevInst { get { return DeviceInfoData.DevInst; } }
        protected bool IsDisposed { get; private set; }
        protected SafeHandle DeviceInfoSet { get; private set; }
        /// <summary>
        /// The element keeps the set handle it is given and disposes it in Dispose(bool), so the
        /// handle's lifetime is tied to this element.
        /// </summary>
        internal DeviceInfoElement(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, uint elementIndex)
        {
            System.Diagnostics.Debug.WriteLine(string.Format("Opening: {0} {1}", GetType().Name, DeviceId));
            DeviceInfoSet = deviceInfoSet;
            DeviceInfoData = deviceInfoData;
            ElementIndex = elementIndex;
            _SetupClassName = new OnDemand<string>(GetSetupClassName);
            _CustomRegistryProperties = new LazyReadOnlyDelegateDictionary<string, object>(TryGetCustomRegistryProperty);
            _CustomRegistryPropertyKeys = new OnDemand<IEnumerable<string>>(GetCustomRegistryPropertyKeys);
        }
        #endregion
        #region public void Dispose()
        /// <summary>
        /// IsDisposed is set only after Dispose(true) has run, and a repeated call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
            {
                Dispose(true);
                IsDisposed = true;
                GC.SuppressFinalize(this);
            }
        }
        #endregion
        /// <summary>
        /// Each lookup opens the device's global DIREG_DEV registry key for reading and returns the
        /// named value; names are not checked against CustomRegistryPropertyKeys first.
        /// </summary>
        public IReadOnlyDictionary<string, object> CustomRegistryProperties { get { EnsureNotDisposed(); return _CustomRegistryProperties; } }
        private LazyReadOnlyDelegateDictionary<string, object> _CustomRegistryProperties;
        internal IEnumerable<string> CustomRegistryPropertyKeys { get { return _CustomRegistryPropertyKeys.Value; } }
        private OnDemand<IEnumerable<string>> _CustomRegistryPropertyKeys;
        /// <summary>
        /// Opens the device's global DIREG_DEV key with the given rights, converted to REGSAM.
        /// Returns null when the key cannot be opened, and the caller must dispose any key it gets.
        /// </summary>
        internal RegistryKey OpenDeviceRegistryKey(RegistryRights rights)
        {
            RegistryKey key;
            if (!DeviceManager.TryOpenDeviceRegistryKey(DeviceInfoSet, ref DeviceInfoData, DICS_FLAG.GLOBAL, DIREG_DEV.Device, (REGSAM)rights, out key))
                key = null;
            return key;
        }
        /// <summary>
        /// Returns true whenever the key opens, even if the value is absent, in which case
        /// RegistryKey.GetValue gives null; it returns false only when the key itself cannot be
        /// opened.
        /// </summary>
        private bool TryGetCustomRegistryProperty(string name, out object result)
        {
            bool r = false;
            RegistryKey key;
            if (DeviceManager.TryOpenDeviceRegistryKey(DeviceInfoSet, ref DeviceInfoData, DICS_FLAG.GLOBAL, Headers.DIREG_DEV.Device, REGSAM.READ, out key))
            {
                using (key)
                {
                    result = key.GetValue(name);
                    r = true;
                }
            }
            else
            {
                result = null;
            }
            return r;
        }
        /// <summary>
        /// Returns the value names of the device key, or null when the key cannot be opened;
        /// _CustomRegistryPropertyKeys caches the result.
        /// </summary>
        private string[] GetCustomRegistryPropertyKeys()
        {
            string[] value;
            RegistryKey key;
            if (DeviceManager.TryOpenDeviceRegistryKey(DeviceInfoSet, ref DeviceInfoData, DICS_FLAG.GLOBAL, Headers.DIREG_DEV.Device, REGSAM.READ, out key))
            {
                using (key)
                {
                    value = key.GetValueNames();
                }
            }
            else
                value = null;
            return value;
        }
        private string GetSetupClassName()
        {
            string value;
            if (!DeviceManager.TryGetSetupClassName(DeviceInfoData.ClassGuid, out value))
                value = null;
            return value;
        }
        #region protected override bool TryGetRegistryProperty(DRP key, out object value)
        /// <summary>
        /// Overrides the DevInst-based lookup so that registry properties are read through the
        /// device information set; the reported value kind is discarded.
        /// </summary>
        protected override bool TryGetRegistryProperty(DRP key, out object value)
        {
            RegistryValueKind type;
            var r = DeviceManager.TryGetDeviceRegistryProperty(DeviceInfoSet, ref DeviceInfoData, key, out type, out value);
            return r;
        }
        #endregion
        #region protected override bool TryGetProperty(DEVPKEY key, out object value)
        protected override bool TryGetProperty(DEVPKEY key, out object value)
        {
            var r = DeviceManager.TryGetDeviceProperty(DeviceInfoSet, ref DeviceInfoData, key, out value);
            return r;
        }
        #endregion
        #region protected virtual void Dispose(bool disposing)
        /// <summary>
        /// Releases the device information set when called from either Dispose or the finalizer,
        /// then clears the reference so that a second call skips it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            System.Diagnostics.Debug.WriteLine(string.Format("Closing: {0} {1}", GetType().Name, DeviceId));
            if (DeviceInfoSet != null)
            {
                DeviceInfoSet.Dispose();
                DeviceInfoSet = null;
            }
        }
        #endregion
        #region ~DeviceInfoElement()
        ~DeviceInfoElement()
        {
            if (!IsDisposed)
            {
                this.Dispose(false);
                IsDisposed = true;
            }
        }
        #endregion
        protected void EnsureNotDisposed()
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
        }
    }
}
