/*
 * Keeps a set of GroupedParameter rows in step with which parameters are selected in a keyed
 * selectable collection. Selection changes reach OnSelectionChanged. Selecting a parameter adds a
 * row to the underlying group or reactivates the one it already has. Deselecting removes the row
 * or marks it inactive. The underlying list is shared with the caller, so these edits are visible
 * to whoever supplied it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Schema;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
	public partial class SelectableParameterCollection : SelectableValueCollection<String, IParameter>
	{
		private readonly String _GroupKey;
		private readonly IList<GroupedParameter> _UnderlyingGroup;
		/// <summary>
		/// While true, selection changes skip the group sync but still raise the base notification.
		/// </summary>
		private Boolean _IgnoreSelectionChanged = false;

		/// <summary>
		/// Chains to the fuller constructor, passing whatever ParameterCache.Default.Lookup returns
		/// for groupKey.
		/// </summary>
		public SelectableParameterCollection([NotNull] String groupKey, [NotNull] IList<GroupedParameter> underlyingGroup, [CanBeNull] IEqualityComparer<String> comparer)
			: this(groupKey, ParameterCache.Default.Lookup(groupKey), underlyingGroup, comparer)
		{
		}

		private void AddToUnderlyingGroup(IParameter value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			GroupedParameter result;

			// An existing row is reactivated rather than duplicated, so selecting a parameter
			// twice leaves one row.
			if (TryGetGroup(value, out result))
			{
				result.Active = true;
			}
			else
			{
				GroupedParameter group = new GroupedParameter
				{
					ParameterId = value.ParameterId,
					GroupKey = _GroupKey,
					Active = true
				};

				_UnderlyingGroup.Add(group);
			}
		}

		protected override String GetKey([NotNull] IParameter value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			return value.Key;
		}


		protected override void OnSelectionChanged(ISelectableValue<IParameter> item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			// The base notification at the end runs whether or not the sync is skipped.
			if (!_IgnoreSelectionChanged)
			{
				if (item.IsSelected)
				{
					AddToUnderlyingGroup(item.Value);
				}
				else
				{
					RemoveFromUnderlyingGroup(item.Value);
				}
			}

			base.OnSelectionChanged(item);
		}


		private void RemoveFromUnderlyingGroup(IParameter value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			GroupedParameter result;

			// Deselecting a parameter that has no row is treated as an error, not ignored.
			if (!TryGetGroup(value, out result))
			{
				throw new ArgumentException("Parameter does not exist in group", "value");
			}

			// A row whose id is still zero is dropped from the list; a row with a nonzero id stays
			// and is only flagged inactive.
			if (result.GroupedParameterId == 0)
			{
				_UnderlyingGroup.Remove(result);
			}
			else
			{
				result.Active = false;
			}
		}

		private Boolean TryGetGroup(IParameter parameter, out GroupedParameter result)
		{
			// Matches rows by Object.Equals on their Parameter and returns the first hit.
			return _UnderlyingGroup.TryGetFirst(x => Object.Equals(x.Parameter, parameter), out result);
		}
	}
}
