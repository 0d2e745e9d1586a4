/*
 * Finds one content item by a search key among the custom lookup records of a single type.
 * AllContent loads the records whose type parameter id is the "CustomLookupTypes" parameter named
 * by the subclass's CustomLookupType, and converts each stored value to TContent. TryGetItem
 * returns the first converted item for which the subclass's IsMatch is true. The untyped interface
 * methods cast the key to TSearch and delegate to TryGetItem.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Xml;

#endregion

namespace Vellalor.digiTICKET.Modules.Modules.CustomLookups
{
	public abstract class CustomLookupContentProvider<TSearch, TContent> :
		IAssociatedItemProvider<TSearch, TContent>
		where TContent : class, IXmlConvertible
	{
		#region Properties

		protected abstract string CustomLookupType { get; }

		protected IEnumerable<TContent> AllContent
		{
			get
			{
				// Each read of the property runs the select and conversion again, because nothing
				// is cached here.
				return LocalDataAccess.Select(new CustomLookup { TypeParameterId = ParameterCache.Default.Lookup("CustomLookupTypes", CustomLookupType).ParameterId }.AsEnumerable())
					.Select(x => x.ValueAs<TContent>());
			}
		}

		#endregion

		#region Methods

		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{
			TContent x;

			// A failed lookup is turned into a null result, so the return value and the out value
			// always agree.
			result = TryGetItem((TSearch)value, out x) ? x : null;

			return (result != null);
		}

		bool IAssociatedItemProvider<TContent>.TryGetItem(object value, out TContent result)
		{
			return TryGetItem((TSearch)value, out result);
		}

		public bool TryGetItem(TSearch value, out TContent result)
		{
			result = null;

			// A default key, such as null or zero, skips the query and returns false.
			if (!Equals(value, default(TSearch)))
			{
				// Any exception while loading, converting or matching is logged and reported as no
				// match instead of reaching the caller.
				try
				{
					result = AllContent.FirstOrDefault(x => IsMatch(value, x));
				}
				catch (Exception e)
				{
					Log.Add(e);

					result = null;
				}
			}

			return (result != null);
		}

		protected abstract bool IsMatch(TSearch value, TContent content);

		#endregion
	}
}
