/*
 * Reads a version 08 record with no added fields; the constructors fix version 8 or forward a
 * derived version to DLID_PDF7.
 */
using App;

namespace MelmeVel.DLIDLib.AAMVA
{
    /// <summary>
    /// A PDF-417 DLID version 08.
    /// </summary>

    public class DLID_PDF8 : DLID_PDF7
    {

        internal DLID_PDF8(string data) : base(data, 8)
        {
        }



        internal DLID_PDF8(string data, byte version) : base(data, version)
        {
        }



        internal DLID_PDF8(DlidHeader header, string data) : base(header, data)
        {
        }

    }

}
