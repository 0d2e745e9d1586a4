/*
 * Exposes the group's filters as a one-to-many relation keyed by GroupId on both Group and Filter.
 * The setter is private; the constructor assigns a ChildCollection owned by this group. XML
 * reading clears and refills that same list rather than replacing it.
 */
#region Using Clauses

using System.Collections.Generic;

using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	partial class Group
	{

		#region Properties

		/// <summary>
		/// Gets or sets the Filters.
		/// </summary>
		[RelatedColumn(
			PrimaryKeyDeclaringType = typeof(Group),
			PrimaryKeyName = "GroupId",
			ForeignKeyDeclaringType = typeof(Filter),
			ForeignKeyName = "GroupId",
			RelatedColumnType = RelatedColumnType.OneToMany)]
		public IList<Filter> Filters
		{
			get { return ___Filters; }
			private set { ___Filters = value; }
		}
		 
		#endregion

	#region Private Fields

		private IList<Filter> ___Filters;
		#endregion
	}
}
