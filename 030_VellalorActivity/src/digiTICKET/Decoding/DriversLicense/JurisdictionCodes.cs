/*
 * A codes string paired with an optional description, converted to and from text by
 * JurisdictionCodesConverter through the TypeConverter attribute.
 */
using System.ComponentModel;

namespace Vellalor.digiTICKET.Decoding.DriversLicense
{
    [TypeConverter(typeof(JurisdictionCodesConverter))]
    internal class JurisdictionCodes : IJurisdictionCodes
    {
        #region Properties (2)

        public string Codes { get; set; }

        public string Description { get; set; }

        #endregion Properties
    }
}
