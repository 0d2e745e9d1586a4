/*
 * Builds credential objects from an optional user id and an optional device, choosing among
 * anonymous, device-only, user-only and combined user-and-device kinds. The private credential
 * classes validate their inputs in their constructors, so a null device or an id below 1 throws
 * while the object is being built rather than producing a partial credential.
 */
namespace Vellalor.digiTICKET.Data
{
    using System;

    using Vellalor.digiTICKET.Data.DataFramework;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Providers;

    public class ApplicationCredentialsProvider : AssociatedItemProviderBase<int?, IDevice, IApplicationCredentials>
    {
        private sealed class AnonymousCredentails : IApplicationCredentials
        {
        }

        private class DeviceCredentials : IApplicationDeviceCredentials
        {
            public DeviceCredentials([NotNull] IDevice device)
            {
                if (device == null) throw new ArgumentNullException("device");
                // A device whose id is 0 or negative is rejected.
                if (device.DeviceId < 1) throw new ArgumentException("Device does not have an id", "device");
                
                this.Device = device;
            }

            public IDevice Device { get; private set; }
        }

        private class UserCredentials : IApplicationUserCredentials
        {
            public UserCredentials(Int32 userId)
            {
                // A user id of 0 or below throws, so only positive ids produce user credentials.
                if (userId < 1) throw new ArgumentOutOfRangeException("userId");
                
                this.UserId = userId;
            }

            public Int32 UserId { get; private set; }
        }

        /// <summary>
        /// Inherits the device check, which runs in the base constructor before the user id is
        /// checked, so a bad device fails first even when the user id is also bad.
        /// </summary>
        private class UserDeviceCredentials : DeviceCredentials, IApplicationUserDeviceCredentials
        {
            public UserDeviceCredentials(Int32 userId, [NotNull] IDevice device)
                : base (device)
            {
                if (userId < 1) throw new ArgumentOutOfRangeException("userId");
                this.UserId = userId;
            }

            public Int32 UserId { get; private set; }
        }

        /// <summary>
        /// Picks the credential kind from which inputs are present: (5, device) gives
        /// UserDeviceCredentials, (5, null) gives UserCredentials, (null, device) gives
        /// DeviceCredentials and (null, null) gives anonymous credentials. It always returns true;
        /// invalid values throw from the constructors instead of returning false.
        /// </summary>
        protected override Boolean TryGetValue(int? userId, IDevice device, out IApplicationCredentials result)
        {
            if (userId.HasValue)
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
        /// Creates a new instance on each read, so two reads never return the same reference.
        /// </summary>
        public static IApplicationCredentials Anonymous { get { return new AnonymousCredentails(); } }
    }
}
