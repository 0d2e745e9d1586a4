/*
 * Holds process-wide licensing state: the assembly version and build date computed once, the host
 * application info set by Initialize, and the license accepted by Unlock. Unlock takes license
 * bytes from a manifest resource, a file or an array, and all paths lead to the byte-array
 * overload. That overload decrypts the bytes with Rijndael using keys derived from this assembly's
 * name and public key, and verifies an RSA/SHA-1 signature stored after the payload. It then
 * unzips the signed payload, deserialises it as XML into a License, and checks the app info,
 * version, build date and issue date. Initialize must run before Unlock(byte[]).
 */
namespace DriverLicense
{
    using MelmeVel.DLIDLib.Licensing;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Xml;
    using System.Xml.Serialization;

    [StandardModule]
    internal sealed partial class LicenseManager
    {
        private const int HeaderLength = 8;
        private const int BlobHeaderLength = 20;
        private const int ExponentLength = 4;
        private static Version version;
        private static DateTime buildDate;
        private static DateTime expirationDate;
        private static ApplicationInfo appInfo;
        private static License currentLicense;
        private static bool unlocked;

        /// <summary>
        /// Treats the version's Build as days after a fixed epoch and its Revision as two-second
        /// units, matching .NET's automatic build numbering. Example: Build 10 and Revision 1800
        /// give the epoch plus 10 days and 1 hour.
        /// </summary>
        static LicenseManager()
        {
            version = Assembly.GetExecutingAssembly().GetName().Version;
            DateTime epoch = new DateTime(0x7d0, 1, 1);
            buildDate = epoch.AddDays((double) version.Build).AddSeconds((double) (version.Revision * 2));
        }

        public static Version BuildVersion
        {
            get
            {
                return version;
            }
        }

        public static DateTime BuildDate
        {
            get
            {
                return buildDate;
            }
        }

        public static License CurrentLicense
        {
            get
            {
                return currentLicense;
            }
        }

        public static bool IsUnlocked
        {
            get
            {
                return unlocked;
            }
        }

        public static void Initialize(Assembly HostAssembly)
        {
            if (HostAssembly == null)
            {
                throw new ArgumentNullException(EmbeddedResources.hz(300));
            }
            appInfo = new ApplicationInfo(HostAssembly);
        }

        public static bool Unlock(Assembly ResourceAssembly)
        {
            return Unlock(ResourceAssembly, EmbeddedResources.hz(0x145));
        }

        public static bool Unlock(Assembly ResourceAssembly, string ResourceName)
        {
            // Every Unlock overload first clears unlocked, so a failed attempt leaves IsUnlocked
            // false even after an earlier success. currentLicense is not cleared.
            unlocked = false;
            using (Stream stream = ResourceAssembly.GetManifestResourceStream(ResourceName))
            {
                if (stream == null)
                {
                    throw new ArgumentException(EmbeddedResources.hz(0x193));
                }
                if (stream.Length <= 0L)
                {
                    throw new ArgumentException(EmbeddedResources.hz(0x15a));
                }
                byte[] LicenseData = new byte[(checked((int)(stream.Length - 1L))) + 1];
                stream.Read(LicenseData, 0, checked((int)stream.Length));
                return Unlock(LicenseData);
            }
        }

        public static bool Unlock(string LicenseFilename)
        {
            unlocked = false;
            if (!File.Exists(LicenseFilename))
            {
                throw new ArgumentException(EmbeddedResources.hz(0x1d8));
            }
            byte[] LicenseData = DateParsing.lr(LicenseFilename);
            return Unlock(LicenseData);
        }

