#pragma warning disable
namespace MelmeVel.DLIDLib
{
	/// <summary>
	/// This is the exception type for differences between checked data and barcode fields
	/// </summary>
	public class CounterfeitIDException : DLIDLibException
	{
		
		private MelmeVel.DLIDLib.IIdentification _id;
		
		private MelmeVel.DLIDLib.Validation.CounterfeitReasons _reasons;
		
		/// <summary>
		/// Internal, so only the library raises it, always with both the ID and the reasons
		/// supplied.
		/// </summary>
		internal CounterfeitIDException(string strError, MelmeVel.DLIDLib.IIdentification id, MelmeVel.DLIDLib.Validation.CounterfeitReasons reasons) : 
				base(strError)
		{
			this._id = id;
			this._reasons = reasons;
		}
		
		/// <summary>
		/// Gets the ID that triggered the exception
		/// </summary>
		public MelmeVel.DLIDLib.IIdentification ID
		{
			get
			{
				return this._id;
			}
		}
		
		/// <summary>
		/// This shows how the ID was detected as being invalid
		/// </summary>
		public MelmeVel.DLIDLib.Validation.CounterfeitReasons Reasons
		{
			get
			{
				return this._reasons;
			}
		}
	}
}
