using System;
using System.Linq;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;

using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties
{
	/// <summary>
	/// Column property for a primary key column, created from a PrimaryKeyColumnAttribute.
	/// </summary>
	internal class PrimaryKeyColumnProperty : KeyColumnProperty
	{
		public new PrimaryKeyColumnAttribute ColumnAttribute
		{
			// Safe only because the constructor accepts just a PrimaryKeyColumnAttribute, so the
			// base attribute always has this type.
			get { return (PrimaryKeyColumnAttribute) base.ColumnAttribute; }
		}

		/// <summary>
		/// The <see cref="ColumnPropertyType"/> of the column represented by this attribute.
		/// </summary>
		public override ColumnPropertyType ColumnPropertyType
		{
			get { return ColumnPropertyType.PrimaryKey; }
		}

		#region Constructor / Destructor
		/// <summary>
		/// Creates a new instance of the <see cref="PrimaryKeyColumnProperty"/> class
		/// </summary>
		/// <param name="ordinal">
		/// A <see cref="System.Int32">Int32</see> value representing the column ordinal position within the database
		/// </param>
		/// <param name="property">
		/// A <see cref="System.Reflection.PropertyInfo">PropertyInfo</see> representing the property information for the target property
		/// </param>
		/// <param name="column">
		/// A <see cref="PrimaryKeyColumnAttribute"/> object that has already been generated from the column attributes
		/// </param>
		internal PrimaryKeyColumnProperty(int ordinal, [NotNull] PropertyInfo property, [NotNull] PrimaryKeyColumnAttribute column)
			: base(ordinal, property, column) { }
		#endregion
	}
}
