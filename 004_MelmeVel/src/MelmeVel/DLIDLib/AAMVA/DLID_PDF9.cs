/*
 * Reads a version 09 record. The class is sealed and has no version-passing constructor, so it
 * ends the chain.
 */
using App;

namespace MelmeVel.DLIDLib.AAMVA
{

    /// <summary>
    /// A PDF-417 DLID version 09.
    /// </summary>

    public sealed class DLID_PDF9 : DLID_PDF8
    {

        internal DLID_PDF9(string data) : base(data, 9)
        {
        }



        internal DLID_PDF9(DlidHeader header, string data) : base(header, data)
        {
        }

    }

}
