/*
 * Builds credentials from an optional user id and optional device. TryGetValue picks one of four
 * private types by which parts are present and always returns true. Constructors reject user ids
 * below 1 and devices whose DeviceId is below 1. UserDeviceCredentials derives from
 * DeviceCredentials, so it gets the device checks and both interfaces.
 */
using System;
using Vellalor.Activity.digiTICKET.Data.DataFramework;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Providers;

namespace Vellalor.Activity.digiTICKET.Data
{
	public class ApplicationCredentialsProvider : AssociatedItemProviderBase<int?, IDevice, IApplicationCredentials>
	{
		protected override bool TryGetValue(int? userId, IDevice device, out IApplicationCredentials result)
		{
			if (userId != null)
			{
				if (device != null)
					result = new UserDeviceCredentials(userId.Value, device);
				else
					result = new UserCredentials(userId.Value);
			}
			else if (device != null)
				result = new DeviceCredentials(device);
			else
				result = new AnonymousCredentails();
			return true;
		}

		/// <summary>
		/// Returns a new instance on each access, so anonymous credentials cannot be recognised by
		/// reference.
		/// </summary>
		public static IApplicationCredentials Anonymous => new AnonymousCredentails();

		private class AnonymousCredentails : IApplicationCredentials
		{
		}

		private class DeviceCredentials : IApplicationDeviceCredentials
		{
			public DeviceCredentials([NotNull] IDevice device)
			{
				if (device == null)
					throw new ArgumentNullException(nameof(device));
				if (device.DeviceId < 1)
					throw new ArgumentException("Device does not have an id", nameof(device));
				Device = device;
			}

			public IDevice Device { get; }
		}

		private class UserCredentials : IApplicationUserCredentials
		{
			public UserCredentials(int userId)
			{
				if (userId < 1)
					throw new ArgumentOutOfRangeException(nameof(userId));
				UserId = userId;
			}

			public int UserId { get; }
		}

		private class UserDeviceCredentials : DeviceCredentials, IApplicationUserDeviceCredentials
		{
			public UserDeviceCredentials(int userId, [NotNull] IDevice device)
				: base(device)
			{
				if (userId < 1)
					throw new ArgumentOutOfRangeException(nameof(userId));
				UserId = userId;
			}

			public int UserId { get; }
		}
	}
}
