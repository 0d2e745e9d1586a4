using System;

namespace Vellalor.digiTICKET.Utilities.Annotations
{
	/// <summary>
	/// Flags for where implicit use applies. Default and Itself share the value 1, and WithMembers
	/// (3) is Itself together with Members (2).
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		Default = 1,
		Itself = 1,
		Members = 2,
		WithMembers = 3,
	}
}
