#pragma warning disable
namespace MelmeVel.DLIDLib.Immigration
{
	using Microsoft.VisualBasic;
	using Microsoft.VisualBasic.CompilerServices;
	using System;
	
	/// <summary>
	/// This is the base class for EAD cards - see
	/// http://www.uscis.gov/files/nativedocuments/I-765.pdf
	/// http://www.uscis.gov/files/form/I-766.pdf
	/// </summary>
	public abstract class EAD : MelmeVel.DLIDLib.IIdentification
	{
		
		protected string _Issuer;
		
		protected string _IdNumber;
		
		protected string _CardNumber;
		
		/// <summary>
		/// Not sure why this is a string
		/// </summary>
		protected string _DOB;
		
		protected char _Gender;
		
		protected string _Expiration;
		
		protected string _Nationality;
		
		protected string _Name;
		
		public EAD() : 
				base()
		{
		}
		
		public MelmeVel.DLIDLib.IdType IdType
		{
			get
			{
				return MelmeVel.DLIDLib.IdType.EmploymentAuthorization;
			}
		}
		
		/// <summary>
		/// This is the two letter code of the issuing office - see #3 in the above references
		/// </summary>
		public string Issuer
		{
			get
			{
				return this._Issuer;
			}
		}
		
		public MelmeVel.DLIDLib.UnitNormalization.Name Name
		{
			get
			{
				// The name is formatted with the issuer code and built with a null second
				// argument.
				return new MelmeVel.DLIDLib.UnitNormalization.Name(global::DriverLicense.ParsedName.Format(this._Name, this._Issuer), null);
			}
		}
		
		public string IdNumber
		{
			get
			{
				// Send back a version that's trimmed up
				return this._IdNumber.TrimEnd(new char[] {
							'<'});
			}
		}
		
		/// <summary>
		/// EAD cards have a card number separate from the his/her citizenship number
		/// </summary>
		public string CardNumber
		{
			get
			{
				// Send back a version that's trimmed up
				return this._CardNumber.TrimEnd(new char[] {
							'<'});
			}
		}
		
		public string Nationality
		{
			get
			{
				return this._Nationality;
			}
		}
		
		public System.DateTime Birthdate
		{
			get
			{
				// Expects exactly six digits in the form yyMMdd and throws FormatException
				// otherwise. Two-digit years are mapped into a century by the framework's calendar
				// rule.
				System.DateTime Retval = DateTime.ParseExact(this._DOB, "yyMMdd", null);
				// Can't be born in the future, so knock a century off
				if ((System.DateTime.Compare(Retval, System.DateTime.Now.AddYears(-16)) > 0))
				{
					Retval = Retval.AddYears(-100);
				}
				return Retval;
			}
		}
		
		public MelmeVel.DLIDLib.UnitNormalization.Gender Gender
		{
			get
			{
				return global::DriverLicense.AgeCalculator.IGenderFromString(Conversions.ToString(this._Gender));
			}
		}
		
		public System.DateTime ExpirationDate
		{
			get
			{
				// Parsed with no century adjustment, unlike Birthdate, because an expiry date may
				// lie in the future.
				return DateTime.ParseExact(this._Expiration, "yyMMdd", null);
			}
		}
		
		/// <summary>
		/// Gets the age of the ID bearer
		/// </summary>
		public int Age
		{
			get
			{
				return global::DriverLicense.AgeCalculator.IAgeFromBirthdate(this.Birthdate);
			}
		}
		
		/// <summary>
		/// Explicit interface members return empty or unknown values for data this card type does
		/// not carry.
		/// </summary>
		Issuer MelmeVel.DLIDLib.IIdentification.Issuer
		{
			get
			{
				return default(Issuer);
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		MelmeVel.DLIDLib.UnitNormalization.Height MelmeVel.DLIDLib.IIdentification.Height
		{
			get
			{
				return MelmeVel.DLIDLib.UnitNormalization.Height.Empty;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		MelmeVel.DLIDLib.UnitNormalization.Weight MelmeVel.DLIDLib.IIdentification.Weight
		{
			get
			{
				return MelmeVel.DLIDLib.UnitNormalization.Weight.Empty;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		MelmeVel.DLIDLib.UnitNormalization.HairColor MelmeVel.DLIDLib.IIdentification.HairColor
		{
			get
			{
				return MelmeVel.DLIDLib.UnitNormalization.HairColor.Unknown;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		MelmeVel.DLIDLib.UnitNormalization.EyeColor MelmeVel.DLIDLib.IIdentification.EyeColor
		{
			get
			{
				return MelmeVel.DLIDLib.UnitNormalization.EyeColor.Unknown;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		MelmeVel.DLIDLib.UnitNormalization.Address MelmeVel.DLIDLib.IIdentification.Address
		{
			get
			{
				return MelmeVel.DLIDLib.UnitNormalization.Address.Empty;
			}
		}
	}
}
