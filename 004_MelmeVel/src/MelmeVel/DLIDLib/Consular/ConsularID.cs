/*
 * Abstract base for consular IDs that implements IIdentification. It holds three marker parts, an
 * issuer and private ID, date and track fields. IdType always returns ConsularID and Issuer
 * returns the stored issuer field. Age is recomputed on each call from the stored birthdate
 * through ValueConverter.gk.
 */
using System;

using App;

using MelmeVel.DLIDLib.UnitNormalization;

namespace MelmeVel.DLIDLib.Consular
{
    public abstract class ConsularID : IIdentification
    {

        #region Fields

        internal MarkerOne header;
        internal MarkerTwo body;
        internal MarkerThree trailer;
        internal Issuer issuer;
        private string mvarId;
        private DateTime mvarExpirationDate;
        private DateTime mvarBirthdate;
        private Tracks mvarTracks;

        #endregion

        #region Public Fields

        public IdType IdType
        {
            get
            {
                var retVal = IdType.ConsularID;
                return retVal;
            }
        }



        public Issuer Issuer
        {
            get
            {
                var retVal = issuer;
                return retVal;
            }
        }



        public int Age
        {
            get
            {
                var retVal = ValueConverter.gk(mvarBirthdate);
                return retVal;
            }
        }

        #endregion

    }

}
