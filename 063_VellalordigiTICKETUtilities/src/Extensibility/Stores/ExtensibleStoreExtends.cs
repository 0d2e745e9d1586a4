namespace Vellalor.digiTICKET.Utilities.Extensibility.Stores
{
	//---- Imports ----//

	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using Vellalor.digiTICKET.Utilities.Annotations;
	using Vellalor.digiTICKET.Utilities.Exceptions;

	/// <summary>
	/// Provides data store extension methods.
	/// </summary>
	public static class ExtensibleStoreExtends
	{
		/// <summary>
		/// Gets the items from the specified extensible store.
		/// </summary>
		/// <typeparam name="TItem">The type of the items.</typeparam>
		/// <param name="source">An extensible store.</param>
		/// <returns>An enumerable collection of items.</returns>
		/// <exception cref="ArgumentNullException">
		/// source is null.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// Unable to get items.
		/// </exception>
		public static IEnumerable<TItem> GetItems<TItem>([NotNull] this IExtensibleStore<TItem> source)
		{
			// A failed TryGetItems becomes an exception here. Callers that must tolerate a store
			// with no items should use TryGetItem instead.
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}

			IEnumerable<TItem> result;
			if(!source.TryGetItems(out result))
			{
				throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unable to get items from '{0}'", source.GetType().FriendlyName()));
			}

			return result;
		}

		/// <summary>
		/// Gets the items with the specified value from the specified extensible store.
		/// </summary>
		/// <typeparam name="TInput">The type of the input.</typeparam>
		/// <typeparam name="TItem">The type of the items.</typeparam>
		/// <param name="source">An extensible store.</param>
		/// <param name="value">A value.</param>
		/// <returns>An enumerable collection of items.</returns>
		/// <exception cref="ArgumentNullException">
		/// source is null.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// Unable to get items.
		/// </exception>
		public static IEnumerable<TItem> GetItems<TInput, TItem>([NotNull] this IExtensibleStore<TInput, TItem> source, TInput value)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}

			IEnumerable<TItem> result;
			// The lookup value is passed to the store unchecked. Whether null is accepted is up to
			// the store implementation.
			if(!source.TryGetItems(value, out result))
			{
				throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unable to get items from '{0}'", source.GetType().FriendlyName()));
			}

			return result;
		}

		/// <summary>
		/// Gets the items with the specified name from the specified extensible store
		/// using <see cref="StringComparer.Ordinal"/> to compare the name.
		/// That is, they'll be sought in the store by ones with exactly the same property and name value.
		/// This selection will be terminated if name items (including duplicates) is not found. 
		/// </summary>
		/// <typeparam name="TItem">The type of the items.</typeparam>
		/// <param name="source">An extensible store.</param>
		/// <param name="name">A name.</param>
		/// <returns>An enumerable collection of items.</returns>
		/// <exception cref="ArgumentNullException">
		/// source is null. - or - name is null.
		/// </exception>
		/// <exception cref="ArgumentEmptyException">
		/// name is empty.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// Type '{typeof(TItem).FriendlyName()}', specified by the item type does not contain property 'Name'.
		/// </exception>
		public static IEnumerable<TItem> GetItemsByName<TItem>([NotNull] this IExtensibleStore<TItem> source, string name)
		{
			// Ordinal comparison is case-sensitive and culture-independent, so "Gate" and "gate"
			// are different names.
			return source.GetItemsByName(name, StringComparer.Ordinal);
		}

		/// <summary>
		/// Gets the items with the specified name from the specified extensible store.
		/// That is, they'll be sought in the store by ones with exactly the same property and name value, 
		/// compared with supplied <paramref name="comparer"/>.
		/// This selection will be terminated if name items (including duplicates) is not found. 
		/// </summary>
		/// <typeparam name="TItem">The type of the items.</typeparam>
		/// <param name="source">An extensible store.</param>
		/// <param name="name">A name.</param>
		/// <param name="comparer">An equality comparer.</param>
		/// <returns>An enumerable collection of items.</returns>
		/// <exception cref="ArgumentNullException">
		/// source is null. - or - name is null.
		/// </exception>
		/// <exception cref="ArgumentEmptyException">
		/// name is empty.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// Type '{typeof(TItem).FriendlyName()}', specified by the item type does not contain property 'Name'.
		/// </exception>
		public static IEnumerable<TItem> GetItemsByName<TItem>([NotNull] this IExtensibleStore<TItem> source, string name, IEqualityComparer<string> comparer)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}
			// Null is checked before empty so that a null name raises ArgumentNullException rather
			// than ArgumentEmptyException.
			if(name == null)
			{
				throw new ArgumentNullException("name");
			}
			if(name == String.Empty)
			{
				throw new ArgumentEmptyException("name");
			}

			PropertyInfo propertyInfo;
			// The Name property is resolved before the store is queried. An item type without it
			// throws even when the store holds no items.
			if(!typeof(TItem).TryGetProperty("Name", out propertyInfo))
			{
				throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Type '{0}' does not contain property '{1}'", typeof(TItem).FriendlyName(), "Name"));
			}

			IEnumerable<TItem> items;

			// Unlike GetItems, a store that cannot supply items yields an empty sequence rather
			// than an exception. The filter is deferred, so the property is read and compared each
			// time the result is enumerated, not here.
			return source.TryGetItems(out items) == false
				? Enumerable.Empty<TItem>()
				: items.Where(x => comparer.Equals(propertyInfo.GetValue<string>(x, null), name));
		}

		/// <summary>
		/// Try to get the first item from the specified extensible store.
		/// </summary>
		/// <typeparam name="TItem">The type of the item.</typeparam>
		/// <param name="source">An extensible store.</param>
		/// <param name="result">When this method returns, contains an item from the data store, if available; otherwise the default.</param>
		/// <returns>true if an item was available; otherwise false.</returns>
		/// <exception cref="ArgumentNullException">
		/// source is null.
		/// </exception>
		/// <remarks>
		/// This method uses <see cref="Enumerable.First{T}(IEnumerable{T})"/>,
		/// which might throw the exceptions listed within that method.
		/// </remarks>
		public static bool TryGetItem<TItem>([NotNull] this IExtensibleStore<TItem> source, out TItem result)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}

			bool returnValue;
			IEnumerable<TItem> items;
			if(source.TryGetItems(out items))
			{
				// A store that reports success with an empty sequence reaches First and throws,
				// rather than returning false.
				result = items.First();
				returnValue = true;
			}
			else
			{
				result = default(TItem);
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Try to get the first item with the specified value from the specified extensible store.
		/// </summary>
		/// <typeparam name="TInput">The type of the input.</typeparam>
		/// <typeparam name="TItem">The type of the item.</typeparam>
		/// <param name="source">An extensible store.</param>
		/// <param name="value">A value.</param>
		/// <param name="result">When this method returns, contains an item from the data store, if available; otherwise the default.</param>
		/// <returns>true if an item was available; otherwise false.</returns>
		/// <exception cref="ArgumentNullException">
		/// source is null.
		/// </exception>
		/// <remarks>
		/// This method uses <see cref="Enumerable.First{T}(IEnumerable{T})"/>,
		/// which might throw the exceptions listed within that method.
		/// </remarks>
		public static bool TryGetItem<TInput, TItem>([NotNull] this IExtensibleStore<TInput, TItem> source, TInput value, out TItem result)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}

			bool returnValue;
			IEnumerable<TItem> items;
			// The lookup value goes to the store as given. Only the store's own success flag
			// decides between the two branches.
			if(source.TryGetItems(value, out items))
			{
				result = items.First();
				returnValue = true;
			}
			else
			{
				result = default(TItem);
				returnValue = false;
			}
			return returnValue;
		}

		/// <summary>
		/// Tries to retrieve the items with specified name from the specified extensible store.
		/// That is, they'll be sought in the store by ones with exactly the same property and name value.
		/// This selection will be terminated if name items (including duplicates) is not found. 
		/// </summary>
		/// <typeparam name="TItem">The type of the items.</typeparam>
		/// <param name="source">An extensible store.</param>
		/// <param name="name">A name.</param>
		/// <param name="result">When this method returns, contains items from the data store, if available; otherwise the default.</param>
		/// <returns>true if an items was available; otherwise false.</returns>
		/// <exception cref="ArgumentNullException">
		/// source is null. - or - name is null.
		/// </exception>
		/// <exception cref="ArgumentEmptyException">
		/// name is empty.
		/// </exception>
		public static bool TryGetItemsByName<TItem>([NotNull] this IExtensibleStore<TItem> source, string name, out IEnumerable<TItem> result)
		{
			// Same ordinal, case-sensitive matching as GetItemsByName.
			return source.TryGetItemsByName(name, StringComparer.Ordinal, out result);
		}

		/// <summary>
		/// Try to retrieve the items with specified name from the specified extensible store.
		/// That is, they'll be sought in the store by ones with exactly the same property and name value,
		/// compared with supplied <paramref name="comparer"/>.
		/// This selection will be terminated if name items (including duplicates) is not found. 
		/// </summary>
		/// <typeparam name="TItem">The type of the items.</typeparam>
		/// <param name="source">An extensible store.</param>
		/// <param name="name">A name.</param>
		/// <param name="comparer">An equality comparer.</param>
		/// <param name="result">When this method returns, contains items from the data store, if available; otherwise the default.</param>
		/// <returns>true if an items was available; otherwise false.</returns>
		/// <exception cref="ArgumentNullException">
		/// source is null. - or - name is null.
		/// </exception>
		/// <exception cref="ArgumentEmptyException">
		/// name is empty.
		/// </exception>
		public static bool TryGetItemsByName<TItem>([NotNull] this IExtensibleStore<TItem> source, string name, IEqualityComparer<string> comparer, out IEnumerable<TItem> result)
		{
			// The argument checks throw even though this is a Try method. Only a missing Name
			// property is reported through the return value.
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}
			if(name == null)
			{
				throw new ArgumentNullException("name");
			}
			if(name == String.Empty)
			{
				throw new ArgumentEmptyException("name");
			}

			PropertyInfo propertyInfo;
			// Unlike GetItemsByName, a missing Name property gives false instead of an
			// InvalidOperationException.
			if(typeof(TItem).TryGetProperty("Name", out propertyInfo))
			{
				IEnumerable<TItem> items;
				// A store that cannot supply items still gives a non-null empty sequence, so the
				// method returns true. The name filter runs lazily on enumeration.
				result = source.TryGetItems(out items) == false
					? Enumerable.Empty<TItem>()
					: items.Where(x => comparer.Equals(propertyInfo.GetValue<string>(x, null), name));
			}
			else
			{
				result = null;
			}

			// False only when the item type has no Name property. An empty match set still counts
			// as success.
			return result != null;
		}
	}
}
