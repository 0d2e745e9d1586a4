using System;

namespace Vellalor.digiTICKET.Data.DataFramework {
	/// <summary>
	/// Represents a base class for a data framework entities
	/// </summary>
	public interface IDataFrameworkBinary {
		/// <summary>
		/// Holds the raw bytes of the entity.
		/// </summary>
		Byte[] Value {
			get;
			set;
		}
	}
}
