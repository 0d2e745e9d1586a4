/*
 * Resolves the parent from GroupCache.Default by ParentGroupId, with no id meaning no parent.
 * Setting stores only the new parent's GroupId, so a parent with GroupId 0 records 0, not null.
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
		/// Gets or sets the Parent.
		/// </summary>		
		public IGroup Parent
		{
			get { return _ParentGroupId.HasValue ? GroupCache.Default.Lookup(_ParentGroupId.Value) : null; }
			set { ParentGroupId = value == null ? (int?)null : value.GroupId; }
		}

		#endregion
	}
}
