/*
 * Abstract base for wrappers of a WMI association in which a dependent element relies on an
 * antecedent element, both managed system elements. Subclasses read Antecedent and Dependent from
 * the held WMI object through ManagementObject. Dispose disposes the DisposableValue once and
 * nulls the field, so later reads throw ObjectDisposedException.
 */
namespace System.Native.WMI {
	using System;
	using System.Management;
	using System.Runtime.InteropServices;

	[AMENDMENT]
	[Abstract]
	[Association]
	[Guid("8502C53A-5FBB-11D2-AAC1-006008C78BC7")]
	abstract class CIM_Dependency<TAntecedent, TDependent> : IDisposable
		where TAntecedent : CIM_ManagedSystemElement
		where TDependent : CIM_ManagedSystemElement {
		DisposableValue<ManagementBaseObject> _ManagementObject;

		[AMENDMENT]
		public abstract TAntecedent Antecedent { get; }

		[AMENDMENT]
		public abstract TDependent Dependent { get; }

		protected ManagementBaseObject ManagementObject {
			get {
				if (_ManagementObject == null) {
					throw new ObjectDisposedException(this.GetType().Name);
				}

				return _ManagementObject.Value;
			}
		}

		protected CIM_Dependency(DisposableValue<ManagementBaseObject> managementObject) {
			this._ManagementObject = managementObject;
		}

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the disposing path releases the value, and this class declares no finalizer.
		/// </summary>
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
