using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.Licensing
{
	/// <summary>
	/// Represents a DLIDLib license.
	/// </summary>
	[Serializable]
	public sealed class License : SerializableReadOnlyClass
	{

		const string _UnlockFirstMsg = "Must unlock license before properties can be accessed.";

		byte[] _LicData;
		string _Licensee;
		DateTime _IssueDate;
		DateTime _ExpirationDate;
		DateTime? _LicensedAppBuildDate;
		Version _LicensedAppVersion;
		byte _LicensedAppVersionDepth;
		Version _HostAppVersion;
		byte _HostAppVersionDepth;
		List<CustomData> _CustomData;
		ApplicationInfo _AppInfo;

		bool _IssueDateAssigned;
		bool _ExpirationDateAssigned;
		bool _LicensedAppVersionDepthAssigned;
		bool _HostAppVersionDepthAssigned;

		internal License()
		{
			_CustomData = new List<CustomData>();
		}

		/// <summary>
		/// The depth of LicensedAppVersion cannot be set here; it stays unassigned, so its setter
		/// can still be called once later.
		/// </summary>
		internal License(string Licensee, DateTime IssueDate, DateTime ExpirationDate, DateTime? LicensedAppBuildDate, Version LicensedAppVersion, Version HostAppVersion, byte HostAppVersionDepth, List<CustomData> CustomData, ApplicationInfo AppInfo)
		{
			_CustomData = new List<CustomData>();
			_Licensee = Licensee;
			_IssueDate = IssueDate;
			_ExpirationDate = ExpirationDate;
			_LicensedAppBuildDate = LicensedAppBuildDate;
			_LicensedAppVersion = LicensedAppVersion;
			_HostAppVersion = HostAppVersion;
			_HostAppVersionDepth = HostAppVersionDepth;
			// The list passed in replaces the empty one made above, so a null argument leaves
			// CustomData null and later lookups throw NullReferenceException.
			_CustomData = CustomData;
			_AppInfo = AppInfo;
		}

		/// <summary>
		/// Gets the name of the entity this license is issued to.
		/// </summary>
		/// <returns></returns>
		public string Licensee {
			get {
				return _Licensee;
			}
			set {
				// Reference-type setters treat null as not yet set, so assigning null leaves the
				// value settable again.
				SetOnce(ref _Licensee, value);
			}
		}

		/// <summary>
		/// Gets the date this license was issued on.
		/// </summary>
		public DateTime IssueDate {
			get {
				return _IssueDate;
			}
			set {
				SetOnce(ref _IssueDateAssigned, ref _IssueDate, value);
			}
		}

		/// <summary>
		/// Gets the final date this license will be in effect.
		/// </summary>
		public DateTime ExpirationDate {
			get {
				return _ExpirationDate;
			}
			set {
				SetOnce(ref _ExpirationDateAssigned, ref _ExpirationDate, value);
			}
		}

		/// <summary>
		/// The build date of the host application, the one this license is provided
		/// for. This does not include a revision number, so some ambiguity may exist.
		/// For full protection use <see cref="HostAppVersion">license.HostAppVersion</see> +
		/// <see cref="HostAppVersionDepth">license.HostAppVersionDepth</see>. If that is not an option, use this property.
		/// </summary>
		public DateTime? LicensedAppBuildDate {
			get { return _LicensedAppBuildDate; }
			set { SetOnce(ref _LicensedAppBuildDate, value); }
		}

		/// <summary>
		/// The version of the licensed application. How specific this Version is
		/// is dependent on the license depth. The revision part of the number may
		/// or may not be populated depending on the value of <see cref="LicensedAppVersionDepth">license.LicensedAppVersionDepth</see>.
		/// </summary>
		/// <value>The version.</value>
		public Version LicensedAppVersion {
			get { return _LicensedAppVersion; }
			set { SetOnce(ref _LicensedAppVersion, value); }
		}

		/// <summary>
		/// Determines specificity of <see cref="LicensedAppVersion">license.LicensedAppVersion</see>. If anything other than <see cref="LicenseAppVersionDepths.Full">full</see>, the
		/// revision number of the <see cref="System.Version">Version</see> may not be populated and should not be used
		/// to check for applicable use of this license.
		/// </summary>
		/// <value>The version depth.</value>
		public byte LicensedAppVersionDepth {
			get { return _LicensedAppVersionDepth; }
			set { SetOnce(ref _LicensedAppVersionDepthAssigned, ref _LicensedAppVersionDepth, value); }
		}

		/// <summary>
		/// Gets the minimum required version the application using DLIDLib must be in order to be licensed.
		/// </summary>
		public Version HostAppVersion {
			get { return _HostAppVersion; }
			set { SetOnce(ref _HostAppVersion, value); }
		}

		/// <summary>
		/// Determines specificity of <see cref="HostAppVersion">license.HostAppVersion</see>. If anything other than <see cref="LicenseAppVersionDepths.Full">full</see>, the
		/// revision number of the <see cref="System.Version">HostAppVersion</see> may not be populated and should not be used
		/// to check for applicable use of this license.
		/// </summary>
		public byte HostAppVersionDepth {
			get { return _HostAppVersionDepth; }
			set { SetOnce(ref _HostAppVersionDepthAssigned, ref _HostAppVersionDepth, value); }
		}

		/// <summary>
		/// Gets information about the application which this license is for.
		/// </summary>
		public ApplicationInfo AppInfo {
			get {
				return _AppInfo;
			}
			set { SetOnce(ref _AppInfo, value); }
		}

		bool _CustomDataAssigned;

		/// <summary>
		/// Gets user-assigned custom data embedded in the license.
		/// </summary>
		/// <returns></returns>
		public List<CustomData> CustomData {
			get { return _CustomData; }
			// Uses its own flag rather than SetOnce, so the first assignment always counts, even
			// when it is null. A list passed through the constructor does not set this flag.
			set {
				if (_CustomDataAssigned) {
					throw new InvalidOperationException("Property is read-only.");
				} else {
					_CustomData = value;
					_CustomDataAssigned = true;
				}
			}
		}

		/// <summary>
		/// Returns True if the license has an entry for the given name.
		/// </summary>
		/// <param name="Name">The name to check for.</param>
		public bool ContainsCustomData(string Name)
		{
			foreach (CustomData cd in _CustomData) {
				// The false argument means the comparison is case-sensitive.
				if (string.Compare(cd.Name, Name, false) == 0) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Obtains a value from the license, or returns nothing.
		/// </summary>
		/// <param name="Name">The name of the custom data field to look up.</param>
		public string GetCustomData(string Name)
		{
			foreach (CustomData cd in _CustomData) {
				if (string.Compare(cd.Name, Name, false) == 0) {
					return cd.Value;
				}
			}
			return null;
		}
	}
}
