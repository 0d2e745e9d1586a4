/*
 * Marks a property as an alternate primary key column and adds nothing to the key column attribute
 * it extends.
 */
using System;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes
{
	[AttributeUsage(
		AttributeTargets.Property)]
	public class AltPrimaryKeyColumnAttribute : KeyColumnAttribute
	{
		public AltPrimaryKeyColumnAttribute() : base() { }
	}
}
