/*
 * Reads a version 03 record. It adds no fields of its own and only forwards its constructors to
 * DLID_PDF2, either fixing version 3 or passing a derived class's version through.
 */
using App;

using MelmeVel.DLIDLib.UnitNormalization;

using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.AAMVA
{
    /// <summary>
    /// A PDF-417 DLID version 03.
    /// </summary>

    public class DLID_PDF3 : DLID_PDF2
    {

        #region Constructors

        internal DLID_PDF3(string data) : base(data, 3)
        {
        }



        internal DLID_PDF3(string data, byte version) : base(data, version)
        {
        }



        internal DLID_PDF3(DlidHeader header, string data) : base(header, data)
        {
        }

        #endregion

    }

}
