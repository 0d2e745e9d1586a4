/*
 * Declares the system-level properties as abstract members for derived wrappers. Roles alone has a
 * setter, so derived classes must implement both reading and writing it. The constructor forwards
 * the wrapped object.
 */
using System.Management;
using System.Native.WMI;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
	[Guid("8502C524-5FBB-11D2-AAC1-006008C78BC7"),
		Abstract,
		AMENDMENT]
	internal abstract class CIM_System : CIM_LogicalElement
	{
		public abstract string CreationClassName { get; }
		public abstract string NameFormat { get; }
		public abstract string PrimaryOwnerContact { get; }
		public abstract string PrimaryOwnerName { get; }
		public abstract string[] Roles { get; set; }

		protected CIM_System(DisposableValue<ManagementBaseObject> managementObject) : base(managementObject) { }
	}
}
