using System.Management;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
    /// <summary>
    /// RefGuid: UUID_CIM_SETTING
    /// RefCategory: CORE_MODEL_ELEMENTS
    /// </summary>
    [Abstract, AMENDMENT]
    [Guid("8502C572-5FBB-11d2-AAC1-006008C78BC7")]
    internal abstract class CIM_Setting : IDisposable
    {
        /// <summary>
        /// <b>Caption</b><br/>The caption of the Setting object.
        /// </summary>
        public abstract String Caption { get; }

        /// <summary>
        /// <b>Description</b><br/>A textual description of the Setting object.
        /// </summary>
        public abstract String Description { get; }

        /// <summary>
        /// <b>SettingID</b><br/>Any background information that is required to identify families of Settings and to relate Settings between these families. This property is an alias for InstanceID. The identifier shall be unique within the managed environment.
        /// </summary>
        public abstract String SettingID { get; }

        /// <summary>
        /// Null means this instance has been disposed. ManagementObject checks for null on every
        /// access.
        /// </summary>
        private DisposableValue<ManagementBaseObject> _ManagementObject;

        protected ManagementBaseObject ManagementObject
        {
            get
            {
                // After Dispose, every property read reaches this getter and throws
                // ObjectDisposedException naming the concrete type, instead of failing on a
                // released object.
                if (_ManagementObject == null)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                return _ManagementObject.Value;
            }
        }

        protected CIM_Setting(DisposableValue<ManagementBaseObject> managementObject)
        {
            // This instance takes ownership of the wrapper: Dispose releases it, so callers must
            // not dispose it separately.
            _ManagementObject = managementObject;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check and the reset to null make a second Dispose call do nothing. They
                // also make any later access through ManagementObject throw.
                if (_ManagementObject != null)
                {
                    _ManagementObject.Dispose();
                    _ManagementObject = null;
                }
            }
        }
    }
}
