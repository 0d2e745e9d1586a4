/*
 * Abstract base for wrappers of a WMI association that links two managed system elements. A
 * subclass passes in the DisposableValue holding the WMI object and reads its ends through
 * ManagementObject. Dispose releases that value once and nulls the field, after which
 * ManagementObject throws ObjectDisposedException.
 */
namespace System.Native.WMI {
	using System;
	using System.Management;
	using System.Runtime.InteropServices;

	[AMENDMENT]
	[Abstract]
	[Association]
	[Aggregation]
	[Guid("8502C573-5FBB-11D2-AAC1-006008C78BC7")]
	abstract class CIM_Component<TGroupComponent, TPartComponent> : IDisposable
		where TGroupComponent : CIM_ManagedSystemElement
		where TPartComponent : CIM_ManagedSystemElement {
		DisposableValue<ManagementBaseObject> _ManagementObject;

		[AMENDMENT]
		public abstract TPartComponent GroupComponent { get; }

		[AMENDMENT]
		public abstract TGroupComponent PartComponent { get; }

		protected ManagementBaseObject ManagementObject {
			get {
				if (_ManagementObject == null) {
					throw new ObjectDisposedException(this.GetType().Name);
				}

				return _ManagementObject.Value;
			}
		}

		/// <summary>
		/// Takes ownership of the value: disposing this object disposes it.
		/// </summary>
		protected CIM_Component(DisposableValue<ManagementBaseObject> managementObject) {
			this._ManagementObject = managementObject;
		}

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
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
