/*
 * Reduces credentials to fewer parts by rebuilding them through ApplicationCredentialsProvider,
 * and reads the user id or device out of them. Dropping the device keeps the user, dropping the
 * user keeps the device, and credentials with nothing to drop are returned unchanged.
 */
using System;
using Vellalor.Activity.digiTICKET.Data.DataFramework;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Providers;

namespace Vellalor.Activity.digiTICKET.Data
{
	internal static class ApplicationCredentialsExtends
	{
		/// <summary>
		/// User plus device becomes user-only, device-only becomes anonymous, and credentials
		/// without a device are returned as they are.
		/// </summary>
		public static IApplicationCredentials AsAnonymousDevice([NotNull] this IApplicationCredentials source)
		{
			if (source == null)
				throw new ArgumentNullException(nameof(source));

			if (source is IApplicationDeviceCredentials)
				return source is IApplicationUserCredentials credentials ? new ApplicationCredentialsProvider().GetItem(credentials.UserId, null) : ApplicationCredentialsProvider.Anonymous;
			return source;
		}

		/// <summary>
		/// Always has a user id, so the result is user-only credentials.
		/// </summary>
		public static IApplicationUserCredentials AsAnonymousDevice([NotNull] this IApplicationUserDeviceCredentials source)
		{
			if (source == null)
				throw new ArgumentNullException(nameof(source));

			return (IApplicationUserCredentials)new ApplicationCredentialsProvider().GetItem(source.UserId, null);
		}

		/// <summary>
		/// User plus device becomes device-only, user-only becomes anonymous, and credentials
		/// without a user are returned as they are.
		/// </summary>
		public static IApplicationCredentials AsAnonymousUser([NotNull] this IApplicationCredentials source)
		{
			if (source == null)
				throw new ArgumentNullException(nameof(source));

			if (source is IApplicationUserCredentials)
				return source is IApplicationDeviceCredentials deviceCredentials ? new ApplicationCredentialsProvider().GetItem(null, deviceCredentials.Device) : ApplicationCredentialsProvider.Anonymous;
			return source;
		}

		public static IApplicationDeviceCredentials AsAnonymousUser([NotNull] this IApplicationUserDeviceCredentials source)
		{
			if (source == null)
				throw new ArgumentNullException(nameof(source));

			return (IApplicationDeviceCredentials)new ApplicationCredentialsProvider().GetItem(null, source.Device);
		}

		/// <summary>
		/// A mismatch throws ArgumentException, which names the expected type, rather than
		/// InvalidCastException.
		/// </summary>
		public static T Cast<T>([NotNull] this IApplicationCredentials credentials) where T : IApplicationCredentials
		{
			if (credentials == null)
				throw new ArgumentNullException(nameof(credentials));
			if (!(credentials is T))
				throw new ArgumentException("Credentials is not of type " + typeof(T).Name, nameof(credentials));
			return (T)credentials;
		}

		public static int? GetUserIdOrDefault(this IApplicationCredentials source) => TryGetUserId(source, out var instance) ? instance : (int?)null;

		/// <summary>
		/// False when the credentials carry no device, including a null source, because the as cast
		/// yields null.
		/// </summary>
		public static bool TryGetDevice(this IApplicationCredentials source, out IDevice result)
		{
			var value = source as IApplicationDeviceCredentials;
			result = value?.Device;
			return result != null;
		}

		public static bool TryGetUserId([NotNull] this IApplicationCredentials source, out int result)
		{
			if (source == null)
				throw new ArgumentNullException(nameof(source));

			var value = source as IApplicationUserCredentials;
			// -1 stands for no user, so any id of zero or above counts as present.
			result = value?.UserId ?? -1;
			return result > -1;
		}
	}
}
