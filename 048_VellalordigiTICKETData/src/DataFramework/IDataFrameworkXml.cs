using System;

namespace Vellalor.digiTICKET.Data.DataFramework {
	/// <summary>
	/// Represents a base class for a data framework entities
	/// </summary>
	public interface IDataFrameworkXml {
		/// <summary>
		/// Holds the entity's XML text.
		/// </summary>
		String Value {
			get;
			set;
		}
	}
}
