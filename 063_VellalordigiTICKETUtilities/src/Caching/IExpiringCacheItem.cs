/*
 * Disposable value holder with a resettable timeout, a remaining time, a forced Expire and an
 * Expired event.
 */
using System;
namespace Vellalor.digiTICKET.Utilities.Caching
{
	public interface IExpiringCacheItem : IDisposable
	{
		event EventHandler Expired;
		object Value { get; set; }
		bool IsExpired { get; }
		TimeSpan TimeRemaining { get; }
		void SetTimeout(TimeSpan timeout);
		void Expire();
	}
}
