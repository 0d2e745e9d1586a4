using System;

namespace Vellalor.digiTICKET.Data.DataFramework {
	/// <summary>
	/// Both dates are nullable, so an open-ended range is allowed on either side.
	/// </summary>
	public interface IDataFrameworkActiveDateRange : IDataFrameworkBase {
		/// <summary>
		/// Gets the Activation date of the record
		/// </summary>
		Nullable<DateTime> ActivationDate {
			get;
		}

		/// <summary>
		/// Gets the Expiration date of the record
		/// </summary>
		Nullable<DateTime> ExpirationDate {
			get;
		}
	}
}
