#region Using Clauses


using Vellalor.digiTICKET.Utilities;


#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	partial class RoleCache
	{
		/// <summary>
		/// Gets the Load Template object.
		/// </summary>
		/// <value>The Load Template object.</value>
		protected override IDatabaseObject LoadTemplate
		{
			get
			{
				// Loads through a LookupGroup named after the object type, here "Role".
				return new LookupGroup
				       	{ Name = ObjectType.Name };
			}
		}
	}
}
