#region Using Clauses
using System;



#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{

	partial class RoleCache
	{
		/// <summary>
		/// Gets the Type of the object.
		/// </summary>
		/// <value>The Type of the object.</value>
		public override Type ObjectType
		{
			// Also names the LookupGroup that LoadTemplate loads through.
			get { return typeof(Role); }
		}
	}
}
