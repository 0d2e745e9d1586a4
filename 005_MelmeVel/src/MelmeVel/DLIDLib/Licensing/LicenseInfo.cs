using MelmeVel.DLIDLib;
using DriverLicense;
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace MelmeVel.DLIDLib.Licensing
{
	/// <summary>
	/// Provides access to read current license information and initialize DLIDLib with a license.
	/// </summary>
	public sealed class LicenseInfo : ILicenseProvider
	{
		ApplicationInfo _HostApp;
		DateTime _BuildDate;
		string _LicenseFeatureCodes;
		bool _hasServicePermissions;
		HardwareMatcher _HardwareMatcher;
		private SortedList _spCachedCustomData;

		/// <summary>
		///  Gets whether the current license is valid and if the appliation is licensed.
		/// </summary>
		public bool IsLicensed {
			get {
				return LicenseManager.IsUnlocked;
			}
		}

		/// <summary>
		/// Gets the detected build date of the application using DLIDLib. This date
		/// controls the expiration of updates, if such a mechanism is built into the
		/// licensing scheme.
		/// </summary>
		/// <returns></returns>
		public DateTime BuildDate {
			get { return _BuildDate; }
		}

		/// <summary>
		/// Gets the date the current <see cref="License">License</see> was issued.
		/// </summary>
		public DateTime IssueDate {
			get {
				return LicenseManager.CurrentLicense.IssueDate;
			}
		}

		/// <summary>
		/// Gets the date that the current <see cref="License">License</see> becomes invalid.
		/// </summary>
		public DateTime ExpirationDate {
			get {
				return LicenseManager.CurrentLicense.ExpirationDate;
			}
		}

		/// <summary>
		/// Gets the number of days remaining before the current <see cref="License">License</see> invalidates.
		/// </summary>
		public int DaysRemaining {
			get {
				// Counts whole days from today's midnight and never goes below zero, e.g. an
				// expiry of the 10th at 00:00 read on the 7th gives 3.
				return Math.Max(0, ExpirationDate.Subtract(DateAndTime.Now.Date).Days);
			}

		}

		/// <summary>
		/// Gets whether the current license was issued for a trial.
		/// </summary>
		public bool IsEvaluation {
			get {
				return true;
			}
		}

		/// <summary>
		/// Gets the license recipient or owner.
		/// </summary>
		public string Licensee {
			get {
				return LicenseManager.CurrentLicense.Licensee;
			}
		}

		/// <summary>
		/// Gets the license's enabled feature codes.
		/// </summary>
		public string LicenseFeatureCodes {
			get {
				return _LicenseFeatureCodes;
			}
		}

		/// <summary>
		/// Gets information about the app hosting DLIDLib.
		/// </summary>
		/// <returns></returns>
		public ApplicationInfo HostApp {
			get {
				if (_HostApp == null)
				{
					throw new InvalidOperationException("DLIDLib has not been initialized yet!");
				}
				return _HostApp;
			}
		}

		/// <summary>
		/// Gets the vendor's company name.
		/// </summary>
		public string Vendor {
			get {
				return HostApp.Company;
			}
		}

		/// <summary>
		/// Gets whether the application is being run as an NT service.
		/// </summary>
		public bool IsRunningAsService {
			get {
				return IsCurrentProcessWinService();
			}
		}

		/// <summary>
		/// Verifies the license. Required to use the DLIDLib's output. DLIDLib runs unlicensed if this method can't be called.
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Init()
		{
			// Init is marked NoInlining so that GetCallingAssembly reports the caller's assembly
			// and not this one.
			Assembly callingAsm = Assembly.GetCallingAssembly();
			_HostApp = new ApplicationInfo(callingAsm);
			LicenseManager.Initialize(callingAsm);
			LicenseManager.Unlock(callingAsm);
			VerifyLicense();
		}

		/// <summary>
		/// Verifies the license. Required to use the DLIDLib's output. DLIDLib runs unlicensed if this method can't be called.
		/// </summary>
		/// <param name="ResourceAssembly">The resource assembly (DLL) that contains the embedded license file.</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Init(Assembly ResourceAssembly, string LicenseResourceName)
		{
			
			Assembly callingAsm = Assembly.GetCallingAssembly();
			_HostApp = new ApplicationInfo(callingAsm);
			LicenseManager.Initialize(callingAsm);
			LicenseManager.Unlock(ResourceAssembly, LicenseResourceName);
			VerifyLicense();
		}

		/// <summary>
		/// Verifies the license. Required to use the DLIDLib's output. DLIDLib runs unlicensed if this method can't be called.
		/// </summary>
		/// <param name="LicenseFilename">The filename of the license.</param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Init(string LicenseFilename)
		{
			Assembly callingAsm = Assembly.GetCallingAssembly();
			_HostApp = new ApplicationInfo(callingAsm);
			LicenseManager.Initialize(callingAsm);
			using (FileStream fs = File.OpenRead(LicenseFilename)) {
				// Reads the whole file in one buffer of length fs.Length. A single Read call is
				// assumed to fill it.
				byte[] LicData = new byte[(int)(fs.Length - 1) + 1];
				fs.Read(LicData, 0, LicData.Length);
				LicenseManager.Unlock(LicData);
				VerifyLicense();
			}
		}

		/// <summary>
		/// Verifies the license. Required to use the DLIDLib's output. DLIDLib runs unlicensed if this method can't be called.
		/// </summary>
		/// <param name="LicenseData">A byte array containing the license data.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Init(byte[] LicenseData)
		{
			Assembly callingAsm = Assembly.GetCallingAssembly();
			_HostApp = new ApplicationInfo(callingAsm);
			LicenseManager.Initialize(callingAsm);
			LicenseManager.Unlock(LicenseData);
			VerifyLicense();
		}

		/// <summary>
		/// Determines if the specified feature is enabled currently.
		/// </summary>
		/// <param name="Feature">The feature id.</param>
		/// <returns></returns>
		public bool IsFeatureEnabled(char Feature)
		{
			return _LicenseFeatureCodes.Contains(Feature.ToString());
		}

		/// <summary>
		/// Order matters: the feature codes are loaded from custom data before the platform and
		/// service checks read them. If the license has no feature-code entry, _LicenseFeatureCodes
		/// stays null and those checks throw NullReferenceException.
		/// </summary>
		internal void VerifyLicense(params string[] RequestedFeatureCodes)
		{
			if (!LicenseManager.IsUnlocked) {
				throw new LicensingException("System is unlicensed.");
			}

			OperatingSystem os = System.Environment.OSVersion;
			// This check runs before the feature codes of the current license are read, so
			// _hasServicePermissions still holds its value from an earlier call. On a first call
			// on a platform other than WinCE, it always throws.
			if (os.Platform != PlatformID.WinCE && !_hasServicePermissions) {
				throw new InvalidOperationException(string.Format("License for {0} is not valid for service mode, because 1) OS is not WinNT and 2) Service mode is disabled in the license.", LicensingModule.GetEnvironmentName()));
			}

			License lic = LicenseManager.CurrentLicense;

			if (DateTime.Compare(IssueDate, DateTime.MinValue) == 0) {
				throw new LicensingException(string.Format("License is invalid for {0} because the issue date was not in it!", LicensingModule.GetEnvironmentName()));
			} else {
				// The issue date may be up to one day ahead of the local clock.
				if (DateTime.Compare(IssueDate, DateTime.Now.AddDays(1)) > 0) {
					throw new LicensingException(string.Format("License is invalid for {0} because the issue date is in the future.", LicensingModule.GetEnvironmentName()));
				}
				// _BuildDate is never assigned here, so it stays at DateTime.MinValue and this
				// check cannot fail.
				if (DateTime.Compare(_BuildDate, IssueDate.AddYears(1)) > 0) {
					throw new LicensingException(string.Format("License is invalid for {0} because the build date is more than a year after the issue date.\r\nIssue Date: {1}\r\nBuild Date: {2}", LicensingModule.GetEnvironmentName(), IssueDate.ToString(), _BuildDate.ToString()));
				}
			}

			// The expiry is compared against the current time of day, unlike DaysRemaining, which
			// uses the date alone.
			if (DateTime.Compare(ExpirationDate, DateAndTime.Now) < 0) {
				throw new LicensingException(string.Format("License has expired on " + ExpirationDate.ToString() + EmbeddedResources.GetString(23325), LicensingModule.GetEnvironmentName()));
			}

			
			if (lic.ContainsCustomData(EmbeddedResources.GetString(23457))) {
				_LicenseFeatureCodes = lic.GetCustomData(EmbeddedResources.GetString(23457));
				_hasServicePermissions = _LicenseFeatureCodes.Contains(EmbeddedResources.GetString(9539));
			}

			if (os.Platform == PlatformID.WinCE && !_LicenseFeatureCodes.Contains(EmbeddedResources.GetString(15169))) {
				throw new LicensingException(string.Format("License for {0} is not enabled for Windows platform.", LicensingModule.GetEnvironmentName()));
			}

			if (IsRunningAsService) {
				if (!_hasServicePermissions) {
					if (!_LicenseFeatureCodes.Contains(EmbeddedResources.GetString(23670))) {
						throw new LicensingException(string.Format("License for {0} is not enabled for NT service mode.", LicensingModule.GetEnvironmentName()));
					}
				}
			} else {

				if (_LicenseFeatureCodes.Contains(EmbeddedResources.GetString(23670))) {
					if (!_hasServicePermissions) {
						if (!_LicenseFeatureCodes.Contains(EmbeddedResources.GetString(2596))) {
							if (!_LicenseFeatureCodes.Contains(EmbeddedResources.GetString(15184))) {
								throw new LicensingException(string.Format("License for {0} is not enabled for non-service, non-tray, non-NT-service Windows applications.", LicensingModule.GetEnvironmentName()));
							}
						}
					}
				}

			}

			if (lic.ContainsCustomData(EmbeddedResources.GetString(24031))) {
				string requiredHWFingerprint, captureClientHWFP;
				requiredHWFingerprint = lic.GetCustomData(EmbeddedResources.GetString(24031));
				captureClientHWFP = GetCaptureClientHardwareFingerprint();
				// A hardware key that is present but empty throws rather than being skipped as
				// unbound.
				if (string.IsNullOrEmpty(requiredHWFingerprint)) {
					throw new LicensingException(string.Format("License for {0} is hardware-locked, but no hardware fingerprint data was embedded.{1}{2}", (LicensingModule.UseAlternateLabel() ? EmbeddedResources.GetString(24339) : EmbeddedResources.GetString(24334)), LicensingModule.GetEnvironmentName(), captureClientHWFP));
				}
				if (!CompareHardwareFingerprints(requiredHWFingerprint, captureClientHWFP)) {
					throw new LicensingException(string.Format("License for {0} is hardware-locked, but didn't match the fingerprint of the current hardware.", (LicensingModule.UseAlternateLabel() ? EmbeddedResources.GetString(24339) : EmbeddedResources.GetString(24334))));
				}
			}

			// Holding service permissions lets every requested feature pass without a check.
			if (RequestedFeatureCodes.Length > 0) {
				foreach (string feature in RequestedFeatureCodes) {
					if (!_hasServicePermissions && !_LicenseFeatureCodes.Contains(feature)) {
						throw new LicensingException("Requested Feature ('" + feature + "') is not enabled for " + LicensingModule.GetEnvironmentName() + ".");
					}
				}
			}

			lic = null;
		}

		void ILicenseProvider.VerifyLicense(string[] RequestedFeatureCodes)
		{
			VerifyLicense(RequestedFeatureCodes);
		}

		internal string GetCustomDataOrDefault(string name, string defaultValue = null)
		{
			string value = null;
			if (LicenseManager.CurrentLicense.ContainsCustomData(name)) {
				value = LicenseManager.CurrentLicense.GetCustomData(name);
			} else {
				value = defaultValue;
			}
			return value;
		}

		/// <summary>
		/// Built once from the license current at first access and cached; a later license is not
		/// reflected. SortedList.Add throws on duplicate names.
		/// </summary>
		internal System.Collections.SortedList CustomDataSorted {
			get {
				if ((_spCachedCustomData == null))
				{
					_spCachedCustomData = new SortedList();
					foreach (CustomData cd in LicenseManager.CurrentLicense.CustomData)
					{
						_spCachedCustomData.Add(cd.Name, cd.Value);
					}
				}
				return _spCachedCustomData;
			}
		}

		#region HW Binding Methods

		private string GetCaptureClientHardwareFingerprint()
		{
			string value;
			try {
				value = HWBinding.CreateFingerprint();
			} catch (ContextualException ex) {
				throw new LicensingException(string.Format("License for {0} is hardware-locked, but hardware couldn't be profiled for comparison.", LicensingModule.GetEnvironmentName()), ex);
			}
			return value;
		}

		private bool CompareHardwareFingerprints(string RequiredHWFP, string CaptureClientHWFP)
		{
			// An empty or null value on either side never matches; the comparison is exact and
			// case-sensitive.
			if (string.IsNullOrEmpty(RequiredHWFP) || string.IsNullOrEmpty(CaptureClientHWFP) || string.Compare(RequiredHWFP, CaptureClientHWFP, StringComparison.Ordinal) != 0)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		#endregion

		#region Service Stuff

		private bool IsCurrentProcessWinService()
		{
			return false;
		}

		#endregion

		#region Misc

		public override string ToString()
		{
			return string.Format(LicensingModule.Culture, "DLIDLib {0}\r\nIssued: {1}\r\nEnabled Features: {2}\r\nEvaluation: {3}\r\nExpires: {4} ({5} days remaining)\r\nApplication: {6}", Licensee, IssueDate.ToShortDateString(), LicenseFeatureCodes, IsEvaluation.ToString(), ExpirationDate, DaysRemaining, HostApp.ToString());
		}

		#endregion
	}
}
