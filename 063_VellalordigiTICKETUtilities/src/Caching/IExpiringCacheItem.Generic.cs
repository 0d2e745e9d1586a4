/*
 * Typed expiring cache item whose T-valued Value hides the object-typed one.
 */
using System;
namespace Vellalor.digiTICKET.Utilities.Caching
{
	public interface IExpiringCacheItem<T> : IExpiringCacheItem, IDisposable
	{
		new T Value { get; set; }
	}
}
