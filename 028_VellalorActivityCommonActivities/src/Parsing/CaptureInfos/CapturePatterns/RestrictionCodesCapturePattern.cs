namespace Vellalor.Activity.Common.Activities.Parsing.CaptureInfos.CapturePatterns
{
    using global::Vellalor.digiTICKET.Decoding.DriversLicense;

    /// <summary>
    /// Capture pattern for Drivers License Restrictions codes
    /// </summary>
    public class RestrictionCodesCapturePattern : JurisdictionCodesCapturePattern
    {
        /// <summary>
        /// Formats the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override string Format(string value)
        {
            // Stays null when the value cannot be converted, so callers receive null rather than
            // an empty string on failure.
            string result = null;

            IJurisdictionCodes codes;

            if (JurisdictionCodesConverter.TryConvert(value, this.Delimiter, out codes))
            {
                // The parsed code list is returned with leading and trailing white space removed.
                result = codes.Codes.Trim();
            }

            return result;
        }
    }
}
