using System;
using System.Linq;
using System.Security.Cryptography;
using MelmeVel.DLIDLib.Licensing;

namespace DriverLicense
{
    internal sealed partial class LicenseManager
    {
        /// <summary>
        /// RSA key of a strong-name public key blob: a 12-byte signature header and an 8-byte blob
        /// header (BlobHeaderLength 20), then "RSA1" and the bit length (HeaderLength 8), the
        /// exponent (ExponentLength 4) and the modulus, all little-endian. An assembly without a
        /// strong name has no key.
        /// </summary>
        private static RSAParameters GetRSAParameters(byte[] PublicKey)
        {
            if (PublicKey == null || PublicKey.Length == 0)
                throw new ArgumentNullException(nameof(PublicKey));
            int bits = BitConverter.ToInt32(PublicKey, BlobHeaderLength + 4);
            int exponentAt = BlobHeaderLength + HeaderLength;
            RSAParameters parameters = new RSAParameters();
            parameters.Exponent = PublicKey.Skip(exponentAt).Take(ExponentLength).Reverse().SkipWhile(b => b == 0).ToArray();
            parameters.Modulus = PublicKey.Skip(exponentAt + ExponentLength).Take(bits / 8).Reverse().ToArray();
            return parameters;
        }

        /// <summary>The licence names the host by product and company.</summary>
        private static bool compareAppInfo(License License, ApplicationInfo Host)
        {
            return string.Equals(License.AppInfo.Product, Host.Product, StringComparison.OrdinalIgnoreCase)
                && string.Equals(License.AppInfo.Company, Host.Company, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The first Depth parts (major, minor, build, revision) must be equal.</summary>
        private static bool compareAppVersions(Version Licensed, Version Actual, byte Depth)
        {
            int[] a = { Licensed.Major, Licensed.Minor, Licensed.Build, Licensed.Revision };
            int[] b = { Actual.Major, Actual.Minor, Actual.Build, Actual.Revision };
            return a.Take(Math.Min((int)Depth, 4)).SequenceEqual(b.Take(Math.Min((int)Depth, 4)));
        }
    }
}
