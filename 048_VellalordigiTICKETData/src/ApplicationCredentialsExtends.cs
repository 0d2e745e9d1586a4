namespace Vellalor.digiTICKET.Data
{
    using System;
    using Utilities.Annotations;
    using DataFramework;
    using Utilities.Providers;

    public static class ApplicationCredentialsExtends
    {
        /// <summary>
        /// Casts the specified credentials to a specific type.
        /// </summary>
        /// <param name="credentials">The credentials.</param>
        /// <returns>The cast credentials.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when credentials is null.</exception>
        /// <exception cref="System.ArgumentException">Throwns when credentials are not of type T.</exception>
        public static T Cast<T>([NotNull] this IApplicationCredentials credentials)
            where T : IApplicationCredentials
        {
            if (credentials == null)
                throw new ArgumentNullException("credentials");
            // The is test lets null through to the check above, so any credentials that reach this
            // point are non-null.
            if (!(credentials is T))
                throw new ArgumentException(string.Format("Credentails is not of type {0}", typeof(T).Name), "credentials");
            return (T)credentials;
        }

        /// <summary>
        /// Gets the user id.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The value or null if it doesn't exist.</returns>
        public static int? GetUserIdOrDefault(this IApplicationCredentials source)
        {
            int result;
            // Returns null when the credentials carry no user.
            return (TryGetUserId(source, out result) ? result : default(int?));
        }

        /// <summary>
        /// Tries to get the user id.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="result">The result.</param>
        /// <returns>True if successful otherwise false.</returns>
        public static bool TryGetUserId([NotNull] this IApplicationCredentials source, out int result)
        {
            if (source == null) throw new ArgumentNullException("source");
            
            var userCredentials = source as IApplicationUserCredentials;
            // -1 stands for no user; user ids below 1 are rejected when credentials are built.
            result = userCredentials != null ? userCredentials.UserId : -1;
            return result > -1;
        }

        /// <summary>
        /// Tries to get the device.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="result">The result.</param>
        /// <returns>True if successful otherwise false.</returns>
        public static bool TryGetDevice(this IApplicationCredentials source, out IDevice result)
        {
            // Null source is allowed here: as gives null, and the method returns false.
            var deviceCredentails = source as IApplicationDeviceCredentials;
            result = deviceCredentails != null ? deviceCredentails.Device : null;
            return result != null;
        }

        /// <summary>
        /// Returns credentials without the device information.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The credentials.</returns>
        public static IApplicationCredentials AsAnonymousDevice([NotNull] this IApplicationCredentials source)
        {
            if (source == null) throw new ArgumentNullException("source");
            
            var deviceCredentials = source as IApplicationDeviceCredentials;
            // Credentials with no device are returned as they are, since there is nothing to take
            // off.
            if (deviceCredentials != null)
            {
                var userCredentials = source as IApplicationUserCredentials;
                // User plus device becomes user only, and device only becomes anonymous.
                return userCredentials != null
                        ? new ApplicationCredentialsProvider().GetItem(userCredentials.UserId, null)
                        : ApplicationCredentialsProvider.Anonymous;
            }
            else
                return source;
        }

        /// <summary>
        /// Returns credentials with only the user information.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The credentials.</returns>
        public static IApplicationUserCredentials AsAnonymousDevice([NotNull] this IApplicationUserDeviceCredentials source)
        {
            if (source == null) throw new ArgumentNullException("source");

            // This cast holds because TryGetValue gives UserCredentials when there is a user id
            // and no device.
            return (IApplicationUserCredentials)new ApplicationCredentialsProvider().GetItem(source.UserId, null);
        }

        /// <summary>
        /// Returns credentials without the user information.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The credentials.</returns>
        public static IApplicationCredentials AsAnonymousUser([NotNull] this IApplicationCredentials source)
        {
            if (source == null) throw new ArgumentNullException("source");
            
            var userCredentials = source as IApplicationUserCredentials;
            // Credentials with no user are returned as they are.
            if (userCredentials != null)
            {
                var deviceCredentials = source as IApplicationDeviceCredentials;
                // User plus device becomes device only, and user only becomes anonymous.
                return deviceCredentials != null
                        ? new ApplicationCredentialsProvider().GetItem(null, deviceCredentials.Device)
                        : ApplicationCredentialsProvider.Anonymous;
            }
            else
                return source;
        }
        
        /// <summary>
        /// Returns credentials with only the device information.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>The credentials.</returns>
        public static IApplicationDeviceCredentials AsAnonymousUser([NotNull] this IApplicationUserDeviceCredentials source)
        {
            if (source == null) throw new ArgumentNullException("source");
            
            // A device is present and there is no user id, so TryGetValue gives DeviceCredentials,
            // which makes this cast hold.
            return (IApplicationDeviceCredentials)new ApplicationCredentialsProvider().GetItem(null, source.Device);
        }
    }
}
