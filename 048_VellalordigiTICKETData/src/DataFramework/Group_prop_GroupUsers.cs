/*
 * Exposes the group's users as a one-to-many relation joining Group.GroupId to GroupUser.GroupId.
 * The private setter holds the ChildCollection created in the constructor. XML reading clears and
 * refills it, while the print form does not write it at all.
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
		/// Gets or sets the GroupUsers.
		/// </summary>
		[RelatedColumn(
			PrimaryKeyDeclaringType = typeof(Group),
			PrimaryKeyName = "GroupId",
			ForeignKeyDeclaringType = typeof(GroupUser),
			ForeignKeyName = "GroupId",
			RelatedColumnType = RelatedColumnType.OneToMany)]
		public IList<GroupUser> GroupUsers
		{
			get { return ___GroupUsers; }
			private set { ___GroupUsers = value; }
		}
		#endregion //Properties

	#region Private Fields

		private IList<GroupUser> ___GroupUsers;
		#endregion
	}
}
