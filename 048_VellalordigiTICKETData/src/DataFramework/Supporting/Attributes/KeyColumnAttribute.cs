/*
 * Marks a property as a key column; the attribute can be applied only to properties.
 */
#region Using Clauses

using System;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes
{
	[AttributeUsage(AttributeTargets.Property)]
	public class KeyColumnAttribute : ColumnAttribute
	{
	}
}
