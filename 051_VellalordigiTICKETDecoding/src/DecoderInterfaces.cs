// The decoder kinds DecoderManager groups; ExtensibleStore finds the implementations of each.

namespace Vellalor.digiTICKET.Decoding.Decal
{
	/// <summary>
	/// Adds no members to IDecoder; a decoder's kind is given only by which of these marker
	/// interfaces it implements.
	/// </summary>
	public interface IDecalDecoder : IDecoder { }
}

namespace Vellalor.digiTICKET.Decoding.DriversLicense
{
	public interface IDriversLicenseDecoder : IDecoder { }
}

namespace Vellalor.digiTICKET.Decoding.Tag
{
	public interface ITagDecoder : IDecoder { }
}

namespace Vellalor.digiTICKET.Decoding.VehicleRegistration
{
	public interface IVehicleRegistrationDecoder : IDecoder { }
}

namespace Vellalor.digiTICKET.Decoding.Vin
{
	public interface IVinDecoder : IDecoder { }
}

namespace Vellalor.digiTICKET.Decoding.StateDecal
{
	public interface IStateDecalDecoder : IDecoder { }
}

namespace Vellalor.digiTICKET.Decoding.Configuration.Printer
{
	/// <summary>
	/// Printer configuration decoders are one more marker kind. IDecodedConfiguration, beside it,
	/// marks decoded objects as configurations.
	/// </summary>
	public interface IPrinterConfigurationDecoder : IDecoder { }

	/// <summary>
	/// A decoded device configuration.
	/// </summary>
	public interface IDecodedConfiguration : IDecodedObject { }
}

namespace Vellalor.digiTICKET.Decoding.Image
{
	public interface IImageDecoder : IDecoder { }

	/// <summary>
	/// Neither image interface extends the other, so a decoder found under one kind is not found
	/// under the other unless it implements both.
	/// </summary>
	public interface IKeyedImageDecoder : IDecoder { }
}
