/*
 * Holds the data of an application license: licensee, issue and expiration dates, licensed and
 * host application versions with their depths, application info and a list of named custom values.
 * A license is either built empty and filled through setters that each go through the base class's
 * SetOnce, or built whole by the internal constructor that writes fields directly. Value-type
 * fields pair with bool flags because their defaults cannot mark them unset. Custom values are
 * looked up by name with a linear scan.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;

namespace MelmeVel.DLIDLib.Licensing
{
    /// <summary>
    /// Contains a representation of an application license, as well as properties to get the
    /// data contained in the license.
    /// </summary>
    [Serializable]
    public sealed class License : SerializableReadOnlyClass
    {
        const string _UnlockFirstMsg = "Must unlock license before properties can be accessed.";

        private byte[] _LicData;
        private string _Licensee;
        private DateTime _IssueDate;
        private DateTime _ExpirationDate;
        private DateTime? _LicensedAppBuildDate;
        private Version _LicensedAppVersion;
        private byte _LicensedAppVersionDepth;
        private Version _HostAppVersion;
        private byte _HostAppVersionDepth;
        private List<CustomData> _CustomData;
        private ApplicationInfo _AppInfo;


        // Used locally and have no corresponding property.
        private bool _IssueDateSet;
        /// <summary>
        /// Each flag pairs with a value-type field whose default value cannot show whether it was
        /// assigned; the setters pass both to SetOnce.
        /// </summary>
        private bool _ExpirationSet;
        private bool _LicensedAppVersionDepthSet;
        private bool _HostAppVersionDepthSet;
        private bool _CustomDataSet;

        #region Constructors

        // normal license creation
        internal License()
        {
            // A fresh license starts with an empty list, so the lookup methods find nothing
            // instead of failing.
            _CustomData = new List<CustomData>();
        }

        /// <summary>Used internally to create a 'post-validated' image.</summary>
        internal License(string Licensee, DateTime Issued, DateTime Expires, DateTime? LicensedAppBuildDate, Version LicensedAppVersion, Version HostAppVersion, byte Depth, List<CustomData> CustomData, ApplicationInfo AppInfo)
        {
            // This list is replaced by the argument a few lines below; a null argument makes the
            // lookup methods throw when they iterate.
            this._CustomData = new List<CustomData>();

            _Licensee = Licensee;
            _IssueDate = Issued;
            _ExpirationDate = Expires;
            _LicensedAppBuildDate = LicensedAppBuildDate;
            _LicensedAppVersion = LicensedAppVersion;
            _HostAppVersion = HostAppVersion;
            // The single Depth argument sets only the host depth; LicensedAppVersionDepth stays 0,
            // and none of the Set flags are raised.
            _HostAppVersionDepth = Depth;
            _CustomData = CustomData;
            _AppInfo = AppInfo;
        }


        #endregion


        #region Properties

        public string Licensee
        {
            get { return _Licensee; }
            set { this.SetOnce(ref _Licensee, value); }
        }

        public DateTime IssueDate
        {
            get { return _IssueDate; }
            set { this.SetOnce(ref _IssueDateSet, ref _IssueDate, value); }
        }

        public DateTime ExpirationDate
        {
            get { return _ExpirationDate; }
            set { this.SetOnce(ref _ExpirationSet, ref _ExpirationDate, value); }
        }

        public DateTime? LicensedAppBuildDate
        {
            get { return _LicensedAppBuildDate; }
            set { this.SetOnce(ref _LicensedAppBuildDate, value); }
        }

        public Version LicensedAppVersion
        {
            get { return _LicensedAppVersion; }
            set { this.SetOnce(ref _LicensedAppVersion, value); }
        }

        public byte LicensedAppVersionDepth
        {
            get { return _LicensedAppVersionDepth; }
            set { this.SetOnce(ref _LicensedAppVersionDepthSet, ref _LicensedAppVersionDepth, value); }
        }

        public Version HostAppVersion
        {
            get { return _HostAppVersion; }
            set { this.SetOnce(ref _HostAppVersion, value); }
        }

        public byte HostAppVersionDepth
        {
            get { return _HostAppVersionDepth; }
            set { this.SetOnce(ref _HostAppVersionDepthSet, ref _HostAppVersionDepth, value); }
        }

        public ApplicationInfo AppInfo
        {
            get { return _AppInfo; }
            set { this.SetOnce(ref _AppInfo, value); }
        }

        public List<CustomData> CustomData
        {
            get { return _CustomData; }
            set
            {
                // The flag tracks setter calls only, so the first assignment succeeds even though
                // a constructor already made a list, and a second assignment throws. The getter
                // returns the live list, so items can still be added or removed.
                if (_CustomDataSet)
                    throw (new System.InvalidOperationException("Members of this object cannot be changed."));
                _CustomData = value;
                _CustomDataSet = true;
            }
        }
        #endregion

        #region Methods
        public bool ContainsCustomData(string Name)
        {
            foreach (var x in _CustomData)
            {
                // CompareString with false compares ordinally and case-sensitively, and treats
                // null and an empty string as equal.
                if (Operators.CompareString(x.Name, Name, false) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first matching entry's value, so later duplicates are ignored; null means
        /// either no entry or an entry whose Value is null, which ContainsCustomData tells apart.
        /// </summary>
        public string GetCustomData(string Name)
        {
            foreach (var x in _CustomData)
            {
                if (Operators.CompareString(x.Name, Name, false) == 0)
                    return x.Value;
            }
            return null;
        }
        #endregion

    }
}
