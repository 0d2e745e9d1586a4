#region Using Clauses

using System;
using System.Collections.Generic;
using System.Linq;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;

#endregion

namespace Vellalor.digiTICKET.Data.DataFramework
{
	partial class RoleCache
	{
		#region Constructors

		/// <summary>
		/// Ids use default int equality; the alternate key is the role's Key, compared
		/// case-insensitively, so "superadmin" finds "SuperAdmin".
		/// </summary>
		private RoleCache() : base(null, EqualityComparer<int>.Default, o => o.Key, StringComparer.OrdinalIgnoreCase) { }

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Looks up an IRole object with the specified roleId.
		/// </summary>
		/// <param name="roleId">The roleId of the Role.</param>
		/// <returns>An IRole object.</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// Value cannot be negative or zero. - roleId
		/// </exception>
		/// <exception cref="System.InvalidOperationException">No object found.</exception>
		public IRole Lookup(int roleId)
		{
			// Ids start at 1; zero or negative throws before the cache is touched.
			if (roleId < 1)
			{
				throw new ArgumentOutOfRangeException("roleId");
			}
			return this[roleId];
		}

		/// <summary>
		/// Looks up an IRole object with the specified name.
		/// </summary>
		/// <param name="key">The name of the Role.</param>
		/// <returns>An IRole object.</returns>
		/// <exception cref="System.ArgumentNullException">Value cannot be null. - key</exception>
		/// <exception cref="Vellalor.digiTICKET.Utilities.Exceptions.ArgumentEmptyException">
		/// Value cannot be empty. - key
		/// </exception>
		/// <exception cref="System.InvalidOperationException">No object found.</exception>
		public IRole Lookup([NotNull] string key)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			if (key == string.Empty)
			{
				throw new ArgumentEmptyException("key");
			}
			// Single() throws when no role, or more than one, has this key.
			return AltGetValue(key).Single();
		}

		#endregion Public Methods
	}
}
