/*
 * Checks the host application's license and exposes what it grants. Each Init overload records the
 * entry assembly as the host, or the calling assembly when there is none, and initializes
 * LicenseManager with it. It then unlocks a license from the host assembly, an embedded resource,
 * a file or a byte array, and runs VerifyLicense, which throws LicensingException on the first
 * rule that fails. VerifyLicense also fills m_licensedFeatures and m_isRestricted, which
 * IsFeatureEnabled, LicenseFeatureCodes and later feature checks read. Members that read
 * LicenseManager.ActiveLicense or HostApp are therefore meant to be used after Init.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.IO;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Web;

using App;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Linq;

namespace MelmeVel.DLIDLib.Licensing
{
    public sealed partial class LicenseInfo : ILicenseProvider
    {
        #region Licensing Functions

        #region Public Functions

        /// <summary>
        /// NoInlining keeps Init as its own stack frame, so Assembly.GetCallingAssembly in the
        /// fallback names the assembly that called Init rather than one that Init was inlined into.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init()
        {

            var callingAssembly = Assembly.GetEntryAssembly();

            // GetEntryAssembly can return null, for example when the process was started from
            // unmanaged code, and the calling assembly then stands in as the host.
            var app = callingAssembly ?? Assembly.GetCallingAssembly();

            m_hostAppInfo = new ApplicationInfo(app);

            LicenseManager.Initialize(app);

            // VerifyLicense judges whether unlocking succeeded through IsLicensed and throws
            // LicensingException when it did not.
            bool unlocked = LicenseManager.Unlock(app);

            VerifyLicense();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init(Assembly ResourceAssembly, string LicenseResourceName)
        {
            var callingAssembly = Assembly.GetEntryAssembly();

            var app = callingAssembly ?? Assembly.GetCallingAssembly();

            m_hostAppInfo = new ApplicationInfo(app);

            LicenseManager.Initialize(app);

            // The license comes from the named resource in ResourceAssembly, while the host
            // recorded above is still the entry or calling assembly.
            LicenseManager.Unlock(ResourceAssembly, LicenseResourceName);

            VerifyLicense();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init(string LicenseFilename)
        {
            var callingAssembly = Assembly.GetEntryAssembly();

            var app = callingAssembly ?? Assembly.GetCallingAssembly();

            m_hostAppInfo = new ApplicationInfo(app);

            LicenseManager.Initialize(app);

            using (var fs = File.OpenRead(LicenseFilename))
            {
                // The buffer is sized to the whole file so that all of its bytes go to Unlock; the
                // stream is disposed only after VerifyLicense has run.
                var buffer = new byte[fs.Length];
                fs.Read(buffer, 0, buffer.Length);

                LicenseManager.Unlock(buffer);

                VerifyLicense();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Init(byte[] LicenseData)
        {
            var callingAssembly = Assembly.GetEntryAssembly();

            var app = callingAssembly ?? Assembly.GetCallingAssembly();

            m_hostAppInfo = new ApplicationInfo(app);

            LicenseManager.Initialize(app);

            LicenseManager.Unlock(LicenseData);

            VerifyLicense();
        }

        public bool IsLicensed => LicenseManager.IsUnlocked;


        #region License Info

        public DateTime BuildDate => m_buildDate;

        public DateTime IssueDate => LicenseManager.ActiveLicense.IssueDate;


        public DateTime ExpirationDate => LicenseManager.ActiveLicense.ExpirationDate;


        /// <summary>
        /// Gives whole days from today's date to the expiration, floored at zero. For example, an
        /// expiration at 18:00 on 10 March, checked on 7 March, is 3 days 18 hours away and gives
        /// 3, and any past date gives 0.
        /// </summary>
        public int DaysRemaining => Math.Max(0, ExpirationDate.Subtract(DateAndTime.Now.Date).Days);


        /// <summary>
        /// Returns true whatever the license contains.
        /// </summary>
        public bool IsEvaluation => true;

        public string Licensee => LicenseManager.ActiveLicense.Licensee;


        public string LicenseFeatureCodes => m_licensedFeatures;


        #endregion

        #region Derived License Info

        /// <summary>
        /// Feature codes are matched as substrings, so this is true whenever the character appears
        /// anywhere in the string that VerifyLicense stored.
        /// </summary>
        public bool IsFeatureEnabled(char Feature)
        {
            return m_licensedFeatures.Contains(Conversions.ToString(Feature));
        }

        #endregion

        #endregion

        #region Internal Functions

        /// <summary>
        /// Checks the rules in order and throws LicensingException at the first one that fails.
        /// IsLicensed comes first because every later check reads LicenseManager.ActiveLicense.
        /// With no arguments only the license itself is checked, and each code passed in must also
        /// appear in the feature string unless the license is restricted.
        /// </summary>
        internal void VerifyLicense(params string[] RequestedFeatureCodes)
        {
            if (!IsLicensed)
            {
                throw new LicensingException("License could not be verified for unknown reason.");
            }

            var os = Environment.OSVersion;


            // The issue date should be specified and less than or equal a day in the future to allow for time zone differences
            if (IssueDate.CompareTo(DateTime.MinValue) == 0)
                throw new LicensingException(string.Format("{0} Error: The date that the license was issued (IssueDate) has not been set.", SharedState.GetLibraryName()));
            // For example, at 12:00 on 5 May an issue date up to 12:00 on 6 May passes, and
            // anything later counts as a future date.
            if (IssueDate.CompareTo(DateTime.Now.AddDays(1)) > 0)
                throw new LicensingException(string.Format("{0} Error: The date that the license was issued (IssueDate) cannot be in the future.", SharedState.GetLibraryName()));

            // The build date should be specified and less than or equal a year after the issue date to allow for license updates
            if (m_buildDate.CompareTo(IssueDate.AddYears(1)) > 0)
                throw new LicensingException(string.Format("{0} Error: The license was issued (IssueDate: {1}) before the build date ({2}).", SharedState.GetLibraryName(), IssueDate.ToString(), m_buildDate.ToString()));

            // Verify that the license has not expired
            if (ExpirationDate.CompareTo(DateTime.Now) < 0)
                throw new LicensingException(string.Format("{0} Error: The license has expired (on " + ExpirationDate.ToString() + ").", SharedState.GetLibraryName()));


            // RESTRICTED
            if (LicenseManager.ActiveLicense.ContainsCustomData("MaximumRuntime"))
            {
                // The MaximumRuntime custom value becomes the feature string, and m_isRestricted
                // records whether it contains one particular code. When the key is absent,
                // m_licensedFeatures keeps whatever value it already had.
                m_licensedFeatures = LicenseManager.ActiveLicense.GetCustomData("MaximumRuntime");
                m_isRestricted = m_licensedFeatures.Contains(StringTable.GetString(9520));
            }

            // RESTRICTIONS
            if (os.Platform == PlatformID.WinCE)
            {
                // On Windows CE the feature string must contain its own specific code.
                if (!m_licensedFeatures.Contains(StringTable.GetString(15158)))
                    throw new LicensingException(string.Format("{0} Error: The license is not enabled for WindowsCE.", SharedState.GetLibraryName()));
            }

            if (IsRunningAsService)
            {
                // When running as a service, which here means inside an HTTP request, the license
                // must either be restricted or carry the service code.
                if (!(m_isRestricted || m_licensedFeatures.Contains(StringTable.GetString(22917))))
                    throw new LicensingException(string.Format("{0} Error: The license is not enabled for running as a Windows Service.", SharedState.GetLibraryName()));
            }
            else
            {
                // Outside a service, a license that carries the service code is refused unless it
                // is restricted or also carries one of two other codes.
                if (m_licensedFeatures.Contains(StringTable.GetString(22917)) && !m_isRestricted && !(m_licensedFeatures.Contains(StringTable.GetString(2577)) || m_licensedFeatures.Contains(StringTable.GetString(15173))))
                    throw new LicensingException(string.Format("{0} Error: The license is only enabled for use as a Windows Service.", SharedState.GetLibraryName()));
            }

            if (LicenseManager.ActiveLicense.ContainsCustomData("KeyExchangeChecksum"))
            {
                var licenseKeyExchangeChecksum = LicenseManager.ActiveLicense.GetCustomData("KeyExchangeChecksum");
                // The assembly-side checksum is computed before the empty check so that it can
                // appear in the error message when the license value is empty.
                var assemblyKeyExchangeChecksum = ComputeKeyExchangeChecksum();
                if (string.IsNullOrEmpty(licenseKeyExchangeChecksum))
                {
                    var qualifier = SharedState.IsDeveloperLicense() ? StringTable.GetString(23586) : StringTable.GetString(23581);
                    throw new LicensingException(string.Format("{1} Error: The license requires a key exchange ({2}), but none was found in the license.", qualifier, SharedState.GetLibraryName(), assemblyKeyExchangeChecksum));
                }

                // Verify that the license was issued for this app
                if (!VerifyKeyExchangeChecksum(licenseKeyExchangeChecksum, assemblyKeyExchangeChecksum))
                {
                    // Here the qualifier, chosen by license kind, starts the message in place of
                    // the library name.
                    var qualifier = SharedState.IsDeveloperLicense() ? StringTable.GetString(23586) : StringTable.GetString(23581);
                    throw new LicensingException(string.Format("{0} Error: The license key does not match the license key for this assembly.", qualifier));
                }
            }

            // Verify that the requested features are in the license
            foreach (string Feature in RequestedFeatureCodes)
            {
                // A restricted license lets every requested code pass. Otherwise a code passes
                // when it occurs as a substring of the feature string.
                if (!m_isRestricted && !m_licensedFeatures.Contains(Feature))
                {
                    throw new LicensingException(string.Format("{0} Error: The license does not enable the '" + Feature + "' feature.", SharedState.GetLibraryName()));
                }
            }
        }

        /// <summary>
        /// Explicit interface implementation that routes to the internal method, so callers going
        /// through ILicenseProvider get the same checks.
        /// </summary>
        void ILicenseProvider.VerifyLicense(string[] RequestedFeatureCodes)
        {
            VerifyLicense(RequestedFeatureCodes);
        }

        /// <summary>
        /// Returns DefaultValue, which is null unless one is given, when the active license has no
        /// entry for Key.
        /// </summary>
        internal string GetCustomDataOrDefault(string Key, string DefaultValue = null)
        {
            if (LicenseManager.ActiveLicense.ContainsCustomData(Key))
            {
                return LicenseManager.ActiveLicense.GetCustomData(Key);
            }
            else
            {
                return DefaultValue;
            }
        }

        /// <summary>
        /// Built from the active license on first access and cached afterwards, so a license
        /// unlocked later is not reflected. Entries stay sorted by name, and SortedList.Add throws
        /// ArgumentException if two custom data entries share a name.
        /// </summary>
        internal SortedList CustomDataList
        {
            get
            {
                if (m_customDataList == null)
                {
                    m_customDataList = new SortedList();
                    foreach (CustomData customData in LicenseManager.ActiveLicense.CustomData)
                    {
                        m_customDataList.Add(customData.Name, customData.Value);
                    }
                }
                return m_customDataList;
            }
        }

        /// <summary>
        /// The outcome is decided by the KeyMatcher in m_Rsa, using the checksum read from the
        /// license.
        /// </summary>
        private bool VerifyKeyExchangeChecksum(string otherChecksum, string myChecksum)
        {
            return m_Rsa.DoesMatch(otherChecksum, 3);
        }

        /// <summary>
        /// True while an ASP.NET HttpContext exists on the current thread, that is, while a web
        /// request is being handled; IsRunningAsService relies on this.
        /// </summary>
        private bool IsWebService()
        {
            if (HttpContext.Current != null)
            {
                return true;
            }
            return false;
        }

        #endregion

        #endregion


        #region Implementation

        #region State

        private ApplicationInfo m_hostAppInfo;

        private DateTime m_buildDate;
        /// <summary>
        /// Feature codes held as one string, filled from the MaximumRuntime custom value during
        /// VerifyLicense.
        /// </summary>
        private string m_licensedFeatures;
        /// <summary>
        /// When true, VerifyLicense lets the service rule and the requested-feature checks pass.
        /// </summary>
        private bool m_isRestricted;
        private KeyMatcher m_Rsa;

        /// <summary>
        /// Lazy cache behind CustomDataList, which stays null until the first read.
        /// </summary>
        private SortedList m_customDataList;

        #endregion

        /// <summary>
        /// Throws InvalidOperationException until one of the Init overloads has stored the host;
        /// Vendor and ToString both go through this property.
        /// </summary>
        public ApplicationInfo HostApp
        {
            get
            {
                if (m_hostAppInfo == null)
                {
                    throw new System.InvalidOperationException("You must call Init first.");
                }
                return m_hostAppInfo;
            }
        }

        public string Vendor => HostApp.Company;

        public bool IsRunningAsService => IsWebService();

        public override string ToString()
        {
            var cultureInfo = SharedState.Culture;
            const string format = @"""Licensee: {0}"", ""Issue: {1}"", ""Features: [{2}]"", ""Eval: {3}"", ""Expires: {4}"", ""Days: {5}"", {6}";

            // Reads ActiveLicense and HostApp, so it throws if called before Init. The issue date
            // is formatted ahead of time as a short date string, while the other values are
            // formatted with SharedState.Culture.
            return string.Format(cultureInfo, format, Licensee, IssueDate.ToShortDateString(), LicenseFeatureCodes, IsEvaluation.ToString(), ExpirationDate, DaysRemaining, HostApp.ToString());
        }

        #endregion
    }

    /// <summary>
    /// Thrown by VerifyLicense for each failed license rule, with a message that names the rule.
    /// </summary>
    public class LicensingException : Exception
    {
        // Constructors
        public LicensingException(string Message) : base(Message)
        {
        }

        public LicensingException(string Message, Exception InnerException) : base(Message, InnerException)
        {
        }
    }
}
