/*
 * Wraps a WMI management object and exposes its common properties as typed values. Every access
 * goes through the ManagementObject property, which throws ObjectDisposedException once Dispose
 * has cleared the field. Property reads use GetPropertyOrNull, which turns any lookup failure into
 * null, so a missing property yields the supplied default instead of an exception.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.OS.Wmi
{
    using System;
    using System.ComponentModel;
    using System.Management;

    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;

    internal abstract class CIM_ManagedSystemElement : IDisposable
    {
        private ManagementObject _ManagementObject;

        public string Caption
        {
            get { return GetPropertyOrDefault(this.ManagementObject, "Caption", String.Empty); }
        }

        public string Description
        {
            get { return GetPropertyOrDefault(this.ManagementObject, "Description", String.Empty); }
        }

        public DateTime InstallDate
        {
            get { return GetDateTimeOrMinValue(this.ManagementObject, "InstallDate"); }
        }

        protected ManagementObject ManagementObject
        {
            get 
            {
                this.EnsureNotDisposed();
                return _ManagementObject;
            }
        }

        public string Name
        {
            get { return GetPropertyOrDefault(this.ManagementObject, "Name", String.Empty); }
        }

        public string Status
        {
            get { return GetPropertyOrDefault(this.ManagementObject, "Status", String.Empty); }
        }

        protected CIM_ManagedSystemElement([NotNull] ManagementObject managementObject)
        {
            // Rejects null at runtime as well as through the annotation, so the field stays
            // non-null until disposal.
            if(managementObject == null)
            {
                throw new ArgumentNullException("managementObject");
            }
            _ManagementObject = managementObject;
        }
        
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Delete()
        {
            this.EnsureNotDisposed();
            this.ManagementObject.Delete();
        }

        public void Delete(DeleteOptions options)
        {
            this.EnsureNotDisposed();
            this.ManagementObject.Delete(options);
        }

        public void Delete(ManagementOperationObserver watcher)
        {
            this.EnsureNotDisposed();
            this.ManagementObject.Delete(watcher);
        }

        public void Delete(ManagementOperationObserver watcher, DeleteOptions options)
        {
            this.EnsureNotDisposed();
            this.ManagementObject.Delete(watcher, options);
        }

        protected void EnsureNotDisposed()
        {
            if (_ManagementObject == null)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Interlocked.Exchange hands the object to only one caller, even if Dispose runs
                // twice or concurrently. The using block then disposes it, and does nothing when
                // it was already null.
                var managementObject = System.Threading.Interlocked.Exchange<ManagementObject>(ref this._ManagementObject, null);
                using (managementObject) { }
            }
        }

        protected static T GetPropertyOrDefault<T>(ManagementBaseObject wmiObj, string propertyName, T defaultValue)
        {
            var obj = GetPropertyOrNull(wmiObj, propertyName);
            // This is an unboxing or reference cast, so a value whose runtime type differs from T,
            // such as a WMI uint read as int, throws InvalidCastException rather than falling back
            // to the default.
            return (T)(obj ?? defaultValue);
        }

        /// <summary>
        /// WMI reports dates as DMTF strings; a missing value yields DateTime.MinValue.
        /// </summary>
        protected static DateTime GetDateTimeOrMinValue(ManagementBaseObject wmiObj, string propertyName)
        {
            var value = GetPropertyOrNull(wmiObj, propertyName) as string;
            // A value that is not a string also gives MinValue, while a malformed string makes the
            // converter throw.
            return value == null ? DateTime.MinValue : ManagementDateTimeConverter.ToDateTime(value);
        }

        protected static object GetPropertyOrNull(ManagementBaseObject wmiObj, string propertyName)
        {
            object result;
            // Every exception is swallowed, including the one WMI raises for an unknown property
            // name, so callers cannot tell a missing property from a null value.
            try
            {
                result = wmiObj.GetPropertyValue(propertyName);
            }
            catch
            {
                result = null;
            }
            return result;
        }
    }
}