        public static bool Unlock(byte[] LicenseData)
        {
            unlocked = false;
            // appInfo is set only by Initialize, which must therefore be called first.
            if (appInfo == null)
            {
                throw new InvalidOperationException(EmbeddedResources.hz(0x215));
            }
            if ((LicenseData == null) || (LicenseData.Length == 0))
            {
                throw new ArgumentNullException(EmbeddedResources.hz(0x28c));
            }
            byte[] payload;
            License license;
            try
            {
                using (MemoryStream output = new MemoryStream())
                {
                    RijndaelManaged managed = new RijndaelManaged();
                    // Both values come from 32-iteration derivation. The key uses this assembly's
                    // simple name, sized KeySize/8 (32 bytes at Rijndael's default 256 bits). The
                    // IV uses its public key, sized BlockSize/8 (16 bytes).
                    KeyDeriver deriver = new KeyDeriver(0x20);
                    managed.Padding = PaddingMode.PKCS7;
                    managed.Key = deriver.GetBytes(Assembly.GetExecutingAssembly().GetName().Name, managed.KeySize / 8);
                    managed.IV = deriver.GetBytes(Assembly.GetExecutingAssembly().GetName().GetPublicKey(), managed.BlockSize / 8);
                    // In Write mode the decrypted bytes land in output, and FlushFinalBlock
                    // removes the PKCS7 padding before the layout is read.
                    using (CryptoStream decryptor = new CryptoStream(output, managed.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        decryptor.Write(LicenseData, 0, LicenseData.Length);
                        decryptor.FlushFinalBlock();
                        // The plaintext is laid out as payload, signature, then a 4-byte signature
                        // length. Example: 1000 plaintext bytes ending in length 128 give an
                        // 868-byte payload followed by a 128-byte signature.
                        output.Position = output.Length - 4L;
                        byte[] lengthBytes = new byte[4];
                        output.Read(lengthBytes, 0, 4);
                        byte[] signature = new byte[(checked(BitConverter.ToInt32(lengthBytes, 0) - 1)) + 1];
                        payload = new byte[(checked((int)((output.Length - signature.Length) - 4L - 1L))) + 1];
                        output.Position = 0L;
                        output.Read(payload, 0, payload.Length);
                        output.Read(signature, 0, signature.Length);
                        // Makes the RSA provider use the user key store rather than the machine
                        // store.
                        RSACryptoServiceProvider.UseMachineKeyStore = false;
                        RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
                        try
                        {
                            // The RSA key comes from this assembly's public key. Import failures
                            // map to two different LicensingException messages.
                            RSAParameters parameters = GetRSAParameters(Assembly.GetExecutingAssembly().GetName().GetPublicKey());
                            provider.ImportParameters(parameters);
                        }
                        catch (ArgumentNullException)
                        {
                            throw new LicensingException(EmbeddedResources.hz(0x2a3));
                        }
                        catch (Exception)
                        {
                            throw new LicensingException(EmbeddedResources.hz(0x308));
                        }
                        // A failed signature check raises CryptographicException, which the outer
                        // catch wraps together with any decryption errors.
                        if (!provider.VerifyData(payload, new SHA1CryptoServiceProvider(), signature))
                        {
                            throw new CryptographicException();
                        }
                    }
                }
            }
            catch (CryptographicException ex)
            {
                throw new LicensingException(EmbeddedResources.hz(0x35d), ex);
            }
            try
            {
                using (MemoryStream compressed = new MemoryStream(payload))
                {
                    int read;
                    List<byte> collection = new List<byte>();
                    // Reads in 512-byte chunks. A short read shrinks the chunk so AddRange appends
                    // only the bytes actually read, and the loop stops after a zero-length or
                    // short read.
                    int chunkSize = 0x200;
                    byte[] chunk = new byte[(checked(chunkSize - 1)) + 1];
                    using (GZipStream gzip = new GZipStream(compressed, CompressionMode.Decompress, true))
                    {
                        do
                        {
                            read = gzip.Read(chunk, 0, chunk.Length);
                            if (read == 0)
                            {
                                break;
                            }
                            if (read < chunk.Length)
                            {
                                chunk = (byte[]) Utils.CopyArray(chunk, new byte[(checked(read - 1)) + 1]);
                            }
                            collection.AddRange(chunk);
                        }
                        while (read == chunkSize);
                    }
                    XmlSerializer serializer = new XmlSerializer(typeof(License));
                    using (MemoryStream xml = new MemoryStream(collection.ToArray()))
                    {
                        // DTD processing is prohibited and no resolver is set, so the XML cannot
                        // pull in external entities.
                        XmlReaderSettings settings = new XmlReaderSettings();
                        settings.DtdProcessing = DtdProcessing.Prohibit;
                        settings.XmlResolver = null;
                        using (XmlReader reader = XmlReader.Create(xml, settings))
                        {
                            license = (License)serializer.Deserialize(reader);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw new LicensingException(EmbeddedResources.hz(0x3e1));
            }
            // Each restriction applies only if the license sets it. A null AppInfo, a null
            // LicensedAppVersion or no build date leaves that check out.
            if (license.AppInfo != null && !compareAppInfo(license, appInfo))
            {
                throw new LicensingException(EmbeddedResources.hz(0x456) + license.AppInfo.ToString() + EmbeddedResources.hz(0x4cb) + appInfo.ToString());
            }
            if (license.LicensedAppVersion != null && !compareAppVersions(license.LicensedAppVersion, version, license.LicensedAppVersionDepth))
            {
                throw new LicensingException(string.Format(EmbeddedResources.hz(0x4f2), license.LicensedAppVersion.ToString(), version));
            }
            // Rejects builds whose build date is later than the licensed build date.
            if (license.LicensedAppBuildDate.HasValue && (DateTime.Compare(buildDate, license.LicensedAppBuildDate.Value) > 0))
            {
                throw new LicensingException(string.Format(EmbeddedResources.hz(0x586), license.LicensedAppBuildDate.Value.ToShortDateString(), buildDate.ToShortDateString()));
            }
            expirationDate = license.ExpirationDate;
            // A license whose issue date is later than the local clock's current time is rejected.
            if (license.IssueDate.CompareTo(DateTime.Now) > 0)
            {
                throw new LicensingException(EmbeddedResources.hz(0x64e));
            }
            currentLicense = license;
            unlocked = true;
            return unlocked;
        }
    }
}
