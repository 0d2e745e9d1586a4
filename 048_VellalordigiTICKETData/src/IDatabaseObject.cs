/*
 * Extends IXmlConvertible with a primary key value that can be read and set.
 */
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data {
	public interface IDatabaseObject : IXmlConvertible {
		/// <summary>
		/// Typed as object, so any key type fits.
		/// </summary>
		object PrimaryKeyValue { get; set; }
	}
}
