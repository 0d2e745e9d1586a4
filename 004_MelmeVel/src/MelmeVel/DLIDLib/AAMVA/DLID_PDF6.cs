/*
 * Reads a version 06 record with no added fields; the constructors fix version 6 or forward a
 * derived class's version to DLID_PDF5.
 */
using App;

namespace MelmeVel.DLIDLib.AAMVA
{

    /// <summary>
    /// A PDF-417 DLID version 06.
    /// </summary>

    public class DLID_PDF6 : DLID_PDF5
    {

        internal DLID_PDF6(string data) : base(data, 6)
        {
        }



        internal DLID_PDF6(string data, byte version) : base(data, version)
        {
        }



        internal DLID_PDF6(DlidHeader header, string data) : base(header, data)
        {
        }

    }

}
