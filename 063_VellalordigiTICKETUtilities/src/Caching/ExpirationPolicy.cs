/*
 * Holds two expiration settings, a fixed point in time and a sliding interval, each paired with an
 * optional callback, as plain mutable properties with no checks. A new instance starts from the
 * two static sentinels, DateTimeOffset.MaxValue and TimeSpan.Zero.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Caching {

	public class ExpirationPolicy {

		public static readonly DateTimeOffset InfiniteAbsoluteExpiration = DateTimeOffset.MaxValue;

		public static readonly TimeSpan NoSlidingExpiration = TimeSpan.Zero;

		private DateTimeOffset _AbsoluteExpiration;

		private ExpirationCallback _AbsoluteExpirationCallback;

		private TimeSpan _SlidingExpiration;

		private ExpirationCallback _SlidingExpirationCallback;

		public DateTimeOffset AbsoluteExpiration {
			get {
				return _AbsoluteExpiration;
			}
			set {
				_AbsoluteExpiration = value;
			}
		}

		public ExpirationCallback AbsoluteExpirationCallback {
			get {
				return _AbsoluteExpirationCallback;
			}
			set {
				_AbsoluteExpirationCallback = value;
			}
		}

		public TimeSpan SlidingExpiration {
			get {
				return _SlidingExpiration;
			}
			set {
				_SlidingExpiration = value;
			}
		}

		public ExpirationCallback SlidingExpirationCallback {
			get {
				return _SlidingExpirationCallback;
			}
			set {
				_SlidingExpirationCallback = value;
			}
		}

		/// <summary>
		/// Callbacks are left null, so a fresh policy carries only the sentinel values and nothing
		/// to call.
		/// </summary>
		public ExpirationPolicy() {
			AbsoluteExpiration = InfiniteAbsoluteExpiration;
			SlidingExpiration = NoSlidingExpiration;
		}

	}

}
