/*
 * Lets tree code set a group's parent, which only records that parent's GroupId as ParentGroupId.
 */
#region Using Clauses


using Vellalor.digiTICKET.Utilities;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	partial class Group : IChildOf<IGroup>
	{
		#region IChildOf<IGroup> Members

		void IChildOf<IGroup>.SetParent(IGroup parent)
		{
			Parent = parent;
		}

		#endregion
	}
}
