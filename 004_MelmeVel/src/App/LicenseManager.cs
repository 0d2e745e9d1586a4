/*
 * Reads an encrypted license, checks that it is authentic and applies to the running host, and
 * exposes the result through static state. Initialize must run first, because it records the
 * host's ApplicationInfo; Unlock(byte[]) throws InvalidOperationException without it. Each Unlock
 * overload only turns its source (the entry assembly, a named resource or a file) into bytes for
 * Unlock(byte[]). That method decrypts the bytes with AES, verifies an RSA/SHA-1 signature over
 * the payload, gunzips it and deserializes a License. It then checks the license against the host,
 * version, build date and issue date. Only full success sets ActiveLicense and IsUnlocked.
 */
#pragma warning disable 1591

namespace App
{
    using MelmeVel.DLIDLib.Licensing;
    using MelmeVel.DLIDLib.UnitNormalization;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Xml.Serialization;

    [StandardModule]
    internal sealed partial class LicenseManager
    {
        private static Version licensedAppVersion = Assembly.GetExecutingAssembly().GetName().Version;
        private static DateTime licensedAppBuildDate;
        private static DateTime expirationDate;
        private static ApplicationInfo hostApplicationInfo;
        private static License licenseData;
        private static bool isUnlocked = false;
        private const int AES_KEY_SIZE = 8;
        private const int AES_IV_SIZE = 20;
        private const int LEN_PREFIX = 4;

        static LicenseManager()
        {
            licensedAppVersion = Assembly.GetExecutingAssembly().GetName().Version;
            // The build date is 2000-01-01 plus Build days plus twice Revision seconds. For
            // example, Build 100 and Revision 1800 give 2000-04-10 01:00:00.
            licensedAppBuildDate = new DateTime(2000, 1, 1).AddDays((double) licensedAppVersion.Build).AddSeconds((double) ((int) (licensedAppVersion.Revision * 2)));
        }

        public static Version AssemblyVersion
        {
            get
            {
                return licensedAppVersion;
            }
        }

        public static DateTime BuildDate
        {
            get
            {
                return licensedAppBuildDate;
            }
        }

        public static License ActiveLicense
        {
            get
            {
                return licenseData;
            }
        }

        public static bool IsUnlocked
        {
            get
            {
                return isUnlocked;
            }
        }

        public static void Initialize()
        {
            // Walks from the outermost frame toward the innermost. It picks the first method whose
            // type name starts with neither StringTable prefix, so the chosen assembly is the one
            // nearest the call chain's origin.
            int fcount = new StackTrace().FrameCount;
            for (int i = fcount - 1; i >= 0; i--)
            {
                StackFrame callFrame = new StackTrace().GetFrame(i);
                
                MethodBase calledMethod = callFrame.GetMethod();
                if (!calledMethod.ReflectedType.FullName.StartsWith(StringTable.Get(191)) && !calledMethod.ReflectedType.FullName.StartsWith(StringTable.Get(206)))
                {
                    Initialize(Assembly.GetAssembly(calledMethod.ReflectedType));
                    break;
                }
            }
        }

        public static void Initialize(Assembly HostAssembly)
        {
            if (HostAssembly == null)
            {
                throw new ArgumentNullException(StringTable.Get(281));
            }
            // Unlock(byte[]) needs this value and compares the license's AppInfo against it.
            hostApplicationInfo = new ApplicationInfo(HostAssembly);
        }

        public static bool Unlock()
        {
            return Unlock(Assembly.GetEntryAssembly());
        }

        public static bool Unlock(Assembly ResourceAssembly)
        {
            return Unlock(ResourceAssembly, StringTable.Get(306));
        }

        public static bool Unlock(Assembly ResourceAssembly, string ResourceName)
        {
            // Cleared first, so any exception leaves the manager locked.
            isUnlocked = false;
            Stream ResourceStream = null;
            try
            {
                ResourceStream = ResourceAssembly.GetManifestResourceStream(ResourceName);
                if (ResourceStream == null)
                {
                    throw new ArgumentException(StringTable.Get(384));
                }
                if (ResourceStream.Length <= 0L)
                {
                    throw new ArgumentException(StringTable.Get(327));
                }
                // The checked cast throws OverflowException for resources longer than int.MaxValue
                // bytes. The whole resource is read in one Read call.
                byte[] resourceData = new byte[checked((int) ResourceStream.Length)];
                ResourceStream.Read(resourceData, 0, checked((int) ResourceStream.Length));
                return Unlock(resourceData);
            }
            finally
            {
                if (ResourceStream != null)
                {
                    ResourceStream.Dispose();
                }
            }
        }

