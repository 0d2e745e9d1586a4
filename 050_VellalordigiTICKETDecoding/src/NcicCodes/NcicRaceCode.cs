using System.ComponentModel;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Decoding.NcicCodes
{
	/// <summary>
	/// Race codes, converted through NcicRaceCodeConverter.
	/// </summary>
	[TypeConverter(typeof(NcicRaceCodeConverter))]
	public enum NcicRaceCode
	{
		I,
		A,
		B,
		W,
		U
	}
}
