/*
 * Returns only the trimmed jurisdiction codes, converted with the inherited Delimiter. Unlike the
 * base class it neither pre-splits the input nor removes colons or appends a description, and it
 * returns null when conversion fails.
 */
using Vellalor.Activity.digiTICKET.Decoding.DriversLicense;

namespace Vellalor.Activity.Common.digiTICKET.Activities.Parsing.CaptureInfos.CapturePatterns
{
    public class RestrictionCodesCapturePattern : JurisdictionCodesCapturePattern
    {
        public override string Format(string value)
        {
            string retValue = null;
            if (JurisdictionCodesConverter.TryConvert(value, Delimiter, out IJurisdictionCodes o))
            {
                retValue = o.Codes.Trim();
            }
            return retValue;
        }
    }
}
