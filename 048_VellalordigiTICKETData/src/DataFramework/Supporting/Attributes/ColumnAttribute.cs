using System;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes {
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class ColumnAttribute : Attribute {
		/// <summary>
		/// IF true, do not track columns changes for column.
		/// This is very useful for columns that are auto generated during Insert/Update/Etc.
		/// </summary>
		public bool ChangeTrackingIgnored { get; set; }

		/// <summary>
		/// Marks the property as a circular reference.
		/// </summary>
		public bool IsCircularReference { get; set; }

		/// <summary>
		/// Marks the property to be skipped when filtering.
		/// </summary>
		public bool SuppressFiltering { get; set; }
	}
}

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes {
	/// <summary>
	/// Derives from ColumnAttribute, so it also carries the change-tracking, circular-reference and
	/// filtering flags.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class CoreColumnAttribute : ColumnAttribute {
	}
}
