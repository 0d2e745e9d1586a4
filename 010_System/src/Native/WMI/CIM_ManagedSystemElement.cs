/*
 * Root of the element wrapper hierarchy. It owns the DisposableValue holding a WMI
 * ManagementBaseObject, exposes it to subclasses through ManagementObject and declares the common
 * descriptive properties. Dispose releases the value once and nulls the field, after which
 * ManagementObject throws ObjectDisposedException.
 */
namespace System.Native.WMI {
	using System;
	using System.ComponentModel;
	using System.Management;
	using System.Runtime.InteropServices;

	[AMENDMENT]
	[Abstract]
	[DisplayName("Managed System Elements (CIM)")]
	[Guid("8502C517-5FBB-11D2-AAC1-006008C78BC7")]
	abstract class CIM_ManagedSystemElement : IDisposable {
		DisposableValue<ManagementBaseObject> _ManagementObject;

		[AMENDMENT]
		public abstract string Caption { get; }

		[AMENDMENT]
		public abstract string Description { get; }

		[AMENDMENT]
		public abstract DateTime InstallDate { get; }

		[AMENDMENT]
		public abstract string Name { get; }

		protected ManagementBaseObject ManagementObject {
			get {
				if (_ManagementObject == null) {
					throw new ObjectDisposedException(this.GetType().Name);
				}

				return _ManagementObject.Value;
			}
		}

		[AMENDMENT]
		public abstract string Status { get; }

		/// <summary>
		/// The constructor is internal, so only types in this assembly can derive from this class.
		/// </summary>
		internal CIM_ManagedSystemElement(DisposableValue<ManagementBaseObject> managementObject) {
			this._ManagementObject = managementObject;
		}

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The finalizer calls Dispose(false), which releases nothing; the wrapped value is freed
		/// only by an explicit Dispose.
		/// </summary>
		~CIM_ManagedSystemElement() {
			this.Dispose(false);
		}

		protected virtual void Dispose(bool disposing) {
			if (disposing) {
				if (this._ManagementObject != null) {
					this._ManagementObject.Dispose();
					this._ManagementObject = null;
				}
			}
		}
	}
}
