using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Caching
{
	/// <summary>
	/// Defines a keyed cache whose keys are marked NotNull and whose values may be null. It offers
	/// plain add and remove, try-pattern lookups, and two GetOrAdd forms.
	/// </summary>
	public interface IValueCache<TKey, TValue>
	{
		int Count { get; }

		void Add([NotNull] TKey key, [CanBeNull] TValue value);

		bool Remove([NotNull] TKey key);

		bool ContainsKey([NotNull] TKey key);

		/// <summary>
		/// This overload creates a value through the delegate, called with the key; the next
		/// overload takes a ready value instead.
		/// </summary>
		TValue GetOrAdd([NotNull] TKey key, [NotNull] Func<TKey, TValue> createValueDelegate);

		TValue GetOrAdd([NotNull] TKey key, [CanBeNull] TValue value);

		bool TryRemove([NotNull] TKey key, out TValue result);

		bool TryGetValue([NotNull] TKey key, out TValue result);
	}
}
