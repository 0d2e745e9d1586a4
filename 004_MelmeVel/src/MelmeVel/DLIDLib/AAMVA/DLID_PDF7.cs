/*
 * Reads a version 07 record with no added fields; the constructors fix version 7 or forward a
 * derived version to DLID_PDF6.
 */
using App;

namespace MelmeVel.DLIDLib.AAMVA
{
    /// <summary>
    /// A PDF-417 DLID version 07.
    /// </summary>

    public class DLID_PDF7 : DLID_PDF6
    {

        internal DLID_PDF7(string data) : base(data, 7)
        {
        }



        internal DLID_PDF7(string data, byte version) : base(data, version)
        {
        }



        internal DLID_PDF7(DlidHeader header, string data) : base(header, data)
        {
        }

    }

}
