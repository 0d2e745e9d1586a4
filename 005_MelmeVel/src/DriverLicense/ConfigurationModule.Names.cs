using System.Collections.Generic;
using MelmeVel.DLIDLib.UnitNormalization;

namespace DriverLicense
{
    internal static partial class ConfigurationModule
    {
        /// <summary>Words that start a family name of two words (VAN DYKE, DE LA CRUZ).</summary>
        private static List<string> GetFamilyNameParticles()
        {
            return new List<string> { "DA", "DE", "DEL", "DER", "DI", "DU", "LA", "LE", "MAC", "MC", "ST", "VAN", "VON" };
        }

        /// <summary>
        /// The name with a family-name particle joined to the next word: ParsedName splits "VAN
        /// DYKE" into last name VAN and middle name DYKE, this gives last name VANDYKE.
        /// </summary>
        internal static Name JoinFamilyNameParticle(Name Name)
        {
            string middle = Name.MiddleNames ?? string.Empty;
            if (middle.Length == 0 || !_familyNameParticles.Contains((Name.LastName ?? string.Empty).ToUpperInvariant()))
                return Name;
            int space = middle.IndexOf(' ');
            string joined = Name.LastName + (space > -1 ? middle.Substring(0, space) : middle);
            return new Name(Name.FirstName, space > -1 ? middle.Substring(space + 1) : null, joined);
        }

        /// <summary>
        /// First-name and middle-initial codes of date-coded numbers (StateFormatIdNumber.GetNameCode).
        /// </summary>
        internal static void GetNameCodes(Name Name, ref int FirstCode, ref int MiddleCode)
        {
            FirstCode = StateFormatIdNumber.FirstNameCode(Name.FirstName);
            MiddleCode = StateFormatIdNumber.MiddleInitialCode(Name.MiddleNames);
        }
    }
}
