/*
 * Reads a version 05 record, adding the UnderAgeUntil indexer, which returns a date for ages 18,
 * 19 or 21; the constructors forward to DLID_PDF4.
 */
using System;
using System.Runtime.CompilerServices;

using App;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace MelmeVel.DLIDLib.AAMVA
{

    /// <summary>
    /// A PDF-417 DLID version 05.
    /// </summary>

    public class DLID_PDF5 : DLID_PDF4
    {

        #region Constructors

        internal DLID_PDF5(string data) : base(data, 5)
        {
        }



        internal DLID_PDF5(string data, byte version) : base(data, version)
        {
        }



        internal DLID_PDF5(DlidHeader header, string data) : base(header, data)
        {
        }

        #endregion

        #region Public Fields


        [IndexerName("UnderAgeUntil")]
        public DateTime? this[int Age]
        {
            get
            {
                // Any age other than 18, 19 or 21 throws ArgumentException before any lookup is
                // made.
                if (!(Age == 18 | Age == 19 | Age == 21))
                    throw new ArgumentException("Age parameter must be either 18, 19, or 21");

                // Interaction.Switch returns the value paired with the first true condition. The
                // guard above ensures one matches, so age 19 selects AddressWhenUnderAge19,
                // converted to a string as the element name.
                var retVal = FindElementDate(Conversions.ToString(Interaction.Switch(Age == 18, AddressWhenUnderAge18, Age == 19, AddressWhenUnderAge19, Age == 21, AddressWhenUnderAge21)));

                return retVal;
            }
        }

        #endregion

    }

}
