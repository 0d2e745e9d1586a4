/*
 * Marks a property as a primary key column, as on GroupId; it can be applied only to properties.
 */
#region Using Clauses

using System;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes
{
	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyColumnAttribute : KeyColumnAttribute
	{
	}
}
