using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native
{
    /// <summary>
    /// Abstract base class for displaying devices. Provides normal
    /// string behavior with friendly name support.
    /// </summary>
    internal abstract class DeviceBase
    {
        #region ------------------------------ PROTECTED STATICS ----------------------------

        // Use this const for simulation.
        protected const string SIMULATE = "Simulate";
        #endregion

        #region ------------------------------ PUBLIC PROPERTIES ----------------------------
        /// <summary>
        /// Internal device name.
        /// </summary>
        public string DeviceName { get; set; }
        /// <summary>
        /// User friendly display name.
        /// </summary>
        public string FriendlyName { get; set; }
        /// <summary>
        /// Object display text and text displayed in controls.
        /// </summary>
        public string Text
        {
            get
            {
                // Controls show the internal DeviceName, never FriendlyName.
                return (DeviceName);
            }
        }
        #endregion

        #region ---------------------------------- CONSTRUCTORS  ----------------------------
        /// <summary>
        /// The default constructor.
        /// </summary>
        protected DeviceBase()
        {
            // Empty strings keep Text and ToString from returning null, though the other
            // constructor rejects an empty name.
            DeviceName = String.Empty;
            FriendlyName = String.Empty;
        }
        /// <summary>
        /// Constructor for setting names.
        /// </summary>
        /// <param name="deviceName">Internal device name.</param>
        /// <param name="friendlyName">User friendly name.</param>
        protected DeviceBase(string deviceName, string friendlyName)
        {

            // Null is checked after empty, which works because comparing null with String.Empty is
            // simply false. Whitespace-only names pass both checks.
            if (deviceName == string.Empty)
                throw new NotSupportedException("DeviceName is empty.");
            if (deviceName == null)
                throw new NotSupportedException("DeviceName is null.");

            DeviceName = deviceName;
            // FriendlyName is stored unchecked and may be null or empty.
            FriendlyName = friendlyName;
        }
        #endregion

        #region ------------------------------ PUBLIC METHODS -------------------------------
        /// <summary>
        /// Returns the device name.
        /// </summary>
        /// <returns>Internal device name.</returns>
        public override string ToString()
        {
            // Matches Text, so list controls that fall back to ToString show the same name.
            return (DeviceName);
        }
        #endregion
    }
}
