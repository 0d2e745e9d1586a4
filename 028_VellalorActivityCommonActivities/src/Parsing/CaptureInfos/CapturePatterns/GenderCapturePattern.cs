/*
 * Formats a captured value as the name of the matching Gender, or returns null when
 * GenderConverter cannot recognise it.
 */
using Vellalor.digiTICKET.Decoding.Person;

namespace Vellalor.Activity.Common.Activities.Parsing.CaptureInfos.CapturePatterns
{
    public class GenderCapturePattern : CapturePattern
    {
        public override string Format(string value)
        {
            string converted = null;
            Gender gender;

            if (GenderConverter.TryConvert(value, out gender))
            {
                // The enum member name becomes the output text.
                converted = gender.ToString();
            }
            
            return converted;
        }

        public GenderCapturePattern()
            : base()
        {
        }


    }
}
