/*
 * An abstract WMI wrapper that supplies NameFormat by reading the property of that name from the
 * wrapped object. The other system members stay abstract.
 */
using System.Management;
using System.Native.WMI;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
	[Abstract, Guid("8502C525-5FBB-11D2-AAC1-006008C78BC7"),
		AMENDMENT]
	internal abstract class CIM_ComputerSystem : CIM_System
	{
		public override string NameFormat { get { return ManagementObject.GetValue<string>("NameFormat"); } }

		protected CIM_ComputerSystem(DisposableValue<ManagementBaseObject> managementObject) : base(managementObject) { }
	}
}
