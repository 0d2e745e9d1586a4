using System;

namespace MelmeVel.DLIDLib.AAMVA
{
    public abstract partial class DLID
    {
        // IIdentification members every AAMVA card supplies (DLID_PDF and DLID_Mag override them).

        public abstract MelmeVel.DLIDLib.UnitNormalization.Name Name { get; }

        public abstract string IdNumber { get; }

        public abstract Issuer Issuer { get; }

        public abstract DateTime Birthdate { get; }

        public abstract DateTime ExpirationDate { get; }
    }
}
