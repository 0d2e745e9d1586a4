/*
 * Turns captured text into the name of a recognised EyeColor, or into null when EyeColorConverter
 * cannot convert the text.
 */
namespace Vellalor.Activity.Common.Activities.Parsing.CaptureInfos.CapturePatterns
{
    using Vellalor.digiTICKET.Decoding.Person;

    public class EyeColorCapturePattern : CapturePattern
    {
        #region Public Methods

        public override string Format(string value)
        {
            // Stays null when conversion fails, so null is this pattern's only signal for an
            // unrecognised value.
            string str = null;

            EyeColor eyeColor = default(EyeColor);
            if (EyeColorConverter.TryConvert(value, ref eyeColor))
            {
                str = eyeColor.ToString();
            }

            return str;
        }

        #endregion
    }
}
