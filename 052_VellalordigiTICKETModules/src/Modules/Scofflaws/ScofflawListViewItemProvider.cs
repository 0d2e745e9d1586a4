/*
 * Turns one row dictionary into a ListViewItem. The first entry becomes the item text, and each
 * later entry becomes a subitem, in the dictionary's enumeration order. Each value is converted to
 * an invariant string by a TypeConverter. The converters are cached per key, and key case is
 * ignored. The untyped interface methods cast the value to a dictionary and delegate.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Providers;

#endregion

namespace Vellalor.digiTICKET.Modules.Modules.Scofflaws
{
	internal class ScofflawListViewItemProvider :
		IAssociatedItemProvider<IDictionary<string, object>, ListViewItem>
	{
		/// <summary>
		/// The cache lives as long as the provider, so it is shared by every row the provider
		/// builds.
		/// </summary>
		private readonly IDictionary<string, TypeConverter> _TypeConverters = new Dictionary<string, TypeConverter>(StringComparer.OrdinalIgnoreCase);

		#region Methods

		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{
			ListViewItem x;

			result = TryGetItem((IDictionary<string, object>)value, out x) ? x : null;
			
			return (result != null);
		}

		public bool TryGetItem(IDictionary<string, object> value, out ListViewItem result)
		{
			result = null;

			if (value != null)
			{
				foreach (var item in value)
				{
					// An empty or null dictionary leaves result null, so the call returns false.
					if (result == null)
					{
						result = new ListViewItem(GetText(item));
					}
					else
					{
						result.SubItems.Add(GetText(item));
					}
				}
			}

			return (result != null);
		}

		bool IAssociatedItemProvider<ListViewItem>.TryGetItem(object value, out ListViewItem result)
		{
			return TryGetItem((IDictionary<string, object>)value, out result);
		}

		private string GetText(KeyValuePair<string, object> item)
		{
			string result = null;

			// A null value gives null text for its cell and does not pick a converter.
			if (item.Value != null)
			{
				TypeConverter x;

				// The converter is fixed by the type of the first non-null value seen for a key.
				// Later values of another type still use that converter.
				if (!_TypeConverters.TryGetValue(item.Key, out x))
				{
					x = SystemTypeConverter.GetDefault(item.Value.GetType());

					_TypeConverters[item.Key] = x;
				}

				result = x.ConvertToInvariantString(item.Value);
			}

			return result;
		}

		#endregion
	}
}
