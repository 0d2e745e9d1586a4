#pragma warning disable
namespace MelmeVel.DLIDLib.Consular
{
	using System;
	
	/// <summary>
	/// This class is the base for all specific IDs
	/// </summary>
	public abstract partial class ConsularID : MelmeVel.DLIDLib.IIdentification
	{
		internal global::DriverLicense.ReservedOne firstExtension;
		
		internal global::DriverLicense.ReservedTwo secondExtension;
		
		internal global::DriverLicense.ReservedThree thirdExtension;
		
		/// <summary>
		/// The issuer of the ID
		/// </summary>
		internal MelmeVel.DLIDLib.Issuer issuer;
		
		private string _Address1;
		
		/// <summary>
		/// This is used to determine the age of the bearer
		/// </summary>
		private System.DateTime DOB;
		
		private System.DateTime Expiration;
		
		/// <summary>
		/// Records which kind of track the ID was read from.
		/// </summary>
		private MelmeVel.DLIDLib.Tracks MyType;
		
		public ConsularID()
		{
		}
		
		public MelmeVel.DLIDLib.IdType IdType
		{
			get
			{
				return MelmeVel.DLIDLib.IdType.ConsularID;
			}
		}
		
		public MelmeVel.DLIDLib.Issuer Issuer
		{
			get
			{
				return this.issuer;
			}
		}
		
		/// <summary>
		/// Age is derived from DOB; a DOB that was never set stays at DateTime.MinValue and is
		/// passed on unchanged.
		/// </summary>
		public int Age
		{
			get
			{
				return global::DriverLicense.AgeCalculator.IAgeFromBirthdate(this.DOB);
			}
		}
	}
}
