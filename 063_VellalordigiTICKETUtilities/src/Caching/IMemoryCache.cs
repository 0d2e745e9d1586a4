/*
 * Adds MemoryCache-style limits, a polling interval, Trim by percent and disposal to the typed
 * cache contract.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Caching;
namespace Vellalor.digiTICKET.Utilities.Caching
{
	public interface IMemoryCache<T> : IObjectCache<T>, IEnumerable<KeyValuePair<string, T>>, IEnumerable, IDisposable
	{
		long CacheMemoryLimit { get; }
		long PhysicalMemoryLimit { get; }
		TimeSpan PollingInterval { get; }
		long Trim(int percent);
	}
}
