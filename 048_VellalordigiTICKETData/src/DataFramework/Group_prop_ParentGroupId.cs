/*
 * Stores the foreign key to the parent group, null for a group with no parent. A change raises
 * notices for both ParentGroupId and Parent, since Parent is computed from this id. It also moves
 * the group into another group's computed children, changing the sibling order that Next and
 * Previous see.
 */
#region Using Clauses


using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	partial class Group
	{		    

		#region Properties

		/// <summary>
		/// Gets or sets the ParentGroupId.
		/// </summary>
		/// <value>The ParentGroupId.</value>
		[ForeignKeyColumn(
			PrimaryKeyDeclaringType = typeof(Group),
			PrimaryKeyName = "GroupId",
			ForeignKeyName = "ParentGroupId",
			ObjectName = "Parent")]
		public int? ParentGroupId
		{
			get { return _ParentGroupId; }
			set
				{
					if (_ParentGroupId != value)
					{
						_ParentGroupId = value;
						this.OnPropertyChanged<Group>(PARENT_GROUP_ID);
                        this.OnPropertyChanged<Group>(PARENT);
                    }
				}
		}
		 
		#endregion

	#region Private Fields

		private int? _ParentGroupId;
		#endregion
	}
}
