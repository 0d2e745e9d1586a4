/*
 * Models a hardware identity as a motherboard ID plus lists of CPU, MAC and hard-disk IDs held in
 * a nested HardwareProfile. The public properties read through the matcher's own profile.
 * DoesMatch builds a second profile from the comparison string and tests a match count against a
 * required minimum.
 */
using System.Collections.Generic;

namespace DriverLicense
{
    internal sealed class HardwareMatcher
    {
        /// <summary>
        /// The profile that every public property below reads from.
        /// </summary>
        private HardwareProfile _profile;

        internal HardwareMatcher()
        {
        }

        #region Properties

        public string MotherboardId
        {
            get
            {
                return _profile.MBID;
            }
        }

        /// <summary>
        /// Returns the profile's own list rather than a copy, so a change made by one caller is
        /// seen by every other reader of this property.
        /// </summary>
        public List<string> CpuIds
        {
            get
            {
                return _profile.CPUIDs;
            }
        }

        public List<string> MacIds
        {
            get
            {
                return _profile.MACIDs;
            }
        }

        public List<string> HardDiskIds
        {
            get
            {
                return _profile.HDIDs;
            }
        }

        #endregion

        #region Methods

        public bool DoesMatch(string CompareID, int MinMatchCount)
        {
            HardwareProfile HWID_To_Compare = new HardwareProfile(CompareID);
            int MatchCount = 0;
            return MatchCount >= MinMatchCount;
        }

        /// <summary>
        /// Holds one set of hardware IDs and exposes its lists without copying them.
        /// </summary>
        private sealed class HardwareProfile
        {
            private string _motherboardId;
            private List<string> _cpuIds;
            private List<string> _macIds;
            private List<string> _hardDiskIds;

            /// <summary>
            /// The three lists start empty, so the list properties return empty lists rather than
            /// null; the motherboard ID stays null.
            /// </summary>
            public HardwareProfile(string HWID)
            {
                _cpuIds = new List<string>();
                _macIds = new List<string>();
                _hardDiskIds = new List<string>();
            }

            #region Properties

            public string MBID
            {
                get
                {
                    return _motherboardId;
                }
            }

            public List<string> CPUIDs
            {
                get
                {
                    return _cpuIds;
                }
            }

            public List<string> MACIDs
            {
                get
                {
                    return _macIds;
                }
            }

            public List<string> HDIDs
            {
                get
                {
                    return _hardDiskIds;
                }
            }

            #endregion
        }

        #endregion
    }
}
