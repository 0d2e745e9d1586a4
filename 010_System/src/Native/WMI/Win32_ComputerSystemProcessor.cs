/*
 * Gives the processor-to-computer-system pairing its own type by closing Win32_SystemDevices over
 * Win32_Processor and Win32_ComputerSystem, and adds no members of its own.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.WMI
{
	/// <summary>
	/// http://msdn.microsoft.com/en-us/library/aa394376(VS.85).aspx
	/// </summary>
	[DynamicAttribute(), AMENDMENT, ProviderAttribute("CIMWin32")]
	[System.Runtime.InteropServices.Guid("719A6839-C124-11d2-85E8-0000F8102E5F")]
	internal class Win32_ComputerSystemProcessor : Win32_SystemDevices<Win32_Processor, Win32_ComputerSystem>
	{
		#region Constructors

		/// <summary>
		/// Hands the wrapped WMI object straight to the base constructor.
		/// </summary>
		internal Win32_ComputerSystemProcessor(DisposableValue<System.Management.ManagementBaseObject> managementObject)
			: base(managementObject)
		{
		}

		#endregion
	}
}
