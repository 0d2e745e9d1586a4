#region Using Clauses


using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Exceptions;


#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	partial class RoleCache
	{
		/// <summary>
		/// The SuperAdmin key
		/// </summary>
        public const string SUPER_ADMIN_ROLE_KEY = "SuperAdmin";

		/// <summary>
		/// Gets the SuperAdmin Role.
		/// </summary>
		/// <value>The SuperAdmin Role.</value>
		public IRole SuperAdminRole { get { return Lookup(SUPER_ADMIN_ROLE_KEY); } }
	}
}