        public static bool Unlock(string LicenseFilename)
        {
            isUnlocked = false;
            if (!File.Exists(LicenseFilename))
            {
                throw new ArgumentException(StringTable.Get(453));
            }
            return Unlock(File.ReadAllBytes(LicenseFilename));
        }
        
        public static bool Unlock(byte[] LicenseData)
        {
            // Reset before validation. On any failure licenseData keeps its previous value, but
            // IsUnlocked reports false.
            isUnlocked = false;
            if (hostApplicationInfo == null)
            {
                throw new InvalidOperationException(StringTable.Get(514));
            }
            if ((LicenseData == null) || (LicenseData.Length == 0))
            {
                throw new ArgumentNullException(StringTable.Get(633));
            }
            byte[] payload = null;
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    AesCryptoServiceProvider provider = new AesCryptoServiceProvider();
                    PasswordKeyDeriver keyDeriver = new PasswordKeyDeriver(32);
                    provider.Padding = PaddingMode.PKCS7;
                    // The AES key is derived from the executing assembly's simple name and the IV
                    // from its public key. Only a license encrypted against this same assembly
                    // identity will decrypt, and bad padding surfaces as CryptographicException
                    // from FlushFinalBlock.
                    provider.Key = keyDeriver.GetBytes(Assembly.GetExecutingAssembly().GetName().Name, unchecked(provider.KeySize / 8));
                    provider.IV = keyDeriver.GetBytes(Assembly.GetExecutingAssembly().GetName().GetPublicKey(), unchecked(provider.BlockSize / 8));
                    CryptoStream cs = new CryptoStream((Stream) memoryStream, provider.CreateDecryptor(), CryptoStreamMode.Write);
                    try
                    {
                        cs.Write(LicenseData, 0, LicenseData.Length);
                        cs.FlushFinalBlock();
                        // The decrypted layout is payload, then signature, then a 4-byte signature
                        // length read with BitConverter. For example, 300 decrypted bytes ending
                        // in the value 128 give a 128-byte signature and a 300-128-4 = 168-byte
                        // payload.
                        memoryStream.Position = memoryStream.Length - 4L;
                        byte[] prefixData = new byte[4];
                        memoryStream.Read(prefixData, 0, 4);
                        // (n-1)+1 is simply n, so this array holds exactly the signature length
                        // from the trailer.
                        byte[] signature = new byte[unchecked((BitConverter.ToInt32(prefixData, 0) - 1) + 1)];
                        payload = new byte[unchecked(((int) (((memoryStream.Length - signature.Length) - 4L) - 1L)) + 1)];
                        memoryStream.Position = 0L;
                        memoryStream.Read(payload, 0, payload.Length);
                        // Reading continues from where the payload read stopped, so the signature
                        // comes from the bytes directly after the payload.
                        int num3 = memoryStream.Read(signature, 0, signature.Length);
                        RSACryptoServiceProvider.UseMachineKeyStore = false;
                        RSACryptoServiceProvider provider2 = new RSACryptoServiceProvider();
                        try
                        {
                            // The verifying key is built from the executing assembly's own public
                            // key. Import failures are rethrown as LicensingException without the
                            // inner exception.
                            RSAParameters parameters = RSAKeyFromPublicKey(Assembly.GetExecutingAssembly().GetName().GetPublicKey());
                            provider2.ImportParameters(parameters);
                        }
                        catch (ArgumentNullException argNullEx)
                        {
                            ProjectData.SetProjectError(argNullEx);
                            ArgumentNullException projectError = argNullEx;
                            throw new LicensingException(StringTable.Get(656));
                        }
                        catch (Exception exception)
                        {
                            ProjectData.SetProjectError(exception);
                            Exception ex = exception;
                            throw new LicensingException(StringTable.Get(757));
                        }
                        // Verification hashes the payload with SHA-1. A mismatch is raised as
                        // CryptographicException so the outer handler wraps it like a decryption
                        // failure.
                        if (!provider2.VerifyData(payload, (object) new SHA1CryptoServiceProvider(), signature))
                        {
                            throw new CryptographicException();
                        }
                    }
                    finally
                    {
                        if (cs != null)
                        {
                            cs.Dispose();
                        }
                    }
                }
            }
            catch (CryptographicException cryptographicException)
            {
                ProjectData.SetProjectError(cryptographicException);
                CryptographicException cryptEx = cryptographicException;
                // Unlike the other wraps here, this one keeps the cryptographic error as the inner
                // exception.
                throw new LicensingException(StringTable.Get(842), cryptEx);
            }
            License unlockedLicense;
            try
            {
                using (MemoryStream memoryStream = new MemoryStream(payload))
                {
                    byte[] buffer;
                    int num4;
                    int count;
                    List<byte> buffer2 = new List<byte>();
                    // Decompresses in 512-byte chunks. A short read shrinks the buffer to the
                    // bytes actually read, so AddRange never appends stale data.
                    num4 = 0x200;
                    buffer = new byte[unchecked(num4 - 1) + 1];
                    GZipStream unzipper = new GZipStream(memoryStream, CompressionMode.Decompress, true);
                    try
                    {
                        do
                        {
                            count = unzipper.Read(buffer, 0, buffer.Length);
                            if (count == 0)
                            {
                                break;
                            }
                            if (count < buffer.Length)
                            {
                                buffer = (byte[]) Utils.CopyArray((Array) buffer, new byte[unchecked(count - 1) + 1]);
                            }
                            buffer2.AddRange(buffer);
                        }
                        while (count == num4);
                    }
                    finally
                    {
                        if (unzipper != null)
                        {
                            unzipper.Dispose();
                        }
                    }
                    XmlSerializer ser = new XmlSerializer(typeof(License));
                    MemoryStream memoryStream2 = new MemoryStream(buffer2.ToArray());
                    try
                    {
                        unlockedLicense = (License) ser.Deserialize(memoryStream2);
                    }
                    finally
                    {
                        if (memoryStream2 != null)
                        {
                            memoryStream2.Dispose();
                        }
                    }
                }
            }
            catch (Exception exception2)
            {
                ProjectData.SetProjectError(exception2);
                Exception e = exception2;
                // Corrupt gzip data and malformed XML both end here as one LicensingException, and
                // the original error is dropped.
                throw new LicensingException(StringTable.Get(974));
            }
            // A license with no AppInfo is accepted for any host; otherwise CompareObject must
            // match it to the host recorded by Initialize.
            if ((unlockedLicense.AppInfo != null) && !CompareObject(unlockedLicense, hostApplicationInfo))
            {
                throw new LicensingException(StringTable.Get(1091) + unlockedLicense.AppInfo.ToString() + StringTable.Get(1208) + hostApplicationInfo.ToString());
            }
            // Skipped when the license names no version. Otherwise CompareVersion compares the two
            // versions using the license's depth value.
            if ((unlockedLicense.LicensedAppVersion != null) && !CompareVersion(unlockedLicense.LicensedAppVersion, licensedAppVersion, unlockedLicense.LicensedAppVersionDepth))
            {
                throw new LicensingException(string.Format(StringTable.Get(1247), unlockedLicense.LicensedAppVersion.ToString(), licensedAppVersion));
            }
            if (unlockedLicense.LicensedAppBuildDate != null)
            {
                // Rejects hosts built after the license's build date, using the date decoded from
                // this assembly's version.
                if (DateTime.Compare(licensedAppBuildDate, unlockedLicense.LicensedAppBuildDate.Value) > 0)
                {
                    throw new LicensingException(string.Format(StringTable.Get(1395), unlockedLicense.LicensedAppBuildDate.Value.ToShortDateString(), licensedAppBuildDate.ToShortDateString()));
                }
            }
            // Set before the issue-date check, so a license rejected there still leaves its
            // expiration date in this field.
            expirationDate = unlockedLicense.ExpirationDate;
            // A license whose issue date is later than the local clock is refused.
            if (DateTime.Compare(unlockedLicense.IssueDate, DateTime.Now) > 0)
            {
                throw new LicensingException(StringTable.Get(1595));
            }
            licenseData = unlockedLicense;
            isUnlocked = true;
            return isUnlocked;
        }
    }
}
