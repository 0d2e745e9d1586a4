using System;
using System.Collections.Generic;



namespace System
{
namespace Collections
{
namespace Generic
{
/// <summary>
/// This is a lazy read-only list that can be treated like a normal list to provide lazy access to
/// items that are returned from an enumeration, or indexed directly.  While the list is enumerated
/// (being a <see cref="IReadOnlyList&lt;T&gt;"/>), <see cref="IDisposable"/> items can disposed
/// after being yielded, and restored before enumeration progresses if necessary.
/// </summary>
///
/// <typeparam name="T">
/// The item type.
/// </typeparam>
///
/// <remarks>
///
/// <para>
/// Subclasses should provide the initial collection of items this class will be managing, and then allow
/// for proper access via indexing or enumeration,
/// </para>
///
/// </remarks>
///
internal abstract class LazyWeakDisposableReadOnlyList<T> : LazyDisposableReadOnlyList<T> where T : class
{

	/// <summary>
	/// Creates a lazy (and perhaps weakly referenced) value container for the specified item index.
	/// </summary>
	///
	/// <param name="index">
	/// The item index.
	/// </param>
	///
	/// <returns>
	/// The lazy value container.
	/// </returns>
	///
	protected override ValueContainerBase<T> CreateValueContainer(int index)
	{
		// Each index gets its own container, which fetches the item through TryGetItemAt only when
		// the value is needed rather than when the list is built.
		return new LazyWeakValueContainer<int, T>(index, TryGetItemAt);
	}
}
}
}
}
