using System;

namespace Vellalor.digiTICKET.Utilities.Annotations
{
	/// <summary>
	/// Flags for how a member is implicitly used. Default is 7, the same as Access (1), Assign (2)
	/// and InstantiatedWithFixedConstructorSignature (4) combined;
	/// InstantiatedNoFixedConstructorSignature (8) is not part of it.
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		Default = 7,
		Access = 1,
		Assign = 2,
		InstantiatedWithFixedConstructorSignature = 4,
		InstantiatedNoFixedConstructorSignature = 8,
	}
}
