/*
 * Tags a property with a category name; the constructor rejects null, so Category is never null on
 * any constructed instance.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes
{
	[AttributeUsage(AttributeTargets.Property)]
	public class ParameterCategoryAttribute : Attribute
	{
		public String Category
		{
			get;
			private set;
		}

		public ParameterCategoryAttribute([NotNull] String category)
		{
			if (category == null)
			{
				throw new ArgumentNullException("category");
			}

			Category = category;
		}
	}
}
