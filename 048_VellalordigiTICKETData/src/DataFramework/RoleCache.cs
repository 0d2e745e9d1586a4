#region Using Clauses


using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	/// <summary>
	/// A cache of <see cref="IRole"/> objects.
	/// </summary>
	public partial class RoleCache : DatabaseObjectCacheBase<int, string, IRole>
	{
		/// <summary>
		/// An instance of RoleCache that is intended to be shared.
		/// </summary>
		private static readonly RoleCache _Default = new RoleCache();

		/// <summary>
		/// Gets the default shared RoleCache instance.
		/// </summary>
		/// <value>
		/// The default shared RoleCache instance.
		/// </value>
		public static RoleCache Default
		{
			// The constructor is private, so every caller shares this one cache.
			get { return RoleCache._Default; }
		}

	}

}
