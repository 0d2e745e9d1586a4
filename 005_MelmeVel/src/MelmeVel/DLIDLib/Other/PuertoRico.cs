using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.VisualBasic;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.AAMVA;
using MelmeVel.DLIDLib.Validation;
using MelmeVel.DLIDLib.UnitNormalization;
using DriverLicense;

namespace MelmeVel.DLIDLib.Other
{
    /// <summary>
    /// Parser and validator for digitized puerto rican identification cards.
    /// </summary>
    public sealed partial class PuertoRico : IIdentification
    {
        #region Fields
        List<string> m_AryFixedId;
        string m_SSID;
        string m_IdNum;
        DateTime m_Birthday;
        DateTime m_ExpirationDate;
        Name m_Name;
        string m_DocumentDiscriminator;
        JurisdictionCodes m_JurisRestrictions;
        JurisdictionCodes m_JurisEndorsements;
        Gender m_Gender;
        Height m_Height;
        Weight m_Weight;
        EyeColor m_EyeColor;
        #endregion



        #region IIdentification Interface
        /// <summary>
        /// Gets the <see cref="IdType.DLID">DLID</see> identification type.
        /// </summary>
        public IdType IdType { get { return DLIDLib.IdType.DLID; } }

        /// <summary>
        /// Gets the document issuer.
        /// </summary>
        public Issuer Issuer { get { return Issuer.PuertoRico; } }
        
        /// <summary>
        /// Gets the holder's first, middle, and last names.
        /// </summary>
        public Name Name { get { return m_Name; } }

        /// <summary>
        /// Gets the holder's mailing address.
        /// </summary>
        public Address Address { get { return Address.Empty; } }

        /// <summary>
        /// Gets the holder's document identification number.
        /// </summary>
        public string IdNumber { get { return m_IdNum; } }

        /// <summary>
        /// Gets the document expiration date.
        /// </summary>
        public DateTime ExpirationDate { get { return m_ExpirationDate; } }

        /// <summary>
        /// Gets the holder's birthdate.
        /// </summary>
        public DateTime Birthdate { get { return m_Birthday; } }
        
        /// <summary>
        /// Gets the holder's age.
        /// </summary>
        public int Age { get { return 0; } }

        /// <summary>
        /// Gets the holder's gender.
        /// </summary>
        public Gender Gender { get { return m_Gender; } }

        /// <summary>
        /// Gets the holder's height.
        /// </summary>
        public Height Height { get { return m_Height; } }

        /// <summary>
        /// Gets the holder's weight.
        /// </summary>
        public Weight Weight { get { return m_Weight; } }

        /// <summary>
        /// Gets the holder's hair color.
        /// </summary>
        public HairColor HairColor { get { return HairColor.Unspecified; } }

        /// <summary>
        /// Gets the holder's eye color.
        /// </summary>
        public EyeColor EyeColor { get { return m_EyeColor; } }
        #endregion



        #region Properties
        /// <summary>
        /// Gets the <see cref="DLIDType.License">License</see> document type.
        /// </summary>
        public DLIDType DLIDType { get { return DLIDType.License; } }

        /// <summary>
        /// Gets the holder's social security identification number.
        /// </summary>
        public string SSID { get { return m_SSID; } }

        /// <summary>
        /// Gets the holder's residential status.
        /// </summary>
        public Residency Residency
        {
            get { return AgeCalculator.GetResidency(m_DocumentDiscriminator); }
        }

        /// <summary>
        /// Gets the holder's jurisdiction endorsements.
        /// </summary>
        public JurisdictionCodes JurisdictionEndorsements { get { return m_JurisEndorsements; } }
        
        /// <summary>
        /// Gets the holder's jurisdiction restrictions.
        /// </summary>
        public JurisdictionCodes JurisdictionRestrictions { get { return m_JurisRestrictions; } }
        #endregion



        #region Methods
        string DeQue(int Index = 0)
        {
            // makes working with the string list easier. deques the first element by default.
            string s;

            if (Index == -1)
            {
                // last element
                Index = m_AryFixedId.Count - 1;
            }

            s = m_AryFixedId[Index];
            m_AryFixedId.RemoveAt(Index);

            return s;
        }

        /// <summary>
        /// Returns a friendly <see cref="String">string</see> summarizing this identification card.
        /// </summary>
        /// <returns>A string summarizing this identification card.</returns>
        public override string ToString()
        {
            CultureInfo Culture = LicensingModule.Culture;
            string FormatString = this.GetType().Name;

            FormatString += Constants.vbNewLine;

            FormatString += "IdType: {0}" + Constants.vbNewLine;
            FormatString += "Issuer: {1} ({2})" + Constants.vbNewLine;
            FormatString += "Exp: {3}" + Constants.vbNewLine;
            FormatString += "Birthdate: {4}" + Constants.vbNewLine;
            
            return string.Format(Culture, FormatString, IdType.ToString(), Issuer, Issuer.ToString(), ExpirationDate.ToShortDateString(), Birthdate.ToShortDateString());
        }
        #endregion
    }
}
