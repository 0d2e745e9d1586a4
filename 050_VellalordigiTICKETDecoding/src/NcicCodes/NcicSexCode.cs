/*
 * Single-letter sex codes converted through NcicSexCodeConverter; M is first, so it is the
 * default.
 */
using System.ComponentModel;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Decoding.NcicCodes
{
	[TypeConverter(typeof(NcicSexCodeConverter))]
	public enum NcicSexCode
	{
		M,
		F,
		U
	}
}
