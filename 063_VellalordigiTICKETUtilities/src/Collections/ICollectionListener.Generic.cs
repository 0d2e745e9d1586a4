/*
 * Typed listener over a settable IEnumerable<T> Source that enumerates as T and raises
 * collection-change notifications.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
namespace Vellalor.digiTICKET.Utilities.Collections
{
	public interface ICollectionListener<T> : IEnumerable<T>, ICollectionListener, IEnumerable, INotifyCollectionChanged
	{
		new IEnumerable<T> Source { get; set; }
	}
}
