/*
 * Implements IIdentification explicitly for consular cards, so these members are reached only
 * through the interface.
 */
using System;
using MelmeVel.DLIDLib.UnitNormalization;

namespace MelmeVel.DLIDLib.Consular
{
    public abstract partial class ConsularID
    {
        // Consular cards carry an address line, the birth and expiry dates; no physical data.
        Address IIdentification.Address => new Address(_Address1, null, null, null, null, null);
        /// <summary>
        /// Only the dates and the address line carry card data; every other member returns a fixed
        /// empty or unspecified value.
        /// </summary>
        DateTime IIdentification.Birthdate => DOB;
        DateTime IIdentification.ExpirationDate => Expiration;
        /// <summary>
        /// Callers get null here, not an empty string.
        /// </summary>
        string IIdentification.IdNumber => null;
        Name IIdentification.Name => Name.Empty;
        Gender IIdentification.Gender => Gender.Unspecified;
        Height IIdentification.Height => Height.Empty;
        Weight IIdentification.Weight => Weight.Empty;
        HairColor IIdentification.HairColor => HairColor.Unspecified;
        EyeColor IIdentification.EyeColor => EyeColor.Unspecified;
    }
}
