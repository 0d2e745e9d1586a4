/*
 * Holds process-wide decryption state: a delegate and an active engine, which any code in the
 * assembly can read or replace through the properties, and a flag set in the static constructor
 * when the license enables feature 'D' or 'E'.
 */
using MelmeVel.DLIDLib;

namespace DriverLicense
{
    internal sealed partial class LicenseDecryptor
    {
        #region Objects

        private static DecryptLicenseDelegate _decryptDelegate;
        private static DecryptionEngine _activeDecryptor;

        #endregion

        #region Fields

        /// <summary>
        /// Stays false unless either feature letter is enabled when the type first initializes; the
        /// license is not checked again later.
        /// </summary>
        private static bool _featureEnabled;

        #endregion

        #region Constructor + Destructor

        static LicenseDecryptor()
        {
            if (LicensingModule.License.IsFeatureEnabled('D') || LicensingModule.License.IsFeatureEnabled('E'))
            {
                _featureEnabled = true;
            }
        }

        #endregion

        #region Properties

        internal static DecryptLicenseDelegate DecryptDelegate
        {
            get
            {
                return _decryptDelegate;
            }
            set
            {
                _decryptDelegate = value;
            }
        }

        internal static DecryptionEngine ActiveDecryptor
        {
            get
            {
                return _activeDecryptor;
            }
            set
            {
                _activeDecryptor = value;
            }
        }

        #endregion
    }
}
