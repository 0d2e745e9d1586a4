using System;

namespace Vellalor.digiTICKET.Data.DataFramework {
	/// <summary>
	/// Represents a base class for a data framework entities that include only the contents of the value related to certain contexts
	/// </summary>
	public interface IDataFrameworkAmbientXml : IDataFrameworkXml {
		/// <summary>
		/// Gets whether or not the base object has large data 
		/// </summary>
		Boolean HasLargeData {
			get;
		}

		void IncludeLargeData();
	}
}
