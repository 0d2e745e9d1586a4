/*
 * Enumerable with change notifications and a settable, untyped Source collection.
 */
using System.Collections;
using System.Collections.Specialized;
namespace Vellalor.digiTICKET.Utilities.Collections
{
	public interface ICollectionListener : IEnumerable, INotifyCollectionChanged
	{
		IEnumerable Source { get; set; }
	}
}
