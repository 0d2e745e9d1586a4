using System;

namespace Vellalor.digiTICKET.Data.DataFramework {
	/// <summary>
	/// Represents a base class for a data framework entities that include only the contents of the value related to certain contexts
	/// </summary>
	public interface IDataFrameworkAmbientBinary  : IDataFrameworkBinary {
		/// <summary>
		/// Gets whether or not the binary data is available or not
		/// </summary>
		Boolean HasBinaryData {
			get;
		}
		
		void IncludeBinaryData();
	}
}
