using System;
using MelmeVel.DLIDLib;

namespace DriverLicense
{
    internal sealed partial class LicenseDecryptor
    {
        /// <summary>
        /// An encrypted element value (Maine SSN) is handed to DecryptDelegate when the licence
        /// enables decryption (feature D or E) and a handler is set; otherwise it stays as read.
        /// </summary>
        internal static string io(string ElementId, string Value, MelmeVel.DLIDLib.AAMVA.DLID_PDF DLID)
        {
            if (_featureEnabled && _decryptDelegate != null)
                return _decryptDelegate(DLID.Issuer, Value);
            return Value;
        }

        /// <summary>The elements of a trailing block, split on the header's element separator.</summary>
        internal static string[] SplitElements(string Block, DriverLicenseHeader Header)
        {
            return Block.Split(new char[] { Header.FirstCode }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Data that does not start with the PDF417 header may be zero-padded in front of the
        /// issuer identification number (IIN); a known IIN gives its issuer.
        /// </summary>
        internal static Issuer GetIssuerFromAacIin(string RawData)
        {
            string data = RawData.TrimStart('0');
            int code;
            if (data.Length >= 6 && int.TryParse(data.Substring(0, 6), out code) && Enum.IsDefined(typeof(Issuer), code))
                return (Issuer)code;
            return Issuer.Unknown;
        }

        internal static string RemoveLeadingZeros(string RawData, Issuer IssuerId)
        {
            return RawData.Substring(RawData.IndexOf(((int)IssuerId).ToString(LicensingModule.Culture), StringComparison.Ordinal));
        }
    }
}
