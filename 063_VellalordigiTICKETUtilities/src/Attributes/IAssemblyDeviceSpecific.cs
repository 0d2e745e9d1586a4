using System;

namespace Vellalor.digiTICKET.Utilities.Attributes
{
	/// <summary>
	/// Because this attribute is Obsolete with error set to true, any use is a compile error;
	/// IIsValidProvider is used instead.
	/// </summary>
	[Obsolete("Use IIsValidProvider", true)]
	public interface IAssemblyDeviceSpecific
	{
		bool IsApplicable { get; }
	}
}
